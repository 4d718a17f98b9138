namespace OffworldInterfaces
{
    /// <summary>
    /// A value put into a text: it gives its text in a language, and the plural form and gender
    /// that the text's &lt;singular_N&gt; and &lt;male_N&gt; choices take from it.
    /// </summary>
    public interface ITextVariable
    {
        string Evaluate(LanguageType eLanguage, int iForm = 0);
        PluralType GetPluralType(LanguageType eLanguage);
        GenderType GetGender();
    }
}
