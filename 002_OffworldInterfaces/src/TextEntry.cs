using System;
using System.Text;
using OffworldInterfaces;

/// <summary>
/// One text in the text markup ("{0_player_name} bought {1_num} <singular_1>share<plural>shares<end>"),
/// parsed once and then filled with variables.
/// </summary>
public class TextEntry
{
    const string TEXT_ISSUE = "Game data: Infos, the Info classes, the shipped XML, GameSettings, SimplifyIO and the text layer";

    public TextEntry(string source)
    {
        throw new NotImplementedException(TEXT_ISSUE);
    }

    public void Evaluate(StringBuilder output, LanguageType eLanguage, int iForm, params ITextVariable[] arguments)
    {
        throw new NotImplementedException(TEXT_ISSUE);
    }
}
