/*
 * Holds lists of integers grouped by area, each area under its own Inspector header, with separate
 * lists for collectibles, items, checkpoints and map pieces. As a ScriptableObject, its values
 * live in an asset edited in the Inspector. Nothing in this type reads or changes them; other code
 * uses the field names directly.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every list starts as an empty List&lt;int&gt;, so a newly created asset has no null lists before
/// values are entered.
/// </summary>
public class CompletionistData : ScriptableObject
{
    /// <summary>
    /// Header strings only label Inspector sections; code reaches the data through the field names.
    /// </summary>
    [Header("Bridge")]
    public List<int> bridgeCollectibles = new List<int>();
    public List<int> bridgeItems = new List<int>();
    public List<int> bridgeCheckpoints = new List<int>();
    public List<int> bridgeMapPieces = new List<int>();

    [Header("Catacombs")]
    public List<int> catacombsCollectibles = new List<int>();
    public List<int> catacombsItems = new List<int>();
    public List<int> catacombsCheckpoints = new List<int>();
    public List<int> catacombsMapPieces = new List<int>();

    [Header("Central")]
    public List<int> centralCollectibles = new List<int>();
    public List<int> centralItems = new List<int>();
    public List<int> centralCheckpoints = new List<int>();
    public List<int> centralMapPieces = new List<int>();

    [Header("Dungeon 1")]
    public List<int> dungeonOneCollectibles = new List<int>();
    public List<int> dungeonOneItems = new List<int>();
    public List<int> dungeonOneCheckpoints = new List<int>();
    public List<int> dungeonOneMapPieces = new List<int>();

    [Header("Dungeon 2")]
    public List<int> dungeonTwoCollectibles = new List<int>();
    public List<int> dungeonTwoItems = new List<int>();
    /// <summary>
    /// Dungeon 2 has only collectibles, items and map pieces, with no checkpoint list unlike most
    /// areas.
    /// </summary>
    public List<int> dungeonTwoMapPieces = new List<int>();

    [Header("Dungeon 3")]
    public List<int> dungeonThreeCollectibles = new List<int>();
    public List<int> dungeonThreeItems = new List<int>();
    /// <summary>
    /// Dungeon 3 likewise has no checkpoint list.
    /// </summary>
    public List<int> dungeonThreeMapPieces = new List<int>();

    [Header("Dungeon 4")]
    public List<int> dungeonFourCollectibles = new List<int>();
    public List<int> dungeonFourItems = new List<int>();
    public List<int> dungeonFourCheckpoints = new List<int>();
    public List<int> dungeonFourMapPieces = new List<int>();

    [Header("Farm")]
    public List<int> farmCollectibles = new List<int>();
    public List<int> farmItems = new List<int>();
    public List<int> farmCheckpoints = new List<int>();
    public List<int> farmMapPieces = new List<int>();

    [Header("Fortress")]
    public List<int> fortressCollectibles = new List<int>();
    public List<int> fortressItems = new List<int>();
    public List<int> fortressCheckpoints = new List<int>();
    public List<int> fortressMapPieces = new List<int>();

    [Header("Garden")]
    public List<int> gardenCollectibles = new List<int>();
    public List<int> gardenItems = new List<int>();
    public List<int> gardenCheckpoints = new List<int>();
    public List<int> gardenMapPieces = new List<int>();

    [Header("Mire")]
    public List<int> mireCollectibles = new List<int>();
    public List<int> mireItems = new List<int>();
    public List<int> mireCheckpoints = new List<int>();
    public List<int> mireMapPieces = new List<int>();

    [Header("Tower")]
    public List<int> towerCollectibles = new List<int>();
    public List<int> towerItems = new List<int>();
    public List<int> towerCheckpoints = new List<int>();
    public List<int> towerMapPieces = new List<int>();

    [Header("Town")]
    public List<int> townCollectibles = new List<int>();
    public List<int> townItems = new List<int>();
    public List<int> townCheckpoints = new List<int>();
    public List<int> townMapPieces = new List<int>();

    [Header("Valley")]
    public List<int> valleyCollectibles = new List<int>();
    public List<int> valleyItems = new List<int>();
    public List<int> valleyCheckpoints = new List<int>();
    public List<int> valleyMapPieces = new List<int>();

    [Header("Village")]
    public List<int> villageCollectibles = new List<int>();
    public List<int> villageItems = new List<int>();
    public List<int> villageCheckpoints = new List<int>();
    public List<int> villageMapPieces = new List<int>();

    /// <summary>
    /// Mountains is the last group; each area repeats the same pattern of public List&lt;int&gt;
    /// fields under one header.
    /// </summary>
    [Header("Mountains")]
    public List<int> mountainsCollectibles = new List<int>();
    public List<int> mountainsItems = new List<int>();
    public List<int> mountainsCheckpoints = new List<int>();
    public List<int> mountainsMapPieces = new List<int>();

}
