// Stand-in for the Unity engine's UnityEngine.SceneManagement.SceneManager. The game imports the namespace but
// calls nothing in it (scenes are loaded through Application.LoadLevel), so this type only makes the namespace exist.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}
