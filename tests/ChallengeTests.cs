// Timed side challenges from event chains: the cathedral door, the race, the bridge sneak (J67).
using System.IO;
using UnityEngine;
using Xunit;

public class ChallengeTests : Scene
{
	static T Step<T>(string name, EventBase next = null) where T : EventBase
	{
		T step = new GameObject(name).AddComponent<T>();
		step.nextInLine = next;
		return step;
	}

	static EventStartOnGetKey OnKey(KeyCode key, EventBase next)
	{
		EventStartOnGetKey start = Step<EventStartOnGetKey>("On" + key, next);
		Inspector(start, "keyToPress", key);
		Inspector(start, "otherEventsToTrigger", new EventBase[0]);
		return start;
	}

	static EventSetSaveEvent Saves(int id)
	{
		EventSetSaveEvent save = Step<EventSetSaveEvent>("Save" + id);
		save.eventId = id;
		return save;
	}

	[Fact]
	public void TheDoorAndTheRaceKeepTheirTwoMinutesAndTheBridgeSneakIsGrantedOnTheSecondBox()
	{
		GameObject door = null;
		EventNinjaRaceManager won = null, lost = null;
		EventBridgeAchievement[] boxes = new EventBridgeAchievement[2];
		Host.RegisterScene(FirstScene.Name, FirstScene.Build);
		Host.Start(FirstScene.Name);
		Host.Build(() =>
		{
			new GameObject("InventoryManager").AddComponent<InventoryManager>();
			new GameObject("SettingsManager").AddComponent<SettingsManager>().enabled = false;
			new GameObject("EventBridgeManager").AddComponent<EventBridgeManager>();
			Step<EventStart>("AtStart", Step<EventDomKyrkan>("BellRung"));
			EventDomkyrkanManager cathedral = Step<EventDomkyrkanManager>("Cathedral");
			door = new GameObject("Door");
			door.transform.position = new Vector2(10f, 0f);
			cathedral.doorObject = door;
			cathedral.closeDoorSfx = ScriptableObject.CreateInstance<AudioFiles>();
			cathedral.closeDoorSfx.audioClip = new[] { AudioClip.Create("Close", 4410, 1, 44100, false) };

			won = Step<EventNinjaRaceManager>("RaceWon");
			won.loseRaceEvent = Saves(1);
			lost = Step<EventNinjaRaceManager>("RaceLost");
			lost.loseRaceEvent = Saves(2);
			EventNinjaRace startWon = Step<EventNinjaRace>("StartWon");
			startWon.ninjaManager = won;
			EventNinjaRace startLost = Step<EventNinjaRace>("StartLost", startWon);
			startLost.ninjaManager = lost;
			OnKey(KeyCode.R, startLost);
			OnKey(KeyCode.F, won);
			for (int i = 0; i < 2; i++)
			{
				boxes[i] = Step<EventBridgeAchievement>("Box" + i);
				boxes[i].boxColToSend = boxes[i].gameObject.AddComponent<BoxCollider2D>();
				OnKey(KeyCode.Alpha1 + i, boxes[i]);
			}
		});
		Host.Frames(2);
		Assert.Equal(new Vector3(10f, 3f, 0f), door.transform.position);

		Tap(KeyCode.R);
		Host.Seconds(60f);
		Tap(KeyCode.F);
		Tap(KeyCode.Alpha1);
		Assert.False(File.Exists(Path.Combine(dataFolder, "achievements.txt")));
		Tap(KeyCode.Alpha2);
		Assert.Equal(new[] { "ACH_BRIDGESNEAK" }, File.ReadAllLines(Path.Combine(dataFolder, "achievements.txt")));
		Assert.Equal(new Vector3(10f, 3f, 0f), door.transform.position);
		Assert.Empty(SaveManager.instance.savedEventVariables);

		Host.Seconds(62f);
		Assert.Equal(new Vector3(10f, 0f, 0f), door.transform.position);
		Assert.Equal(new[] { 2 }, SaveManager.instance.savedEventVariables);
	}
}
