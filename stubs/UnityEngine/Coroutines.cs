// Stand-in for Unity's engine: coroutine handles and the yield instructions (WaitForSeconds, nested waits).
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal IEnumerator routine;
		internal bool done;
		internal Coroutine waitingOn;
		internal double resumeTime;
		internal int resumeFrame;

		internal Coroutine() { }
		internal void Stop() { done = true; }
	}
}
