// The brightness calibration as a scene holds it (the Brightness scene, the main menu): the screen with its ten dots
// and the marker that follows the chosen one, and the scene's light system with its ten darkness levels.
using System.Linq;
using UnityEngine;
using Xunit;

public static class Calibration
{
	// hidden: the canvas the screen hides while it shows (the menu's).
	public static BrightnessSetting Build(BrightnessSetting.BrightnessScenes scene, Transform hidden = null)
	{
		new GameObject("LightSystem").AddComponent<LightSystem>().darknessLevels = Enumerable.Range(0, 10).Select(Level).ToArray();
		BrightnessSetting brightness = new GameObject("BrightnessSetting").AddComponent<BrightnessSetting>();
		brightness.brightnessScene = scene;
		brightness.ignoreCamScript = true;
		brightness.iconsToSpawn = new GameObject[0];
		brightness.backgroundToSpawn = Host.NewPrefab("BrightnessBackground");
		brightness.canvasMoveNode = hidden;
		brightness.parentNode = Menus.Child("BrightnessNode", new GameObject("BrightnessCanvas").AddComponent<Canvas>().transform).transform;
		brightness.dotObject = Menus.Child("Marker", brightness.parentNode);
		brightness.dotPositions = new Transform[10];
		for (int i = 0; i < 10; i++)
		{
			brightness.dotPositions[i] = Menus.Child("Dot" + i, brightness.parentNode).transform;
			brightness.dotPositions[i].localPosition = new Vector2(i * 20f, 0f);
		}
		return brightness;
	}

	// The darkness of level i: grey, lighter with i.
	public static Color Level(int i)
	{
		return new Color(i / 9f, i / 9f, i / 9f);
	}

	// The level the screen shows: where the marker stands, and the darkness the light system applies.
	public static int Shown()
	{
		int dot = (int)System.Math.Round(BrightnessSetting.instance.dotObject.transform.localPosition.x / 20f);
		Assert.Equal(Level(dot), LightSystem.instance.overallDarknessColor);
		return dot;
	}
}
