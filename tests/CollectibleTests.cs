// Collecting orbs, tears and keys: inventory, save lists, popups, the pickup's save and the reload (J32).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CollectibleTests : Scene
{
	// A level whose floor holds, from Zoe at x 5 on: orb 1, tear 3, key 4 and orb 2.
	static void CollectLevel()
	{
		WorldPieces.Build(5f);
		WorldPieces.Marker("Orb", 1, 8f, 1f);
		WorldPieces.Marker("Tear", 3, 11f, 1f);
		WorldPieces.Marker("Key", 4, 14f, 1f);
		WorldPieces.Marker("Orb", 2, 17f, 1f);
	}

	// Every text shown on screen over the given seconds.
	static HashSet<string> TextsOver(float seconds)
	{
		HashSet<string> seen = new HashSet<string>();
		for (int i = 0; i < seconds * 60f; i++)
		{
			Host.Frame();
			seen.UnionWith(Host.ScreenTexts());
		}
		return seen;
	}

	[Fact]
	public void WalkingThroughAnOrbATearAndAKeyAddsEachOnceAndTheReloadKeepsThem()
	{
		Host.Build(CollectLevel);
		// As the save loaded it: orb 2 was taken before.
		SaveManager.instance.collectedOrbs.Add(2);
		Host.Frames(2);
		Assert.Equal(new[] { 1 }, Object.FindObjectsOfType<OrbScript>().Select(o => o.orbId));

		Host.Press(KeyCode.RightArrow);
		HashSet<string> seen = TextsOver(2f);
		Host.Release(KeyCode.RightArrow);
		Assert.True(pl_Movement.instance.transform.position.x > 18f);
		seen.UnionWith(TextsOver(11f));
		Assert.Contains(TranslationsManager.instance.FindOutput("InfoPopup_Orb"), seen);
		Assert.Contains(TranslationsManager.instance.FindOutput("InfoPopup_Tear"), seen);
		Assert.Contains(TranslationsManager.instance.FindOutput("InfoPopup_KeyPickup"), seen);

		InventoryManager inventory = InventoryManager.instance;
		Assert.Equal((1, 1, 1, 1, 1), (inventory.totalOrbCount, inventory.availableOrbsToSpend, inventory.totalTearCount, inventory.availableTearsToSpend, inventory.keys));
		Assert.Equal(new[] { 2, 1 }, SaveManager.instance.collectedOrbs);
		Assert.Equal(new[] { 3 }, SaveManager.instance.collectedTears);
		Assert.Equal(new[] { 1, 3, 4 }, SaveManager.instance.collectedItems);
		// The key's pickup saved the slot.
		Assert.True(File.Exists(Path.Combine(dataFolder, "SaveSlot0.dat")));

		Restart();
		Host.Build(CollectLevel);
		SaveManager.instance.Load();
		Host.Frames(2);
		Assert.Equal(new[] { 2, 1 }, SaveManager.instance.collectedOrbs);
		Assert.Equal(new[] { 3 }, SaveManager.instance.collectedTears);
		Assert.Equal(new[] { 1, 3, 4 }, SaveManager.instance.collectedItems);
		Assert.Equal((1, 1), (InventoryManager.instance.keys, InventoryManager.instance.totalTearCount));
		Assert.Empty(Object.FindObjectsOfType<OrbScript>());
		Assert.Empty(Object.FindObjectsOfType<TearScript>());
		Assert.Empty(Object.FindObjectsOfType<ItemPickup>());
	}
}
