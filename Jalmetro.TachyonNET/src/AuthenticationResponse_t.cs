/*
 * Mirrors the native sign-in result so it can be marshaled from callback memory. Only the header
 * fields and steamId are public. The persona id bytes, the name offset and the 256-byte strings
 * block are private.
 */
using System;
using System.Runtime.InteropServices;

namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///Result of Tachyon.SteamAuthenticate.
    ///</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    [CallbackIdentity(200)]
    public struct AuthenticationResponse_t
    {
        public uint size;
        public uint type;
        public ulong call;
        public TResult result;
        public uint attachmentHandle;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        private byte[] _personaId;

        public ulong steamId;

        private ushort _name;
        private ushort _reserved;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        private byte[] _strings;
    }
}
