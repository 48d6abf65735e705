// What every test starts from: a fresh engine and an empty data folder of its own. A test fails too on whatever a
// script threw or logged as an error (the engine logs what a message throws).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Scene : IDisposable
{
	protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected Scene()
	{
		Host.SetDataPath(dataFolder);
		Host.Reset();
	}

	readonly List<string> errors = new List<string>();

	void KeepErrors()
	{
		errors.AddRange(Host.Log.Where(line => line.StartsWith("Exception") || line.StartsWith("Error")));
	}

	// The game quits and starts again on the same data folder.
	protected void Restart()
	{
		KeepErrors();
		Host.Reset();
		Host.SetDataPath(dataFolder);
	}

	public void Dispose()
	{
		KeepErrors();
		Host.Reset();
		Directory.Delete(dataFolder, true);
		Assert.True(errors.Count == 0, string.Join("\n", errors));
	}

	// The game starts: the start's first scene, with the managers and the splash screen.
	protected static void Boot()
	{
		Host.RegisterScene(FirstScene.Name, FirstScene.Build);
		Host.Start(FirstScene.Name);
	}

	// A chain that runs as it loads: EventStart, then one step of the given kind, its fields set by set.
	protected static T Chain<T>(Action<T> set = null) where T : EventBase
	{
		T step = null;
		Host.Build(() =>
		{
			step = new GameObject(typeof(T).Name).AddComponent<T>();
			set?.Invoke(step);
			step.gameObject.AddComponent<EventStart>().nextInLine = step;
		});
		Host.Frames(1);
		return step;
	}

	// A key held for one frame, then the frames that follow it.
	protected static void Tap(KeyCode key, int framesAfter = 15)
	{
		Host.Tap(key);
		Host.Frames(framesAfter);
	}

	// The Inspector's part: sets a serialized field of a component, a private one too.
	protected static void Inspector(object target, string field, object value)
	{
		Level.Inspector(target, field, value);
	}
}
