using System;
using System.Text;

namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///Reads the packed strings of the native callback structs: each string field is a byte offset
    ///into the struct's strings block, where a NUL-terminated UTF-8 string starts. Offset 0 is "".
    ///</summary>
    internal static class InteropHelper
    {
        public static string ConvertUTF8FromArray(byte[] strings, ushort offset)
        {
            if (strings == null || offset >= strings.Length)
            {
                return string.Empty;
            }
            int end = Array.IndexOf(strings, (byte)0, offset);
            if (end < 0)
            {
                end = strings.Length;
            }
            return Encoding.UTF8.GetString(strings, offset, end - offset);
        }
    }
}
