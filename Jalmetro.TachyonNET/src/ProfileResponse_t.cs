/*
 * Mirrors the native profile result for marshaling out of callback memory. The persona id is kept
 * as 16 raw bytes and wrapped in a new PersonaID_t on each read. The name is decoded from _strings
 * at the _name offset.
 */
using System;
using System.Runtime.InteropServices;

namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///Result of Tachyon.GetMyProfile.
    ///</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    [CallbackIdentity(201)]
    public struct ProfileResponse_t
    {
        public uint size;
        public uint type;
        public ulong call;
        public TResult result;
        public uint attachmentHandle;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        private byte[] _personaId;

        /// <summary>
        /// _name and _email are byte offsets into the 512-byte _strings block, not lengths.
        /// </summary>
        private ushort _name;
        private ushort _email;

        /// <summary>
        /// I1 marshals the bool as one byte, matching a C++ bool rather than the default four-byte
        /// Win32 BOOL.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool emailValidated;

        [MarshalAs(UnmanagedType.I1)]
        public bool isEmailUISuppressed;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        private byte[] _strings;

        public PersonaID_t personaId
        {
            get { return new PersonaID_t(_personaId); }
        }

        public string name
        {
            get { return InteropHelper.ConvertUTF8FromArray(_strings, _name); }
        }
    }
}
