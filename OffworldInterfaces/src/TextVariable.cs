using OffworldInterfaces;

/// <summary>
/// A literal text put into a text, with the grammatical gender and plural form it stands in.
/// </summary>
public class TextVariable : ITextVariable
{
	private string mzText;
	private GenderType meGender;
	private PluralType mePlural;

	public TextVariable(string zText, GenderType eGender, PluralType ePlural)
	{
		mzText = zText;
		meGender = eGender;
		mePlural = ePlural;
	}

	/// <summary>
	/// A literal reads the same in every language and form.
	/// </summary>
	public string Evaluate(LanguageType eLanguage, int iForm = 0)
	{
		return mzText;
	}

	public PluralType GetPluralType(LanguageType eLanguage)
	{
		return mePlural;
	}

	public GenderType GetGender()
	{
		return meGender;
	}
}
