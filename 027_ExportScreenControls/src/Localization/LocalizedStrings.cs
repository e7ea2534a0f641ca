/*
 * Supplies fixed strings for template names, element ids, a parameter key, a filter separator and
 * labels, each from its own accessor. The static constructor transforms one byte table in place
 * before any accessor can run; each accessor then decodes its own slice as UTF-8 on first call and
 * caches it.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Localization
{
[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal class LocalizedStrings
{
/// <summary>
/// Shared source for every accessor; read only after the static constructor's in-place transform.
/// </summary>
internal static byte[] encodedBytes;

/// <summary>
/// One slot per accessor index 0 to 13; a slot stays null until its accessor first runs.
/// </summary>
internal static string[] stringCache = new string[14];

private static string Decode(int index, int offset, int length)
{
// Decodes length bytes starting at offset; storing into the slot makes later calls return the
// cached string without decoding again.
string text = Encoding.UTF8.GetString(LocalizedStrings.encodedBytes, offset, length);
LocalizedStrings.stringCache[index] = text;
return text;
}

public static string ColumnTemplateName()
{
return LocalizedStrings.stringCache[0] ?? LocalizedStrings.Decode(0, 0, 8);
}

public static string PluginName()
{
return LocalizedStrings.stringCache[1] ?? LocalizedStrings.Decode(1, 8, 18);
}

public static string PluginTitle()
{
return LocalizedStrings.stringCache[2] ?? LocalizedStrings.Decode(2, 26, 14);
}

public static string ExportButtonId()
{
return LocalizedStrings.stringCache[3] ?? LocalizedStrings.Decode(3, 40, 6);
}

public static string CloseButtonId()
{
return LocalizedStrings.stringCache[4] ?? LocalizedStrings.Decode(4, 46, 5);
}

public static string CheckAllId()
{
return LocalizedStrings.stringCache[5] ?? LocalizedStrings.Decode(5, 51, 8);
}

public static string SeparatorId()
{
return LocalizedStrings.stringCache[6] ?? LocalizedStrings.Decode(6, 59, 9);
}

public static string TimeZoneId()
{
return LocalizedStrings.stringCache[7] ?? LocalizedStrings.Decode(7, 68, 8);
}

public static string ExporterDataParameter()
{
return LocalizedStrings.stringCache[8] ?? LocalizedStrings.Decode(8, 76, 9);
}

public static string FilterSeparator()
{
return LocalizedStrings.stringCache[9] ?? LocalizedStrings.Decode(9, 85, 1);
}

public static string NotificationMessage()
{
return LocalizedStrings.stringCache[10] ?? LocalizedStrings.Decode(10, 86, 8);
}

public static string NotificationIcon()
{
return LocalizedStrings.stringCache[11] ?? LocalizedStrings.Decode(11, 94, 2);
}

public static string ColumnElementId()
{
return LocalizedStrings.stringCache[12] ?? LocalizedStrings.Decode(12, 96, 12);
}

public static string CurrentTimeZoneLabel()
{
return LocalizedStrings.stringCache[13] ?? LocalizedStrings.Decode(13, 108, 14);
}

static LocalizedStrings()
{
// The slices tile this 122-byte table end to end: each offset is the previous offset plus its
// length, e.g. 0+8=8, 8+18=26, up to 108+14=122.
LocalizedStrings.encodedBytes = new byte[]
{
201, 195, 205, 202, 197, 205, 195, 213, 231, 219,
208, 206, 212, 211, 247, 198, 200, 222, 221, 215,
238, 211, 201, 218, 219, 221, 245, 201, 198, 216,
198, 193, 170, 255, 231, 169, 232, 230, 224, 232,
231, 251, 240, 238, 244, 243, 231, 233, 245, 232,
253, 250, 246, 250, 255, 246, 211, 255, 252, 226,
243, 231, 245, 231, 139, 159, 135, 155, 154, 134,
129, 136, 152, 140, 142, 132, 182, 166, 182, 164,
183, 190, 172, 188, 172, 131, 159, 146, 159, 131,
156, 148, 130, 146, 155, 158, 169, 163, 173, 170,
165, 173, 163, 181, 142, 170, 179, 181, 129, 162,
170, 160, 168, 186, 180, 249, 189, 179, 181, 184,
188, 167
};
for (int index = 0; index < LocalizedStrings.encodedBytes.Length; index++)
{
// The transform runs once, in place; running it again would undo it, since XOR with the same
// values is its own inverse.
LocalizedStrings.encodedBytes[index] = (byte)(LocalizedStrings.encodedBytes[index] ^ index ^ 170);
}
}
}
}
