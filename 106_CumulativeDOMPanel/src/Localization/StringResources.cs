/*
 * Supplies the plugin's fixed strings from a single byte table. The static constructor transforms
 * every byte of EncodedBytes in place, once per type initialization. Each accessor then turns its
 * own slice of the table into a UTF-8 string on first use and stores it in StringCache, so later
 * calls return the stored string without decoding again. Each accessor owns a distinct cache slot
 * and a fixed offset and length.
 */
namespace Localization;

using System.Runtime.InteropServices;
using System.Text;

[StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
internal class StringResources
{
	/// <summary>
	/// Transformed in place by the static constructor, so after type initialization it holds the
	/// UTF-8 bytes that Decode reads.
	/// </summary>
	internal static byte[] EncodedBytes;

	/// <summary>
	/// Accessors use slots 1 to 16. A null slot means that string has not been decoded yet.
	/// </summary>
	internal static string[] StringCache;

	static StringResources()
	{
		StringCache = new string[17];
		EncodedBytes = new byte[379]
		{
			209, 208, 136, 221, 199, 204, 199, 254, 203, 217,
			197, 129, 155, 135, 223, 149, 199, 151, 152, 234,
			199, 210, 222, 210, 222, 240, 216, 208, 216, 208,
			209, 209, 170, 182, 168, 242, 191, 242, 160, 173,
			206, 226, 243, 245, 166, 186, 164, 254, 168, 230,
			180, 185, 223, 236, 247, 238, 178, 174, 176, 234,
			165, 234, 184, 181, 168, 130, 140, 154, 206, 210,
			204, 150, 214, 158, 192, 156, 155, 164, 145, 136,
			143, 151, 153, 141, 151, 137, 153, 185, 189, 190,
			160, 144, 152, 146, 152, 182, 191, 166, 189, 165,
			175, 187, 165, 187, 167, 227, 132, 142, 139, 132,
			177, 129, 137, 190, 180, 188, 189, 171, 181, 178,
			188, 158, 191, 181, 179, 150, 152, 153, 101, 124,
			119, 100, 111, 97, 121, 108, 110, 124, 99, 115,
			99, 102, 112, 108, 117, 117, 106, 92, 88, 77,
			89, 78, 90, 119, 81, 69, 87, 31, 29, 102,
			98, 100, 127, 95, 97, 99, 121, 96, 103, 112,
			83, 105, 105, 112, 36, 115, 117, 119, 109, 116,
			123, 108, 95, 39, 78, 84, 121, 101, 122, 118,
			118, 56, 56, 30, 6, 7, 11, 29, 48, 15,
			23, 10, 12, 5, 21, 59, 86, 6, 34, 78,
			58, 55, 50, 47, 32, 76, 46, 16, 28, 24,
			19, 25, 0, 41, 62, 46, 58, 36, 39, 33,
			45, 33, 30, 39, 37, 55, 35, 43, 43, 53,
			55, 62, 54, 45, 2, 15, 46, 56, 33, 54,
			62, 37, 55, 35, 61, 58, 196, 231, 201, 208,
			203, 221, 240, 253, 206, 214, 199, 140, 207, 201,
			215, 249, 234, 218, 214, 220, 210, 204, 224, 254,
			199, 222, 197, 221, 215, 195, 221, 195, 239, 207,
			199, 196, 222, 238, 226, 232, 238, 223, 195, 244,
			235, 242, 232, 228, 238, 242, 238, 252, 218, 208,
			209, 205, 243, 253, 245, 253, 184, 244, 231, 230,
			147, 134, 138, 134, 130, 176, 128, 130, 141, 136,
			149, 145, 149, 143, 139, 146, 181, 158, 170, 156,
			141, 139, 147, 143, 151, 211, 138, 158, 153, 154,
			183, 160, 142, 148, 154, 140, 157, 155, 131, 159,
			135, 156, 154, 142, 137, 138, 150, 160, 169, 175,
			183, 171, 187, 133, 179, 178, 191, 251, 249
		};
		// Each byte is XORed with its index and with 0xAA. Only the low eight bits of the index
		// take effect, because of the byte cast. XOR is its own inverse, so the table holds each
		// byte with these same two XORs already applied.
		for (int i = 0; i < EncodedBytes.Length; i++)
		{
			EncodedBytes[i] = (byte)((EncodedBytes[i] ^ i) ^ 0xAA);
		}
	}

	/// <summary>
	/// Reads count bytes starting at offset, so offset plus count must not exceed the 379-byte
	/// table. The string is stored in the caller's slot before it is returned.
	/// </summary>
	private static string Decode(int index, int offset, int count)
	{
		string @string = Encoding.UTF8.GetString(EncodedBytes, offset, count);
		StringCache[index] = @string;
		return @string;
	}

	public static string PluginName()
	{
		// The accessor slices follow one another. This one covers bytes 77 to 94, and the next
		// starts at 95, which is 77 + 18.
		return StringCache[1] ?? Decode(1, 77, 18);
	}

	public static string PluginTitle()
	{
		return StringCache[2] ?? Decode(2, 95, 14);
	}

	public static string PluginShortName()
	{
		return StringCache[3] ?? Decode(3, 109, 3);
	}

	public static string SelectionModePropertyKey()
	{
		return StringCache[4] ?? Decode(4, 112, 13);
	}

	public static string FlagPropertyKey()
	{
		return StringCache[5] ?? Decode(5, 125, 21);
	}

	public static string ScriptTarget()
	{
		return StringCache[6] ?? Decode(6, 146, 0);
	}

	public static string ScriptPrefix()
	{
		// Covers bytes 146 to 157. The single byte after it belongs to ScriptSuffix.
		return StringCache[7] ?? Decode(7, 146, 12);
	}

	public static string ScriptSuffix()
	{
		return StringCache[8] ?? Decode(8, 158, 1);
	}

	public static string ToggleSettingName()
	{
		return StringCache[9] ?? Decode(9, 159, 11);
	}

	public static string ToggleSettingText()
	{
		return StringCache[10] ?? Decode(10, 170, 12);
	}

	public static string ToggleSettingDescription()
	{
		// The longest slice: 137 bytes, from 182 to 318.
		return StringCache[11] ?? Decode(11, 182, 137);
	}

	public static string SymbolLookupId()
	{
		return StringCache[12] ?? Decode(12, 319, 13);
	}

	public static string ToggleButtonId()
	{
		return StringCache[13] ?? Decode(13, 332, 6);
	}

	public static string HotkeyName()
	{
		return StringCache[14] ?? Decode(14, 338, 12);
	}

	public static string HotkeyDescription()
	{
		return StringCache[15] ?? Decode(15, 350, 16);
	}

	public static string HotkeyScript()
	{
		// The last slice, bytes 366 to 378, ends exactly at the end of the 379-byte table.
		return StringCache[16] ?? Decode(16, 366, 13);
	}
}
