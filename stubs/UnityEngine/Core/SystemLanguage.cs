// Stand-in for the Unity engine's UnityEngine.SystemLanguage (the languages the code tells apart).
namespace UnityEngine
{
	public enum SystemLanguage
	{
		Chinese,
		English,
		French,
		German,
		Korean,
		Polish,
		Portuguese,
		Russian,
		Spanish,
		ChineseSimplified,
		ChineseTraditional,
		Unknown
	}
}
