// Stand-in for the Unity engine (Animator, AnimatorStateInfo, Animation, ParticleSystem, AudioListener): hold state, play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
	}

	public struct AnimatorStateInfo
	{
		internal int m_NameHash;
		internal int m_TagHash;
		internal float m_NormalizedTime;
		internal float m_Length;
		internal bool m_Loop;
		internal float m_Speed;

		public int nameHash { get { return m_NameHash; } }

		public bool IsTag(string tag)
		{
			return Animator.StringToHash(tag) == m_TagHash;
		}
	}

	// Parameters are held in dictionaries. With a StandInAnimatorController the states, transitions and
	// animation events it describes are run once a frame (after Update); without one the state is empty.
	public class Animator : Behaviour
	{
		readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
		readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
		readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
		readonly HashSet<int> m_Triggers = new HashSet<int>();
		StandInAnimatorController.State m_State;
		StandInAnimatorController m_StateOwner;
		float m_StateTime;
		int m_LastTickFrame = -1;

		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;

		public static int StringToHash(string name)
		{
			// Stable across runs (FNV-1a over UTF-16 code units).
			unchecked
			{
				uint h = 2166136261;
				foreach (char c in name ?? string.Empty)
				{
					h ^= c;
					h *= 16777619;
				}
				return (int)h;
			}
		}

		/// <summary>
		/// Any parameter name is stored, with or without a controller, and reading a name never set
		/// gives 0 or false. Unity instead warns when the controller has no such parameter, and
		/// then ignores the set.
		/// </summary>
		public void SetFloat(string name, float value) { m_Floats[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { m_Floats[id] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { float v; return m_Floats.TryGetValue(id, out v) ? v : 0f; }
		public void SetInteger(string name, int value) { m_Ints[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_Ints[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { int v; return m_Ints.TryGetValue(id, out v) ? v : 0; }
		public void SetBool(string name, bool value) { m_Bools[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { m_Bools[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { bool v; return m_Bools.TryGetValue(id, out v) && v; }
		public void SetTrigger(string name) { m_Triggers.Add(StringToHash(name)); }
		public void SetTrigger(int id) { m_Triggers.Add(id); }
		public void ResetTrigger(string name) { m_Triggers.Remove(StringToHash(name)); }
		public void ResetTrigger(int id) { m_Triggers.Remove(id); }

		StandInAnimatorController Controller
		{
			get
			{
				StandInAnimatorController c = runtimeAnimatorController as StandInAnimatorController;
				if (c == null)
				{
					m_State = null;
					m_StateOwner = null;
					return null;
				}
				if (!ReferenceEquals(c, m_StateOwner) || m_State == null)
				{
					m_StateOwner = c;
					m_State = c.Find(c.DefaultState);
					m_StateTime = 0f;
				}
				return c;
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			StandInAnimatorController c = Controller;
			if (c == null || m_State == null) return info;
			info.m_NameHash = StringToHash(c.LayerName + "." + m_State.Name);
			info.m_TagHash = StringToHash(m_State.Tag ?? string.Empty);
			info.m_Length = m_State.Length;
			info.m_Loop = m_State.Loop;
			info.m_Speed = m_State.Speed;
			info.m_NormalizedTime = m_State.Length > 0f ? m_StateTime / m_State.Length : 1f;
			return info;
		}

		public void Play(string stateName)
		{
			Play(stateName, -1, 0f);
		}

		public void Play(string stateName, int layer)
		{
			Play(stateName, layer, 0f);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			StandInAnimatorController c = Controller;
			if (c == null) return;
			StandInAnimatorController.State s = c.Find(stateName);
			// An unknown state name is ignored silently here. Unity logs a warning that the state
			// could not be found.
			if (s == null) return;
			m_State = s;
			m_StateTime = normalizedTime * s.Length;
		}

		public void Update(float deltaTime)
		{
			Tick(deltaTime);
		}

		// Advances the current state: animation events crossed are sent to the object, then one transition is taken if its conditions hold.
		internal void Tick(float deltaTime)
		{
			StandInAnimatorController c = Controller;
			if (c == null || m_State == null) return;
			StandInAnimatorController.State state = m_State;
			float before = m_StateTime;
			m_StateTime += deltaTime * speed * state.Speed;
			if (state.Length > 0f && state.Events.Count > 0)
			{
				float from = before / state.Length;
				float to = m_StateTime / state.Length;
				foreach (StandInAnimatorController.AnimationEventInfo e in state.Events)
				{
					int crossings = 0;
					if (state.Loop)
					{
						// event time e.Time in every cycle k: k + e.Time in (from, to]
						for (float k = (float)Math.Floor(from); k + e.Time <= to; k += 1f)
						{
							if (k + e.Time > from || (before == 0f && k + e.Time == 0f)) crossings++;
						}
					}
					else if ((e.Time > from || (before == 0f && e.Time == 0f)) && e.Time <= to)
					{
						crossings = 1;
					}
					for (int i = 0; i < crossings && !m_Destroyed && ReferenceEquals(m_State, state); i++)
					{
						gameObject.SendMessage(e.FunctionName, e.Parameter, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			if (m_Destroyed || !ReferenceEquals(m_State, state)) return;
			float normalized = state.Length > 0f ? m_StateTime / state.Length : 1f;
			foreach (StandInAnimatorController.Transition t in c.AnyStateTransitions)
			{
				if (!t.CanTransitionToSelf && t.To == state.Name) continue;
				if (TryTake(c, t, normalized)) return;
			}
			foreach (StandInAnimatorController.Transition t in state.Transitions)
			{
				if (TryTake(c, t, normalized)) return;
			}
		}

		bool TryTake(StandInAnimatorController c, StandInAnimatorController.Transition t, float normalized)
		{
			if (t.HasExitTime && normalized < t.ExitTime) return false;
			if (!t.HasExitTime && t.Conditions.Count == 0) return false;
			foreach (StandInAnimatorController.Condition cond in t.Conditions)
			{
				if (!Holds(cond)) return false;
			}
			StandInAnimatorController.State next = c.Find(t.To);
			if (next == null) return false;
			foreach (StandInAnimatorController.Condition cond in t.Conditions)
			{
				if (cond.Mode == StandInAnimatorController.ConditionMode.If) m_Triggers.Remove(StringToHash(cond.Parameter));
			}
			// The switch is immediate and the state time restarts at 0. Unity blends over the
			// transition's duration unless that duration is zero, and during the blend
			// GetCurrentAnimatorStateInfo still reports the source state.
			m_State = next;
			m_StateTime = 0f;
			return true;
		}

		bool Holds(StandInAnimatorController.Condition cond)
		{
			int id = StringToHash(cond.Parameter);
			switch (cond.Mode)
			{
				case StandInAnimatorController.ConditionMode.If:
					return m_Triggers.Contains(id) || GetBool(id);
				case StandInAnimatorController.ConditionMode.IfNot:
					return !m_Triggers.Contains(id) && !GetBool(id);
				case StandInAnimatorController.ConditionMode.Greater:
					return Value(id) > cond.Threshold;
				case StandInAnimatorController.ConditionMode.Less:
					return Value(id) < cond.Threshold;
				case StandInAnimatorController.ConditionMode.Equals:
					return Value(id) == cond.Threshold;
				case StandInAnimatorController.ConditionMode.NotEqual:
					return Value(id) != cond.Threshold;
			}
			return false;
		}

		float Value(int id)
		{
			int i;
			if (m_Ints.TryGetValue(id, out i)) return i;
			return GetFloat(id);
		}

		// Called by the player loop once a frame for live, enabled animators.
		internal static void TickAll()
		{
			foreach (Object o in Lifecycle.FindLive(typeof(Animator)))
			{
				Animator a = (Animator)o;
				if (!a.enabled || a.m_LastTickFrame == Time.frameCount) continue;
				a.m_LastTickFrame = Time.frameCount;
				try
				{
					a.Tick(Time.deltaTime);
				}
				catch (Exception e)
				{
					Debug.LogException(e, a);
				}
			}
		}
	}

	// Stand-in-only: an animator controller described in code (the engine's controller assets are not available).
	// Scene builders give one to Animator.runtimeAnimatorController; state names are full-path hashed as "<LayerName>.<Name>".
	public class StandInAnimatorController : RuntimeAnimatorController
	{
		public enum ConditionMode
		{
			If,
			IfNot,
			Greater,
			Less,
			Equals,
			NotEqual
		}

		public sealed class Condition
		{
			public string Parameter;
			public ConditionMode Mode;
			public float Threshold;
		}

		public sealed class Transition
		{
			public string To;
			public bool HasExitTime;
			// Normalized time of the source state at which the transition may be taken.
			public float ExitTime = 1f;
			public bool CanTransitionToSelf;
			public readonly List<Condition> Conditions = new List<Condition>();

			public Transition When(string parameter, ConditionMode mode, float threshold = 0f)
			{
				Conditions.Add(new Condition { Parameter = parameter, Mode = mode, Threshold = threshold });
				return this;
			}

			public Transition AfterExitTime(float exitTime)
			{
				HasExitTime = true;
				ExitTime = exitTime;
				return this;
			}
		}

		public sealed class AnimationEventInfo
		{
			// Normalized time in the state (0..1).
			public float Time;
			public string FunctionName;
			public object Parameter;
		}

		public sealed class State
		{
			public string Name;
			public string Tag;
			public float Length = 1f;
			public bool Loop;
			public float Speed = 1f;
			public readonly List<AnimationEventInfo> Events = new List<AnimationEventInfo>();
			public readonly List<Transition> Transitions = new List<Transition>();

			public State AddEvent(float normalizedTime, string functionName, object parameter = null)
			{
				Events.Add(new AnimationEventInfo { Time = normalizedTime, FunctionName = functionName, Parameter = parameter });
				return this;
			}

			public Transition AddTransition(string to)
			{
				Transition t = new Transition { To = to };
				Transitions.Add(t);
				return t;
			}
		}

		public string LayerName = "Base Layer";
		public string DefaultState;
		public readonly List<State> States = new List<State>();
		public readonly List<Transition> AnyStateTransitions = new List<Transition>();

		public State AddState(string name, string tag = null, float length = 1f, bool loop = false)
		{
			State s = new State { Name = name, Tag = tag, Length = length, Loop = loop };
			States.Add(s);
			if (DefaultState == null) DefaultState = name;
			return s;
		}

		public Transition AddAnyStateTransition(string to)
		{
			Transition t = new Transition { To = to };
			AnyStateTransitions.Add(t);
			return t;
		}

		public State Find(string name)
		{
			if (name == null) return null;
			foreach (State s in States)
			{
				if (s.Name == name || LayerName + "." + s.Name == name) return s;
			}
			return null;
		}
	}

	// Legacy animation: remembers whether it plays (no clip data, so it plays until stopped).
	public class Animation : Behaviour
	{
		bool m_Playing;

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		public bool Play()
		{
			m_Playing = true;
			// This always returns true. Unity returns false when there is no default clip to play.
			return true;
		}

		public void Stop()
		{
			m_Playing = false;
		}
	}

	// No particles are simulated; playing state and time are kept, time advances with the game clock while playing.
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool loop = true;
		public float startLifetime = 5f;
		public float startSpeed = 5f;
		public float startSize = 1f;
		// Particles a second the stand-in counts while playing.
		const float EmissionRate = 10f;

		bool m_Playing;
		bool m_Paused;
		float m_Time;
		float m_LastClock;

		public bool isPlaying
		{
			get
			{
				Tick();
				return m_Playing && !m_Paused;
			}
		}

		public bool isPaused
		{
			get { return m_Paused; }
		}

		public bool isStopped
		{
			get
			{
				Tick();
				return !m_Playing && !m_Paused;
			}
		}

		public float time
		{
			get
			{
				Tick();
				return m_Time;
			}
			set
			{
				Tick();
				m_Time = value;
			}
		}

		public int particleCount
		{
			get
			{
				Tick();
				if (!m_Playing) return 0;
				// Example: 0.35 s of play with the default 5 s lifetime gives (int)(0.35 × 10) =
				// 3. Unity counts the particles actually alive.
				return (int)(Math.Min(m_Time, startLifetime) * EmissionRate);
			}
		}

		void Tick()
		{
			float now = Time.time;
			if (m_Playing && !m_Paused)
			{
				m_Time += now - m_LastClock;
				if (m_Time >= duration)
				{
					if (loop) m_Time = duration > 0f ? m_Time % duration : 0f;
					else
					{
						m_Time = duration;
						// Here a non-looping system stops exactly at duration. In Unity it keeps
						// playing until its last particles die, which can be up to startLifetime
						// later.
						m_Playing = false;
					}
				}
			}
			m_LastClock = now;
		}

		ParticleSystem[] Family(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in Family(withChildren))
			{
				p.Tick();
				if (!p.m_Paused && !p.m_Playing) p.m_Time = 0f;
				p.m_Playing = true;
				p.m_Paused = false;
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem p in Family(withChildren))
			{
				p.Tick();
				p.m_Playing = false;
				p.m_Paused = false;
			}
		}

		public void Pause()
		{
			Pause(true);
		}

		public void Pause(bool withChildren)
		{
			foreach (ParticleSystem p in Family(withChildren))
			{
				p.Tick();
				if (p.m_Playing) p.m_Paused = true;
			}
		}

		public void Clear()
		{
			Clear(true);
		}

		/// <summary>
		/// The body is empty, so particleCount and time are left as they were. Unity removes all
		/// live particles.
		/// </summary>
		public void Clear(bool withChildren)
		{
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

}
