// What every test starts from: a fresh engine and an empty data folder of its own.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Scene : IDisposable
{
	protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected Scene()
	{
		Host.Reset();
		Host.SetDataPath(dataFolder);
	}

	public void Dispose()
	{
		Host.Reset();
		Directory.Delete(dataFolder, true);
	}

	// A key held for one frame, then the frames that follow it.
	protected static void Tap(KeyCode key, int framesAfter = 15)
	{
		Host.Tap(key);
		Host.Frames(framesAfter);
	}
}
