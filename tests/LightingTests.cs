// Lighting (J33): the darkness from the brightness, the catacombs with and without the lantern, an orb's glow.
using UnityEngine;
using Xunit;

public class LightingTests : Scene
{
	static Camera lightCamera;
	static GameObject lanternLight;
	static GameObject noLanternLight;

	// From Zoe at x 5: an orb at x 10, the catacombs' entry at x 20 and the lantern at x 26; the light camera paints
	// the darkness the light system holds.
	static void CatacombsLevel()
	{
		WorldPieces.Build(5f);
		LightSystem lights = Level.New<LightSystem>("LightSystem");
		lights.darknessLevels = new Color[10];
		for (int i = 0; i < 10; i++)
		{
			lights.darknessLevels[i] = Darkness(i);
		}
		lightCamera = Level.New<Camera>("LightCamera");
		lightCamera.gameObject.AddComponent<LightningCamera>();
		lanternLight = new GameObject("LanternLight");
		noLanternLight = new GameObject("NoLanternLight");

		WorldPieces.Marker("Orb", 1, 9.5f, 1f);
		EventCatacombsSettings settings = WorldPieces.Zone<EventCatacombsSettings>("CatacombsEntry", 20f, 2f);
		settings.lightCamera = lightCamera;
		settings.lightSource = lanternLight;
		settings.noLanternLightSource = noLanternLight;

		GameObject lantern = new GameObject("Lantern");
		lantern.transform.position = new Vector2(26f, 1.5f);
		lantern.AddComponent<SpriteRenderer>();
		lantern.AddComponent<BoxCollider2D>().isTrigger = true;
		ItemPickup pickup = lantern.AddComponent<ItemPickup>();
		pickup.itemType = ItemPickup.ItemTypes.lantern;
		pickup.itemId = 40;
	}

	static Color Darkness(int index)
	{
		return new Color(0.1f * index, 0.08f * index, 0.06f * index);
	}

	static void WalkRight(float seconds)
	{
		Host.Press(KeyCode.RightArrow);
		Host.Seconds(seconds);
		Host.Release(KeyCode.RightArrow);
		Host.Frames(2);
	}

	[Fact]
	public void TheCatacombsGoDarkWithoutTheLanternAndHalfAsDarkWithItAndATakenOrbLosesItsGlow()
	{
		Host.Build(CatacombsLevel);
		// As the settings file held it.
		SystemSaveSettings.instance.brightnessIndex = 3;
		Host.Frames(2);
		Assert.Equal(Darkness(3), lightCamera.backgroundColor);
		SpriteRenderer glow = Object.FindObjectOfType<OrbScript>().GetComponentInChildren<Glow>().GetComponent<SpriteRenderer>();
		Assert.True(glow.enabled);

		WalkRight(1f);
		Assert.False(glow.enabled);
		WalkRight(1.2f);
		Assert.Equal(Color.black, lightCamera.backgroundColor);
		Assert.False(lanternLight.activeSelf);
		Assert.True(noLanternLight.activeSelf);
		WalkRight(1f);
		Assert.Equal(1, InventoryManager.instance.lantern);

		// The game starts again on the save the pickup wrote, brighter.
		Restart();
		Host.Build(CatacombsLevel);
		SaveManager.instance.Load();
		SystemSaveSettings.instance.brightnessIndex = 6;
		Host.Frames(2);
		Assert.Equal(Darkness(6), lightCamera.backgroundColor);
		WalkRight(2.2f);
		Assert.Equal(new Color(0.3f, 0.3f, 0.3f), lightCamera.backgroundColor);
		Assert.True(lanternLight.activeSelf);
		Assert.False(noLanternLight.activeSelf);
	}
}
