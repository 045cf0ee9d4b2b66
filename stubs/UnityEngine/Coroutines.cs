// Stand-in for the Unity engine (coroutines, yield instructions and Invoke scheduling).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait
		{
			NextFrame,
			Seconds,
			EndOfFrame,
			Condition
		}

		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Routine;
		internal readonly string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal bool m_Running;
		internal Wait m_Wait;
		internal float m_Until;
		internal int m_YieldFrame;
		internal Func<bool> m_Condition;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_Owner = owner;
			m_Routine = routine;
			m_MethodName = methodName;
			m_Stack.Push(routine);
		}
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner.m_GameObject != null ? owner.m_GameObject.name : "?") + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine, methodName);
			s_Running.Add(co);
			Step(co);
			return co;
		}

		// Runs the coroutine until its next yield and records what it waits for.
		static void Step(Coroutine co)
		{
			if (co.m_Running) return;
			co.m_Running = true;
			try
			{
				while (!co.m_Done)
				{
					if (co.m_Stack.Count == 0)
					{
						co.m_Done = true;
						break;
					}
					if (!OwnerAlive(co))
					{
						co.m_Done = true;
						break;
					}
					IEnumerator top = co.m_Stack.Peek();
					bool moved;
					try
					{
						moved = top.MoveNext();
					}
					catch (Exception e)
					{
						Debug.LogException(e, co.m_Owner);
						co.m_Done = true;
						break;
					}
					if (co.m_Done) break;
					if (!moved)
					{
						co.m_Stack.Pop();
						continue;
					}
					object y = top.Current;
					co.m_YieldFrame = Time.frameCount;
					co.m_Condition = null;
					if (y == null)
					{
						co.m_Wait = Coroutine.Wait.NextFrame;
					}
					else if (y is WaitForSeconds)
					{
						co.m_Wait = Coroutine.Wait.Seconds;
						co.m_Until = Time.time + ((WaitForSeconds)y).m_Seconds;
					}
					else if (y is WaitForEndOfFrame)
					{
						co.m_Wait = Coroutine.Wait.EndOfFrame;
					}
					else if (y is Coroutine)
					{
						Coroutine other = (Coroutine)y;
						co.m_Wait = Coroutine.Wait.Condition;
						co.m_Condition = () => other.m_Done;
						if (other.m_Done) continue;
					}
					else if (y is AsyncOperation)
					{
						AsyncOperation op = (AsyncOperation)y;
						co.m_Wait = Coroutine.Wait.Condition;
						co.m_Condition = () => op.isDone;
					}
					else if (y is WWW)
					{
						WWW www = (WWW)y;
						co.m_Wait = Coroutine.Wait.Condition;
						co.m_Condition = () => www.WaitDone();
					}
					else if (y is IEnumerator)
					{
						co.m_Stack.Push((IEnumerator)y);
						continue;
					}
					else
					{
						co.m_Wait = Coroutine.Wait.NextFrame;
					}
					break;
				}
			}
			finally
			{
				co.m_Running = false;
			}
			if (co.m_Done) s_Running.Remove(co);
		}

		static bool OwnerAlive(Coroutine co)
		{
			MonoBehaviour o = co.m_Owner;
			return !o.m_Destroyed && o.m_GameObject != null && !o.m_GameObject.m_Destroyed && o.m_GameObject.activeInHierarchy;
		}

		// Resumes the coroutines whose wait is over in the given phase.
		internal static void Resume(Coroutine.Wait phase)
		{
			if (s_Running.Count == 0) return;
			int frame = Time.frameCount;
			foreach (Coroutine co in s_Running.ToArray())
			{
				if (co.m_Done || co.m_Running) continue;
				if (!OwnerAlive(co))
				{
					co.m_Done = true;
					s_Running.Remove(co);
					continue;
				}
				bool due = false;
				switch (co.m_Wait)
				{
					case Coroutine.Wait.NextFrame:
						due = phase == Coroutine.Wait.NextFrame && frame > co.m_YieldFrame;
						break;
					case Coroutine.Wait.Seconds:
						due = phase == Coroutine.Wait.NextFrame && frame > co.m_YieldFrame && Time.time + 1E-05f >= co.m_Until;
						break;
					case Coroutine.Wait.EndOfFrame:
						due = phase == Coroutine.Wait.EndOfFrame;
						break;
					case Coroutine.Wait.Condition:
						if (phase == Coroutine.Wait.NextFrame && frame > co.m_YieldFrame)
						{
							try
							{
								due = co.m_Condition == null || co.m_Condition();
							}
							catch (Exception e)
							{
								Debug.LogException(e);
								due = true;
							}
						}
						break;
				}
				if (due) Step(co);
			}
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return;
			foreach (Coroutine co in s_Running.ToArray())
			{
				if (co.m_Owner == owner && (co.m_Routine == routine || co.m_Stack.Contains(routine))) Kill(co);
			}
		}

		internal static void Stop(MonoBehaviour owner, Coroutine routine)
		{
			if (routine == null) return;
			if (ReferenceEquals(routine.m_Owner, owner)) Kill(routine);
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in s_Running.ToArray())
			{
				if (ReferenceEquals(co.m_Owner, owner) && co.m_MethodName == methodName) Kill(co);
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Running.ToArray())
			{
				if (ReferenceEquals(co.m_Owner, owner)) Kill(co);
			}
		}

		static void Kill(Coroutine co)
		{
			co.m_Done = true;
			s_Running.Remove(co);
		}

		internal static void Clear()
		{
			foreach (Coroutine co in s_Running) co.m_Done = true;
			s_Running.Clear();
		}
	}

	internal static class Invokes
	{
		sealed class Entry
		{
			public MonoBehaviour Owner;
			public string Method;
			public float Due;
			public bool Cancelled;
		}

		static readonly List<Entry> s_Entries = new List<Entry>();

		internal static void Add(MonoBehaviour owner, string methodName, float delay)
		{
			if (owner.m_Destroyed) return;
			s_Entries.Add(new Entry { Owner = owner, Method = methodName, Due = Time.time + Math.Max(0f, delay) });
		}

		internal static void Cancel(MonoBehaviour owner, string methodName)
		{
			for (int i = s_Entries.Count - 1; i >= 0; i--)
			{
				Entry e = s_Entries[i];
				if (ReferenceEquals(e.Owner, owner) && (methodName == null || e.Method == methodName))
				{
					e.Cancelled = true;
					s_Entries.RemoveAt(i);
				}
			}
		}

		internal static bool IsInvoking(MonoBehaviour owner, string methodName)
		{
			foreach (Entry e in s_Entries)
			{
				if (ReferenceEquals(e.Owner, owner) && (methodName == null || e.Method == methodName)) return true;
			}
			return false;
		}

		internal static void RunDue()
		{
			if (s_Entries.Count == 0) return;
			float now = Time.time;
			foreach (Entry e in s_Entries.ToArray())
			{
				if (e.Cancelled || e.Due > now + 1E-05f) continue;
				if (e.Owner.m_Destroyed)
				{
					s_Entries.Remove(e);
					continue;
				}
				s_Entries.Remove(e);
				if (e.Owner.m_GameObject != null && e.Owner.m_GameObject.activeInHierarchy) Messages.CallByName(e.Owner, e.Method, null);
			}
		}

		internal static void Clear()
		{
			s_Entries.Clear();
		}
	}
}
