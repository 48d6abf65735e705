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
		Assert.Empty(errors);
	}

	// A key held for one frame, then the frames that follow it.
	protected static void Tap(KeyCode key, int framesAfter = 15)
	{
		Host.Tap(key);
		Host.Frames(framesAfter);
	}
}
