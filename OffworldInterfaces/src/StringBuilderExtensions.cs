using System.Text;

/// <summary>
/// Extension methods on StringBuilder for UI text.
/// </summary>
public static class StringBuilderExtensions
{
    // Like AppendLine, but always ends the line with '\n' (the UI text components show the
    // platform's "\r\n" badly).
    public static StringBuilder AppendLineIxretec(this StringBuilder sb, string text = null)
    {
        return sb.Append(text).Append('\n');
    }
}
