// A chain that drives an NPC (J61): it picks Ole's hint from the saved ids, starts his dialog and, after it, runs him to
// his place.
using UnityEngine;
using Xunit;

public class NpcChainTests : Scene
{
	static DialogFiles Hint(string name, int lines)
	{
		Dialog[] dialogs = new Dialog[lines];
		for (int i = 0; i < lines; i++)
		{
			dialogs[i] = Dialogs.Line(name + (i + 1), Dialog.Speakers.npc, null);
		}
		return Dialogs.File("Ole", name, false, dialogs);
	}

	// A level with Zoe at x 5 and Ole at x 25 facing left; walking in at x 12 starts his chain: the hint for the
	// first of events 10 and 11 not yet saved, his dialog, then after it he runs to x 35 and event 11 is saved.
	static void OleLevel()
	{
		Level.Build(5f);
		Dialogs.Gui();
		NpcScript ole = Level.New<NpcScript>("Ole");
		ole.gameObject.AddComponent<SpriteRenderer>();
		ole.gameObject.AddComponent<Animator>();
		ole.transform.position = new Vector2(25f, Level.StandY(0f));
		ole.transform.localScale = new Vector3(-1f, 1f, 1f);

		EventOleHint hint = Areas.Chain<EventOleHint>("OleHint", 12f, 2f);
		hint.npc = ole;
		hint.ids = new[] { 10, 11 };
		hint.hints = new[] { Hint("Ole_Hint10_", 1), Hint("Ole_Hint11_", 2), Hint("Ole_AllDone", 1) };
		EventAddEventAfterDialog after = Chains.Then<EventAddEventAfterDialog>(hint);
		after.npc = ole;
		EventTriggerDialog talk = Chains.Then<EventTriggerDialog>(after);
		talk.npc = ole;

		EventNpcRun run = Level.New<EventNpcRun>("OleRuns");
		run.npc = ole;
		run.destination = Chains.Mark("OlesPlace", new Vector2(35f, 0f));
		Chains.Then<EventSetSaveEvent>(run).eventId = 11;
		after.newEventAfterDialog = run;
	}

	[Fact]
	public void TheChainTalksWithTheHintOfTheFirstUnsavedIdAndRunsOleToHisPlaceAfter()
	{
		Host.Build(OleLevel);
		SaveManager.instance.savedEventVariables.Add(10);
		DialogGui gui = DialogGui.instance;
		Transform ole = GameObject.Find("Ole").transform;
		Host.Frames(2);

		Areas.WalkRightTo(12f);
		Host.Seconds(1f);
		Assert.Equal(pl_States.ZoeStates.dialog, pl_States.instance.state);
		Assert.Contains("Ole_Hint11_1", gui.dialogText.text);
		Assert.Equal("Ole", gui.speakerName.text);
		// She is walked to her place in front of him.
		Assert.InRange(pl_Movement.instance.transform.position.x, 19f, 21f);

		Tap(KeyCode.Return, 60);
		Assert.Contains("Ole_Hint11_2", gui.dialogText.text);
		Assert.Equal(25f, ole.position.x);
		Tap(KeyCode.Return);
		Host.Seconds(3f);
		Assert.False(gui.parentNode.activeSelf);
		Assert.Equal(pl_States.ZoeStates.navigating, pl_States.instance.state);
		Assert.InRange(ole.position.x, 34.7f, 35.3f);
		Assert.Equal(1f, ole.localScale.x);
		Assert.Equal(new[] { 10, 11 }, SaveManager.instance.savedEventVariables);
	}
}
