using OffworldInterfaces;

/// <summary>
/// Turns values into the variables a text takes (TextHelpers.TEXT(key, variables)).
/// </summary>
public static class TextExtensions
{
	public static ITextVariable ToText(this string zText)
	{
		return new TextVariable(zText, GenderType.MALE, PluralType.SINGULAR);
	}

	public static ITextVariable ToText(this string zText, GenderType eGender)
	{
		return new TextVariable(zText, eGender, PluralType.SINGULAR);
	}

	public static ITextVariable ToText(this string zText, PluralType ePlural)
	{
		return new TextVariable(zText, GenderType.MALE, ePlural);
	}

	public static ITextVariable ToText(this int iValue)
	{
		return new TextVariableNumber(iValue, 0, 0, NumberFormatOptions.NONE);
	}

	public static ITextVariable ToText(this int iValue, NumberFormatOptions eOptions)
	{
		return new TextVariableNumber(iValue, 0, 0, eOptions);
	}

	public static ITextVariable ToText(this float fValue, int iMinDecimals, int iMaxDecimals, NumberFormatOptions eOptions)
	{
		return new TextVariableNumber(fValue, iMinDecimals, iMaxDecimals, eOptions);
	}

	/// <summary>
	/// A flag picks a form of the text like a count does: true is 1, false is 0.
	/// </summary>
	public static ITextVariable ToText(this bool bValue)
	{
		return new TextVariableNumber(bValue ? 1 : 0, 0, 0, NumberFormatOptions.NONE);
	}

	/// <summary>
	/// The text of an info's name; it reads in whatever language the text is built in.
	/// </summary>
	public static ITextVariable ToText(this TextType eType)
	{
		return AppMain.gApp.TextManager.GetParsedTextInfo(eType);
	}
}
