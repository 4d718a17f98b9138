// Stand-in for the Unity engine's UnityEngine.QualitySettings: the project's three quality levels
// (as its UnityQualityLevel enum: Low, Medium, High); the chosen level and vSyncCount are stored.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static readonly string[] sNames = { "Low", "Medium", "High" };
		static int sLevel = 2;

		public static string[] names { get { return (string[])sNames.Clone(); } }
		public static int vSyncCount { get; set; } = 1;

		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			sLevel = Mathf.Clamp(index, 0, sNames.Length - 1);
		}
	}
}
