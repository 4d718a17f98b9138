using System;
using System.Text;
using OffworldInterfaces;

/// <summary>
/// Looks up the texts of the game (InfoText entries) in the current language and fills in their
/// variables. A key with no text reads as the key itself.
/// </summary>
public class TextManager
{
	private static LanguageType meCurrentLanguage = LanguageType.ENGLISH;
	private static TextLanguageInfo mCurrentLanguageInfo = new TextLanguageInfo(LanguageType.ENGLISH);

	private IInfos mInfos;

	public TextManager(IInfos pInfos)
	{
		mInfos = pInfos;
	}

	public static LanguageType CurrentLanguage
	{
		get { return meCurrentLanguage; }
		set
		{
			meCurrentLanguage = value;
			mCurrentLanguageInfo = new TextLanguageInfo(value);
		}
	}

	public static TextLanguageInfo CurrentLanguageInfo
	{
		get { return mCurrentLanguageInfo; }
	}

	/// <summary>
	/// Turns the markup of a text into the rich text of the engine's UI.
	/// </summary>
	public static string ConvertMarkupToUnityUI(string zText)
	{
		throw new NotImplementedException("Game data: Infos, the Info classes, the shipped XML, GameSettings, SimplifyIO and the text layer");
	}

	private TextType findType(string key)
	{
		return mInfos.getType<TextType>(key, false);
	}

	public ParsedInfoText GetParsedTextInfo(TextType eType)
	{
		return new ParsedInfoText(mInfos.text(eType));
	}

	public string GetText(string key)
	{
		TextType eType = findType(key);
		return (eType == TextType.NONE) ? key : GetText(eType);
	}

	public string GetText(TextType eType)
	{
		return GetParsedTextInfo(eType).Evaluate(CurrentLanguage, 0);
	}

	public StringBuilder GetText(StringBuilder output, string key, ITextVariable[] arguments)
	{
		TextType eType = findType(key);
		if (eType == TextType.NONE)
		{
			return output.Append(key);
		}
		return GetText(output, eType, arguments);
	}

	public StringBuilder GetText(StringBuilder output, TextType eType, ITextVariable[] arguments)
	{
		GetParsedTextInfo(eType).Evaluate(output, CurrentLanguage, 0, arguments);
		return output;
	}
}
