/*
 * Supplies the plugin's fixed strings from one byte table that the static constructor decodes in
 * place. Each accessor owns one cache slot and one byte range. The first call decodes that range
 * as UTF-8 and stores the string, and later calls return the stored one.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Localization;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal class LocalizedStrings
{
	/// <summary>
	/// Holds the decoded bytes once the static constructor has run, and only Load reads it, by
	/// offset and byte count.
	/// </summary>
	internal static byte[] EncodedBytes;

	/// <summary>
	/// There is one slot per accessor, 15 in all, indexed 0 to 14, and a null slot means that
	/// string has not been loaded yet.
	/// </summary>
	internal static string[] StringCache;

	static LocalizedStrings()
	{
		StringCache = new string[15];
		EncodedBytes = new byte[]
		{
			236, 196, 218, 202, 203, 250, 220, 201, 195, 215,
			197, 241, 202, 210, 195, 204, 212, 253, 215, 203,
			221, 218, 156, 200, 194, 215, 209, 197, 211, 195,
			221, 193, 230, 238, 215, 253, 235, 247, 248, 238,
			227, 243, 244, 232, 233, 233, 219, 241, 255, 227,
			236, 248, 238, 239, 240, 228, 241, 242, 254, 242,
			243, 251, 219, 224, 158, 203, 135, 143, 206, 156,
			153, 157, 146, 140, 146, 149, 165, 221, 184, 162,
			147, 143, 148, 152, 156, 210, 174, 136, 156, 157,
			149, 131, 170, 149, 129, 156, 166, 175, 187, 149,
			252, 172, 148, 248, 128, 141, 140, 145, 154, 246,
			152, 166, 182, 178, 189, 183, 170, 131, 168, 184,
			160, 190, 185, 191, 183, 187, 136, 177, 79, 93,
			77, 69, 65, 95, 65, 72, 76, 87, 124, 113,
			84, 66, 87, 64, 84, 79, 89, 77, 87, 80,
			82, 113, 83, 74, 85, 67, 106, 103, 88, 64,
			109, 38, 97, 103, 125, 83, 88, 104, 97, 107,
			110, 104, 101, 102, 104, 89, 92, 116, 106, 122,
			123, 74, 108, 121, 115, 103, 117, 65, 122, 98,
			115, 124, 4, 55, 46, 6, 28, 12, 9, 56,
			18, 7, 1, 21, 3, 55, 8, 16, 29, 18,
			22, 87, 29, 12, 56, 18, 5, 29, 28, 30,
			23, 19, 29, 27, 45, 107, 61, 57, 42, 46,
			56, 40, 108, 109, 110, 21, 46, 34, 100, 36,
			42, 43, 52, 48, 61, 62, 40, 52, 61, 61,
			112, 38, 63, 59, 56, 117, 203, 222, 220, 198,
			195, 206, 216, 196, 193, 194, 204, 205, 223, 135,
			214, 192, 201, 207, 217, 203, 202, 159, 203, 213,
			215, 221, 144, 197, 222, 210, 148, 192, 250, 239,
			233, 253, 235, 175, 229, 254, 162, 224, 239, 236,
			246, 235, 225, 241, 255, 181, 221, 225, 234, 237,
			253, 254, 230, 250, 254, 246, 184, 185, 186, 212,
			132, 203, 157, 153, 138, 142, 152, 136, 194, 138,
			147, 193, 148, 130, 149, 144, 147, 137, 157, 157,
			167, 144, 137, 143, 210, 135, 149, 131, 155, 158,
			154, 148, 166, 235, 161, 186, 238, 160, 185, 185,
			226, 172, 166, 225, 162, 166, 176, 160, 250, 186,
			182, 189, 254, 178, 189, 164, 242, 189, 191, 165,
			246, 177, 161, 187, 73, 95, 65, 70, 64, 15,
			79, 66, 80, 81, 69, 66, 82, 75, 93, 11,
			26, 110, 72, 93, 95, 75, 85, 83, 85, 19,
			94, 94, 65, 23, 93, 70, 42, 120, 124, 123,
			97, 97, 107, 97, 123, 35, 114, 100, 101, 104,
			105, 104, 127, 117, 124, 124, 122, 49, 60, 77,
			96, 118, 99, 98, 54, 48, 65, 101, 14, 10,
			28, 12, 73, 79, 24, 2, 66, 19, 18, 14,
			5, 2, 1, 1, 90, 20, 10, 89, 89, 60,
			16, 18, 1, 22, 87, 81, 2, 24, 84, 16,
			50, 34, 60, 103, 10, 32, 59, 35, 46, 44,
			33, 37, 47, 41, 35, 101, 47, 43, 60, 56,
			42, 58, 124, 13, 96
		};
		// The static constructor runs before the class is first used, so every accessor sees
		// decoded bytes.
		for (int i = 0; i < EncodedBytes.Length; i++)
		{
			// The cast keeps only the low 8 bits, so for i = 300 the index contributes 300 & 0xFF
			// = 44 and the pattern repeats every 256 positions.
			EncodedBytes[i] = (byte)(EncodedBytes[i] ^ i ^ 0xAA);
		}
	}

	private static string Load(int index, int offset, int count)
	{
		// The count is in bytes, not characters, so a range holding multi-byte UTF-8 characters
		// yields a shorter string.
		string result = Encoding.UTF8.GetString(EncodedBytes, offset, count);
		// Storing the string in its slot lets the accessor's ?? skip Load on every later call.
		StringCache[index] = result;
		return result;
	}

	public static string PluginName()
	{
		// The ranges are back to back. This one covers bytes 0 to 16, the next starts at 0 + 17 =
		// 17, and ProgressFormat ends at 503 + 2 = 505, the table's full length.
		return StringCache[0] ?? Load(0, 0, 17);
	}

	public static string PluginTitle()
	{
		return StringCache[1] ?? Load(1, 17, 12);
	}

	public static string FirstLabelId()
	{
		return StringCache[2] ?? Load(2, 29, 10);
	}

	public static string SecondLabelId()
	{
		return StringCache[3] ?? Load(3, 39, 12);
	}

	public static string UpdateButtonId()
	{
		return StringCache[4] ?? Load(4, 51, 5);
	}

	public static string CloseButtonId()
	{
		return StringCache[5] ?? Load(5, 56, 6);
	}

	public static string OutOfSupportTitle()
	{
		return StringCache[6] ?? Load(6, 62, 14);
	}

	public static string LocalizationCaption()
	{
		// The longest ranges, 138 bytes here and 144 for UpdateRequiredMessage, sit among short
		// ones, and changing any count means shifting every later offset.
		return StringCache[7] ?? Load(7, 76, 138);
	}

	public static string DownloadingTitle()
	{
		return StringCache[8] ?? Load(8, 214, 21);
	}

	public static string DownloadingMessage()
	{
		return StringCache[9] ?? Load(9, 235, 71);
	}

	public static string DownloadedTitle()
	{
		return StringCache[10] ?? Load(10, 306, 13);
	}

	public static string UpdateRequiredTitle()
	{
		return StringCache[11] ?? Load(11, 319, 21);
	}

	public static string UpdateRequiredMessage()
	{
		return StringCache[12] ?? Load(12, 340, 144);
	}

	public static string ProgressPrefix()
	{
		return StringCache[13] ?? Load(13, 484, 19);
	}

	public static string ProgressFormat()
	{
		// The plugin passes these two decoded bytes to float.ToString as the format for the
		// download progress.
		return StringCache[14] ?? Load(14, 503, 2);
	}
}
