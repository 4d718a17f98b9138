using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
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
	/// Turns the HTML markup the texts are built with (GuiUtils: &lt;br&gt;, &lt;b&gt;, &lt;i&gt;, &lt;img&gt;,
	/// &lt;span class&gt;, &lt;span style='color:…'&gt;) into the rich text of the engine's UI: a line break,
	/// bold and italics as they are, &lt;color=…&gt; for a coloured span; images and class spans, which
	/// rich text cannot show, are left out. Rich text passes through unchanged.
	/// </summary>
	public static string ConvertMarkupToUnityUI(string zText)
	{
		if (zText == null)
		{
			return null;
		}
		Stack<string> azSpanEnds = new Stack<string>();
		return Regex.Replace(zText, @"<(/?)(\w+)([^>]*)>", match =>
		{
			switch (match.Groups[2].Value.ToLowerInvariant())
			{
				case "br":
					return "\n";
				case "img":
					return string.Empty;
				case "span":
					if (match.Groups[1].Length > 0)
					{
						return (azSpanEnds.Count > 0) ? azSpanEnds.Pop() : string.Empty;
					}
					Match color = Regex.Match(match.Groups[3].Value, @"color\s*:\s*([#\w]+)");
					azSpanEnds.Push(color.Success ? "</color>" : string.Empty);
					return color.Success ? ("<color=" + color.Groups[1].Value + ">") : string.Empty;
				default:
					return match.Value;
			}
		});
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
