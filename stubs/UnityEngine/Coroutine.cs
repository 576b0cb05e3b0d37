// Stand-in for UnityEngine.Coroutine and the yield instructions (YieldInstruction, WaitForSeconds,
// WaitForSecondsRealtime, WaitWhile, WaitUntil, CustomYieldInstruction).
// A coroutine runs its first step when started, then resumes in EngineLoop.Tick when what it
// yielded is done; a yielded IEnumerator runs nested, a yielded Coroutine is waited for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int lastStepFrame = -1;
		// what the top routine waits for
		float resumeTime;
		Coroutine awaited;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			root = routine;
			stack.Push(routine);
		}

		internal void Stop() { done = true; stack.Clear(); }

		internal bool Ready()
		{
			if (done || lastStepFrame == Time.frameCount) return false;
			if (awaited != null) return awaited.done;
			return Time.time >= resumeTime;
		}

		internal void Step()
		{
			lastStepFrame = Time.frameCount;
			awaited = null;
			resumeTime = 0f;
			while (!done && stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e, owner);
					Stop();
					return;
				}
				if (done) return;
				if (!moved)
				{
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				if (y is WaitForSeconds w) resumeTime = Time.time + w.seconds;
				else if (y is Coroutine c) { if (c.done) continue; awaited = c; }
				// Any other yielded value, such as null or an unknown YieldInstruction, resumes
				// the routine on a later frame's coroutine pass; Unity gives some instructions,
				// such as end-of-frame waits, their own timing.
				return;
			}
			done = true;
		}
	}
}
