namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///Level passed to the native SetLogCallbackLevel.
    ///</summary>
    public enum LogLevel : int
    {
        None = 0,
        Error = 1,
        Warning = 2,
        Info = 3,
        Debug = 4,
    }
}
