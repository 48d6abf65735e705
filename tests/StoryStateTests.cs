// Story and puzzle state that chains record in the save and restore from it (J62).
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Event chains write story and puzzle state into the save, and the tests check what comes back.
/// Manage and Gem build the chain steps and gem objects the first test uses. That test saves,
/// restarts and loads; the second checks that a saved log height is applied when the step runs.
/// </summary>
public class StoryStateTests : Scene
{
	/// <summary>
	/// Nested calls chain in run order: Manage(chain, reset, Manage(chain, delete)) runs reset and
	/// then delete.
	/// </summary>
	static EventManageSave Manage(GameObject chain, EventManageSave.Types type, EventBase next = null)
	{
		EventManageSave step = Chains.Step<EventManageSave>(chain, next);
		step.type = type;
		return step;
	}

	/// <summary>
	/// The renderer's enabled flag is how the test sees that a saved gem comes back hidden.
	/// </summary>
	static GemScript Gem(int id)
	{
		GemScript gem = new GameObject("Gem" + id).AddComponent<GemScript>();
		gem.gemId = id;
		gem.gameObject.AddComponent<SpriteRenderer>();
		gem.gameObject.AddComponent<BoxCollider2D>();
		return gem;
	}

	[Fact]
	public void SavedGemsEventsAndTheBookComeBackOnceAndResetAndDeleteClearThem()
	{
		Boot();
		Host.Build(() =>
		{
			GameObject chain = new GameObject("GemBroken");
			// Steps are made last-first, each taking the one after it, so the run order is gem 7
			// twice, event 31, the book, then the save.
			EventSetSaveEvent saveEvent = Chains.Step<EventSetSaveEvent>(chain, Chains.Step<EventSaveBookGiven>(chain, Manage(chain, EventManageSave.Types.save)));
			saveEvent.eventId = 31;
			GemScript gem = Gem(7);
			// Saving gem 7 twice checks that destroyedGems still holds it only once.
			EventSaveGemId again = Chains.Step<EventSaveGemId>(chain, saveEvent);
			again.gem = gem;
			EventSaveGemId first = Chains.Step<EventSaveGemId>(chain, again);
			first.gem = gem;
			chain.AddComponent<EventStart>().nextInLine = first;
		});
		Host.Frames(2);
		Restart();

		Host.RegisterScene(FirstScene.Name, () =>
		{
			FirstScene.Build();
			GameObject chain = new GameObject("Continue");
			// This load step is what brings the saved values back before the asserts below.
			chain.AddComponent<EventStart>().nextInLine = Manage(chain, EventManageSave.Types.load);
		});
		GemScript loaded = null;
		Host.RegisterScene("Valley", () =>
		{
			loaded = Gem(7);
			GameObject chain = new GameObject("NewStart");
			Chains.OnKey(KeyCode.I, Manage(chain, EventManageSave.Types.reset, Manage(chain, EventManageSave.Types.delete)));
		});
		Host.Start(FirstScene.Name);
		Host.Frames(2);
		// Only one 7 although it was saved twice; the 25 in collectedItems comes with the book.
		Assert.Equal(new[] { 7 }, SaveManager.instance.destroyedGems);
		Assert.Equal(new[] { 31 }, SaveManager.instance.savedEventVariables);
		Assert.Equal(1, SaveManager.instance.book);
		Assert.Contains(25, SaveManager.instance.collectedItems);
		Host.Start("Valley");
		Host.Frames(2);
		// A new gem with the saved id 7 starts with its renderer off.
		Assert.False(loaded.GetComponent<SpriteRenderer>().enabled);

		Tap(KeyCode.I);
		Assert.Empty(SaveManager.instance.destroyedGems);
		Assert.Empty(SaveManager.instance.savedEventVariables);
		Assert.False(File.Exists(Path.Combine(dataFolder, "SaveSlot" + SystemSaveSettings.instance.saveFileIndex + ".dat")));
	}

	// Entering Dungeon2, the logs are put back at their saved heights (an unsaved one stays) and the chain goes on.
	[Fact]
	public void TheLogsComeBackAtTheirSavedHeightsAndTheChainGoesOn()
	{
		Boot();
		// Only the first log has a saved height; the second keeps its placed y of 1.
		SaveManager.instance.dTwoLogHeight1 = 4f;
		GameObject first = null;
		GameObject second = null;
		Chain<EventDungeonTwoLogHeights>(step =>
		{
			first = Chains.Mark("Log1", new Vector2(3f, 1f)).gameObject;
			second = Chains.Mark("Log2", new Vector2(6f, 1f)).gameObject;
			step.logs = new[] { first, second };
			// Step 52 after the logs shows that the chain went on, since its id turns up in
			// savedEventVariables.
			step.nextInLine = Chains.Marks(52);
		});
		Assert.Equal(new Vector3(3f, 4f, 0f), first.transform.position);
		Assert.Equal(new Vector3(6f, 1f, 0f), second.transform.position);
		Assert.Contains(52, SaveManager.instance.savedEventVariables);
	}
}
