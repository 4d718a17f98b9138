// Stand-in for the Unity engine's MovieTexture. No film is decoded: Play/Pause/Stop keep the playing state,
// and the film is ready at once with the duration and audio set on it.
namespace UnityEngine
{
	public sealed class MovieTexture : Texture
	{
		public AudioClip audioClip { get; set; }
		public float duration { get; set; }
		public bool isPlaying { get; private set; }
		public bool loop { get; set; }

		public bool isReadyToPlay
		{
			get { return true; }
		}

		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}
}
