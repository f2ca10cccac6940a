// Stand-in for UnityEngine.MonoBehaviour (no Unity here): scripts whose messages (Awake, Start, Update, ...)
// the engine loop finds by reflection, and their coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken, mStarted, mEnabledCalled;
		internal List<Coroutine> mCoroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator inRoutine)
		{
			Coroutine c = new Coroutine(this, inRoutine);
			mCoroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach( Coroutine c in mCoroutines )
				c.mDone = true;
		}
	}
}
