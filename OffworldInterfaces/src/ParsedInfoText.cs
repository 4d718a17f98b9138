using System.Text;
using OffworldInterfaces;

/// <summary>
/// The text of one text key (an InfoText) in every language, ready to be filled with variables.
/// </summary>
public class ParsedInfoText : ITextVariable
{
	private InfoText mInfo;

	public ParsedInfoText(InfoText pInfo)
	{
		mInfo = pInfo;
	}

	/// <summary>
	/// The entry of eLanguage; a language with no entry of its own reads English.
	/// </summary>
	public string Evaluate(LanguageType eLanguage, int iForm = 0)
	{
		int iLanguage = (int)eLanguage;
		if (iLanguage < mInfo.mazEntries.Count && !string.IsNullOrEmpty(mInfo.mazEntries[iLanguage]))
		{
			return mInfo.mazEntries[iLanguage];
		}
		return mInfo.mazEntries[(int)LanguageType.ENGLISH];
	}

	/// <summary>
	/// Appends the text of eLanguage in form iForm with the variables put in ({N} is arguments[N]).
	/// </summary>
	public void Evaluate(StringBuilder output, LanguageType eLanguage, int iForm, ITextVariable[] arguments)
	{
		new TextEntry(Evaluate(eLanguage, iForm)).Evaluate(output, eLanguage, iForm, arguments);
	}

	/// <summary>
	/// A text used as a variable (an info's name) is one thing, of no set gender.
	/// </summary>
	public PluralType GetPluralType(LanguageType eLanguage)
	{
		return PluralType.SINGULAR;
	}

	public GenderType GetGender()
	{
		return GenderType.MALE;
	}
}
