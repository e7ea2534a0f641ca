/*
 * Holds a fixed set of text values packed into one byte array and hands them out through numbered
 * accessors. The static constructor allocates the cache and restores the packed bytes in place,
 * and this happens before any accessor can run. Each accessor names a cache slot, a byte offset
 * and a length. On its first call, Decode turns that slice into a UTF-8 string and stores it, and
 * later calls return the stored string. Accessors and slots pair one to one, from 0 through 38.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Resources;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal partial class StringTable
{
    /// <summary>
    /// Bytes for every string, laid end to end. Once the static constructor finishes they hold the
    /// restored bytes, so they must be read only through Decode with an accessor's offset and
    /// length.
    /// </summary>
    internal static byte[] encodedData;
    /// <summary>
    /// One slot per accessor, sized 39 to match String0 through String38. A null slot means that
    /// string has not been built yet, and Decode fills it.
    /// </summary>
    internal static string[] cache;
    /// <summary>
    /// Runs once, before the first use of any static member, so the in-place restore below cannot
    /// run a second time and flip the bytes back.
    /// </summary>
    static StringTable()
    {
        StringTable.cache = new string[39];
        StringTable.encodedData = new byte[]
        {
            138, 233, 252, 234, 138, 225, 131, 236, 210, 226,
            211, 210, 195, 211, 132, 203, 219, 214, 221, 237,
            209, 203, 221, 209, 243, 197, 209, 216, 218, 214,
            214, 217, 239, 217, 237, 250, 235, 253, 250, 232,
            230, 199, 229, 227, 242, 194, 245, 240, 243, 239,
            225, 220, 239, 234, 245, 233, 235, 179, 210, 197,
            213, 195, 251, 225, 139, 135, 200, 171, 186, 172,
            184, 130, 150, 130, 140, 193, 179, 180, 160, 181,
            159, 137, 155, 156, 144, 139, 157, 154, 151, 191,
            159, 146, 151, 155, 212, 161, 154, 135, 167, 170,
            175, 163, 236, 158, 142, 130, 163, 181, 175, 168,
            170, 182, 153, 180, 182, 183, 187, 188, 168, 180,
            189, 189, 153, 130, 153, 247, 183, 186, 78, 78,
            107, 91, 87, 95, 88, 66, 96, 66, 76, 64,
            72, 68, 65, 86, 106, 90, 86, 92, 82, 124,
            78, 68, 66, 71, 95, 17, 84, 86, 88, 84,
            100, 104, 109, 122, 77, 125, 78, 101, 118, 119,
            112, 114, 60, 40, 43, 109, 127, 119, 104, 55,
            111, 106, 125, 115, 102, 124, 103, 116, 100, 57,
            119, 122, 7, 68, 1, 7, 8, 0, 30, 0,
            3, 23, 9, 14, 8, 6, 8, 72, 10, 26,
            22, 28, 18, 12, 83, 30, 0, 10, 0, 5,
            25, 90, 22, 20, 38, 42, 38, 42, 43, 60,
            13, 1, 14, 12, 23, 30, 11, 6, 10, 16,
            27, 23, 7, 26, 12, 26, 29, 9, 27, 28,
            30, 191, 242, 213, 0, 52, 200, 199, 205, 200,
            205, 204, 195, 216, 204, 215, 211, 236, 201, 195,
            193, 194, 200, 212, 205, 201, 215, 209, 219, 240,
            221, 215, 213, 231, 223, 210, 195, 253, 227, 239,
            237, 211, 235, 253, 227, 207, 227, 239, 225, 239,
            229, 226, 247, 198, 245, 247, 237, 244, 240, 236,
            223, 167, 206, 212, 249, 229, 250, 246, 246, 184,
            184, 158, 134, 135, 139, 157, 176, 143, 151, 138,
            140, 133, 149, 187, 214, 134, 162, 206, 186, 183,
            178, 175, 160, 204, 174, 144, 156, 152, 147, 153,
            128, 169, 190, 174, 186, 164, 167, 161, 173, 161,
            158, 167, 165, 183, 163, 171, 171, 181, 183, 190,
            182, 173, 130, 143, 174, 184, 161, 182, 190, 165,
            183, 163, 189, 186, 68, 103, 73, 80, 75, 93,
            112, 125, 78, 86, 71, 12, 79, 73, 87, 121,
            106, 90, 86, 92, 82, 76, 96, 126, 64, 74,
            64, 69, 89, 117, 85, 89, 107, 101, 107, 108,
            125, 95, 109, 99, 103, 111, 92, 66, 116, 126,
            116, 113, 117, 89, 121, 117, 127, 113, 127, 120,
            97, 67, 113, 127, 115, 123, 58, 118, 25, 31,
            7, 6, 2, 45, 13, 31, 48, 6, 14, 5,
            3, 21, 1, 23, 14, 26, 26, 21, 27, 51,
            21, 19, 25, 22, 20, 81, 5, 14, 25, 23,
            37, 39, 28, 33, 39, 60, 108, 61, 35, 45,
            37, 45, 102, 46, 55, 101, 57, 41, 33, 41,
            42, 48, 113, 46, 34, 54, 51, 56, 48, 62,
            55, 12, 197, 222, 136, 218, 198, 192, 217, 193,
            198, 131, 200, 192, 208, 194, 132, 196, 206, 155,
            212, 220, 223, 204, 200, 157, 221, 221, 213, 145,
            215, 212, 192, 220, 252, 238, 168, 131, 174, 236,
            254, 244, 242, 247, 239, 172, 231, 228, 231, 234,
            239, 245, 236, 185, 234, 240, 188, 232, 225, 246,
            176, 248, 226, 217, 196, 167
        };
        // Each byte is XORed with its own index and with 170, and the cast keeps only the low
        // eight bits, so indexes above 255 wrap. For example, a byte at index 5 is XORed with 175
        // (5 ^ 170), while at index 300 only the low byte 44 counts, giving a mask of 134.
        for (int index = 0; index < StringTable.encodedData.Length; ++index)
            StringTable.encodedData[index] = (byte)(StringTable.encodedData[index] ^ index ^ 170);
    }

    /// <summary>
    /// Builds the string for one slice and caches it in the given slot. Slot, offset and length
    /// come only from the accessors, and an offset or length outside the array makes GetString
    /// throw.
    /// </summary>
    private static string Decode(int slot, int offset, int length)
    {
        // Length counts bytes, not characters, so a slice holding multi-byte UTF-8 sequences
        // yields a string shorter than its length.
        string str = Encoding.UTF8.GetString(StringTable.encodedData, offset, length);
        // Storing the result lets later calls for this slot skip decoding and return the same
        // string instance each time.
        StringTable.cache[slot] = str;
        return str;
    }

    /// <summary>
    /// Returns the cached string if present, otherwise decodes bytes 0 to 3. Every accessor follows
    /// this pattern, and each offset equals the previous accessor's offset plus its length, so
    /// slices neither overlap nor leave gaps.
    /// </summary>
    public static string String0() => StringTable.cache[0] ?? StringTable.Decode(0, 0, 4);

    public static string String1() => StringTable.cache[1] ?? StringTable.Decode(1, 4, 1);

    public static string String2() => StringTable.cache[2] ?? StringTable.Decode(2, 5, 3);

    public static string String3() => StringTable.cache[3] ?? StringTable.Decode(3, 8, 1);

    public static string String4() => StringTable.cache[4] ?? StringTable.Decode(4, 9, 10);

    public static string String5() => StringTable.cache[5] ?? StringTable.Decode(5, 19, 5);

    public static string String6() => StringTable.cache[6] ?? StringTable.Decode(6, 24, 9);

    public static string String7() => StringTable.cache[7] ?? StringTable.Decode(7, 33, 8);

    public static string String8() => StringTable.cache[8] ?? StringTable.Decode(8, 41, 4);

    public static string String9() => StringTable.cache[9] ?? StringTable.Decode(9, 45, 6);

    public static string String10() => StringTable.cache[10] ?? StringTable.Decode(10, 51, 10);

    public static string String11() => StringTable.cache[11] ?? StringTable.Decode(11, 61, 9);

    public static string String12() => StringTable.cache[12] ?? StringTable.Decode(12, 70, 9);

    public static string String13() => StringTable.cache[13] ?? StringTable.Decode(13, 79, 10);

    public static string String14() => StringTable.cache[14] ?? StringTable.Decode(14, 89, 8);

    public static string String15() => StringTable.cache[15] ?? StringTable.Decode(15, 97, 8);

    public static string String16() => StringTable.cache[16] ?? StringTable.Decode(16, 105, 7);

    public static string String17() => StringTable.cache[17] ?? StringTable.Decode(17, 112, 10);

    public static string String18() => StringTable.cache[18] ?? StringTable.Decode(18, 122, 8);

    public static string String19() => StringTable.cache[19] ?? StringTable.Decode(19, 130, 19);

    public static string String20() => StringTable.cache[20] ?? StringTable.Decode(20, 149, 15);

    public static string String21() => StringTable.cache[21] ?? StringTable.Decode(21, 164, 3);

    public static string String22() => StringTable.cache[22] ?? StringTable.Decode(22, 167, 63);

    public static string String23() => StringTable.cache[23] ?? StringTable.Decode(23, 230, 21);

    public static string String24() => StringTable.cache[24] ?? StringTable.Decode(24, 251, 3);

    public static string String25() => StringTable.cache[25] ?? StringTable.Decode(25, 254, 5);

    public static string String26() => StringTable.cache[26] ?? StringTable.Decode(26, 259, 12);

    public static string String27() => StringTable.cache[27] ?? StringTable.Decode(27, 271, 12);

    public static string String28() => StringTable.cache[28] ?? StringTable.Decode(28, 283, 4);

    public static string String29() => StringTable.cache[29] ?? StringTable.Decode(29, 287, 16);

    public static string String30() => StringTable.cache[30] ?? StringTable.Decode(30, 303, 7);

    /// <summary>
    /// The largest slice, 139 bytes from offset 310, ends at byte 448, so String32 starts at 449.
    /// </summary>
    public static string String31() => StringTable.cache[31] ?? StringTable.Decode(31, 310, 139);

    public static string String32() => StringTable.cache[32] ?? StringTable.Decode(32, 449, 15);

    public static string String33() => StringTable.cache[33] ?? StringTable.Decode(33, 464, 5);

    public static string String34() => StringTable.cache[34] ?? StringTable.Decode(34, 469, 13);

    public static string String35() => StringTable.cache[35] ?? StringTable.Decode(35, 482, 29);

    public static string String36() => StringTable.cache[36] ?? StringTable.Decode(36, 511, 62);

    public static string String37() => StringTable.cache[37] ?? StringTable.Decode(37, 573, 1);

    /// <summary>
    /// Last accessor: its slice covers bytes 574 and 575, the highest offsets any accessor reads.
    /// </summary>
    public static string String38() => StringTable.cache[38] ?? StringTable.Decode(38, 574, 2);
}
