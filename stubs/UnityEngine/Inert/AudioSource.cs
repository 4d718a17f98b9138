// Stand-in for the Unity engine's AudioSource. No sound is made: a clip counts as playing from Play until Stop,
// or until its length has passed (in unscaled time) when not looping.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		private bool m_Playing;
		private float m_StartTime;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public float panStereo { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }

		public bool isPlaying
		{
			get { return m_Playing && clip != null && (loop || Time.unscaledTime - m_StartTime < clip.length); }
		}

		public void Play()
		{
			m_Playing = clip != null;
			m_StartTime = Time.unscaledTime;
		}

		public void Stop()
		{
			m_Playing = false;
		}

		public void Pause()
		{
			m_Playing = false;
		}
	}
}
