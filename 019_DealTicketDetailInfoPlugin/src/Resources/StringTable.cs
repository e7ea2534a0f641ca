/*
 * Keeps the plugin's texts in one byte table that the static constructor unmasks in place. After
 * that, each accessor turns its own byte slice into a UTF-8 string on its first call and keeps the
 * result in a cache slot for later calls. The plugin reads its names, element ids, parameter keys
 * and copy-text separators through these accessors.
 */
namespace Resources;

using System.Text;

/// <summary>
/// Holds the plugin's encoded texts and decodes each one on first use.
/// </summary>
internal class StringTable
{
    internal static byte[] EncodedBytes;
    internal static string[] CachedStrings;

    static StringTable()
    {
        // There is one slot per accessor, indices 0 to 16, and a null slot means that text has not
        // been decoded yet.
        CachedStrings = new string[17];
        EncodedBytes = new byte[]
        {
            238, 206, 201, 197, 250, 198, 207, 198, 199, 215, 228, 196, 210, 198, 205, 201, 243, 213, 222, 214,
            238, 211, 201, 218, 219, 221, 244, 212, 215, 219, 148, 193, 227, 232, 227, 236, 250, 236, 224, 226,
            241, 230, 227, 238, 246, 254, 212, 196, 200, 218, 213, 220, 202, 218, 206, 234, 251, 253, 244, 254,
            225, 200, 224, 252, 158, 135, 141, 128, 128, 137, 131, 178, 128, 143, 143, 130, 141, 183, 165, 183,
            187, 182, 189, 173, 187, 173, 206, 153, 151, 146, 156, 174, 130, 158, 151, 158, 175, 191, 151, 160,
            186, 170, 161, 169, 167, 162, 172, 149, 175, 164, 175, 160, 174, 225, 180, 184, 188, 186, 176, 231,
            164, 178, 188, 164, 179, 247, 238, 245, 10, 79, 77, 72, 66, 112, 88, 68, 65, 72, 69, 85,
            121, 67, 65, 86, 89, 73, 81, 73, 74, 86, 83, 83, 92, 92, 94, 84, 82, 82, 85, 89,
            85, 127, 97, 106, 101, 106, 120, 82, 102, 102, 115, 98, 116, 110, 116, 113, 115, 116, 118, 70,
            114, 126, 126, 120, 126
        };

        // This runs once, before any accessor reads the table. Each byte is XORed with its own
        // index and with 170, so the byte at position 3 becomes stored ^ 3 ^ 170. XOR undoes
        // itself, so running this pass a second time would mask the bytes again.
        for (int position = 0; position < EncodedBytes.Length; position++)
        {
            EncodedBytes[position] = (byte)(EncodedBytes[position] ^ position ^ 170);
        }
    }

    /// <summary>
    /// Reads length bytes starting at offset and stores the text under index, so the accessor's ??
    /// skips decoding on every later call.
    /// </summary>
    private static string Decode(int index, int offset, int length)
    {
        string text = Encoding.UTF8.GetString(EncodedBytes, offset, length);
        CachedStrings[index] = text;
        return text;
    }

    /// <summary>
    /// The slices follow one another: this one covers bytes 0 to 25, the next starts at 26, and the
    /// last one ends at 185, which is the table's length.
    /// </summary>
    public static string PluginName() => CachedStrings[0] ?? Decode(0, 0, 26);

    public static string PluginTitle() => CachedStrings[1] ?? Decode(1, 26, 11);

    public static string CloseButtonId() => CachedStrings[2] ?? Decode(2, 37, 5);

    public static string CopyButtonId() => CachedStrings[3] ?? Decode(3, 42, 4);

    public static string CaptionParam() => CachedStrings[4] ?? Decode(4, 46, 9);

    public static string HeaderElementId() => CachedStrings[5] ?? Decode(5, 55, 12);

    public static string SummaryElementId() => CachedStrings[6] ?? Decode(6, 67, 10);

    public static string ItemsParam() => CachedStrings[7] ?? Decode(7, 77, 10);

    public static string RowTemplateId() => CachedStrings[8] ?? Decode(8, 87, 16);

    public static string RowIdPrefix() => CachedStrings[9] ?? Decode(9, 103, 10);

    public static string NameSuffix() => CachedStrings[10] ?? Decode(10, 113, 6);

    public static string ValueSuffix() => CachedStrings[11] ?? Decode(11, 119, 6);

    public static string Separator() => CachedStrings[12] ?? Decode(12, 125, 3);

    public static string LineEnd() => CachedStrings[13] ?? Decode(13, 128, 1);

    public static string PanelElementId() => CachedStrings[14] ?? Decode(14, 129, 23);

    public static string HiddenClass() => CachedStrings[15] ?? Decode(15, 152, 4);

    public static string DetailsSummaryElementId() => CachedStrings[16] ?? Decode(16, 156, 29);
}
