// Builders the menu tests share: the Inspector's part of a scene file (every object field it sets), UI children,
// labels and the main menu's feats screen.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Menus
{
	static readonly Assembly engine = typeof(GameObject).Assembly;

	// A scene file sets each object field a script shows in the Inspector. Each one still empty gets an object of its
	// own under the script, named by the field: an engine part (text, image, node, animator) or a sound; an empty
	// array of engine parts gets that many.
	public static T Fill<T>(T script, int arrays = 0) where T : Component
	{
		for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				bool shown = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsDefined(typeof(HideInInspector));
				object value = f.GetValue(script);
				if (!shown)
				{
					continue;
				}
				if (value == null || (value is UnityEngine.Object o && o == null))
				{
					value = Part(f.FieldType, f.Name, script.transform);
				}
				else if (value is Array array && array.Length == 0 && arrays > 0 && IsPart(f.FieldType.GetElementType()))
				{
					array = Array.CreateInstance(f.FieldType.GetElementType(), arrays);
					for (int i = 0; i < arrays; i++)
					{
						array.SetValue(Part(f.FieldType.GetElementType(), f.Name + i, script.transform), i);
					}
					value = array;
				}
				f.SetValue(script, value);
			}
		}
		return script;
	}

	static bool IsPart(Type type)
	{
		return type == typeof(GameObject) || type == typeof(AudioFiles) || (typeof(Component).IsAssignableFrom(type) && type.Assembly == engine && !type.IsAbstract);
	}

	// A new object of the type under parent, or null for a field of the project's own types, set by hand.
	static object Part(Type type, string name, Transform parent)
	{
		if (!IsPart(type))
		{
			return null;
		}
		if (type == typeof(AudioFiles))
		{
			return Level.Sound(name, 0.1f);
		}
		GameObject go = Child(name, parent);
		if (type == typeof(GameObject))
		{
			return go;
		}
		return type == typeof(Transform) || type == typeof(RectTransform) ? go.transform : go.AddComponent(type);
	}

	public static GameObject Child(string name, Transform parent)
	{
		GameObject child = new GameObject(name, typeof(RectTransform));
		child.transform.SetParent(parent, false);
		return child;
	}

	// A UI child holding one part of the given kind (its RectTransform, or a new component).
	public static T Child<T>(string name, Transform parent) where T : Component
	{
		GameObject child = Child(name, parent);
		return child.GetComponent<T>() ?? child.AddComponent<T>();
	}

	// A label the language file fills: its id, and the ids of its further texts.
	public static Text Label(string id, Transform parent, params string[] more)
	{
		Text text = Child(id, parent).AddComponent<Text>();
		Strings(text.gameObject, id, more);
		return text;
	}

	// The ids of the texts an object looks up in the language file.
	public static LabelLocalization Strings(GameObject go, string id, params string[] more)
	{
		LabelLocalization label = go.AddComponent<LabelLocalization>();
		label.id = id;
		label.multipleStrings = more;
		return label;
	}

	// The main menu's feats screen: two pages of three feats, the middle one of the first hidden while locked, and the
	// count of completed feats beside them.
	public static FeatsScript Feats(Transform canvas)
	{
		FeatsScript feats = Child("Feats", canvas).AddComponent<FeatsScript>();
		feats.pages = new[]
		{
			Page(FeatsPages.AchievementType.killedSerpent, FeatsPages.AchievementType.bridgeSneak, FeatsPages.AchievementType.catacombsAllLit),
			Page(FeatsPages.AchievementType.finishedGame, FeatsPages.AchievementType.dieInValleyWater, FeatsPages.AchievementType.ghostFallThreeTimes),
		};
		feats.pages[0].midHidden = true;
		Fill(feats);
		Label("Ach_Completed", feats.featsNode).gameObject.AddComponent<FeatsCompleted>();
		return feats;
	}

	// A page of three feats, each named by its type.
	static FeatsPages Page(FeatsPages.AchievementType top, FeatsPages.AchievementType mid, FeatsPages.AchievementType bot)
	{
		return new FeatsPages
		{
			topAchievement = top, topFeatNameId = "Ach_" + top, topFeatDescriptionId = "Ach_" + top + "_Desc",
			midAchievement = mid, midFeatNameId = "Ach_" + mid, midFeatDescriptionId = "Ach_" + mid + "_Desc",
			botAchievement = bot, botFeatNameId = "Ach_" + bot, botFeatDescriptionId = "Ach_" + bot + "_Desc",
		};
	}
}
