// The start: does the host's part for the scripts. It sets the data folder, builds the first scene, runs the
// frame loop at 60 frames a second, turns each line typed on standard input into a key press, and prints each
// scene that loads, the log, and the screen's texts whenever they change.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
	// Typed ahead into a pipe, each key waits for the game to settle: nothing is due later and the screen has
	// stayed the same for half a second (or for twenty seconds while something keeps coming due).
	const int SettleFrames = 30;

	public static int Main(string[] args)
	{
		string folder = args.Length > 0 ? args[0] : null;
		if (folder != null)
		{
			Host.SetDataPath(folder);
		}
		Console.WriteLine("Data folder: " + Application.persistentDataPath);
		Host.Logged += (type, line) => Console.WriteLine("[log] " + line);
		Host.SceneLoaded += name => Console.WriteLine("== Scene loaded: " + name);
		Host.RegisterScene(FirstScene.Name, FirstScene.Build);

		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		bool inputEnded = false;
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				lines.Enqueue(line.Trim());
			}
			inputEnded = true;
		});
		reader.IsBackground = true;
		reader.Start();

		Host.Start(FirstScene.Name);
		string shown = "";
		int quietFrames = 0;
		while (!Application.isQuitting)
		{
			bool settled = quietFrames >= SettleFrames && (!Host.Waiting || quietFrames >= 40 * SettleFrames);
			if ((settled || !Console.IsInputRedirected) && lines.TryDequeue(out string key))
			{
				if (Enum.TryParse(key, true, out KeyCode code))
				{
					Console.WriteLine("> " + code);
					Host.Tap(code);
				}
				else if (key.Length > 0)
				{
					Console.WriteLine("Not a key: " + key);
				}
				quietFrames = 0;
			}
			else if (settled && inputEnded && lines.IsEmpty)
			{
				break;
			}
			Host.Frame();
			string screen = string.Join(" | ", Host.ScreenTexts());
			quietFrames = screen == shown ? quietFrames + 1 : 0;
			if (screen != shown)
			{
				Console.WriteLine("[screen] " + screen);
				shown = screen;
			}
			if (!Console.IsInputRedirected)
			{
				Thread.Sleep(TimeSpan.FromSeconds(Host.FrameTime));
			}
		}
		return 0;
	}
}
