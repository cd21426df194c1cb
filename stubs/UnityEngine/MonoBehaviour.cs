// Stand-in for Unity's engine: MonoBehaviour (the game's scripts; coroutines, Invoke, print).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnableCalled, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result = Runtime.Invoke(this, methodName, value, out bool found);
			if (!found) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return result is IEnumerator e ? Runtime.StartCoroutine(this, e, methodName) : null;
		}
		public void StopCoroutine(string methodName) { Runtime.StopCoroutines(this, methodName, null); }
		public void StopAllCoroutines() { Runtime.StopCoroutines(this, null, null); }

		public void Invoke(string methodName, float time) { Runtime.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Runtime.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Runtime.CancelInvoke(this, null); }

		public static void print(object message) { Debug.Log(message); }
	}
}
