using System.Linq;
using OffworldInterfaces;

/// <summary>
/// Base of the classes that build texts: the TEXT lookups of the application's TextManager and the
/// plural form of a count in the current language.
/// </summary>
public class TextHelpers
{
	public static string TEXT(string key)
	{
		return AppMain.TEXT(key);
	}

	public static string TEXT(TextType type)
	{
		return AppMain.TEXT(type);
	}

	public static string TEXT(string key, params ITextVariable[] arguments)
	{
		return AppMain.TEXT(key, arguments);
	}

	public static string TEXT(TextType type, params ITextVariable[] arguments)
	{
		return AppMain.TEXT(type, arguments);
	}

	/// <summary>
	/// Plain values as variables: a string, number or text type is put in as its ToText.
	/// </summary>
	public static string TEXT(string key, params object[] arguments)
	{
		return AppMain.TEXT(key, arguments.Select(toTextVariable).ToArray());
	}

	private static ITextVariable toTextVariable(object value)
	{
		if (value is ITextVariable)
		{
			return (ITextVariable)value;
		}
		if (value is int)
		{
			return ((int)value).ToText();
		}
		if (value is TextType)
		{
			return ((TextType)value).ToText();
		}
		return value.ToString().ToText();
	}

	public static PluralType GetPluralType(int value)
	{
		return TextManager.CurrentLanguageInfo.GetPluralType(value);
	}
}
