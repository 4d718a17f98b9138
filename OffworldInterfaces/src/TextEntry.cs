using System.Collections.Generic;
using System.Text;
using OffworldInterfaces;

/// <summary>
/// One text in the text markup ("{0_player_name} bought {1_num} <singular_1>share<plural>shares<end>"),
/// parsed once and then filled with variables. {N} or {N_label} is the N-th argument;
/// <singular_N>…<plural>…<end> and <male_N>…<female>…<end> choose by the N-th argument's plural
/// form or gender, and may nest. Every other character, HTML tags included, is plain text.
/// </summary>
public class TextEntry
{
    private readonly List<TextNode> maNodes = new List<TextNode>();

    public TextEntry(string source)
    {
        Stack<TextChoiceNode> aOpen = new Stack<TextChoiceNode>();
        StringBuilder literal = new StringBuilder();
        int i = 0;
        while (i < source.Length)
        {
            char c = source[i];
            int iClose = (c == '{') ? source.IndexOf('}', i) : (c == '<') ? source.IndexOf('>', i) : -1;
            if (iClose > i && readMarkup(source.Substring(i + 1, iClose - i - 1), source.Substring(i, iClose - i + 1), aOpen, literal))
            {
                i = iClose + 1;
            }
            else
            {
                literal.Append(c);
                i++;
            }
        }
        add(aOpen, literal, null);
    }

    /// <summary>
    /// Takes in one {…} or <…> (zSource, with zInside between its brackets) if it is markup;
    /// false leaves it to be plain text.
    /// </summary>
    private bool readMarkup(string zInside, string zSource, Stack<TextChoiceNode> aOpen, StringBuilder literal)
    {
        int iArgument;
        if (zSource[0] == '{')
        {
            if (!parseArgument(zInside.Split('_')[0], out iArgument))
            {
                return false;
            }
            add(aOpen, literal, new TextVariableNode(iArgument, zSource));
        }
        else if ((zInside.StartsWith("singular_") && parseArgument(zInside.Substring(9), out iArgument)) ||
                 (zInside.StartsWith("male_") && parseArgument(zInside.Substring(5), out iArgument)))
        {
            TextChoiceNode choice = new TextChoiceNode(iArgument, zInside.StartsWith("male_"));
            add(aOpen, literal, choice);
            aOpen.Push(choice);
        }
        else if (aOpen.Count > 0 && zInside == "end")
        {
            add(aOpen, literal, null);
            aOpen.Pop();
        }
        else if (aOpen.Count > 0 && zInside == (aOpen.Peek().IsGender ? "female" : "plural"))
        {
            add(aOpen, literal, null);
            aOpen.Peek().NextBranch();
        }
        else
        {
            return false;
        }
        return true;
    }

    private static bool parseArgument(string zDigits, out int iArgument)
    {
        iArgument = 0;
        foreach (char c in zDigits)
        {
            if (c < '0' || c > '9')
            {
                return false;
            }
        }
        return (zDigits.Length > 0) && int.TryParse(zDigits, out iArgument);
    }

    /// <summary>
    /// Ends the pending plain text, then adds node (if any), both to the innermost open choice.
    /// </summary>
    private void add(Stack<TextChoiceNode> aOpen, StringBuilder literal, TextNode node)
    {
        if (literal.Length > 0)
        {
            addNode(aOpen, new TextLiteralNode(literal.ToString()));
            literal.Length = 0;
        }
        if (node != null)
        {
            addNode(aOpen, node);
        }
    }

    private void addNode(Stack<TextChoiceNode> aOpen, TextNode node)
    {
        if (aOpen.Count > 0)
        {
            aOpen.Peek().Add(node);
        }
        else
        {
            maNodes.Add(node);
        }
    }

    /// <summary>
    /// Appends the text with the arguments put in. A text has a single form, so every iForm reads
    /// the same.
    /// </summary>
    public void Evaluate(StringBuilder output, LanguageType eLanguage, int iForm, params ITextVariable[] arguments)
    {
        foreach (TextNode node in maNodes)
        {
            node.Evaluate(output, eLanguage, arguments);
        }
    }
}
