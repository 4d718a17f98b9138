
/// <summary>
/// Values shared by the id lookups.
/// </summary>
public static class MappingDefines
{
    // The id of no object.
    public const int BAD_ID = -1;
}
