/*
 * Supplies the plugin's display strings, column headers, help link and control names from one byte
 * array. The static constructor undoes an XOR over the whole array once. Each accessor then
 * decodes its own slice as UTF-8 on first use and stores the result in its cache slot, so later
 * calls return the stored string without decoding.
 */
namespace Localization;
using System.Runtime.InteropServices;
using System.Text;
[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal class StringResources
{
    internal static byte[] stringBytes;
    internal static string[] cache;
    /// <summary>
    /// Stores the decoded string before returning it, so each index is normally decoded once; if
    /// two threads race, both write the same value.
    /// </summary>
    private static string Decode(int index, int offset, int length)
    {
        string value = Encoding.UTF8.GetString(stringBytes, offset, length);
        cache[index] = value;
        return value;
    }
    public static string CurrencyColumnHeader()
    {
        // A null slot means the string has not been decoded yet; the offset and length fixed in
        // each accessor select its slice of stringBytes.
        return cache[0] ?? Decode(0, 0, 8);
    }
    public static string AmountColumnHeader()
    {
        return cache[1] ?? Decode(1, 8, 14);
    }
    public static string AmountColumnToolTip()
    {
        return cache[2] ?? Decode(2, 22, 38);
    }
    public static string GrossPlColumnHeader()
    {
        return cache[3] ?? Decode(3, 60, 9);
    }
    public static string GrossPlColumnToolTip()
    {
        return cache[4] ?? Decode(4, 69, 57);
    }
    public static string PluginName()
    {
        return cache[5] ?? Decode(5, 126, 21);
    }
    public static string PluginTitle()
    {
        return cache[6] ?? Decode(6, 147, 19);
    }
    public static string PluginShortName()
    {
        return cache[7] ?? Decode(7, 166, 2);
    }
    public static string HelpUrl()
    {
        return cache[8] ?? Decode(8, 168, 67);
    }
    public static string CustomPropertyKey()
    {
        return cache[9] ?? Decode(9, 235, 21);
    }
    public static string ToolBarControlName()
    {
        return cache[10] ?? Decode(10, 256, 15);
    }
    static StringResources()
    {
        // Eleven slots, one for each accessor index from 0 to 10.
        cache = new string[11];
        stringBytes = new byte[271]
        {
            233, 222, 218, 219, 203, 193, 207, 212, 225, 214,
            210, 211, 195, 201, 199, 220, 154, 205, 217, 213,
            203, 218, 245, 211, 198, 193, 217, 223, 197, 222,
            215, 149, 252, 234, 228, 252, 235, 175, 227, 235,
            162, 243, 225, 243, 242, 238, 231, 240, 246, 250,
            234, 185, 253, 234, 238, 239, 247, 253, 243, 232,
            209, 229, 251, 230, 153, 203, 184, 198, 162, 172,
            153, 159, 144, 134, 142, 149, 198, 151, 150, 138,
            156, 146, 140, 214, 146, 144, 143, 142, 210, 133,
            145, 157, 131, 146, 216, 213, 168, 174, 174, 166,
            188, 170, 236, 171, 167, 166, 239, 162, 169, 170,
            169, 172, 169, 168, 177, 182, 176, 255, 189, 173,
            162, 191, 169, 184, 184, 176, 151, 160, 88, 89,
            77, 71, 77, 86, 105, 85, 82, 76, 83, 84,
            84, 66, 116, 68, 84, 94, 84, 122, 75, 77,
            78, 88, 92, 80, 89, 84, 69, 23, 81, 77,
            122, 100, 123, 124, 124, 106, 79, 72, 106, 119,
            116, 113, 117, 61, 43, 42, 114, 126, 116, 105,
            48, 110, 105, 124, 124, 103, 127, 102, 115, 101,
            58, 118, 5, 6, 71, 0, 0, 9, 3, 31,
            15, 2, 20, 8, 9, 9, 5, 9, 87, 11,
            25, 23, 27, 19, 15, 82, 17, 6, 2, 3,
            19, 25, 23, 28, 47, 56, 101, 44, 54, 63,
            35, 62, 55, 49, 37, 0, 10, 11, 11, 18,
            5, 22, 25, 23, 11, 30, 16, 2, 17, 1,
            21, 16, 2, 30, 27, 27, 222, 196, 199, 197,
            236, 206, 222, 255, 199, 205, 196, 196, 212, 194,
            214
        };
        for (int index = 0; index < stringBytes.Length; index++)
        {
            // Each byte is XORed with its own position and 0xAA. The accessor slices run back to
            // back, from offset 0 with length 8 up to offset 256 with length 15, which ends at
            // 271, the array length.
            stringBytes[index] = (byte)(stringBytes[index] ^ index ^ 0xAA);
        }
    }
}
