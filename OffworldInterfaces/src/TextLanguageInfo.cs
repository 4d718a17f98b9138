using System;
using System.Globalization;
using OffworldInterfaces;

/// <summary>
/// The rules of one language for numbers in texts: which plural form a count takes and how a
/// number is written (TextManager.CurrentLanguageInfo).
/// </summary>
public class TextLanguageInfo
{
	private LanguageType meLanguage;

	public TextLanguageInfo(LanguageType eLanguage)
	{
		meLanguage = eLanguage;
	}

	/// <summary>
	/// A count of exactly one is singular, every other count plural.
	/// </summary>
	public PluralType GetPluralType(int iValue)
	{
		return (iValue == 1) ? PluralType.SINGULAR : PluralType.PLURAL;
	}

	/// <summary>
	/// The value with iMinDecimals to iMaxDecimals decimals and a leading minus when negative;
	/// SHOW_THOUSAND groups the thousands, SHOW_CURRENCY puts "$" before the digits and SHOW_SIGN
	/// puts "+" before a positive value: -$1,200, +$50, 2.5.
	/// </summary>
	public string FormatNumber(double fValue, int iMinDecimals, int iMaxDecimals, NumberFormatOptions eOptions)
	{
		string zFormat = ((eOptions & NumberFormatOptions.SHOW_THOUSAND) != 0) ? "#,0" : "0";
		if (iMaxDecimals > 0)
		{
			zFormat += "." + new string('0', iMinDecimals) + new string('#', Math.Max(0, iMaxDecimals - iMinDecimals));
		}
		string zDigits = Math.Abs(fValue).ToString(zFormat, CultureInfo.InvariantCulture);
		if ((eOptions & NumberFormatOptions.SHOW_CURRENCY) != 0)
		{
			zDigits = "$" + zDigits;
		}
		if (fValue < 0)
		{
			return "-" + zDigits;
		}
		if (fValue > 0 && (eOptions & NumberFormatOptions.SHOW_SIGN) != 0)
		{
			return "+" + zDigits;
		}
		return zDigits;
	}
}
