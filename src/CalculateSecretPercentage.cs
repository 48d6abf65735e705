/*
 * Works out a completion percentage string by checking every id listed in a CompletionistData
 * against the progress lists held by SaveManager.instance. Map piece ids are checked against
 * visibleMapPieces, collectible and item ids against collectedItems, and checkpoint ids against
 * warpableCheckpoints. Every listed id adds one to a running total, and each matching save entry
 * adds one to an obtained count, section by section from Town through Mountains. The two counts
 * become a whole-number percentage with the fraction dropped and a percent sign appended. Nothing
 * is written back; the save lists are only read.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Has no fields or instance state, so each call of its one static method starts from empty lists
/// and depends only on its argument and the save lists it reads at that moment.
/// </summary>
public class CalculateSecretPercentage
{
    /// <summary>
    /// Needs a non-null completionistData, a non-null SaveManager.instance, and non-null lists for
    /// every field read below; any null one throws a NullReferenceException part way through, and
    /// no partial result is returned. The string reflects the save lists only at the moment of the
    /// call, so it has to be called again after progress changes. Example: 40 listed ids with 13
    /// found gives "32%".
    /// </summary>
    public static string CalculatePercentage(CompletionistData completionistData)
    {
        // Gets one entry per matching save entry. Only its Count is read at the end, so the stored
        // values matter only as a tally. An id that appears twice in a save list is added twice
        // here.
        List<int> obtainedItems = new List<int>();
        // Gets one entry per element of every category list, whether or not it was found. Its
        // Count is the denominator. An id present in two category lists, or twice in one list, is
        // counted once for each occurrence, so it carries more weight than an id listed once.
        List<int> allPossibleItems = new List<int>();

        obtainedItems.Clear();
        allPossibleItems.Clear();

        #region Town
        #region Town Map Pieces
        // Town map pieces. Each id is added to the total, then the inner loop scans
        // visibleMapPieces and adds the id to the obtained list once for each equal entry. Every
        // later section repeats this shape with a different category list and one of three save
        // lists.
        for (int i = 0; i < completionistData.townMapPieces.Count; i++)
        {
            // Added before the scan, so the total grows by one for this id whether or not a match
            // is found. The scan below can only change the obtained count.
            allPossibleItems.Add(completionistData.townMapPieces[i]);
            // The scan does not stop at the first match. Its cost is the product of the two list
            // lengths, and this repeats for every section, so long save lists make the whole call
            // slower in proportion.
            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                // Plain int equality with no range or validity check. An id that never occurs in
                // the save list counts toward the total only, which lowers the percentage.
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.townMapPieces[i])
                {
                    // Added inside the scan, once per equal save entry. With a save list holding
                    // this id twice, obtained grows by two while the total grew by one, so the
                    // ratio can pass 100.
                    obtainedItems.Add(completionistData.townMapPieces[i]);
                }
            }
        }
        #endregion

        #region Town Collectibles
        // Town collectibles are matched against collectedItems, the same save list the item
        // sections use. The two categories therefore share one record of what has been picked up,
        // and an id only needs to appear there once to count in either.
        for (int i = 0; i < completionistData.townCollectibles.Count; i++)
        {
            allPossibleItems.Add(completionistData.townCollectibles[i]);
            // SaveManager.instance is read again for each loop test and comparison rather than
            // being held in a local, so every section reads the save lists as they are at that
            // point in the call.
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.townCollectibles[i])
                {
                    obtainedItems.Add(completionistData.townCollectibles[i]);
                }
            }
        }
        #endregion

        #region Town Items
        // Town items use the same collectedItems check as the collectibles above. An id listed in
        // both townCollectibles and townItems adds two to the total and, once collected, two to
        // the obtained count.
        for (int i = 0; i < completionistData.townItems.Count; i++)
        {
            allPossibleItems.Add(completionistData.townItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.townItems[i])
                {
                    obtainedItems.Add(completionistData.townItems[i]);
                }
            }
        }
        #endregion

        #region Town Checkpoints
        // Town checkpoints count as obtained only when their id is present in warpableCheckpoints.
        // Being in collectedItems or visibleMapPieces does not count for a checkpoint.
        for (int i = 0; i < completionistData.townCheckpoints.Count; i++)
        {
            allPossibleItems.Add(completionistData.townCheckpoints[i]);
            // Checkpoint sections are the only ones that scan warpableCheckpoints. Map piece
            // sections use visibleMapPieces, and collectible and item sections use collectedItems.
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.townCheckpoints[i])
                {
                    obtainedItems.Add(completionistData.townCheckpoints[i]);
                }
            }
        }
        #endregion
        #endregion

        #region Garden
        #region Garden Map Pieces
        // Garden repeats the four Town sections with its own lists. Its map piece ids are looked
        // up in the same visibleMapPieces list, so map pieces from all regions share one save list
        // and are told apart only by their ids.
        for (int i = 0; i < completionistData.gardenMapPieces.Count; i++)
        {
            // Garden ids go into the same two lists as Town's, so there is no per-region figure.
            // Each region's weight in the result is simply how many ids it lists.
            allPossibleItems.Add(completionistData.gardenMapPieces[i]);
            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.gardenMapPieces[i])
                {
                    obtainedItems.Add(completionistData.gardenMapPieces[i]);
                }
            }
        }
        #endregion

        #region Garden Collectibles
        // Garden collectibles are matched against collectedItems, as in every collectible section.
        for (int i = 0; i < completionistData.gardenCollectibles.Count; i++)
        {
            allPossibleItems.Add(completionistData.gardenCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.gardenCollectibles[i])
                {
                    obtainedItems.Add(completionistData.gardenCollectibles[i]);
                }
            }
        }
        #endregion

        #region Garden Items
        // Garden items also read collectedItems. The result would be the same if this section and
        // the collectibles section swapped places, since only the final counts matter.
        for (int i = 0; i < completionistData.gardenItems.Count; i++)
        {
            allPossibleItems.Add(completionistData.gardenItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.gardenItems[i])
                {
                    obtainedItems.Add(completionistData.gardenItems[i]);
                }
            }
        }
        #endregion

        #region Garden Checkpoints
        // Garden checkpoints are looked up in warpableCheckpoints. An empty gardenCheckpoints list
        // skips the outer loop and adds nothing to either count.
        for (int i = 0; i < completionistData.gardenCheckpoints.Count; i++)
        {
            allPossibleItems.Add(completionistData.gardenCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.gardenCheckpoints[i])
                {
                    obtainedItems.Add(completionistData.gardenCheckpoints[i]);
                }
            }
        }
        #endregion
        #endregion

        #region Dungeon One
        #region Dungeon One Map Pieces
        // Dungeon One. If any of its lists is empty, that section adds nothing to the total, so
        // the region's share of the percentage shrinks rather than counting as finished or
        // unfinished.
        for (int i = 0; i < completionistData.dungeonOneMapPieces.Count; i++)
        {
            allPossibleItems.Add(completionistData.dungeonOneMapPieces[i]);
            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.dungeonOneMapPieces[i])
                {
                    obtainedItems.Add(completionistData.dungeonOneMapPieces[i]);
                }
            }
        }
        #endregion

        #region Dungeon One Collectibles
        // Dungeon One collectibles are matched against collectedItems.
        for (int i = 0; i < completionistData.dungeonOneCollectibles.Count; i++)
        {
            allPossibleItems.Add(completionistData.dungeonOneCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.dungeonOneCollectibles[i])
                {
                    obtainedItems.Add(completionistData.dungeonOneCollectibles[i]);
                }
            }
        }
        #endregion

        #region Dungeon One Items
        // Dungeon One items are matched against collectedItems as well.
        for (int i = 0; i < completionistData.dungeonOneItems.Count; i++)
        {
            allPossibleItems.Add(completionistData.dungeonOneItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.dungeonOneItems[i])
                {
                    obtainedItems.Add(completionistData.dungeonOneItems[i]);
                }
            }
        }
        #endregion

        #region Dungeon One Checkpoints
        // Dungeon One checkpoints are matched against warpableCheckpoints.
        for (int i = 0; i < completionistData.dungeonOneCheckpoints.Count; i++)
        {
            allPossibleItems.Add(completionistData.dungeonOneCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.dungeonOneCheckpoints[i])
                {
                    obtainedItems.Add(completionistData.dungeonOneCheckpoints[i]);
                }
            }
        }
        #endregion
        #endregion

        #region Bridge
        #region Bridge Map Pieces
        // Bridge follows the same four-part pattern. Section order has no effect on the result
        // because both lists are only counted at the end.
        for (int i = 0; i < completionistData.bridgeMapPieces.Count; i++)
        {
            allPossibleItems.Add(completionistData.bridgeMapPieces[i]);
            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.bridgeMapPieces[i])
                {
                    obtainedItems.Add(completionistData.bridgeMapPieces[i]);
                }
            }
        }
        #endregion

        #region Bridge Collectibles
        // Bridge collectibles are checked against collectedItems.
        for (int i = 0; i < completionistData.bridgeCollectibles.Count; i++)
        {
            allPossibleItems.Add(completionistData.bridgeCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.bridgeCollectibles[i])
                {
                    obtainedItems.Add(completionistData.bridgeCollectibles[i]);
                }
            }
        }
        #endregion

        #region Bridge Items
        // Bridge items are checked against collectedItems.
        for (int i = 0; i < completionistData.bridgeItems.Count; i++)
        {
            allPossibleItems.Add(completionistData.bridgeItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.bridgeItems[i])
                {
                    obtainedItems.Add(completionistData.bridgeItems[i]);
                }
            }
        }
        #endregion

        #region Bridge Checkpoints
        // Bridge checkpoints are checked against warpableCheckpoints.
        for (int i = 0; i < completionistData.bridgeCheckpoints.Count; i++)
        {
            allPossibleItems.Add(completionistData.bridgeCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.bridgeCheckpoints[i])
                {
                    obtainedItems.Add(completionistData.bridgeCheckpoints[i]);
                }
            }
        }
        #endregion
        #endregion

        #region Tower
        #region Tower Map Pieces
        // Tower repeats the four sections. Its map piece ids are scanned against visibleMapPieces.
        for (int i = 0; i < completionistData.towerMapPieces.Count; i++)
        {
            allPossibleItems.Add(completionistData.towerMapPieces[i]);
            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.towerMapPieces[i])
                {
                    obtainedItems.Add(completionistData.towerMapPieces[i]);
                }
            }
        }
        #endregion

        #region Tower Collectibles
        // Tower collectibles are checked against collectedItems.
        for (int i = 0; i < completionistData.towerCollectibles.Count; i++)
        {
            allPossibleItems.Add(completionistData.towerCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.towerCollectibles[i])
                {
                    obtainedItems.Add(completionistData.towerCollectibles[i]);
                }
            }
        }
        #endregion

        #region Tower Items
        // Tower items are checked against collectedItems.
        for (int i = 0; i < completionistData.towerItems.Count; i++)
        {
            allPossibleItems.Add(completionistData.towerItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.towerItems[i])
                {
                    obtainedItems.Add(completionistData.towerItems[i]);
                }
            }
        }
        #endregion

        #region Tower Checkpoints
        // Tower checkpoints are checked against warpableCheckpoints.
        for (int i = 0; i < completionistData.towerCheckpoints.Count; i++)
        {
            allPossibleItems.Add(completionistData.towerCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.towerCheckpoints[i])
                {
                    obtainedItems.Add(completionistData.towerCheckpoints[i]);
                }
            }
        }
        #endregion
        #endregion

        #region Central
        #region Central Map Pieces
        // Central repeats the four sections with its own lists, starting with map pieces checked
        // against visibleMapPieces.
        for (int i = 0; i < completionistData.centralMapPieces.Count; i++)
        {
            allPossibleItems.Add(completionistData.centralMapPieces[i]);
            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.centralMapPieces[i])
                {
                    obtainedItems.Add(completionistData.centralMapPieces[i]);
                }
            }
        }
        #endregion

        #region Central Collectibles
        // Central collectibles are checked against collectedItems.
        for (int i = 0; i < completionistData.centralCollectibles.Count; i++)
        {
            allPossibleItems.Add(completionistData.centralCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.centralCollectibles[i])
                {
                    obtainedItems.Add(completionistData.centralCollectibles[i]);
                }
            }
        }
        #endregion

        #region Central Items
        // Central items are checked against collectedItems.
        for (int i = 0; i < completionistData.centralItems.Count; i++)
        {
            allPossibleItems.Add(completionistData.centralItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.centralItems[i])
                {
                    obtainedItems.Add(completionistData.centralItems[i]);
                }
            }
        }
        #endregion

        #region Central Checkpoints
        // Central checkpoints are checked against warpableCheckpoints.
        for (int i = 0; i < completionistData.centralCheckpoints.Count; i++)
        {
            allPossibleItems.Add(completionistData.centralCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.centralCheckpoints[i])
                {
                    obtainedItems.Add(completionistData.centralCheckpoints[i]);
                }
            }
        }
        #endregion
        #endregion

        #region Farm
        #region Farm Map Pieces
        // Farm repeats the four sections, starting with map pieces checked against
        // visibleMapPieces.
        for (int i = 0; i < completionistData.farmMapPieces.Count; i++)
        {
            allPossibleItems.Add(completionistData.farmMapPieces[i]);
            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.farmMapPieces[i])
                {
                    obtainedItems.Add(completionistData.farmMapPieces[i]);
                }
            }
        }
        #endregion

        #region Farm Collectibles
        // Farm collectibles are checked against collectedItems.
        for (int i = 0; i < completionistData.farmCollectibles.Count; i++)
        {
            allPossibleItems.Add(completionistData.farmCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.farmCollectibles[i])
                {
                    obtainedItems.Add(completionistData.farmCollectibles[i]);
                }
            }
        }
        #endregion

        #region Farm Items
        // Farm items are checked against collectedItems.
        for (int i = 0; i < completionistData.farmItems.Count; i++)
        {
            allPossibleItems.Add(completionistData.farmItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.farmItems[i])
                {
                    obtainedItems.Add(completionistData.farmItems[i]);
                }
            }
        }
        #endregion

        #region Farm Checkpoints
        // Farm checkpoints are checked against warpableCheckpoints.
        for (int i = 0; i < completionistData.farmCheckpoints.Count; i++)
        {
            allPossibleItems.Add(completionistData.farmCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.farmCheckpoints[i])
                {
                    obtainedItems.Add(completionistData.farmCheckpoints[i]);
                }
            }
        }
        #endregion
        #endregion

        #region Dungeon Two
        #region Dungeon Two Map Pieces
        // Dungeon Two has only map piece, collectible and item sections. No dungeonTwo checkpoint
        // list is read, so nothing from it enters either count.
        for (int i = 0; i < completionistData.dungeonTwoMapPieces.Count; i++)
        {
            allPossibleItems.Add(completionistData.dungeonTwoMapPieces[i]);
            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.dungeonTwoMapPieces[i])
                {
                    obtainedItems.Add(completionistData.dungeonTwoMapPieces[i]);
                }
            }
        }
        #endregion

        #region Dungeon Two Collectibles
        // Dungeon Two collectibles are checked against collectedItems.
        for (int i = 0; i < completionistData.dungeonTwoCollectibles.Count; i++)
        {
            allPossibleItems.Add(completionistData.dungeonTwoCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.dungeonTwoCollectibles[i])
                {
                    obtainedItems.Add(completionistData.dungeonTwoCollectibles[i]);
                }
            }
        }
        #endregion

        #region Dungeon Two Items
        // Dungeon Two items are checked against collectedItems. This is the last Dungeon Two
        // section.
        for (int i = 0; i < completionistData.dungeonTwoItems.Count; i++)
        {
            allPossibleItems.Add(completionistData.dungeonTwoItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.dungeonTwoItems[i])
                {
                    obtainedItems.Add(completionistData.dungeonTwoItems[i]);
                }
            }
        }
        #endregion
        #endregion

        #region Dungeon Three
        #region Dungeon Three Map Pieces
        // Dungeon Three also has three sections and reads no checkpoint list, so only its map
        // pieces, collectibles and items affect the result.
        for (int i = 0; i < completionistData.dungeonThreeMapPieces.Count; i++)
        {
            allPossibleItems.Add(completionistData.dungeonThreeMapPieces[i]);
            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.dungeonThreeMapPieces[i])
                {
                    obtainedItems.Add(completionistData.dungeonThreeMapPieces[i]);
                }
            }
        }
        #endregion

        #region Dungeon Three Collectibles
        // Dungeon Three collectibles are checked against collectedItems.
        for (int i = 0; i < completionistData.dungeonThreeCollectibles.Count; i++)
        {
            allPossibleItems.Add(completionistData.dungeonThreeCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.dungeonThreeCollectibles[i])
                {
                    obtainedItems.Add(completionistData.dungeonThreeCollectibles[i]);
                }
            }
        }
        #endregion

        #region Dungeon Three Items
        // Dungeon Three items are checked against collectedItems. This ends the region.
        for (int i = 0; i < completionistData.dungeonThreeItems.Count; i++)
        {
            allPossibleItems.Add(completionistData.dungeonThreeItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.dungeonThreeItems[i])
                {
                    obtainedItems.Add(completionistData.dungeonThreeItems[i]);
                }
            }
        }
        #endregion
        #endregion

        #region Valley
        #region Valley Map Pieces
        // Valley starts its map piece section against visibleMapPieces. Its item and checkpoint
        // loops below sit inside one region block with no separate items region.
        for (int i = 0; i < completionistData.valleyMapPieces.Count; i++)
        {
            allPossibleItems.Add(completionistData.valleyMapPieces[i]);
            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.valleyMapPieces[i])
                {
                    obtainedItems.Add(completionistData.valleyMapPieces[i]);
                }
            }
        }
        #endregion

        #region Valley Collectibles
        // Valley collectibles are checked against collectedItems.
        for (int i = 0; i < completionistData.valleyCollectibles.Count; i++)
        {
            allPossibleItems.Add(completionistData.valleyCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.valleyCollectibles[i])
                {
                    obtainedItems.Add(completionistData.valleyCollectibles[i]);
                }
            }
        }
        #endregion

        #region Valley Items
        // Valley items are checked against collectedItems. The checkpoint loop that follows runs
        // right after this one.
        for (int i = 0; i < completionistData.valleyItems.Count; i++)
        {
            allPossibleItems.Add(completionistData.valleyItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.valleyItems[i])
                {
                    obtainedItems.Add(completionistData.valleyItems[i]);
                }
            }
        }

        // This block inside the Valley region reads valleyCheckpoints. It adds its ids to the
        // total and adds its matches to the found count.
        for (int i = 0; i < completionistData.valleyCheckpoints.Count; i++)
        {
            allPossibleItems.Add(completionistData.valleyCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                // The same warpableCheckpoints list serves every region's checkpoints, so a Valley
                // id equal to another region's checkpoint id would match the same save entry.
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.valleyCheckpoints[i])
                {
                    obtainedItems.Add(completionistData.valleyCheckpoints[i]);
                }
            }
        }
        #endregion
        #endregion

        #region Catacombs
        #region Catacombs Map Pieces
        // Catacombs repeats the four sections, starting with map pieces checked against
        // visibleMapPieces.
        for (int i = 0; i < completionistData.catacombsMapPieces.Count; i++)
        {
            allPossibleItems.Add(completionistData.catacombsMapPieces[i]);
            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.catacombsMapPieces[i])
                {
                    obtainedItems.Add(completionistData.catacombsMapPieces[i]);
                }
            }
        }
        #endregion

        #region Catacombs Collectibles
        // Catacombs collectibles are checked against collectedItems.
        for (int i = 0; i < completionistData.catacombsCollectibles.Count; i++)
        {
            allPossibleItems.Add(completionistData.catacombsCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.catacombsCollectibles[i])
                {
                    obtainedItems.Add(completionistData.catacombsCollectibles[i]);
                }
            }
        }
        #endregion

        #region Catacombs Items
        // Catacombs items are checked against collectedItems.
        for (int i = 0; i < completionistData.catacombsItems.Count; i++)
        {
            allPossibleItems.Add(completionistData.catacombsItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.catacombsItems[i])
                {
                    obtainedItems.Add(completionistData.catacombsItems[i]);
                }
            }
        }
        #endregion

        #region Catacombs Checkpoints
        // Catacombs checkpoints are checked against warpableCheckpoints.
        for (int i = 0; i < completionistData.catacombsCheckpoints.Count; i++)
        {
            allPossibleItems.Add(completionistData.catacombsCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.catacombsCheckpoints[i])
                {
                    obtainedItems.Add(completionistData.catacombsCheckpoints[i]);
                }
            }
        }
        #endregion
        #endregion

        #region Dungeon Four
        #region Dungeon Four Map Pieces
        // Dungeon Four has all four sections, unlike Dungeon Two and Dungeon Three, so its
        // checkpoints count toward the total.
        for (int i = 0; i < completionistData.dungeonFourMapPieces.Count; i++)
        {
            allPossibleItems.Add(completionistData.dungeonFourMapPieces[i]);
            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.dungeonFourMapPieces[i])
                {
                    obtainedItems.Add(completionistData.dungeonFourMapPieces[i]);
                }
            }
        }
        #endregion

        #region Dungeon Four Collectibles
        // Dungeon Four collectibles are checked against collectedItems.
        for (int i = 0; i < completionistData.dungeonFourCollectibles.Count; i++)
        {
            allPossibleItems.Add(completionistData.dungeonFourCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.dungeonFourCollectibles[i])
                {
                    obtainedItems.Add(completionistData.dungeonFourCollectibles[i]);
                }
            }
        }
        #endregion

        #region Dungeon Four Items
        // Dungeon Four items are checked against collectedItems.
        for (int i = 0; i < completionistData.dungeonFourItems.Count; i++)
        {
            allPossibleItems.Add(completionistData.dungeonFourItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.dungeonFourItems[i])
                {
                    obtainedItems.Add(completionistData.dungeonFourItems[i]);
                }
            }
        }
        #endregion

        #region Dungeon Four Checkpoints
        // Dungeon Four checkpoints are checked against warpableCheckpoints.
        for (int i = 0; i < completionistData.dungeonFourCheckpoints.Count; i++)
        {
            allPossibleItems.Add(completionistData.dungeonFourCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.dungeonFourCheckpoints[i])
                {
                    obtainedItems.Add(completionistData.dungeonFourCheckpoints[i]);
                }
            }
        }
        #endregion
        #endregion

        #region Mire
        #region Mire Map Pieces
        // Mire repeats the four sections, starting with map pieces checked against
        // visibleMapPieces.
        for (int i = 0; i < completionistData.mireMapPieces.Count; i++)
        {
            allPossibleItems.Add(completionistData.mireMapPieces[i]);
            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.mireMapPieces[i])
                {
                    obtainedItems.Add(completionistData.mireMapPieces[i]);
                }
            }
        }
        #endregion

        #region Mire Collectibles
        // Mire collectibles are checked against collectedItems.
        for (int i = 0; i < completionistData.mireCollectibles.Count; i++)
        {
            allPossibleItems.Add(completionistData.mireCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.mireCollectibles[i])
                {
                    obtainedItems.Add(completionistData.mireCollectibles[i]);
                }
            }
        }
        #endregion

        #region Mire Items
        // Mire items are checked against collectedItems.
        for (int i = 0; i < completionistData.mireItems.Count; i++)
        {
            allPossibleItems.Add(completionistData.mireItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.mireItems[i])
                {
                    obtainedItems.Add(completionistData.mireItems[i]);
                }
            }
        }
        #endregion

        #region Mire Checkpoints
        // Mire checkpoints are checked against warpableCheckpoints.
        for (int i = 0; i < completionistData.mireCheckpoints.Count; i++)
        {
            allPossibleItems.Add(completionistData.mireCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.mireCheckpoints[i])
                {
                    obtainedItems.Add(completionistData.mireCheckpoints[i]);
                }
            }
        }
        #endregion
        #endregion

        #region Fortress
        #region Fortress Map Pieces
        // Fortress repeats the four sections, starting with map pieces checked against
        // visibleMapPieces.
        for (int i = 0; i < completionistData.fortressMapPieces.Count; i++)
        {
            allPossibleItems.Add(completionistData.fortressMapPieces[i]);
            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.fortressMapPieces[i])
                {
                    obtainedItems.Add(completionistData.fortressMapPieces[i]);
                }
            }
        }
        #endregion

        #region Fortress Collectibles
        // Fortress collectibles are checked against collectedItems.
        for (int i = 0; i < completionistData.fortressCollectibles.Count; i++)
        {
            allPossibleItems.Add(completionistData.fortressCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.fortressCollectibles[i])
                {
                    obtainedItems.Add(completionistData.fortressCollectibles[i]);
                }
            }
        }
        #endregion

        #region Fortress Items
        // Fortress items are checked against collectedItems.
        for (int i = 0; i < completionistData.fortressItems.Count; i++)
        {
            allPossibleItems.Add(completionistData.fortressItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.fortressItems[i])
                {
                    obtainedItems.Add(completionistData.fortressItems[i]);
                }
            }
        }
        #endregion

        #region Fortress Checkpoints
        // Fortress checkpoints are checked against warpableCheckpoints.
        for (int i = 0; i < completionistData.fortressCheckpoints.Count; i++)
        {
            allPossibleItems.Add(completionistData.fortressCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.fortressCheckpoints[i])
                {
                    obtainedItems.Add(completionistData.fortressCheckpoints[i]);
                }
            }
        }
        #endregion
        #endregion

        #region Village
        #region Village Map Pieces
        // Village map pieces are checked against visibleMapPieces. Like Valley, its item and
        // checkpoint loops share one region block.
        for (int i = 0; i < completionistData.villageMapPieces.Count; i++)
        {
            allPossibleItems.Add(completionistData.villageMapPieces[i]);
            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.villageMapPieces[i])
                {
                    obtainedItems.Add(completionistData.villageMapPieces[i]);
                }
            }
        }
        #endregion

        #region Village Collectibles
        // Village collectibles are checked against collectedItems.
        for (int i = 0; i < completionistData.villageCollectibles.Count; i++)
        {
            allPossibleItems.Add(completionistData.villageCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.villageCollectibles[i])
                {
                    obtainedItems.Add(completionistData.villageCollectibles[i]);
                }
            }
        }
        #endregion

        #region Village Items
        // Village items are checked against collectedItems. The checkpoint loop follows directly.
        for (int i = 0; i < completionistData.villageItems.Count; i++)
        {
            allPossibleItems.Add(completionistData.villageItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.villageItems[i])
                {
                    obtainedItems.Add(completionistData.villageItems[i]);
                }
            }
        }

        // This reads villageCheckpoints for the Village region. Its entries are counted once in
        // both the total and the found count.
        for (int i = 0; i < completionistData.villageCheckpoints.Count; i++)
        {
            allPossibleItems.Add(completionistData.villageCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                // Village checkpoint ids are compared with the same warpableCheckpoints entries
                // every other region uses.
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.villageCheckpoints[i])
                {
                    obtainedItems.Add(completionistData.villageCheckpoints[i]);
                }
            }
        }
        #endregion
        #endregion

        #region Mountains
        #region Mountains Map Pieces
        // Mountains is the last region read. After its four sections, both lists hold everything
        // that feeds the percentage.
        for (int i = 0; i < completionistData.mountainsMapPieces.Count; i++)
        {
            allPossibleItems.Add(completionistData.mountainsMapPieces[i]);
            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.mountainsMapPieces[i])
                {
                    obtainedItems.Add(completionistData.mountainsMapPieces[i]);
                }
            }
        }
        #endregion

        #region Mountains Collectibles
        // Mountains collectibles are checked against collectedItems.
        for (int i = 0; i < completionistData.mountainsCollectibles.Count; i++)
        {
            allPossibleItems.Add(completionistData.mountainsCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.mountainsCollectibles[i])
                {
                    obtainedItems.Add(completionistData.mountainsCollectibles[i]);
                }
            }
        }
        #endregion

        #region Mountains Items
        // Mountains items are checked against collectedItems.
        for (int i = 0; i < completionistData.mountainsItems.Count; i++)
        {
            allPossibleItems.Add(completionistData.mountainsItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.mountainsItems[i])
                {
                    obtainedItems.Add(completionistData.mountainsItems[i]);
                }
            }
        }
        #endregion

        #region Mountains Checkpoints
        // Mountains checkpoints are the final contribution to either count. A new category or
        // region has to be added above this point, in both lists, to affect the result.
        for (int i = 0; i < completionistData.mountainsCheckpoints.Count; i++)
        {
            allPossibleItems.Add(completionistData.mountainsCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.mountainsCheckpoints[i])
                {
                    obtainedItems.Add(completionistData.mountainsCheckpoints[i]);
                }
            }
        }
        #endregion
        #endregion

        // Converting the count to float makes the division below floating point. Integer division
        // 100 / 40 would give 2 instead of 2.5 and lose the fraction for every item.
        float allPossibleItemsFloat = allPossibleItems.Count;
        // This is the share of 100 each listed id is worth, for example 100 / 40 = 2.5. With a
        // total of zero, this float division gives positive infinity rather than throwing.
        float percentagePerItem = 100f / allPossibleItemsFloat;
        // Multiplies the share by the found count, for example 2.5 * 13 = 32.5. With a total of
        // zero, infinity times zero obtained is NaN, not a finite number. Because obtained counts
        // matches rather than distinct ids, this can exceed 100.
        float percentageCompleted = percentagePerItem * obtainedItems.Count;
        // FloorToInt drops the fraction instead of rounding, so 32.5 becomes 32 and 99.9 becomes
        // 99. The text reads 100% only once the product reaches 100. The percent sign is appended
        // with no space.
        string result = Mathf.FloorToInt(percentageCompleted).ToString() + "%";
        // Returns only the formatted text, such as "32%". A caller that needs the number has to
        // parse it back or repeat the calculation.
        return result;
    }
}
