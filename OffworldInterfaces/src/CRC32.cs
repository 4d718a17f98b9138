/*
 * Builds a 256-entry lookup table once at class load, then folds each UTF-8 byte through it; null
 * text is hashed as empty.
 */
using System.Text;

/// <summary>
/// The CRC-32 checksum (polynomial 0xEDB88320) of a text's UTF-8 bytes.
/// </summary>
public static class CRC32
{
    static readonly uint[] sTable = BuildTable();

    static uint[] BuildTable()
    {
        uint[] table = new uint[256];
        for (uint i = 0; i < 256; i++)
        {
            uint c = i;
            for (int k = 0; k < 8; k++)
            {
                // Eight shift-and-xor steps per entry let Compute handle a whole byte per lookup.
                c = ((c & 1) != 0) ? (0xEDB88320u ^ (c >> 1)) : (c >> 1);
            }
            table[i] = c;
        }
        return table;
    }

    public static int Compute(string text)
    {
        uint crc = 0xFFFFFFFFu;
        foreach (byte b in Encoding.UTF8.GetBytes(text ?? string.Empty))
        {
            crc = sTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
        }
        // unchecked keeps all 32 bits, so large checksums come back negative.
        return unchecked((int)(crc ^ 0xFFFFFFFFu));
    }
}
