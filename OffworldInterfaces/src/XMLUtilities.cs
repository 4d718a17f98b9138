using System.Xml;

/// <summary>
/// Helpers for writing the game's XML files.
/// </summary>
public static class XMLUtilities
{
    // A null value is written as an empty element.
    public static void WriteElementString(XmlWriter writer, string name, string value)
    {
        writer.WriteElementString(name, value ?? string.Empty);
    }
}
