/*
 * Holds a table of XOR-encoded UTF-8 bytes and returns named strings cut from it on demand. The
 * static constructor decodes the whole table once, in place. After that, each accessor maps to a
 * fixed slot and a fixed byte range. The first call decodes that range through GetString and
 * stores the result in the slot. Later calls return the stored string. The vendor class reads its
 * display name, setting keys, file name and messages through these accessors.
 */
namespace AppBootstrap;

using System.Runtime.InteropServices;
using System.Text;

[StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
internal partial class TextResources
{
    /// <summary>
    /// Decoded in place by the static constructor, so after type initialization it holds plain
    /// UTF-8 bytes. The accessors' slices sit back to back from offset 0 to 287, which is the
    /// array's length.
    /// </summary>
    internal static byte[] EncodedBytes;

    /// <summary>
    /// One slot per accessor, where slot N belongs to the accessor reading index N. A slot stays
    /// null until its accessor's first call.
    /// </summary>
    internal static string[] CachedStrings;

    static TextResources()
    {
        // Sixteen slots, matching the sixteen accessors, indices 0 to 15.
        CachedStrings = new string[16];
        EncodedBytes = new byte[]{
            249, 223, 201, 219, 218, 202, 222, 131, 199, 219, 197, 224, 197, 196, 203, 208, 212, 207, 245, 220,
            205, 204, 221, 218, 215, 192, 241, 194, 197, 210, 192, 247, 235, 231, 233, 231, 237, 234, 255, 222,
            236, 226, 240, 242, 238, 232, 240, 193, 251, 239, 249, 205, 231, 239, 249, 201, 224, 242, 244, 248,
            248, 240, 180, 198, 131, 134, 157, 133, 143, 155, 131, 159, 177, 141, 129, 145, 149, 143, 139, 145,
            169, 143, 138, 156, 159, 146, 175, 132, 159, 145, 159, 157, 166, 150, 134, 148, 167, 184, 155, 176,
            163, 173, 163, 161, 177, 182, 174, 179, 163, 166, 168, 172, 160, 190, 188, 137, 178, 190, 191, 190,
            189, 166, 190, 165, 159, 185, 178, 186, 4, 83, 69, 69, 109, 64, 89, 65, 70, 3, 78, 78,
            82, 7, 66, 76, 84, 95, 24, 86, 76, 86, 91, 84, 92, 82, 92, 17, 69, 78, 89, 87,
            101, 103, 40, 96, 106, 78, 111, 110, 109, 118, 110, 117, 38, 110, 119, 37, 116, 116, 108, 57,
            127, 115, 112, 114, 101, 118, 116, 49, 112, 120, 102, 53, 25, 14, 4, 12, 13, 27, 9, 9,
            66, 16, 25, 12, 4, 8, 8, 80, 73, 74, 77, 74, 77, 61, 75, 68, 75, 68, 49, 73,
            55, 70, 48, 52, 125, 126, 12, 127, 122, 118, 116, 120, 123, 123, 6, 115, 7, 2, 7, 115,
            99, 31, 104, 111, 28, 29, 105, 104, 98, 99, 100, 101, 20, 98, 100, 100, 235, 156, 144, 152,
            239, 236, 233, 236, 144, 226, 149, 146, 150, 147, 229, 227, 141, 139, 254, 129, 141, 136, 142, 139,
            130, 241, 135, 134, 131, 246, 140
        };

        // Runs exactly once, because the static constructor does. XOR is its own inverse, so a
        // second pass would restore the encoded bytes.
        for (int index = 0; index < EncodedBytes.Length; index++)
        {
            // Each byte is XORed with its position and 0xAA, and the cast keeps only the low 8
            // bits. For example, index 256 gives 256 ^ 0xAA = 0x1AA, whose low byte 0xAA is the
            // same mask as index 0.
            EncodedBytes[index] = (byte)(EncodedBytes[index] ^ index ^ 0xAA);
        }
    }

    /// <summary>
    /// Decodes one slice and caches it under the caller's slot. An offset and length outside the
    /// array make Encoding.GetString throw ArgumentOutOfRangeException.
    /// </summary>
    private static string GetString(int index, int offset, int length)
    {
        string text = Encoding.UTF8.GetString(EncodedBytes, offset, length);
        CachedStrings[index] = text;
        return text;
    }

    public static string Text0()
    {
        // The null-coalescing check means only the first call decodes. Every later call returns
        // the string cached in slot 0. Two threads racing on the first call may both decode and
        // store the same text.
        return CachedStrings[0] ?? GetString(0, 0, 11);
    }

    public static string Text1()
    {
        return CachedStrings[1] ?? GetString(1, 11, 15);
    }

    public static string Text2()
    {
        return CachedStrings[2] ?? GetString(2, 26, 13);
    }

    public static string Text3()
    {
        return CachedStrings[3] ?? GetString(3, 39, 12);
    }

    public static string Text4()
    {
        return CachedStrings[4] ?? GetString(4, 51, 4);
    }

    public static string VendorDisplayName()
    {
        return CachedStrings[5] ?? GetString(5, 55, 17);
    }

    public static string SnapshotDataKey()
    {
        return CachedStrings[6] ?? GetString(6, 72, 14);
    }

    public static string AdditionalSymbolsFeesKey()
    {
        return CachedStrings[7] ?? GetString(7, 86, 12);
    }

    public static string AdditionalSymbolsKey()
    {
        return CachedStrings[8] ?? GetString(8, 98, 7);
    }

    public static string ConnectionMessage()
    {
        // Reads zero bytes at offset 105, the same offset the next slice starts from, so it
        // consumes none of the table.
        return CachedStrings[9] ?? GetString(9, 105, 0);
    }

    public static string MarginBonusInfoId()
    {
        return CachedStrings[10] ?? GetString(10, 105, 12);
    }

    public static string AccountInfoFileName()
    {
        return CachedStrings[11] ?? GetString(11, 117, 15);
    }

    public static string SymbolNotFoundMessage()
    {
        return CachedStrings[12] ?? GetString(12, 132, 33);
    }

    public static string NoCryptoAccountMessage()
    {
        return CachedStrings[13] ?? GetString(13, 165, 42);
    }

    public static string Text14()
    {
        return CachedStrings[14] ?? GetString(14, 207, 40);
    }

    public static string Text15()
    {
        // The last slice: 247 + 40 = 287, which ends exactly at the end of the table.
        return CachedStrings[15] ?? GetString(15, 247, 40);
    }
}
