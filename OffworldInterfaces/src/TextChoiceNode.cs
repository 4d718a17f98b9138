using System.Collections.Generic;
using System.Text;
using OffworldInterfaces;

/// <summary>
/// A choice of a text entry by the form of one argument: &lt;singular_N&gt;…&lt;plural&gt;…&lt;end&gt; by
/// its plural form, &lt;male_N&gt;…&lt;female&gt;…&lt;end&gt; by its gender. Without that argument the
/// first branch is taken.
/// </summary>
class TextChoiceNode : TextNodeContainer
{
    private readonly int miArgument;
    private readonly bool mbGender;
    private readonly List<List<TextNode>> maBranches = new List<List<TextNode>> { new List<TextNode>() };

    public TextChoiceNode(int iArgument, bool bGender)
    {
        miArgument = iArgument;
        mbGender = bGender;
    }

    public bool IsGender
    {
        get { return mbGender; }
    }

    public void Add(TextNode node)
    {
        maBranches[maBranches.Count - 1].Add(node);
    }

    /// <summary>
    /// Starts the second branch (&lt;plural&gt; or &lt;female&gt;).
    /// </summary>
    public void NextBranch()
    {
        maBranches.Add(new List<TextNode>());
    }

    public string Evaluate()
    {
        StringBuilder source = new StringBuilder();
        for (int i = 0; i < maBranches.Count; i++)
        {
            source.Append((i == 0) ? ("<" + (mbGender ? "male_" : "singular_") + miArgument + ">") : (mbGender ? "<female>" : "<plural>"));
            maBranches[i].ForEach(node => source.Append(node.Evaluate()));
        }
        return source.Append("<end>").ToString();
    }

    public void Evaluate(StringBuilder output, LanguageType language, ITextVariable[] arguments)
    {
        int iBranch = 0;
        if (arguments != null && miArgument < arguments.Length)
        {
            iBranch = mbGender ? (int)arguments[miArgument].GetGender() : (int)arguments[miArgument].GetPluralType(language);
        }
        if (iBranch < maBranches.Count)
        {
            maBranches[iBranch].ForEach(node => node.Evaluate(output, language, arguments));
        }
    }
}
