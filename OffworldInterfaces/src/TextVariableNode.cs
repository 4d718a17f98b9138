using System.Text;
using OffworldInterfaces;

/// <summary>
/// A variable of a text entry, {N} or {N_label}: the N-th argument of the TEXT call, in the text's
/// language. With fewer arguments than that, the markup stays as written.
/// </summary>
class TextVariableNode : TextNode
{
    private readonly int miArgument;
    private readonly string mzSource;

    public TextVariableNode(int iArgument, string zSource)
    {
        miArgument = iArgument;
        mzSource = zSource;
    }

    public string Evaluate()
    {
        return mzSource;
    }

    public void Evaluate(StringBuilder output, LanguageType language, ITextVariable[] arguments)
    {
        if (arguments != null && miArgument < arguments.Length)
        {
            output.Append(arguments[miArgument].Evaluate(language));
        }
        else
        {
            output.Append(mzSource);
        }
    }
}
