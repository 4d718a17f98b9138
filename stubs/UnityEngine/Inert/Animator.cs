// Stand-in for the Unity engine's Animator. There are no controllers or clips here, so the state machine is a
// plain model: every state lasts one second (times speed, in game time); a trigger, CrossFade or Play moves to
// the state named by it, triggers and cross-fades through a transition (0.25 s for a trigger). Parameters are
// kept as set, outside the object: they are run-time state, so Instantiate (which copies fields) gives the copy
// none, as in the engine.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private const float cStateLength = 1;
		private const float cTriggerTransition = 0.25f;

		private static readonly ConditionalWeakTable<Animator, Dictionary<int, object>> s_Parameters = new ConditionalWeakTable<Animator, Dictionary<int, object>>();

		private int m_State;
		private float m_StateStart;		// game time at which the current state began
		private float m_TransitionEnd = float.MinValue;

		public float speed { get; set; } = 1;

		// FNV-1a over the UTF-16 code units: a stable name-to-number map.
		public static int StringToHash(string name)
		{
			unchecked
			{
				uint hash = 2166136261;
				foreach (char c in name)
				{
					hash ^= c;
					hash *= 16777619;
				}
				return (int)hash;
			}
		}

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

		// The trigger is used at once: it starts a transition into the state of that name.
		public void SetTrigger(int id)
		{
			Parameters[id] = true;
			CrossFade(id, cTriggerTransition / cStateLength);
			Parameters[id] = false;
		}

		public void ResetTrigger(string name) { Parameters[StringToHash(name)] = false; }

		public void SetBool(string name, bool value) { Parameters[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { Parameters[id] = value; }
		public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
		public bool GetBool(int id) { return Get<bool>(id); }

		public void SetFloat(string name, float value) { Parameters[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { Parameters[id] = value; }
		public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
		public float GetFloat(int id) { return Get<float>(id); }

		public void SetInteger(string name, int value) { Parameters[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { Parameters[id] = value; }

		// Jumps straight to the state, at the given point of it (0..1).
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			m_State = stateNameHash;
			m_StateStart = Time.time - normalizedTime * cStateLength / Speed();
			m_TransitionEnd = float.MinValue;
		}

		// Blends into the state over normalizedTransitionDuration of a state's length; the new state is the
		// current one from the end of the blend.
		public void CrossFade(int stateNameHash, float normalizedTransitionDuration)
		{
			m_State = stateNameHash;
			m_TransitionEnd = Time.time + normalizedTransitionDuration * cStateLength / Speed();
			m_StateStart = m_TransitionEnd;
		}

		public bool IsInTransition(int layerIndex)
		{
			return Time.time < m_TransitionEnd;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float elapsed = System.Math.Max(0, Time.time - m_StateStart) * Speed();
			return new AnimatorStateInfo(m_State, elapsed / cStateLength, cStateLength);
		}

		private Dictionary<int, object> Parameters
		{
			get { return s_Parameters.GetValue(this, a => new Dictionary<int, object>()); }
		}

		private float Speed()
		{
			return speed > 0 ? speed : 1e-6f;
		}

		private T Get<T>(int id)
		{
			object value;
			return Parameters.TryGetValue(id, out value) && value is T ? (T)value : default(T);
		}
	}
}
