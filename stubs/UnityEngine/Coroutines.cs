// Stand-in for UnityEngine (the engine is absent): coroutines and the yield instructions, run by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}
	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;
		/// <summary>
		/// Waits are counted in frames at 60 per second, since realtimeSinceStartup here follows
		/// frameCount, not the wall clock Unity uses.
		/// </summary>
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting => Time.realtimeSinceStartup < until;
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => !predicate();
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => predicate();
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal IEnumerator root;
		internal bool done;
		internal object wait;
		internal float resumeAt;
		internal int yieldedFrame;
	}

	static class Coroutines
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, root = routine };
			co.stack.Push(routine);
			running.Add(co);
			Step(co);
			return co;
		}

		// Runs the coroutine until its next wait; nested enumerators run at once, as Unity runs them.
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(co); return; }
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
				co.wait = y;
				co.yieldedFrame = Time.frameCount;
				if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
				return;
			}
		}

		static void Finish(Coroutine co) { co.done = true; running.Remove(co); }

		static bool Ready(Coroutine co, int phase)
		{
			object w = co.wait;
			switch (w)
			{
				case WaitForEndOfFrame _: return phase == 2;
				case WaitForFixedUpdate _: return phase == 1;
				case WaitForSeconds _: return phase == 0 && Time.time >= co.resumeAt;
				case Coroutine other: return phase == 0 && other.done;
				case CustomYieldInstruction c: return phase == 0 && !c.keepWaiting;
				default: return phase == 0 && Time.frameCount > co.yieldedFrame;
			}
		}

		// phase 0: after Update; 1: after a fixed step; 2: end of frame.
		internal static void Resume(int phase)
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (co.done) continue;
				if (!Object.Alive(co.owner) || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
				if (Ready(co, phase)) Step(co);
			}
		}

		internal static void Stop(MonoBehaviour owner, Coroutine co) { if (co != null && co.owner == owner) Finish(co); }
		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in running.ToArray()) if (co.owner == owner && co.root == routine) Finish(co);
		}
		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in running.ToArray())
				if (co.owner == owner && co.root.GetType().Name.StartsWith("<" + methodName + ">")) Finish(co);
		}
		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in running.ToArray()) if (co.owner == owner) Finish(co);
		}
	}
}
