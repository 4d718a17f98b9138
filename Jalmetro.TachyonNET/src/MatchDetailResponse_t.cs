using System;
using System.Runtime.InteropServices;

namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///Result of Match.GetMatchDetail: attachmentHandle is the handle a Match_t reads the match
    ///report through. The response holds one reference on it until its dispatch returns.
    ///</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    [CallbackIdentity(210)]
    public struct MatchDetailResponse_t
    {
        public uint size;
        public uint type;
        public ulong call;
        public TResult result;
        public uint attachmentHandle;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        private byte[] _matchId;
    }
}
