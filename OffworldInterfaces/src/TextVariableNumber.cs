using System;
using OffworldInterfaces;

/// <summary>
/// A number put into a text, written by the rules of the text's language
/// (TextLanguageInfo.FormatNumber).
/// </summary>
public class TextVariableNumber : ITextVariable
{
	private double mfValue;
	private int miMinDecimals;
	private int miMaxDecimals;
	private NumberFormatOptions meOptions;

	public TextVariableNumber(double fValue, int iMinDecimals, int iMaxDecimals, NumberFormatOptions eOptions)
	{
		mfValue = fValue;
		miMinDecimals = iMinDecimals;
		miMaxDecimals = iMaxDecimals;
		meOptions = eOptions;
	}

	public string Evaluate(LanguageType eLanguage, int iForm = 0)
	{
		return new TextLanguageInfo(eLanguage).FormatNumber(mfValue, miMinDecimals, miMaxDecimals, meOptions);
	}

	/// <summary>
	/// A count takes the plural form its language gives it; a fraction is always plural.
	/// </summary>
	public PluralType GetPluralType(LanguageType eLanguage)
	{
		return (mfValue == Math.Floor(mfValue)) ? new TextLanguageInfo(eLanguage).GetPluralType((int)mfValue) : PluralType.PLURAL;
	}

	/// <summary>
	/// A number has no gender; it reads as the default, MALE.
	/// </summary>
	public GenderType GetGender()
	{
		return GenderType.MALE;
	}
}
