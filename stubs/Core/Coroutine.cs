// Stand-in for UnityEngine's coroutines (no Unity here): YieldInstruction, WaitForSeconds and Coroutine,
// stepped by the engine loop after Update.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction {}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float inSeconds) { mSeconds = inSeconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal bool mDone;
		float mWakeTime = -1f;
		Coroutine mWaitFor;
		int mFrame;

		internal Coroutine(MonoBehaviour inOwner, IEnumerator inRoutine)
		{
			mOwner = inOwner;
			mRoutine = inRoutine;
		}

		/// Runs the routine to its next yield when what it waits for is over.
		internal void Step()
		{
			if( mDone )
				return;
			if( mWaitFor != null && !mWaitFor.mDone )
				return;
			if( mWakeTime >= 0f && Time.time + 1e-4f < mWakeTime )
				return;
			if( mFrame == Time.frameCount && mWakeTime < 0f && mWaitFor == null && mStarted )
				return;
			mStarted = true;
			mWaitFor = null;
			mWakeTime = -1f;
			mFrame = Time.frameCount;
			bool more;
			try { more = mRoutine.MoveNext(); }
			catch( System.Exception e ) { Debug.LogException(e); more = false; }
			if( !more )
			{
				mDone = true;
				return;
			}
			object y = mRoutine.Current;
			if( y is WaitForSeconds )
				mWakeTime = Time.time + ((WaitForSeconds)y).mSeconds;
			else if( y is Coroutine )
				mWaitFor = (Coroutine)y;
		}

		bool mStarted;
	}
}
