// Items given and taken by an event chain, with their popups (J63).
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EventItemTests : Scene
{
	[Fact]
	public void WalkingInGivesTheCloakAndAnOrbWithTheirPopupsAndTakesTheNugget()
	{
		Text itemName = null;
		Host.RegisterScene(Level.Name, () =>
		{
			Level.Build(5f);
			WorldPieces.Popups();
			WorldPieces.Pause();
			Level.Music().valley = Level.Song("Valley");
			ItemPickupGui gui = Level.New<ItemPickupGui>("ItemPickupGui");
			gui.parentNode = Level.Child("Window", gui.transform);
			gui.itemImage = gui.parentNode.AddComponent<Image>();
			itemName = gui.itemNameText = Level.Child("Name", gui.parentNode.transform).AddComponent<Text>();
			gui.itemDescriptionText = Level.Child("Description", gui.parentNode.transform).AddComponent<Text>();
			gui.itemSecondDescriptionText = Level.Child("Second", gui.parentNode.transform).AddComponent<Text>();

			GameObject chest = new GameObject("Chest");
			// The box spans x 8.5 to 9.5 and y -0.25 to 2.75, in the path of the player walking
			// right.
			chest.transform.position = new Vector2(9f, 1.25f);
			chest.AddComponent<BoxCollider2D>().size = new Vector2(1f, 3f);
			EventRemoveItem take = chest.AddComponent<EventRemoveItem>();
			take.itemsToRemove = EventRemoveItem.Items.goldNugget;
			EventGiveOrb orb = chest.AddComponent<EventGiveOrb>();
			orb.itemId = 40;
			orb.pickedUpAudio = Level.Sound("Orb");
			orb.nextInLine = take;
			EventGiveItem cloak = chest.AddComponent<EventGiveItem>();
			cloak.itemToGive = EventGiveItem.Items.cloak;
			cloak.itemNameId = "Item_Cloak";
			cloak.itemDescriptionId = "Item_CloakText";
			cloak.sprite = Level.Sprite("Cloak");
			cloak.nextInLine = orb;
			EventTriggerEnter enter = chest.AddComponent<EventTriggerEnter>();
			enter.turnColliderOffOnTrigger = true;
			// The entry hands on to the cloak, then the orb, then the nugget removal.
			enter.nextInLine = cloak;
		});
		Host.RegisterScene(FirstScene.Name, FirstScene.Build);
		Host.Start(FirstScene.Name);
		Host.Frames(1);
		// This is set before the scene loads. Index 5 is the language whose texts the asserts read
		// ("Capa").
		SystemSaveSettings.instance.languageIndex = 5;
		// The save's nugget is expected to reach the inventory on load, giving the removal one to
		// take.
		SaveManager.instance.goldNugget = 1;
		UnityEngine.SceneManagement.SceneManager.LoadScene(Level.Name);
		Host.Seconds(1f);
		Assert.Equal(1, InventoryManager.instance.goldNugget);

		Host.Press(KeyCode.RightArrow);
		Host.Seconds(1.5f);
		Host.Release(KeyCode.RightArrow);
		Assert.Contains("Capa", Host.ScreenTexts());
		// The popup stops time until Return closes it.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal((1, 1), (InventoryManager.instance.necklace, SaveManager.instance.necklace));
		Assert.Contains(13, SaveManager.instance.collectedItems);
		Assert.Contains("Has encontrado un orbe", Host.ScreenTexts());
		Assert.Equal((1, 1), (InventoryManager.instance.totalOrbCount, SaveManager.instance.availableOrbsToSpend));
		Assert.Contains(40, SaveManager.instance.collectedOrbs);
		Assert.Equal((0, 0), (InventoryManager.instance.goldNugget, SaveManager.instance.goldNugget));

		Tap(KeyCode.Return);
		Assert.DoesNotContain("Capa", Host.ScreenTexts());
		Assert.Equal(1f, Time.timeScale);
	}
}
