// Stand-in for the Unity engine (not the real engine): MonoBehaviour, its life, invokes and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }
		public Coroutine StartCoroutine(string method, object value)
		{
			// This does not store the method name on the coroutine, which StopCoroutine(string)
			// matches on; Unity's StopCoroutine(string) stops coroutines started by name this way.
			object r = Engine.Invoke(this, method, value, value != null);
			return r is IEnumerator ? StartCoroutine((IEnumerator)r) : null;
		}
		public void StopCoroutine(string method) { Engine.coroutines.RemoveAll(c => c.owner == this && c.method == method); }
		public void StopCoroutine(IEnumerator routine) { Engine.coroutines.RemoveAll(c => c.owner == this && c.root == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.coroutines.Remove(routine); }
		public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }

		public void Invoke(string method, float time) { Engine.invokes.Add(new Engine.Invocation(this, method, Time.time + time, -1)); }
		public void InvokeRepeating(string method, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation(this, method, Time.time + time, repeatRate));
		}
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string method) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == method); }
		public bool IsInvoking(string method) { return Engine.invokes.Exists(i => i.owner == this && i.method == method); }
		public bool IsInvoking() { return Engine.invokes.Exists(i => i.owner == this); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForFixedUpdate : YieldInstruction { }

	/// A running coroutine: a stack of enumerators, resumed by the engine each frame.
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string method;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object waiting;
		internal float resumeAt;
		internal bool done;
		internal int lastFrame;
	}
}
