using System;
using System.Runtime.InteropServices;

namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///Version 1 of the match part of a match attachment (Match.GetMatchAttachment).
    ///</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct MatchAttachment_t
    {
        public uint size;
        public uint version;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        private byte[] _matchId;

        public MatchStatus status;

        [MarshalAs(UnmanagedType.I1)]
        public bool ranked;

        public uint playerCount;
        public ulong startTime;
        public ulong duration;
    }
}
