// Stand-in of UnityEngine.MonoBehaviour: the base of the scripts, with coroutines and Invoke by method name.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized]
		internal bool awoken;

		[NonSerialized]
		internal bool started;

		[NonSerialized]
		internal bool enableSent;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo method = Messages.Find(GetType(), methodName);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			return Coroutines.Start(this, (IEnumerator)method.Invoke(this, args), methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Coroutines.Stop(c => c.owner == this && c.root == routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Coroutines.Stop(c => c == routine);
		}

		public void StopCoroutine(string methodName)
		{
			Coroutines.Stop(c => c.owner == this && c.methodName == methodName);
		}

		public void StopAllCoroutines()
		{
			Coroutines.Stop(c => c.owner == this);
		}

		public void Invoke(string methodName, float time)
		{
			World.invokes.Add(new World.Invocation { owner = this, methodName = methodName, due = Time.time + time, repeatRate = -1f });
		}

		/// <summary>
		/// Any repeatRate is stored as given here, while Unity throws when repeatRate is not above
		/// 0.00001.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			World.invokes.Add(new World.Invocation { owner = this, methodName = methodName, due = Time.time + time, repeatRate = repeatRate });
		}

		public void CancelInvoke()
		{
			World.invokes.RemoveAll(i => i.owner == this);
		}

		public void CancelInvoke(string methodName)
		{
			World.invokes.RemoveAll(i => i.owner == this && i.methodName == methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return World.invokes.Any(i => i.owner == this && i.methodName == methodName);
		}
	}
}
