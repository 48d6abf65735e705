// J25: assist mode: quick respawn in the last room, with the block she stood on, and items on the map.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AssistTests : Scene
{
	[Fact]
	public void WithQuickRespawnOnADeathReloadsTheLastRoomWithTheBlockSheStoodOn()
	{
		// Valley: she enters near the end of the first room; spikes wait in the second.
		Areas.Register("Valley", 2, new[] { Areas.Entrance(37.5f, 0) }, () =>
		{
			Areas.Zoe.GetComponent<pl_AttackMagic>().magicList[0] = Areas.Block();
			Popup();
			Areas.Zone("Spikes", 50f, 2f, 1f).AddComponent<DamageTrigger>().damageValue = 3;
		});
		Host.Start("Valley");
		// The slot she plays holds the block and its water skill: a room keeps only such a block.
		SaveManager.instance.blockMagic = 1;
		SaveManager.instance.skillBlockThree = 1;
		Host.Seconds(1.5f);

		// A scene's event shows the popup once (no script calls it): both options on, then back.
		AssistModePopup.instance.ShowPopup();
		Host.Seconds(0.5f);
		Tap(KeyCode.Return);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Assert.Equal(new[] { "Assist_On", "Assist_On" }, AssistModePopup.instance.valueList.ConvertAll(t => t.text));
		Tap(KeyCode.Escape);
		Assert.Equal((1, 1), (SystemSaveSettings.instance.assistModeRespawn, SystemSaveSettings.instance.assistItemOnMap));

		// A block at the room's edge: she jumps on it and walks on into the next room with it under her, then onto
		// the spikes.
		Tap(KeyCode.Escape);
		Host.Press(KeyCode.RightArrow);
		Host.Tap(KeyCode.Return);
		Host.Frames(18);
		Host.Release(KeyCode.RightArrow);
		Host.Seconds(0.5f);
		Areas.WalkRightTo(48.5f);
		Vector2 snapshot = new Vector2(SaveManager.instance.assistPlayerStartX, SaveManager.instance.assistPlayerStartY);
		Assert.InRange(snapshot.x, 40.45f, 41f);
		Assert.Equal(Level.StandY(1.5f), snapshot.y, 1);
		Host.Seconds(0.5f);
		Assert.Equal(pl_States.ZoeStates.dead, pl_States.instance.state);

		Host.Seconds(5f);
		Assert.Equal("Valley", SceneManager.GetActiveScene().name);
		Assert.Equal(snapshot, (Vector2)pl_Movement.instance.transform.position);
		Assert.Equal(new Vector3(60f, 10f, -10f), CameraScript.instance.transform.position);
		Assert.Equal(Areas.Background(1), (Vector2)CameraScript.instance.parallaxObject.transform.position);
		Vector2 block = pl_AttackMagic.instance.spawnedBlock.transform.position;
		Assert.Equal(snapshot.x, block.x, 2);
		Assert.Equal(0.75f, block.y, 2);
	}

	// The popup's two rows, each with its value that reads off or on.
	static void Popup()
	{
		AssistModePopup popup = Level.New<AssistModePopup>("AssistModePopup");
		foreach (string row in new[] { "Assist_QuickRespawn", "Assist_ItemsOnMap" })
		{
			popup.navigationList.Add(Menus.Label(row, popup.transform));
			popup.valueList.Add(Menus.Label(row + "Value", popup.transform, "Assist_Off", "Assist_On"));
		}
		popup.descriptionText = Menus.Label("Assist_Description", popup.transform, "Assist_QuickRespawnDescription", "Assist_ItemsOnMapDescription");
		Menus.Fill(popup);
	}
}
