/*
 * Turns a level object's string property table into spawn data. For each recognised key,
 * HandleCustomProperties adds a LevelSpawnHolder to the given GameObject and sets its objectType.
 * For many keys it also parses the property value with int.Parse into an index field or a start
 * direction. Three keys (BombWall, SecretWall and MusicBox) instead attach BombWallSetup,
 * SecretWallSetup or EventMusicBoxRoom and adjust the object's collider or layer. The checks are
 * separate if statements run top to bottom, so every matching key on one object is processed in
 * this order, and unknown keys are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A MonoBehaviour so it can sit in a scene, but HandleCustomProperties works only on the
/// GameObject and table it is passed, not on its own object.
/// </summary>
public class IdToObject : MonoBehaviour
{
    /// <summary>
    /// Scratch target for every TryGetValue call. Each block overwrites it right before parsing, so
    /// an old value never affects a result, but the field is shared by all calls on this instance
    /// and keeps the last string read.
    /// </summary>
    private string myString;

    /// <summary>
    /// Expects non-null arguments: a null props throws at the first ContainsKey. An empty table, or
    /// one with only unrecognised keys, leaves the object untouched. Keys are matched whole, so
    /// "KeyDoor" reaches only the KeyDoor block and not the Key block, and "Straight" is distinct
    /// from "StraightToLeft".
    /// </summary>
    public void HandleCustomProperties(GameObject gameObject, IDictionary<string, string> props)
    {
        // Index keys like this one copy the parsed number straight into the holder, so "3" gives
        // orbIndex 3. int.Parse throws on a null, empty, non-numeric or out-of-range string. That
        // aborts the whole call, leaves the blocks below unprocessed, and keeps the component
        // already added here on the object.
        if (props.ContainsKey("Orb"))
        {

            // AddComponent attaches a new LevelSpawnHolder each time, while the GetComponent calls
            // that follow return the first LevelSpawnHolder on the object. With one matching key
            // on a fresh object these are the same component.
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.orb;
            // TryGetValue runs only after ContainsKey succeeded, so the entry is found; its bool
            // result is not checked, and a stored null value reaches int.Parse and throws.
            props.TryGetValue("Orb", out myString);
            gameObject.GetComponent<LevelSpawnHolder>().orbIndex = int.Parse(myString);
        }

        // Tear, like Orb above and Key and Petal below, stores its parsed number as an index
        // rather than turning it into a direction.
        if (props.ContainsKey("Tear"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.tear;
            props.TryGetValue("Tear", out myString);
            gameObject.GetComponent<LevelSpawnHolder>().tearIndex = int.Parse(myString);
        }

        // Matches only the exact key "Key". Entries named "KeyDoor" are handled further down and
        // set doorIndex instead of keyIndex.
        if (props.ContainsKey("Key"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.key;
            props.TryGetValue("Key", out myString);
            gameObject.GetComponent<LevelSpawnHolder>().keyIndex = int.Parse(myString);
        }

        if (props.ContainsKey("Petal"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.petal;
            props.TryGetValue("Petal", out myString);
            gameObject.GetComponent<LevelSpawnHolder>().petalIndex = int.Parse(myString);
        }

        // Direction keys start here. The value is parsed as an integer and only -1 counts as
        // false; any other number, for example 0, 1 or 5, sets startDirection to true. The number
        // itself is not stored.
        if (props.ContainsKey("Skeleton"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.skeleton;
            props.TryGetValue("Skeleton", out myString);
            // The value is parsed even though only the comparison with -1 is used, so a
            // non-numeric value throws here rather than falling through to the true branch.
            if (int.Parse(myString) == -1)
                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }

        // "Chuck" is matched whole, so it does not fire for a "Chuckling" key; each has its own
        // block.
        if (props.ContainsKey("Chuck"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.chuck;
            props.TryGetValue("Chuck", out myString);
            if (int.Parse(myString) == -1)
                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }
        if (props.ContainsKey("Statue"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.statue;
            props.TryGetValue("Statue", out myString);
            if (int.Parse(myString) == -1)
                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }
        if (props.ContainsKey("Faller"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.faller;
            props.TryGetValue("Faller", out myString);
            if (int.Parse(myString) == -1)
                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }
        if (props.ContainsKey("Valo"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.valo;
            props.TryGetValue("Valo", out myString);
            if (int.Parse(myString) == -1)
                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }

        // "Slime" and "PurpleSlime" are separate keys with separate objectTypes; the later
        // PurpleSlime block only runs for its exact key.
        if (props.ContainsKey("Slime"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.slime;
            props.TryGetValue("Slime", out myString);
            if (int.Parse(myString) == -1)
                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }


        if (props.ContainsKey("Feeder"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.feeder;
            props.TryGetValue("Feeder", out myString);
            if (int.Parse(myString) == -1)
                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }

        if (props.ContainsKey("Torne"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.torne;
            props.TryGetValue("Torne", out myString);
            if (int.Parse(myString) == -1)
                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }

        // An object carrying both "Chuck" and "Chuckling" runs both blocks, and the Chuckling
        // block, coming later, writes objectType last.
        if (props.ContainsKey("Chuckling"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.chuckling;
            props.TryGetValue("Chuckling", out myString);
            if (int.Parse(myString) == -1)
                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }

        if (props.ContainsKey("Kloki"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.kloki;
            props.TryGetValue("Kloki", out myString);
            if (int.Parse(myString) == -1)
                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }

        if (props.ContainsKey("Sludge"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.sludge;
            props.TryGetValue("Sludge", out myString);
            if (int.Parse(myString) == -1)
                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }

        if (props.ContainsKey("Fly"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.fly;
            props.TryGetValue("Fly", out myString);
            if (int.Parse(myString) == -1)
                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }

        if (props.ContainsKey("Shielder"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.shielder;
            props.TryGetValue("Shielder", out myString);
            if (int.Parse(myString) == -1)
                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }
        // The Impaler key sets objectType to eyeBlock; no block in this method produces a type
        // named after Impaler.
        if (props.ContainsKey("Impaler"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.eyeBlock;
            props.TryGetValue("Impaler", out myString);
            if (int.Parse(myString) == -1)
            {

                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            }
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }
        // Distinct from the Impaler block above: Eye sets the eye type, while Impaler sets
        // eyeBlock.
        if (props.ContainsKey("Eye"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.eye;
            props.TryGetValue("Eye", out myString);
            if (int.Parse(myString) == -1)
            {

                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            }
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }

        if (props.ContainsKey("PurpleSlime"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.purpleSlime;
            props.TryGetValue("PurpleSlime", out myString);
            if (int.Parse(myString) == -1)
            {

                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            }
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }
        if (props.ContainsKey("Bat"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.bat;
            props.TryGetValue("Bat", out myString);
            if (int.Parse(myString) == -1)
            {

                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            }
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }
        if (props.ContainsKey("Bouncer"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.bouncer;
            props.TryGetValue("Bouncer", out myString);
            if (int.Parse(myString) == -1)
            {

                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            }
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }
        if (props.ContainsKey("Chomper"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.chomper;
            props.TryGetValue("Chomper", out myString);
            if (int.Parse(myString) == -1)
            {

                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            }
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }
        if (props.ContainsKey("Phishy"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.phishy;
            props.TryGetValue("Phishy", out myString);
            if (int.Parse(myString) == -1)
            {

                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            }
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }
        if (props.ContainsKey("Inhaler"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.inhaler;
            props.TryGetValue("Inhaler", out myString);
            if (int.Parse(myString) == -1)
            {

                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            }
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }
        if (props.ContainsKey("Trapper"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.trapper;
            props.TryGetValue("Trapper", out myString);
            if (int.Parse(myString) == -1)
            {

                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            }
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }
        if (props.ContainsKey("Groundling"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.groundling;
            props.TryGetValue("Groundling", out myString);
            if (int.Parse(myString) == -1)
            {

                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            }
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }

        if (props.ContainsKey("Sander"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.sander;
            props.TryGetValue("Sander", out myString);
            if (int.Parse(myString) == -1)
            {

                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            }
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }
        if (props.ContainsKey("Witch"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.witch;
            props.TryGetValue("Witch", out myString);
            if (int.Parse(myString) == -1)
            {

                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            }
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }
        if (props.ContainsKey("Critter"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.critter;
            props.TryGetValue("Critter", out myString);
            if (int.Parse(myString) == -1)
            {

                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            }
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }
        // Vampire uses the same -1 to false, anything else to true rule as the other direction
        // keys above it.
        if (props.ContainsKey("Vampire"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.vampire;
            props.TryGetValue("Vampire", out myString);
            if (int.Parse(myString) == -1)
            {

                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            }
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }

        // All four door keys write the same doorIndex field and differ only in objectType. For
        // example, KeyDoor "2" gives type door with doorIndex 2, and LightningDoor "2" gives
        // lightningDoor with the same index.
        if (props.ContainsKey("KeyDoor"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.door;
            props.TryGetValue("KeyDoor", out myString);
            gameObject.GetComponent<LevelSpawnHolder>().doorIndex = int.Parse(myString);
        }

        if (props.ContainsKey("LightningDoor"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.lightningDoor;
            props.TryGetValue("LightningDoor", out myString);
            gameObject.GetComponent<LevelSpawnHolder>().doorIndex = int.Parse(myString);
        }

        if (props.ContainsKey("PendantDoor"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.pendantDoor;
            props.TryGetValue("PendantDoor", out myString);
            gameObject.GetComponent<LevelSpawnHolder>().doorIndex = int.Parse(myString);
        }

        if (props.ContainsKey("CatacombsDoor"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.catacombsDoor;
            props.TryGetValue("CatacombsDoor", out myString);
            gameObject.GetComponent<LevelSpawnHolder>().doorIndex = int.Parse(myString);
        }

        // Keys without a TryGetValue, starting with Barrel, only need to be present. Their values
        // are never read, so even an empty or non-numeric value is accepted.
        if (props.ContainsKey("Barrel"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.barrel;
        }

        if (props.ContainsKey("Box"))
        {

            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.box;
        }
        // Light sets the catacombsLight type and parses its value into lightIndex. Unlike the
        // neighbouring Barrel, Box and ExtraBlock keys, it needs a numeric value.
        if (props.ContainsKey("Light"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.catacombsLight;
            props.TryGetValue("Light", out myString);
            gameObject.GetComponent<LevelSpawnHolder>().lightIndex = int.Parse(myString);
        }

        if (props.ContainsKey("ExtraBlock"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.extraBlock;
        }

        // "Straight" maps to fortressStraight. The longer keys StraightToLeft and StraightToRight
        // don't trigger this block.
        if (props.ContainsKey("Straight"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.fortressStraight;
        }
        if (props.ContainsKey("Fork"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.fork;
        }

        if (props.ContainsKey("StraightToLeft"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.straightToLeft;
        }
        if (props.ContainsKey("StraightToRight"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.straightToRight;
        }
        if (props.ContainsKey("DiagonalLeft"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.diagonalLeft;
        }
        if (props.ContainsKey("DiagonalRight"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.diagonalRight;
        }
        if (props.ContainsKey("LeftToStraight"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.leftToStraight;
        }
        if (props.ContainsKey("RightToStraight"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.rightToStraight;
        }
        // Pillar1, Pillar2 and Pillar3 each select their own objectType and store no index.
        if (props.ContainsKey("Pillar1"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.pillar1;
        }
        if (props.ContainsKey("Pillar2"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.pillar2;
        }
        if (props.ContainsKey("Pillar3"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.pillar3;
        }

        // The six BloodWall keys are matched whole, so "BloodWallRightTop" does not also run the
        // "BloodWallRight" block.
        if (props.ContainsKey("BloodWallRightTop"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.bloodWallRightTop;
        }
        if (props.ContainsKey("BloodWallRight"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.bloodWallRight;
        }
        if (props.ContainsKey("BloodWallRightBottom"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.bloodWallRightBottom;
        }
        if (props.ContainsKey("BloodWallLeftTop"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.bloodWallLeftTop;
        }
        if (props.ContainsKey("BloodWallLeft"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.bloodWallLeft;
        }
        if (props.ContainsKey("BloodWallLeftBottom"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.bloodWallLeftBottom;
        }

        // PowerBox and the six power line and corner keys below it each select one objectType and
        // read no value.
        if (props.ContainsKey("PowerBox"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.powerBox;
        }
        if (props.ContainsKey("PowerHorizontalLine"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.powerHorizontal;
        }

        if (props.ContainsKey("PowerVerticalLine"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.powerVertical;
        }
        if (props.ContainsKey("PowerTopLeftCorner"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.powerTopLeft;
        }
        if (props.ContainsKey("PowerTopRightCorner"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.powerTopRight;
        }
        if (props.ContainsKey("PowerBottomLeftCorner"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.powerBottomLeft;
        }
        if (props.ContainsKey("PowerBottomRightCorner"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.powerBottomRight;
        }
        // Bird, though placed among scenery keys, follows the enemy direction rule: "-1" gives
        // false and anything else gives true.
        if (props.ContainsKey("Bird"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.bird;

            props.TryGetValue("Bird", out myString);
            if (int.Parse(myString) == -1)
                gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
        }


        // GlowMushroomLarge, GlowMushroomSmall, GlowLarge and GlowSmall are four separate whole
        // keys, and none of them reads a value.
        if (props.ContainsKey("GlowMushroomLarge"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.glowMushroomLarge;
        }

        if (props.ContainsKey("GlowMushroomSmall"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.glowMushroomSmall;
        }
        if (props.ContainsKey("GlowLarge"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.glowLarge;
        }

        if (props.ContainsKey("GlowSmall"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.glowSmall;
        }
        if (props.ContainsKey("RatHole"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.ratHole;
        }
        if (props.ContainsKey("WaterDrop"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.waterDrop;
        }

        // PurpleDrop inverts the mapping used by every other direction key: "-1" sets
        // startDirection to true, and any other number, such as "1", sets it to false.
        if (props.ContainsKey("PurpleDrop"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.purpleDrop;

            props.TryGetValue("PurpleDrop", out myString);
            if (int.Parse(myString) == -1)
                gameObject.GetComponent<LevelSpawnHolder>().startDirection = true;
            else gameObject.GetComponent<LevelSpawnHolder>().startDirection = false;
        }

        // BombWall adds BombWallSetup instead of a LevelSpawnHolder, plus a new BoxCollider2D on
        // every call.
        if (props.ContainsKey("BombWall"))
        {

            gameObject.AddComponent<BombWallSetup>();
            gameObject.AddComponent<BoxCollider2D>();
            // The offset moves the collider's centre half a unit right and half a unit up from the
            // object's pivot. GetComponent returns the first BoxCollider2D, which is the one just
            // added only if the object had none before.
            gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(0.5f, 0.5f);
            props.TryGetValue("BombWall", out myString);
            // The parsed whole number becomes explosionDelay, so "3" gives 3. A non-numeric value
            // throws after both components have already been added.
            gameObject.GetComponent<BombWallSetup>().explosionDelay = int.Parse(myString);
        }
        if (props.ContainsKey("SecretWall"))
        {
            // Checked before adding, so running HandleCustomProperties again on the same object
            // doesn't stack a second SecretWallSetup. The property value is ignored.
            if (gameObject.GetComponent<SecretWallSetup>() == null)
                gameObject.AddComponent<SecretWallSetup>();
        }
        if (props.ContainsKey("MusicBox"))
        {

            // Layer 2 is Unity's built-in Ignore Raycast layer.
            gameObject.layer = 2;
            gameObject.AddComponent<EventMusicBoxRoom>();
            // Expects a BoxCollider2D already on the object, such as one a BombWall key above adds
            // in the same call. Without one, GetComponent yields null and setting isTrigger
            // throws.
            BoxCollider2D myBoxCollider = gameObject.GetComponent<BoxCollider2D>();
            // As a trigger, the collider reports overlaps instead of blocking movement.
            myBoxCollider.isTrigger = true;

        }

        // Head and Lantern only set objectType. Because these blocks come last, either one
        // overrides the objectType written by any earlier matching key on the same object.
        if (props.ContainsKey("Head"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.head;
        }

        if (props.ContainsKey("Lantern"))
        {
            gameObject.AddComponent<LevelSpawnHolder>();
            gameObject.GetComponent<LevelSpawnHolder>().objectType = LevelSpawnHolder.TypeOfObjects.lantern;
        }
    }

    // Users can customize the prefab that the properties will be attached to
    public void CustomizePrefab(GameObject prefab)
    {
    }
}
