using System;

/// <summary>
/// Extension methods for text.
/// </summary>
public static class StringExtensions
{
    public static bool ContainsIgnoreCase(this string text, string value)
    {
        return text != null && value != null && text.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
    }

    // "null" for a null object.
    public static string SafeToString(this object value)
    {
        return (value == null) ? "null" : value.ToString();
    }
}
