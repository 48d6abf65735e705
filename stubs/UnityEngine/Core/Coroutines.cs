// Stand-in of Unity's coroutine scheduler and its yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal object waitingOn;
		internal int resumeFrame;
		internal float resumeTime;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current => null;

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private readonly float until;

		public WaitForSecondsRealtime(float time)
		{
			until = Time.realtimeSinceStartup + time;
		}

		public override bool keepWaiting => Time.realtimeSinceStartup < until;
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting => !predicate();
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private readonly Func<bool> predicate;

		public WaitWhile(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting => predicate();
	}

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		internal enum Phase
		{
			Update,
			FixedUpdate,
			EndOfFrame
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine { owner = owner, root = routine, methodName = methodName };
			running.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		internal static void Stop(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (match(c))
				{
					Finish(c);
				}
			}
		}

		private static void Finish(Coroutine c)
		{
			c.done = true;
			running.Remove(c);
		}

		private static void Step(Coroutine c)
		{
			bool moved;
			try
			{
				moved = c.root.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				moved = false;
			}
			if (!moved || c.done)
			{
				Finish(c);
				return;
			}
			object current = c.root.Current;
			c.waitingOn = current;
			c.resumeFrame = Time.frameCount + 1;
			if (current is WaitForSeconds wait)
			{
				c.resumeTime = Time.time + wait.seconds;
			}
			else if (current is IEnumerator nested && !(current is CustomYieldInstruction))
			{
				c.waitingOn = Start(c.owner, nested, null);
			}
		}

		private static bool Ready(Coroutine c, Phase phase)
		{
			switch (c.waitingOn)
			{
				case WaitForEndOfFrame _:
					return phase == Phase.EndOfFrame;
				case WaitForFixedUpdate _:
					return phase == Phase.FixedUpdate;
				case WaitForSeconds _:
					return phase == Phase.Update && Time.time >= c.resumeTime && Time.frameCount >= c.resumeFrame;
				case CustomYieldInstruction custom:
					return phase == Phase.Update && !custom.keepWaiting;
				case Coroutine other:
					return phase == Phase.Update && other.done;
				case AsyncOperation operation:
					return phase == Phase.Update && operation.isDone;
				default:
					return phase == Phase.Update && Time.frameCount >= c.resumeFrame;
			}
		}

		internal static void Resume(Phase phase)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (!c.done && Ready(c, phase))
				{
					Step(c);
				}
			}
		}
	}
}
