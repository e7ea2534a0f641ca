/*
 * Keeps a set of UI strings in one byte array that the static constructor transforms in place when
 * the type loads. Each accessor hands out one string by slicing the array at a fixed offset and
 * length, decoding the slice as UTF-8 and caching the result in its slot of a nine-entry array.
 * Each accessor checks its slot first, so a slice is decoded once per slot unless two threads
 * race, and then both write identical text.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace App.Localization;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal class StringTable
{
	/// <summary>
	/// Holds the transformed bytes; the accessors' offset and length pairs index straight into it,
	/// so the layout cannot change without updating every pair.
	/// </summary>
	internal static byte[] EncodedData;

	internal static string[] CachedStrings;

	/// <summary>
	/// Decodes bytes offset through offset+length-1 and stores the text at index so later calls
	/// return it directly; for example index 8 reads bytes 221 to 226, the last six of the 227.
	/// </summary>
	private static string Decode(int index, int offset, int length)
	{
		string text = Encoding.UTF8.GetString(EncodedData, offset, length);
		CachedStrings[index] = text;
		return text;
	}

	public static string PluginName()
	{
		return CachedStrings[0] ?? Decode(0, 0, 25);
	}

	public static string PluginTitleKey()
	{
		return CachedStrings[1] ?? Decode(1, 25, 20);
	}

	public static string ValueInputId()
	{
		return CachedStrings[2] ?? Decode(2, 45, 6);
	}

	public static string OkButtonId()
	{
		return CachedStrings[3] ?? Decode(3, 51, 2);
	}

	public static string CancelButtonId()
	{
		return CachedStrings[4] ?? Decode(4, 53, 6);
	}

	public static string CallbackParameterKey()
	{
		return CachedStrings[5] ?? Decode(5, 59, 8);
	}

	public static string OkTextKey()
	{
		return CachedStrings[6] ?? Decode(6, 67, 2);
	}

	public static string LocalizationContext()
	{
		// The longest slice, 152 bytes starting at 69 and ending just before 221, where the next
		// slice begins.
		return CachedStrings[7] ?? Decode(7, 69, 152);
	}

	public static string CancelTextKey()
	{
		return CachedStrings[8] ?? Decode(8, 221, 6);
	}

	static StringTable()
	{
		CachedStrings = new string[9];
		EncodedData = new byte[227]
		{
			232, 217, 205, 200, 197, 202, 218, 200, 204, 243,
			193, 211, 199, 202, 193, 209, 223, 201, 203, 233,
			210, 202, 219, 212, 220, 241, 194, 212, 215, 220,
			209, 195, 239, 229, 168, 249, 239, 253, 237, 224,
			231, 247, 229, 243, 245, 232, 226, 227, 233, 254,
			236, 246, 245, 252, 253, 243, 241, 246, 252, 210,
			215, 219, 216, 215, 171, 168, 163, 166, 133, 172,
			214, 177, 165, 138, 148, 141, 135, 133, 201, 183,
			143, 149, 150, 156, 140, 163, 158, 136, 155, 159,
			148, 130, 170, 197, 151, 173, 255, 137, 134, 133,
			158, 147, 253, 145, 161, 175, 169, 164, 168, 179,
			152, 177, 191, 169, 181, 176, 176, 190, 176, 129,
			182, 182, 166, 180, 186, 184, 164, 184, 79, 69,
			92, 117, 126, 93, 73, 94, 71, 77, 84, 64,
			82, 78, 75, 75, 118, 90, 65, 92, 76, 99,
			108, 81, 71, 84, 29, 88, 88, 68, 104, 102,
			105, 121, 109, 108, 96, 124, 80, 79, 112, 102,
			97, 106, 99, 113, 97, 107, 74, 122, 106, 120,
			115, 122, 104, 120, 96, 96, 64, 125, 99, 112,
			125, 123, 54, 41, 26, 12, 15, 4, 9, 27,
			7, 13, 48, 0, 20, 6, 9, 0, 14, 30,
			10, 10, 46, 19, 9, 26, 27, 29, 94, 18,
			5, 52, 21, 27, 41, 46, 36
		};
		// XORs each byte with its own position and 0xAA; for example position 1 is XORed with 1 ^
		// 0xAA = 0xAB, so the value depends on where a byte sits, not only on the byte itself.
		for (int h = 0; h < EncodedData.Length; h++)
		{
			EncodedData[h] = (byte)((uint)EncodedData[h] ^ (uint)h ^ 0xAAu);
		}
	}
}
