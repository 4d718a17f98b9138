namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///Result code of every native call that answers straight away, and of every callback struct
    ///(field result). The numbers are the ones in stubs/tachyon_api/tachyon_api.h.
    ///</summary>
    public enum TResult : int
    {
        OK = 0,
        Fail = 1,
        NotInitialized = 2,
        NotLoggedIn = 3,
        InvalidParameter = 4,
        BufferTooSmall = 5,
        NoCallbacksRegistered = 6,
        OutOfMemory = 7,
        ResultNotFound = 8,
        UserNotMemberOfMatch = 9,
        UnauthorizedCaller = 10,
        Busy = 11,
        Timeout = 12,
        AuthenticationFailed = 13,
        NotSupported = 14,
    }
}
