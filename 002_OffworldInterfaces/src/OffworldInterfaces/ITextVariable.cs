namespace OffworldInterfaces
{
    /// <summary>
    /// A value put into a text: it gives its text in a language, and the plural form it needs.
    /// </summary>
    public interface ITextVariable
    {
        string Evaluate(LanguageType eLanguage, int iForm = 0);
    }
}
