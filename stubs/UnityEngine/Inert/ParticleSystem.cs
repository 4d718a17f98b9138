// Stand-in for the Unity engine's ParticleSystem. No particles are made, but the life of the system is
// modelled in game time: it plays from the start (play on awake), emits for duration seconds (for ever when
// looping), and is alive until its last particles, startLifetime seconds old, have died after emission ended.
// Simulate moves the clock by hand and pauses the system, as in the engine.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		private bool m_Playing = true;
		private bool m_Paused;
		private float m_Elapsed;			// seconds of emission time since Play
		private float m_StopElapsed = -1;	// m_Elapsed when Stop was called, -1 while emitting
		private float m_LastTime = Time.time;

		public bool loop { get; set; } = true;
		public float duration { get; set; } = 5;
		public float startLifetime { get; set; } = 5;

		public bool isPlaying
		{
			get { return IsAlive(false) && m_StopElapsed < 0; }
		}

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.Advance();
				if (!system.m_Playing || system.m_StopElapsed >= 0)
					system.m_Elapsed = 0;
				system.m_Playing = true;
				system.m_Paused = false;
				system.m_StopElapsed = -1;
			}
		}

		public void Stop() { Stop(true); }

		// Emission ends; the particles already out live on until they die.
		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.Advance();
				if (system.m_Playing && system.m_StopElapsed < 0)
					system.m_StopElapsed = system.m_Elapsed;
			}
		}

		public bool IsAlive() { return IsAlive(true); }

		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (system.SelfAlive())
					return true;
			}
			return false;
		}

		public void Simulate(float t, bool withChildren, bool restart)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.Advance();
				if (restart)
				{
					system.m_Elapsed = 0;
					system.m_StopElapsed = -1;
				}
				system.m_Playing = true;
				system.m_Paused = true;
				system.m_Elapsed += t;
			}
		}

		private bool SelfAlive()
		{
			Advance();
			if (!m_Playing)
				return false;
			if (m_StopElapsed >= 0)
				return m_Elapsed - m_StopElapsed < startLifetime;
			return loop || m_Elapsed < duration + startLifetime;
		}

		private void Advance()
		{
			float now = Time.time;
			if (m_Playing && !m_Paused)
				m_Elapsed += now - m_LastTime;
			m_LastTime = now;
		}

		private ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}
	}
}
