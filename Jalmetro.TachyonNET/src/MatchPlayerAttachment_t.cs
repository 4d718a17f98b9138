using System;
using System.Runtime.InteropServices;

namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///Version 2 of one player's part of a match attachment (Match.GetMatchPlayerAttachment).
    ///</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct MatchPlayerAttachment_t
    {
        public uint size;
        public uint version;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        private byte[] _personaId;

        public ulong providerId;
        public PlayerStatus status;
        public int team;
    }
}
