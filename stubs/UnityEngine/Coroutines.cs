// Stand-in for Unity 4 coroutines (Unity 4 engine): Coroutine, YieldInstruction, WaitForSeconds, WaitForFixedUpdate, WaitForEndOfFrame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Running coroutines are kept in a static list, each with a stack of nested IEnumerators so
	/// that a yielded IEnumerator runs inline. Advance steps the top one until it yields something
	/// else, then records that wait and the frame. RunFrame resumes the ready ones and ends those
	/// whose owner is destroyed or inactive. RunFixed and RunEndOfFrame resume the fixed-step and
	/// end-of-frame waits. Time, WWW and plain yields are never ready in the frame they were
	/// yielded.
	/// </summary>
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		enum Wait
		{
			NextFrame,
			Seconds,
			FixedUpdate,
			EndOfFrame,
			Routine,
			Www
		}

		static readonly List<Coroutine> running = new List<Coroutine>();

		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		Wait wait;
		int waitFrame;
		double resumeTime;
		Coroutine waitRoutine;
		WWW waitWww;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}
			if (owner.m_go == null || !owner.m_go.activeInHierarchy)
			{
				Engine.Print("error Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.root = routine;
			c.methodName = methodName;
			c.stack.Push(routine);
			running.Add(c);
			c.Advance();
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.owner == (object)owner && match(c))
				{
					c.Finish();
				}
			}
		}

		internal static void StopAll()
		{
			foreach (Coroutine c in running.ToArray())
			{
				c.done = true;
			}
			running.Clear();
		}

		void Finish()
		{
			done = true;
			running.Remove(this);
		}

		bool Alive
		{
			get { return !owner.destroyed && owner.m_go != null && owner.m_go.activeInHierarchy; }
		}

		// runs the routine until its next yield and records what it waits for
		void Advance()
		{
			while (true)
			{
				if (done)
				{
					return;
				}
				if (!Alive)
				{
					Finish();
					return;
				}
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Engine.ReportException(e);
					Finish();
					return;
				}
				if (done)
				{
					return;
				}
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0)
					{
						Finish();
						return;
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					stack.Push((IEnumerator)current);
					continue;
				}
				waitFrame = Time.frameCount;
				if (current is WaitForSeconds)
				{
					wait = Wait.Seconds;
					resumeTime = Time.timeExact + ((WaitForSeconds)current).seconds;
				}
				else if (current is WaitForFixedUpdate)
				{
					wait = Wait.FixedUpdate;
				}
				else if (current is WaitForEndOfFrame)
				{
					wait = Wait.EndOfFrame;
				}
				else if (current is Coroutine)
				{
					wait = Wait.Routine;
					waitRoutine = (Coroutine)current;
				}
				else if (current is WWW)
				{
					wait = Wait.Www;
					waitWww = (WWW)current;
				}
				else
				{
					wait = Wait.NextFrame;
				}
				return;
			}
		}

		bool Ready()
		{
			switch (wait)
			{
				case Wait.NextFrame:
					return waitFrame < Time.frameCount;
				case Wait.Seconds:
					return waitFrame < Time.frameCount && Time.timeExact >= resumeTime - 1e-6;
				case Wait.Routine:
					return waitRoutine.done;
				case Wait.Www:
					return waitFrame < Time.frameCount && waitWww.Finish();
				default:
					return false;
			}
		}

		// the coroutine phase of a frame (after Update and Invokes)
		internal static void RunFrame()
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done)
				{
					continue;
				}
				if (!c.Alive)
				{
					c.Finish();
				}
				else if (c.Ready())
				{
					c.Advance();
				}
			}
		}

		internal static void RunFixed()
		{
			Resume(Wait.FixedUpdate);
		}

		internal static void RunEndOfFrame()
		{
			Resume(Wait.EndOfFrame);
		}

		static void Resume(Wait kind)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (!c.done && c.wait == kind)
				{
					c.Advance();
				}
			}
		}
	}
}
