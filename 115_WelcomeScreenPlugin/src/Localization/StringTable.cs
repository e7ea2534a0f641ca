/*
 * Holds 25 UTF-8 strings packed end to end in one byte array and hands each one out through its
 * own accessor. The static constructor rewrites every byte in place once, before any member is
 * used. After that, each accessor reads a fixed slice through Decode, which stores the string in
 * CachedStrings so that later calls return the stored instance. The slices tile the array exactly:
 * slot 0 covers bytes 0 to 34, slot 1 starts at 35, and slot 24 ends on the last byte, 850. The
 * plugins use these strings for plugin metadata, HTML element ids, event names and localizable
 * text.
 */
using System.Text;

namespace Localization;

internal static class StringTable
{
    /// <summary>
    /// Holds the transformed bytes once the static constructor has run, so every Decode call reads
    /// values that are already converted. Running the loop a second time would apply the XOR again
    /// and restore the stored form.
    /// </summary>
    internal static byte[] EncodedBytes;
    /// <summary>
    /// Has one entry per accessor, indexed by slot 0 to 24. An entry stays null until its accessor
    /// first runs, and the ?? checks in the accessors depend on that.
    /// </summary>
    internal static string[] CachedStrings;

    static StringTable()
    {
        CachedStrings = new string[25];
        EncodedBytes = new byte[]
        {
            249, 206, 196, 204, 205, 219, 239, 194, 204, 205, 197, 194, 210, 206, 203, 203, 237, 222, 212, 218, 209, 210, 217, 238, 209, 193, 213, 212, 216, 231, 216, 192,
            237, 226, 230, 222, 235, 227, 239, 226, 239, 230, 236, 224, 255, 232, 241, 241, 205, 242, 236, 241, 209, 239, 232, 244, 253, 253, 227, 191, 254, 227, 249, 249,
            189, 142, 132, 138, 129, 130, 137, 190, 129, 145, 133, 132, 136, 183, 136, 144, 157, 146, 150, 157, 134, 185, 153, 152, 150, 151, 136, 183, 147, 146, 144, 219,
            178, 166, 164, 139, 167, 161, 173, 163, 161, 166, 130, 168, 168, 166, 170, 166, 191, 245, 160, 180, 178, 188, 179, 179, 188, 182, 179, 165, 191, 184, 186, 228,
            89, 95, 73, 91, 90, 109, 89, 89, 86, 76, 78, 78, 72, 68, 72, 76, 89, 80, 78, 88, 82, 74, 89, 82, 92, 80, 88, 80, 88, 80, 81, 86,
            101, 101, 102, 108, 109, 123, 101, 98, 108, 49, 79, 111, 69, 104, 106, 107, 127, 120, 108, 112, 113, 113, 79, 120, 126, 118, 115, 101, 115, 115, 92, 116,
            4, 15, 4, 12, 28, 7, 9, 12, 6, 6, 18, 45, 7, 5, 1, 9, 46, 9, 1, 84, 17, 10, 8, 93, 6, 27, 21, 81, 39, 2, 21, 27,
            62, 36, 63, 44, 60, 12, 118, 17, 5, 42, 52, 45, 39, 37, 105, 23, 47, 53, 54, 60, 44, 3, 62, 40, 59, 63, 52, 34, 10, 101, 55, 13,
            159, 233, 230, 229, 254, 243, 157, 241, 193, 207, 201, 196, 200, 211, 248, 209, 223, 201, 213, 208, 208, 222, 208, 225, 214, 214, 198, 212, 218, 216, 196, 216,
            239, 229, 252, 213, 222, 253, 233, 254, 231, 237, 244, 224, 242, 238, 235, 235, 214, 250, 225, 252, 236, 195, 204, 241, 231, 244, 189, 248, 248, 228, 200, 198,
            137, 153, 141, 140, 128, 156, 176, 186, 135, 143, 131, 142, 139, 130, 183, 134, 136, 158, 157, 151, 174, 147, 137, 154, 155, 157, 172, 162, 147, 155, 145, 150,
            190, 136, 167, 167, 160, 170, 175, 185, 171, 172, 174, 150, 163, 171, 167, 170, 183, 190, 139, 186, 172, 186, 185, 179, 130, 191, 165, 182, 191, 185, 250, 182,
            89, 92, 77, 69, 77, 64, 65, 72, 118, 70, 88, 85, 106, 70, 70, 64, 86, 98, 87, 76, 30, 94, 78, 88, 18, 92, 94, 84, 22, 68, 64, 80,
            122, 43, 110, 123, 97, 98, 44, 121, 106, 102, 32, 114, 114, 102, 118, 113, 58, 116, 126, 57, 107, 108, 117, 115, 117, 51, 127, 100, 100, 55, 96, 103,
            11, 15, 1, 7, 9, 79, 24, 8, 16, 14, 9, 15, 7, 11, 74, 69, 41, 30, 20, 28, 29, 11, 92, 9, 26, 22, 80, 5, 19, 4, 0, 28,
            36, 44, 104, 44, 32, 57, 37, 63, 45, 45, 45, 36, 40, 51, 100, 49, 53, 123, 44, 43, 39, 127, 40, 53, 55, 115, 1, 36, 55, 57, 32, 58,
            221, 206, 218, 137, 200, 202, 205, 217, 215, 209, 197, 210, 134, 213, 205, 194, 210, 207, 152, 215, 209, 200, 134, 252, 222, 223, 144, 193, 215, 222, 208, 149,
            236, 238, 233, 253, 251, 253, 233, 254, 162, 229, 239, 243, 166, 225, 246, 224, 255, 187, 239, 240, 234, 247, 188, 175, 166, 251, 176, 245, 243, 251, 245, 236,
            143, 143, 200, 141, 143, 155, 141, 205, 132, 140, 146, 193, 138, 142, 137, 140, 142, 158, 156, 217, 152, 138, 136, 136, 128, 150, 131, 209, 208, 215, 135, 129,
            165, 168, 163, 186, 238, 228, 236, 190, 171, 174, 181, 173, 167, 179, 161, 161, 250, 175, 170, 184, 186, 182, 178, 186, 134, 161, 169, 241, 166, 165, 187, 179,
            79, 88, 91, 64, 65, 65, 77, 65, 2, 69, 69, 64, 82, 82, 86, 64, 73, 27, 94, 86, 76, 31, 88, 92, 70, 82, 16, 80, 88, 86, 88, 76,
            121, 98, 123, 41, 97, 97, 44, 127, 103, 98, 108, 44, 114, 110, 105, 96, 58, 120, 106, 96, 110, 107, 115, 61, 118, 114, 100, 112, 65, 114, 120, 118,
            5, 6, 13, 73, 26, 0, 47, 87, 62, 36, 9, 21, 10, 6, 6, 72, 40, 14, 22, 23, 27, 13, 32, 31, 7, 26, 28, 21, 5, 43, 70, 22,
            18, 126, 10, 7, 2, 31, 16, 124, 30, 32, 44, 40, 35, 41, 48, 25, 46, 62, 42, 52, 55, 49, 61, 49, 14, 55, 53, 39, 51, 59, 59, 37,
            199, 206, 198, 221, 242, 255, 222, 200, 209, 198, 206, 213, 199, 211, 205, 202, 212, 247, 217, 192, 219, 205, 224, 237, 222, 198, 215, 156, 223, 217, 199, 233,
            217, 232, 250, 236, 235, 225, 255, 209, 213, 230, 236, 226, 233, 234, 225, 214, 249, 233, 253, 252, 240, 207, 240, 232, 245, 250, 254, 205, 193, 242, 248, 246,
            133, 134, 141, 186, 141, 157, 137, 136, 140, 179, 140, 148, 129, 142, 138, 203, 153, 136, 216
        };

        // Transforms the array in place, so it is modified rather than copied. The cast keeps only
        // the low 8 bits, so from index 256 onward only the low byte of the index counts; for
        // example, index 300 acts as 44.
        for (int index = 0; index < EncodedBytes.Length; index++)
        {
            EncodedBytes[index] = (byte)(EncodedBytes[index] ^ index ^ 170);
        }
    }

    /// <summary>
    /// Converts length bytes starting at offset into a string, caches it under slot and returns it.
    /// Here length counts bytes, not characters. Callers pass fixed literals; an offset plus length
    /// beyond 851 would make GetString throw ArgumentOutOfRangeException.
    /// </summary>
    private static string Decode(int slot, int offset, int length)
    {
        string text = Encoding.UTF8.GetString(EncodedBytes, offset, length);
        CachedStrings[slot] = text;
        return text;
    }

    /// <summary>
    /// Every accessor below follows the same pattern: the first call decodes and caches its slice,
    /// and later calls return the cached string. Each offset equals the previous offset plus the
    /// previous length, for example 0 + 35 = 35 for Title.
    /// </summary>
    public static string SelectConnectionName() => CachedStrings[0] ?? Decode(0, 0, 35);

    public static string Title() => CachedStrings[1] ?? Decode(1, 35, 7);

    public static string TemplateName() => CachedStrings[2] ?? Decode(2, 42, 22);

    public static string FolderName() => CachedStrings[3] ?? Decode(3, 64, 19);

    public static string FirstVendorName() => CachedStrings[4] ?? Decode(4, 83, 6);

    public static string FirstWorkspaceName() => CachedStrings[5] ?? Decode(5, 89, 10);

    public static string SecondVendorName() => CachedStrings[6] ?? Decode(6, 99, 7);

    public static string SecondWorkspaceName() => CachedStrings[7] ?? Decode(7, 106, 11);

    public static string FirstConnectionId() => CachedStrings[8] ?? Decode(8, 117, 11);

    public static string StartButtonId() => CachedStrings[9] ?? Decode(9, 128, 11);

    public static string ClickEvent() => CachedStrings[10] ?? Decode(10, 139, 7);

    public static string HandlerKey() => CachedStrings[11] ?? Decode(11, 146, 5);

    public static string ConnectionEvent() => CachedStrings[12] ?? Decode(12, 151, 8);

    public static string SecondConnectionId() => CachedStrings[13] ?? Decode(13, 159, 11);

    public static string ConnectionCallbackParameter() => CachedStrings[14] ?? Decode(14, 170, 27);

    public static string HeaderLabelId() => CachedStrings[15] ?? Decode(15, 197, 11);

    public static string HeaderText() => CachedStrings[16] ?? Decode(16, 208, 21);

    /// <summary>
    /// This is the longest slice, 156 bytes from 229 to 384. Localize in the select-connection
    /// plugin passes it as the dependency for all four of its texts.
    /// </summary>
    public static string HeaderTextDependency() => CachedStrings[17] ?? Decode(17, 229, 156);

    public static string WelcomeTextLabelId() => CachedStrings[18] ?? Decode(18, 385, 16);

    public static string WelcomeText() => CachedStrings[19] ?? Decode(19, 401, 134);

    public static string FirstConnectionText() => CachedStrings[20] ?? Decode(20, 535, 97);

    public static string SecondConnectionText() => CachedStrings[21] ?? Decode(21, 632, 68);

    public static string WelcomeHeaderText() => CachedStrings[22] ?? Decode(22, 700, 10);

    /// <summary>
    /// Covers 140 bytes from 710 to 849 and serves as the localization dependency of the welcome
    /// header.
    /// </summary>
    public static string WelcomeHeaderDependency() => CachedStrings[23] ?? Decode(23, 710, 140);

    /// <summary>
    /// Reads the single byte at 850, the last one in the array. WelcomeScreenPlugin places it
    /// between the localized header and the application name.
    /// </summary>
    public static string HeaderSeparator() => CachedStrings[24] ?? Decode(24, 850, 1);
}
