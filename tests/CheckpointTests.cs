// J29: resting at a checkpoint: saving, turning it into a warp with a tear, and warping to another area's checkpoint.
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CheckpointTests : Scene
{
	// Where checkpoint 2 of the First Dungeon stands, and the camera on it.
	static readonly Vector2 dungeonCheckpoint = new Vector2(50f, Level.StandY(0f));

	[Fact]
	public void SheSavesSpendsATearToMakeAWarpAndWarpsToTheDungeonsCheckpoint()
	{
		// Valley: checkpoint 3 at x 8, a tear at x 11, checkpoint 1 at x 14; the map shows both warps of the game.
		Areas.Register("Valley", 1, new[] { Areas.Entrance(5f, 0) }, () =>
		{
			Checkpoint(3, 8f);
			Object.Instantiate(WorldPieces.Tear(), new Vector2(11f, 1f), Quaternion.identity);
			Checkpoint(1, 14f);
			WarpManager();
		});
		Areas.Register("Dungeon1", 2, new[] { Areas.Entrance(5f, 0) });
		Host.Start("Valley");
		// The slot she plays holds the map, and the dungeon's checkpoint is a warp already.
		SaveManager.instance.map = 1;
		SaveManager.instance.warpableCheckpoints.Add(2);
		Host.Seconds(1.5f);
		CheckpointWarpManager warps = CheckpointWarpManager.instance;

		Areas.WalkRightTo(7.8f);
		Tap(KeyCode.UpArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Assert.Contains("You have no tears", Host.ScreenTexts());
		Tap(KeyCode.Escape);

		Areas.WalkRightTo(13.8f);
		Assert.Equal(1, InventoryManager.instance.availableTearsToSpend);
		Tap(KeyCode.UpArrow);
		Tap(KeyCode.Return);
		DaldaliaData saved = Slot();
		Assert.Equal("Valley", saved.cp_area);
		Assert.Equal(pl_Movement.instance.transform.position.x, saved.playerStartX);

		Tap(KeyCode.UpArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Assert.Equal(0, InventoryManager.instance.availableTearsToSpend);
		Assert.Equal(new[] { 2, 1 }, SaveManager.instance.warpableCheckpoints);
		Assert.Equal("Warp", warps.warpText.text);
		Tap(KeyCode.Return);
		Assert.Equal(new[] { 1, 2 }, warps.availableWarpCheckpoints.ConvertAll(i => i.GetComponent<MapPiece>().checkpointId));
		Assert.Contains("Valley", Host.ScreenTexts());

		Tap(KeyCode.RightArrow);
		Assert.Contains("First Dungeon", Host.ScreenTexts());
		Tap(KeyCode.Return);
		Host.Seconds(2.5f);
		Assert.Equal("Dungeon1", SceneManager.GetActiveScene().name);
		Assert.Equal(dungeonCheckpoint, (Vector2)pl_Movement.instance.transform.position);
		Assert.Equal(new Vector3(60f, 10f, -10f), CameraScript.instance.transform.position);
	}

	// The slot file as the game wrote it.
	DaldaliaData Slot()
	{
		using (FileStream file = File.OpenRead(Directory.GetFiles(dataFolder, "SaveSlot*")[0]))
		{
			return (DaldaliaData)new BinaryFormatter().Deserialize(file);
		}
	}

	static void Checkpoint(int id, float x)
	{
		GameObject go = Areas.Zone("Checkpoint" + id, x, 2f);
		go.AddComponent<SpriteRenderer>().sprite = Level.Sprite("Checkpoint");
		CheckpointScript checkpoint = go.AddComponent<CheckpointScript>();
		checkpoint.checkpointId = id;
		checkpoint.warpSprite = Level.Sprite("Warp");
	}

	// The rest popup with its two entries and the warp map, with the game's warps: checkpoint 1 in the Valley and 2 in the
	// First Dungeon; on the pause menu's map each has its piece, side by side.
	static void WarpManager()
	{
		CheckpointWarpManager warps = Level.New<CheckpointWarpManager>("CheckpointWarpManager");
		LabelLocalization label = warps.gameObject.AddComponent<LabelLocalization>();
		label.multipleStrings = new[] { "Transform", "Warp" };
		label.delayFirstCustomStart = 0.1f;
		Menus.Fill(warps, 2);
		warps.checkPointDatas = new[]
		{
			new CheckPointData { checkpointId = 1, sceneName = "Valley", playerPosition = new Vector2(14f, Level.StandY(0f)), cameraPosition = Areas.Room(0), areaIndexId = "AreaName_Valley" },
			new CheckPointData { checkpointId = 2, sceneName = "Dungeon1", playerPosition = dungeonCheckpoint, cameraPosition = Areas.Room(1), areaIndexId = "AreaName_Dungeon1" },
		};
		// The map's area names by index, then its completion label at 20, which the warp map shows for the chosen warp.
		LabelLocalization mapLabel = Areas.Pause.gameObject.AddComponent<LabelLocalization>();
		mapLabel.multipleStrings = Enumerable.Range(0, 21).Select(i => i == 20 ? "Map_Completion" : "Map_Area" + i).ToArray();
		mapLabel.delayFirstCustomStart = 0.1f;
		for (int id = 1; id <= 2; id++)
		{
			MapPiece piece = Menus.Child("Piece" + id, Areas.Pause.mapNode.transform).AddComponent<MapPiece>();
			piece.transform.localPosition = new Vector2(id * 20f, 0f);
			piece.gameObject.AddComponent<Image>();
			piece.checkpointId = id;
			piece.checkpointImage = Menus.Child("Checkpoint", piece.transform).AddComponent<Image>();
			piece.wingedImage = Level.Sprite("Winged");
		}
	}
}
