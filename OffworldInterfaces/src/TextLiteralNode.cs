using System.Text;
using OffworldInterfaces;

/// <summary>
/// Plain text of a text entry, written out as it stands.
/// </summary>
class TextLiteralNode : TextNode
{
    private readonly string mzText;

    public TextLiteralNode(string zText)
    {
        mzText = zText;
    }

    public string Evaluate()
    {
        return mzText;
    }

    public void Evaluate(StringBuilder output, LanguageType language, ITextVariable[] arguments)
    {
        output.Append(mzText);
    }
}
