/*
 * Holds eight strings kept as one byte table, decoded on first request and cached. The static
 * constructor unmasks the whole table in place once. Each accessor then returns its cached string
 * or decodes a fixed UTF-8 slice. The slices run back to back, 0-11, 11-33 and so on up to
 * 218-258, so together they cover all 258 bytes without overlap.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Resources;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal class StringTable
{
	internal static byte[] EncodedBytes;

	internal static string[] CachedStrings;

	static StringTable()
	{
		byte[] array = new byte[258] {
			249, 223, 201, 219, 218, 202, 222, 131, 199, 219,
			197, 232, 200, 209, 197, 201, 211, 223, 152, 216,
			217, 216, 206, 216, 213, 210, 196, 216, 217, 217,
			148, 152, 170, 227, 225, 250, 250, 224, 254, 244,
			202, 236, 236, 229, 227, 245, 236, 236, 233, 239,
			247, 235, 231, 215, 243, 241, 246, 246, 226, 191,
			222, 254, 231, 225, 133, 153, 145, 186, 158, 150,
			204, 128, 141, 141, 133, 152, 198, 133, 133, 151,
			137, 219, 153, 158, 153, 141, 153, 154, 147, 135,
			159, 131, 214, 148, 149, 155, 170, 191, 232, 168,
			169, 168, 190, 168, 165, 162, 180, 164, 230, 165,
			165, 183, 250, 179, 177, 170, 170, 176, 174, 164,
			129, 163, 169, 241, 187, 184, 186, 176, 83, 11,
			74, 72, 92, 92, 12, 76, 69, 68, 82, 68,
			65, 70, 80, 74, 72, 27, 91, 88, 80, 31,
			93, 90, 85, 65, 85, 86, 87, 67, 81, 21,
			101, 101, 100, 112, 46, 99, 109, 126, 118, 112,
			32, 105, 111, 116, 112, 106, 104, 98, 45, 42,
			47, 42, 47, 46, 80, 36, 41, 40, 33, 86,
			44, 84, 91, 47, 41, 94, 91, 43, 90, 89,
			91, 91, 85, 88, 94, 33, 86, 36, 63, 56,
			78, 64, 58, 79, 74, 63, 48, 70, 69, 65,
			70, 67, 64, 55, 127, 123, 121, 8, 121, 119,
			125, 12, 1, 6, 1, 115, 7, 114, 119, 117,
			110, 26, 30, 110, 110, 25, 100, 110, 101, 97,
			102, 97, 20, 96, 99, 96, 235, 147
		};
		for (int i = 0; i < array.Length; i++)
		{
			// Each byte is XORed with its index and 0xAA. The byte cast keeps only the low eight
			// bits, so indices 256 and 257 act as 0 and 1.
			array[i] = (byte)(array[i] ^ (uint)i ^ 0xAAu);
		}
		EncodedBytes = array;
		// One slot per accessor, null until its first use.
		CachedStrings = new string[8];
	}

	private static string Decode(int index, int offset, int length)
	{
		Encoding uTF = Encoding.UTF8;
		byte[] array = EncodedBytes;
		string text = uTF.GetString(array.AsSpan(offset, length));
		// The index selects a slot in CachedStrings. Two threads may both decode the same slice,
		// but they store equal strings.
		CachedStrings[index] = text;
		return text;
	}

	public static string SignedPlatformFileName()
	{
		return CachedStrings[0] ?? Decode(0, 0, 11);
	}

	public static string UnsupportedAggregationMessage()
	{
		return CachedStrings[1] ?? Decode(1, 11, 22);
	}

	public static string HistoryHolderParamName()
	{
		return CachedStrings[2] ?? Decode(2, 33, 13);
	}

	public static string HistoryParamName()
	{
		return CachedStrings[3] ?? Decode(3, 46, 21);
	}

	public static string TickAggregationRequiredMessage()
	{
		return CachedStrings[4] ?? Decode(4, 67, 53);
	}

	public static string LastHistoryTypeRequiredMessage()
	{
		return CachedStrings[5] ?? Decode(5, 120, 58);
	}

	public static string PlatformThumbprint()
	{
		return CachedStrings[6] ?? Decode(6, 178, 40);
	}

	public static string PublisherThumbprint()
	{
		return CachedStrings[7] ?? Decode(7, 218, 40);
	}
}
