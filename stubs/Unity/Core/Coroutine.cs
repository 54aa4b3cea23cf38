// Stand-in for UnityEngine.Coroutine, YieldInstruction, WaitForSeconds, WaitForSecondsRealtime, WaitForFixedUpdate and
// WaitForEndOfFrame (Unity engine, absent here), and the scheduler that resumes coroutines.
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

	/// <summary>
	/// Unity derives WaitForSecondsRealtime from CustomYieldInstruction, but here it is a plain
	/// YieldInstruction that the scheduler recognizes by its type.
	/// </summary>
	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSecondsRealtime(float time) { seconds = time; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal Wait wait;
		internal double until;
		internal int frame;
		internal bool done;
		internal List<Coroutine> waiters;
	}

	internal enum Wait { Frame, Seconds, Realtime, Fixed, EndOfFrame, Routine }

	internal static class Scheduler
	{
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		const double Epsilon = 1e-6;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			routines.Add(c);
			owner.routineCount++;
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				more = false;
			}
			if (c.done)
				return;
			if (!more)
			{
				End(c);
				if (c.waiters != null)
					foreach (Coroutine w in c.waiters)
						if (!w.done)
							Advance(w);
				return;
			}
			c.frame = Time.frameCount;
			// Any yielded value not matched below, null or a yielded IEnumerator included, waits
			// one frame here, unlike Unity, which runs a yielded IEnumerator as a nested
			// coroutine.
			c.wait = Wait.Frame;
			switch (c.routine.Current)
			{
				case WaitForSeconds w:
					c.wait = Wait.Seconds;
					c.until = Time.now + w.seconds;
					break;
				case WaitForSecondsRealtime r:
					c.wait = Wait.Realtime;
					c.until = Time.unscaledNow + r.seconds;
					break;
				case WaitForFixedUpdate _:
					c.wait = Wait.Fixed;
					break;
				case WaitForEndOfFrame _:
					c.wait = Wait.EndOfFrame;
					break;
				case Coroutine inner when !inner.done:
					c.wait = Wait.Routine;
					(inner.waiters ?? (inner.waiters = new List<Coroutine>())).Add(c);
					break;
			}
		}

		static void End(Coroutine c)
		{
			c.done = true;
			c.owner.routineCount--;
		}

		internal static void Resume(Wait phase)
		{
			int frame = Time.frameCount;
			foreach (Coroutine c in routines.FindAll(c => !c.done && Ready(c, phase, frame)))
				if (!c.done)
					Advance(c);
			routines.RemoveAll(c => c.done);
		}

		static bool Ready(Coroutine c, Wait phase, int frame)
		{
			switch (c.wait)
			{
				case Wait.Frame: return phase == Wait.Frame && c.frame < frame;
				case Wait.Seconds: return phase == Wait.Frame && c.frame < frame && Time.now + Epsilon >= c.until;
				case Wait.Realtime: return phase == Wait.Frame && c.frame < frame && Time.unscaledNow + Epsilon >= c.until;
				default: return c.wait == phase;
			}
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			if (owner.routineCount > 0)
				foreach (Coroutine c in routines)
					if (!c.done && ReferenceEquals(c.owner, owner) && match(c))
						End(c);
		}
	}
}
