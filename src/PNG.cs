/*
 * Encodes a texture as PNG and recomputes each chunk's CRC in place, walking from past the 8-byte
 * signature; make_crc_table fills the shared table that update_crc reads.
 */
using UnityEngine;

public class PNG : MonoBehaviour {
    public static uint[] crc_table;


    public static void make_crc_table()
    {
        crc_table = new uint[256];
        for (int n = 0; n < 256; n++)
        {
            uint c = (uint)n;
            for (int k = 0; k < 8; k++)
            {
                if ((c & 1) == 1)
                {
                    // Standard CRC-32 table step: shift right, folding in the reversed polynomial
                    // when the low bit is set.
                    c = 0xedb88320 ^ (c >> 1);
                }
                else
                {
                    c = c >> 1;
                }
            }
            crc_table[n] = c;
        }

    }

    public static uint update_crc(uint crc, byte[] buffor, int offset, int len)
    {
        uint c = crc;
        for (int n = len; n > 0; n--)
        {
            uint b = buffor[len - n + offset];
            c = crc_table[(c ^ b) & 0xff] ^ (c >> 8);
        }
        return c;
    }

    public static void correctCRCsInPNG(byte[] PNG_FILE)
    {
        make_crc_table();
        int offset = 8;

        while (offset < PNG_FILE.Length)
        {
            int len = 0;
            for (int n = 0; n < 4; n++)
            {
                // Reads the 4-byte big-endian chunk length with shifts of 24, 16, 8 and 0, so
                // bytes 00 00 01 00 give 256.
                len += (PNG_FILE[offset + n] << ((8 * (3 - n)) & 0xff));
            }

            // The CRC covers the 4 type bytes and the data, is seeded with all ones and inverted,
            // and is stored big-endian after the data.
            uint c = update_crc(0xffffffff, PNG_FILE, offset + 4, 4);
            c = update_crc(c, PNG_FILE, offset + 8, len);
            c = c ^ 0xffffffff;

            PNG_FILE[offset + 4 + 4 + len + 0] = (byte)((c >> 24) & 0xff);
            PNG_FILE[offset + 4 + 4 + len + 1] = (byte)((c >> 16) & 0xff);
            PNG_FILE[offset + 4 + 4 + len + 2] = (byte)((c >> 8) & 0xff);
            PNG_FILE[offset + 4 + 4 + len + 3] = (byte)((c >> 0) & 0xff);

            // Skips to the next chunk past its length, type, data and CRC fields.
            offset += 4 + 4 + len + 4;
        }
    }

    public static byte[] IDEncodeToPNG(Texture2D texture)
    {
        byte[] PNG_FILE = texture.EncodeToPNG();
        correctCRCsInPNG(PNG_FILE);
        return PNG_FILE;
    }
}
