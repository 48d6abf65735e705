// Timed side challenges from event chains: the cathedral door, the race, the bridge sneak (J67).
using System.IO;
using UnityEngine;
using Xunit;

public class ChallengeTests : Scene
{
	[Fact]
	public void TheDoorAndTheRaceKeepTheirTwoMinutesAndTheBridgeSneakIsGrantedOnTheSecondBox()
	{
		GameObject door = null;
		EventNinjaRaceManager won = null, lost = null;
		EventBridgeAchievement[] boxes = new EventBridgeAchievement[2];
		Boot();
		Host.Build(() =>
		{
			new GameObject("InventoryManager").AddComponent<InventoryManager>();
			new GameObject("SettingsManager").AddComponent<SettingsManager>().enabled = false;
			new GameObject("EventBridgeManager").AddComponent<EventBridgeManager>();
			// At load EventStart hands on to the bell step; two frames later the door stands 3
			// above its own y of 0.
			Chains.Step<EventStart>(new GameObject("AtStart"), Chains.Step<EventDomKyrkan>(new GameObject("BellRung")));
			EventDomkyrkanManager cathedral = Chains.Step<EventDomkyrkanManager>(new GameObject("Cathedral"));
			door = new GameObject("Door");
			door.transform.position = new Vector2(10f, 0f);
			cathedral.doorObject = door;
			cathedral.closeDoorSfx = Level.Sound("Close");

			won = Chains.Step<EventNinjaRaceManager>(new GameObject("RaceWon"));
			won.loseRaceEvent = Chains.Marks(1);
			lost = Chains.Step<EventNinjaRaceManager>(new GameObject("RaceLost"));
			lost.loseRaceEvent = Chains.Marks(2);
			EventNinjaRace startWon = Chains.Step<EventNinjaRace>(new GameObject("StartWon"));
			startWon.ninjaManager = won;
			// startLost hands on to startWon, so one press of R starts both races.
			EventNinjaRace startLost = Chains.Step<EventNinjaRace>(new GameObject("StartLost"), startWon);
			startLost.ninjaManager = lost;
			Chains.OnKey(KeyCode.R, startLost);
			// F goes straight to the won race's manager; after that its lose mark 1 never shows
			// up, while the lost race's mark 2 does.
			Chains.OnKey(KeyCode.F, won);
			for (int i = 0; i < 2; i++)
			{
				boxes[i] = Chains.Step<EventBridgeAchievement>(new GameObject("Box" + i));
				boxes[i].boxColToSend = boxes[i].gameObject.AddComponent<BoxCollider2D>();
				// Alpha1 + i gives the keys 1 and 2, one for each box.
				Chains.OnKey(KeyCode.Alpha1 + i, boxes[i]);
			}
		});
		Host.Frames(2);
		Assert.Equal(new Vector3(10f, 3f, 0f), door.transform.position);

		Tap(KeyCode.R);
		Host.Seconds(60f);
		Tap(KeyCode.F);
		Tap(KeyCode.Alpha1);
		// One box alone writes no achievement; the second box writes ACH_BRIDGESNEAK.
		Assert.False(File.Exists(Path.Combine(dataFolder, "achievements.txt")));
		Tap(KeyCode.Alpha2);
		Assert.Equal(new[] { "ACH_BRIDGESNEAK" }, File.ReadAllLines(Path.Combine(dataFolder, "achievements.txt")));
		Assert.Equal(new Vector3(10f, 3f, 0f), door.transform.position);
		Assert.Empty(SaveManager.instance.savedEventVariables);

		// After these 62 seconds more than two minutes have passed since R: the door is back at y
		// 0 and only the lost race has saved its mark.
		Host.Seconds(62f);
		Assert.Equal(new Vector3(10f, 0f, 0f), door.transform.position);
		Assert.Equal(new[] { 2 }, SaveManager.instance.savedEventVariables);
	}
}
