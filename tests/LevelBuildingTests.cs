// Building a level from its Tiled map: markers become prefabs, the level setup sorts the map's layers (J28).
using System.Collections.Generic;
using System.Linq;
using SuperTiled2Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// Every numbered line in the level-building test and the main-menu tests below sits inside a test
/// body, a helper or the class declaration, so the class line here holds only the general rule the
/// whole class relies on: each check reads what the running scene left behind after the frames or
/// seconds that come before it.
/// </summary>
public class LevelBuildingTests : Scene
{
	[Fact]
	public void MarkersSpawnTheirPrefabsWithTheirIdsAndTheSetupHandsTheLayersOn()
	{
		// The managers come first so the save and settings instances exist before the test writes
		// to them; the level built afterwards reads those values when it sets itself up.
		Host.Build(Level.Managers);
		// As the save loaded them: orb 2 was taken and door 8 opened; the settings hide the backgrounds, at 1280x720.
		SaveManager.instance.collectedOrbs.Add(2);
		// With orb 2 taken and puzzle 8 open, only the first orb marker and the first KeyDoor
		// marker (id 7) should spawn anything, which is why a single orb and a single door are
		// expected below.
		SaveManager.instance.savedPuzzleVariables.Add(8);
		SystemSaveSettings.instance.removeBackground = 1;
		SystemSaveSettings.instance.resolutionIndex = 1;
		List<GameObject> markers = new List<GameObject>();
		Dictionary<string, GameObject> layers = new Dictionary<string, GameObject>();
		Host.Build(() =>
		{
			Level.Camera(new Vector2(20f, 10f));
			Level.Zoe(new Vector2(5f, Level.StandY(0f)));
			WorldPieces.Holder();
			GameObject map = new GameObject("Map");
			map.AddComponent<SuperMap>();
			// Of these seven layers, the test expects the three background-like ones to go to the
			// camera, Automap and GridTiles to go to the debug manager, and Automap, GridTiles and
			// Sprites to be hidden.
			foreach (string name in new[] { "BackgroundGFX3", "BackgroundGFX5", "LevelGFX1", "Shadow", "Automap", "GridTiles", "Sprites" })
			{
				layers[name] = Level.Child(name, map.transform);
			}
			GameObject chain = new GameObject("LevelSetup");
			chain.AddComponent<EventStart>().nextInLine = chain.AddComponent<EventLevelSetup>();
			GameObject objects = new GameObject("Objects");
			objects.AddComponent<SuperObjectLayer>();
			objects.transform.SetParent(map.transform);
			markers.Add(WorldPieces.Marker("Orb", 1, 4f, 3f, objects.transform));
			markers.Add(WorldPieces.Marker("Orb", 2, 10f, 3f, objects.transform));
			markers.Add(WorldPieces.Marker("Tear", 3, 14f, 5f, objects.transform));
			markers.Add(WorldPieces.Marker("Key", 4, 18f, 3f, objects.transform));
			markers.Add(WorldPieces.Marker("KeyDoor", 7, 22f, 4f, objects.transform));
			markers.Add(WorldPieces.Marker("KeyDoor", 8, 30f, 4f, objects.transform));
		});
		// Two frames give the EventStart chain time to run EventLevelSetup and turn the markers
		// into their prefabs.
		Host.Frames(2);

		// Every marker is switched off, including those whose ids were already taken and which
		// spawned nothing.
		Assert.All(markers, m => Assert.False(m.activeSelf));
		OrbScript orb = Assert.Single(Object.FindObjectsOfType<OrbScript>());
		// The orb, tear and key appear at their marker plus (0.5, 0.5), so (4, 3) gives (4.5,
		// 3.5); the door sits at (23, 2) from its marker at (22, 4), a different offset.
		Assert.Equal((1, new Vector2(4.5f, 3.5f)), (orb.orbId, (Vector2)orb.transform.position));
		TearScript tear = Assert.Single(Object.FindObjectsOfType<TearScript>());
		Assert.Equal((3, new Vector2(14.5f, 5.5f)), (tear.tearId, (Vector2)tear.transform.position));
		ItemPickup key = Assert.Single(Object.FindObjectsOfType<ItemPickup>());
		Assert.Equal((4, new Vector2(18.5f, 3.5f)), (key.itemId, (Vector2)key.transform.position));
		LockedKeyDoorScript door = Assert.Single(Object.FindObjectsOfType<LockedKeyDoorScript>());
		Assert.Equal((7, new Vector2(23f, 2f)), (door.puzzleId, (Vector2)door.transform.position));

		Assert.Equal(new[] { "BackgroundGFX3", "BackgroundGFX5", "Shadow" }, CameraScript.instance.backgroundLayers.Select(l => l.name));
		Assert.Equal(new[] { layers["Automap"] }, DebugManager.instance.automapNode);
		Assert.Same(layers["GridTiles"], DebugManager.instance.gridTilesNode);
		Assert.Equal(new[] { "BackgroundGFX3", "BackgroundGFX5", "LevelGFX1", "Shadow" }, layers.Values.Where(l => l.activeSelf).Select(l => l.name));
		// The camera hides its backgrounds some time after setup, so 0.3 seconds pass before the
		// layers are checked again.
		Host.Seconds(0.3f);
		// The camera hides the backgrounds it was handed, as the settings ask; the setup applies the resolution.
		Assert.Equal(new[] { "LevelGFX1" }, layers.Values.Where(l => l.activeSelf).Select(l => l.name));
		Assert.Equal((1280, 720), (Screen.width, Screen.height));
	}
}
