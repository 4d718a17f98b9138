// Stand-in for the Unity engine's UnityEngine.Coroutine: a running coroutine (its stack of nested
// enumerators and what it waits for); EngineLoop advances it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { None, NextFrame, Seconds, EndOfFrame, OnCoroutine }

		internal readonly MonoBehaviour mOwner;
		internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal bool mDone;
		internal Wait mWait;
		internal float mResumeAt;
		internal int mResumeFrame;
		internal Coroutine mWaitOn;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			mOwner = owner;
			mStack.Push(routine);
		}
	}
}
