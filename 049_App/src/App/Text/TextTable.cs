using System.Runtime.InteropServices;
using System.Text;

namespace App.Text
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal class TextTable
	{
		/// <summary>
		/// Decodes one slice as UTF-8 and stores it at the given index. Every later call to that
		/// accessor then returns the cached string. Two threads calling the same accessor for the
		/// first time may both decode, but both produce the same text, so either write leaves the
		/// same value in the cache.
		/// </summary>
		private static string Decode(int index, int offset, int length)
		{
			// offset and length are byte counts, not character counts. A slice that ends partway
			// through a multi-byte UTF-8 sequence decodes to replacement characters, not an
			// exception.
			string text = Encoding.UTF8.GetString(TextTable.EncodedData, offset, length);
			TextTable.CachedStrings[index] = text;
			return text;
		}

		public static string 쒵()
		{
			// The entries are packed back to back, so each offset equals the previous offset plus
			// its length. For example, entry 1 starts at 11 = 0 + 11 and entry 2 at 31 = 11 + 20.
			// The last entry ends at 586 + 7 = 593, which must match the array length. Changing
			// one length means shifting every later offset.
			return TextTable.CachedStrings[0] ?? TextTable.Decode(0, 0, 11);
		}

		public static string 쓢()
		{
			return TextTable.CachedStrings[1] ?? TextTable.Decode(1, 11, 20);
		}

		public static string 쓀()
		{
			return TextTable.CachedStrings[2] ?? TextTable.Decode(2, 31, 5);
		}

		public static string 쓴()
		{
			return TextTable.CachedStrings[3] ?? TextTable.Decode(3, 36, 27);
		}

		public static string 쒇()
		{
			return TextTable.CachedStrings[4] ?? TextTable.Decode(4, 63, 11);
		}

		public static string 쑻()
		{
			return TextTable.CachedStrings[5] ?? TextTable.Decode(5, 74, 16);
		}

		public static string 쒁()
		{
			return TextTable.CachedStrings[6] ?? TextTable.Decode(6, 90, 18);
		}

		public static string 쓺()
		{
			return TextTable.CachedStrings[7] ?? TextTable.Decode(7, 108, 33);
		}

		public static string 쓠()
		{
			return TextTable.CachedStrings[8] ?? TextTable.Decode(8, 141, 18);
		}

		public static string 쒤()
		{
			return TextTable.CachedStrings[9] ?? TextTable.Decode(9, 159, 12);
		}

		public static string 쓖()
		{
			return TextTable.CachedStrings[10] ?? TextTable.Decode(10, 171, 10);
		}

		public static string 쓯()
		{
			return TextTable.CachedStrings[11] ?? TextTable.Decode(11, 181, 28);
		}

		public static string 쒉()
		{
			return TextTable.CachedStrings[12] ?? TextTable.Decode(12, 209, 14);
		}

		public static string 쒊()
		{
			return TextTable.CachedStrings[13] ?? TextTable.Decode(13, 223, 15);
		}

		public static string 쓏()
		{
			return TextTable.CachedStrings[14] ?? TextTable.Decode(14, 238, 27);
		}

		public static string 쒹()
		{
			return TextTable.CachedStrings[15] ?? TextTable.Decode(15, 265, 12);
		}

		public static string 쒜()
		{
			return TextTable.CachedStrings[16] ?? TextTable.Decode(16, 277, 24);
		}

		public static string 쒌()
		{
			return TextTable.CachedStrings[17] ?? TextTable.Decode(17, 301, 24);
		}

		public static string 쒿()
		{
			return TextTable.CachedStrings[18] ?? TextTable.Decode(18, 325, 9);
		}

		public static string 쓮()
		{
			return TextTable.CachedStrings[19] ?? TextTable.Decode(19, 334, 22);
		}

		public static string 쑾()
		{
			return TextTable.CachedStrings[20] ?? TextTable.Decode(20, 356, 37);
		}

		public static string 쓎()
		{
			// This entry is a single byte long, so it decodes to at most one character.
			return TextTable.CachedStrings[21] ?? TextTable.Decode(21, 393, 1);
		}

		public static string 쓤()
		{
			return TextTable.CachedStrings[22] ?? TextTable.Decode(22, 394, 16);
		}

		public static string 쒮()
		{
			return TextTable.CachedStrings[23] ?? TextTable.Decode(23, 410, 31);
		}

		public static string 쒏()
		{
			return TextTable.CachedStrings[24] ?? TextTable.Decode(24, 441, 32);
		}

		public static string 쒥()
		{
			return TextTable.CachedStrings[25] ?? TextTable.Decode(25, 473, 13);
		}

		public static string 쒀()
		{
			return TextTable.CachedStrings[26] ?? TextTable.Decode(26, 486, 20);
		}

		public static string 쒍()
		{
			return TextTable.CachedStrings[27] ?? TextTable.Decode(27, 506, 40);
		}

		public static string 쑽()
		{
			return TextTable.CachedStrings[28] ?? TextTable.Decode(28, 546, 40);
		}

		public static string 쓈()
		{
			return TextTable.CachedStrings[29] ?? TextTable.Decode(29, 586, 7);
		}

		static TextTable()
		{
			// There is one slot per accessor, and indices 0 to 29 must stay unique. GetString
			// never returns null, so once a slot is filled, the ?? in its accessor never decodes
			// it again.
			TextTable.CachedStrings = new string[30];
			TextTable.EncodedData = new byte[]
			{
				249, 223, 201, 219, 218, 202, 222, 131, 199, 219, 197, 226, 201, 201, 215, 202, 214, 222, 251, 214,
				208, 209, 217, 222, 198, 229, 213, 223, 210, 216, 198, 155, 233, 255, 231, 251, 222, 253, 233, 253,
				227, 241, 229, 161, 245, 243, 246, 228, 238, 254, 255, 224, 190, 239, 253, 239, 243, 254, 245, 229,
				243, 229, 231, 198, 158, 153, 137, 157, 139, 136, 149, 166, 135, 154, 179, 149, 148, 134, 144, 128,
				157, 130, 171, 156, 138, 139, 149, 147, 149, 128, 185, 130, 167, 130, 157, 150, 161, 137, 169, 170,
				165, 187, 169, 190, 182, 170, 174, 166, 149, 172, 173, 181, 152, 186, 187, 173, 187, 172, 168, 143,
				183, 160, 165, 189, 162, 164, 146, 186, 88, 100, 88, 93, 71, 66, 69, 87, 67, 87, 73, 78,
				72, 111, 77, 86, 78, 84, 74, 64, 110, 83, 93, 68, 87, 65, 99, 65, 83, 82, 80, 83,
				120, 100, 101, 77, 111, 123, 105, 89, 107, 110, 101, 117, 105, 67, 101, 113, 127, 79, 113, 116,
				123, 110, 105, 114, 102, 118, 87, 116, 120, 114, 102, 116, 30, 2, 7, 7, 61, 27, 13, 31,
				22, 39, 1, 21, 3, 51, 13, 8, 31, 40, 22, 24, 14, 12, 20, 18, 6, 32, 4, 3,
				19, 22, 25, 4, 63, 36, 60, 44, 61, 12, 45, 46, 42, 38, 16, 32, 50, 47, 17, 54,
				63, 41, 17, 52, 46, 48, 46, 41, 51, 61, 36, 21, 55, 35, 53, 19, 197, 199, 204, 204,
				220, 255, 205, 217, 202, 240, 217, 204, 196, 200, 200, 245, 219, 201, 217, 212, 205, 252, 243, 243,
				225, 252, 252, 244, 233, 228, 224, 244, 216, 223, 215, 217, 207, 221, 205, 192, 199, 215, 197, 211,
				213, 212, 240, 228, 232, 239, 184, 251, 255, 252, 247, 233, 247, 224, 228, 244, 228, 183, 228, 231,
				133, 136, 141, 154, 157, 222, 222, 218, 204, 211, 206, 209, 200, 214, 167, 138, 148, 136, 151, 149,
				155, 209, 175, 137, 147, 129, 132, 148, 132, 185, 145, 130, 228, 174, 176, 172, 141, 160, 162, 163,
				167, 160, 180, 168, 168, 160, 228, 177, 181, 251, 186, 184, 189, 180, 168, 184, 161, 167, 181, 163,
				248, 249, 250, 245, 2, 106, 92, 93, 75, 66, 92, 89, 2, 10, 112, 77, 71, 83, 66, 74,
				72, 86, 108, 80, 83, 90, 102, 82, 92, 86, 115, 94, 88, 68, 91, 89, 111, 43, 126, 108,
				96, 107, 99, 127, 34, 103, 105, 114, 101, 104, 106, 107, 127, 120, 108, 57, 109, 107, 125, 111,
				102, 80, 127, 127, 101, 120, 120, 112, 74, 29, 13, 7, 10, 0, 30, 77, 6, 10, 19, 2,
				9, 9, 10, 0, 25, 15, 88, 31, 23, 17, 21, 14, 26, 50, 28, 29, 25, 0, 84, 1,
				56, 42, 44, 32, 32, 40, 108, 62, 39, 49, 41, 32, 42, 46, 62, 36, 46, 50, 55, 55,
				126, 58, 46, 47, 61, 33, 101, 98, 103, 98, 103, 102, 232, 156, 145, 144, 153, 238, 148, 236,
				147, 231, 225, 150, 147, 227, 146, 145, 131, 131, 141, 128, 134, 249, 142, 252, 247, 240, 134, 136,
				242, 135, 130, 247, 200, 190, 189, 185, 190, 187, 184, 207, 183, 179, 177, 192, 177, 191, 181, 196,
				217, 222, 217, 171, 223, 170, 175, 173, 166, 210, 214, 166, 166, 209, 172, 166, 221, 217, 222, 217,
				172, 216, 219, 216, 163, 219, 179, 152, 139, 133, 139, 137, 137
			};
			// The loop must cover the whole array before any Decode call. The static constructor
			// guarantees that order for every accessor.
			for (int position = 0; position < TextTable.EncodedData.Length; position++)
			{
				// Each byte is XORed in place with both its own position and 170, so the result
				// depends on where a byte sits. Inserting, removing or reordering bytes shifts
				// every later position and changes what all following entries decode to. This runs
				// once, in the static constructor, so by the time any accessor runs, EncodedData
				// already holds the decoded UTF-8 bytes.
				TextTable.EncodedData[position] = (byte)(TextTable.EncodedData[position] ^ position ^ 170);
			}
		}

		/// <summary>
		/// After the constructor finishes, this array holds decoded bytes, not the stored form. Any
		/// code that reads it directly sees plain UTF-8.
		/// </summary>
		internal static byte[] EncodedData;

		internal static string[] CachedStrings;
	}
}
