// The HUD of a level: health and mana, the popups and a tutorial message (J40).
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HudTests : Scene
{
	readonly Valley valley = new Valley();

	// Zoe walks right until she is past x.
	static void WalkTo(float x)
	{
		Host.Press(KeyCode.RightArrow);
		for (int i = 0; i < 600 && pl_Movement.instance.transform.position.x < x; i++)
		{
			Host.Frame();
		}
		Host.Release(KeyCode.RightArrow);
		Host.Frames(2);
	}

	static float PopupX => InfoPopup.instance.parentNode.transform.localPosition.x;

	[Fact]
	public void HudShowsTheSavesHealthAndManaPopupsShowOneAfterAnotherInGermanAndATutorialSlidesInAndOut()
	{
		// Two orbs ahead of Zoe (x 30), then a tutorial zone over x 48..52 that shows its message on the way in and
		// hides it on the way out. The save: 3 of 4 health, block and bubble magic, the upgrades' event seen; Deutsch.
		valley.Play(save =>
		{
			SystemSaveSettings.instance.languageIndex = 4;
			save.maxHealth = 4;
			save.currentHealth = 3;
			save.blockMagic = save.bubbleMagic = 1;
			save.savedEventVariables.Add(1006);
		}, () =>
		{
			WorldPieces.Holder();
			WorldPieces.Marker("Orb", 1, 32f, 1f);
			WorldPieces.Marker("Orb", 2, 34f, 1f);
			GameObject zone = new GameObject("Tutorial");
			zone.transform.position = new Vector2(50f, 3f);
			zone.AddComponent<BoxCollider2D>().size = new Vector2(4f, 6f);
			EventInfoPopup show = zone.AddComponent<EventInfoPopup>();
			show.idString = "Tutorial_Jump";
			EventInfoPopup hide = zone.AddComponent<EventInfoPopup>();
			hide.type = EventInfoPopup.Types.hide;
			zone.AddComponent<EventTriggerEnter>().nextInLine = show;
			zone.AddComponent<EventTriggerExit>().nextInLine = hide;
		});
		HudManager hud = HudManager.instance;
		Assert.Equal("HealthNumber3", hud.healthNumber.sprite.name);
		Assert.Equal("FourRings3", hud.healthRing.sprite.name);
		Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(hud.myMagicIcons, i => i.gameObject.activeSelf));
		Assert.All(hud.manaDots, dot => Assert.True(dot.gameObject.activeSelf));

		// Each orb brings its popup and, as its orb makes an upgrade affordable, the upgrade's: each slides in in turn.
		WalkTo(35f);
		List<string> shown = new List<string>();
		for (int i = 0; i < 15 * 60; i++)
		{
			Host.Frame();
			if (PopupX == -254f && (shown.Count == 0 || shown[shown.Count - 1] != InfoPopup.instance.messageText.text))
			{
				shown.Add(InfoPopup.instance.messageText.text);
			}
		}
		string orb = "Du hast eine Kugel gefunden", upgrade = "Neues Upgrade verfügbar";
		Assert.Equal(new[] { orb, upgrade, orb, upgrade }, shown);
		Assert.Equal(-640f, PopupX);

		WalkTo(49f);
		Host.Seconds(1f);
		Assert.Equal(-254f, PopupX);
		Assert.Equal("Tutorial_Jump", InfoPopup.instance.messageText.text);
		WalkTo(56f);
		Host.Seconds(1f);
		Assert.Equal(-640f, PopupX);
	}
}
