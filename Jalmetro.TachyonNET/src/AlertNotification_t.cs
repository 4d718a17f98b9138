/*
 * Mirrors the native alert callback struct, which CallbackDispatcher.Read copies out of callback
 * memory. The title and body text are not stored as strings. They are decoded from the fixed
 * 2048-byte _strings block each time they are read.
 */
using System;
using System.Runtime.InteropServices;

namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///One service alert, sent after Tachyon.RequestAlerts.
    ///</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    [CallbackIdentity(4)]
    public struct AlertNotification_t
    {
        public uint size;
        public uint type;
        public ulong call;
        public TResult result;
        public uint attachmentHandle;

        /// <summary>
        /// Byte offset of the title's UTF-8 text within _strings. An offset of 2048 or more reads
        /// as an empty string.
        /// </summary>
        private ushort _title;
        private ushort _bodytext;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
        private byte[] _strings;

        public string title
        {
            get { return InteropHelper.ConvertUTF8FromArray(_strings, _title); }
        }

        public string bodytext
        {
            get { return InteropHelper.ConvertUTF8FromArray(_strings, _bodytext); }
        }
    }
}
