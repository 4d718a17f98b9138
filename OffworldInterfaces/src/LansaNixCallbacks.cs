/// <summary>
/// Two plain value structs, each pairing a string ID with one string payload, and each marked with
/// the same binding attribute using the All flag.
/// </summary>
[LansaNix.Binding.SolrovioType(LansaNix.Binding.PropertyBindingFlags.All)]
public struct SetMetaDataInfo
{
    public string ID;
    public string message;
    public SetMetaDataInfo(string ID, string message) 
    {
        this.ID = ID; this.message = message;
    }

}

[LansaNix.Binding.SolrovioType(LansaNix.Binding.PropertyBindingFlags.All)]
public struct GetInputData
{
    public string ID;
    public string value;
    /// <summary>
    /// Copies both arguments into the fields without checks, so null or empty strings are kept as
    /// given.
    /// </summary>
    public GetInputData(string ID, string value)
    {
        this.ID = ID; this.value = value;
    }
}
