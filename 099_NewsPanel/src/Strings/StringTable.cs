/*
 * Holds 68 strings as one byte array that the static constructor rewrites in place, XOR-ing each
 * byte with its index and a fixed constant, into the bytes Decode reads as UTF-8. Each StringN
 * accessor names a slice of that array by offset and byte length. It returns the cached string
 * when present and otherwise calls Decode, which converts the slice and stores the result under
 * the same index. Slices lie end to end in accessor order, so each offset is the previous offset
 * plus the previous length. The runtime finishes the static constructor before any accessor can
 * read a slice.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Strings
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal class StringTable
	{
		/// <summary>
		/// Once the static constructor has run, this holds the rewritten bytes, not the values
		/// written in the initializer. Decode depends on that, so the constructor's loop must stay
		/// after the array assignment.
		/// </summary>
		internal static byte[] EncodedBytes;

		/// <summary>
		/// One slot per accessor, indexed by the same number as the StringN name. A null slot means
		/// that string has not been decoded yet.
		/// </summary>
		internal static string[] CachedStrings;

		/// <summary>
		/// Converts length bytes starting at offset and caches the result under index, so later
		/// calls for that index skip the conversion. The length counts bytes, not characters, so
		/// characters that take several bytes in UTF-8 make the returned string shorter than
		/// length. If offset plus length reaches past the array end, GetString throws and nothing
		/// is cached.
		/// </summary>
		private static string Decode(int index, int offset, int length)
		{
			string value = Encoding.UTF8.GetString(StringTable.EncodedBytes, offset, length);
			// Two threads making the first call at once can both decode and store here; the second
			// store replaces an equal string.
			StringTable.CachedStrings[index] = value;
			return value;
		}

		public static string String0()
		{
			// On later calls the ?? returns the cached slot directly, and only a null slot reaches
			// Decode. The first slice starts at 0 and spans 11 bytes, indices 0 to 10.
			return StringTable.CachedStrings[0] ?? StringTable.Decode(0, 0, 11);
		}

		public static string String1()
		{
			// Begins at 11, where String0's 11 bytes from offset 0 end, and covers indices 11 to
			// 19.
			return StringTable.CachedStrings[1] ?? StringTable.Decode(1, 11, 9);
		}

		public static string String2()
		{
			// 20 is 11 + 9, the end of String1's slice. The same offset-plus-length step holds for
			// every accessor below.
			return StringTable.CachedStrings[2] ?? StringTable.Decode(2, 20, 12);
		}

		public static string String3()
		{
			return StringTable.CachedStrings[3] ?? StringTable.Decode(3, 32, 12);
		}

		public static string String4()
		{
			return StringTable.CachedStrings[4] ?? StringTable.Decode(4, 44, 13);
		}

		public static string String5()
		{
			// Offset 57 follows String4's 44 + 13; this slice is 5 bytes long and ends at index
			// 61.
			return StringTable.CachedStrings[5] ?? StringTable.Decode(5, 57, 5);
		}

		public static string String6()
		{
			return StringTable.CachedStrings[6] ?? StringTable.Decode(6, 62, 9);
		}

		public static string String7()
		{
			return StringTable.CachedStrings[7] ?? StringTable.Decode(7, 71, 10);
		}

		public static string String8()
		{
			return StringTable.CachedStrings[8] ?? StringTable.Decode(8, 81, 10);
		}

		public static string String9()
		{
			return StringTable.CachedStrings[9] ?? StringTable.Decode(9, 91, 13);
		}

		public static string String10()
		{
			// 104 = 91 + 13 from String9, and these 22 bytes run to index 125.
			return StringTable.CachedStrings[10] ?? StringTable.Decode(10, 104, 22);
		}

		public static string String11()
		{
			return StringTable.CachedStrings[11] ?? StringTable.Decode(11, 126, 14);
		}

		public static string String12()
		{
			return StringTable.CachedStrings[12] ?? StringTable.Decode(12, 140, 14);
		}

		public static string String13()
		{
			return StringTable.CachedStrings[13] ?? StringTable.Decode(13, 154, 12);
		}

		public static string String14()
		{
			// A 6-byte slice at 166 = 154 + 12, so String15 starts at 172.
			return StringTable.CachedStrings[14] ?? StringTable.Decode(14, 166, 6);
		}

		public static string String15()
		{
			return StringTable.CachedStrings[15] ?? StringTable.Decode(15, 172, 7);
		}

		public static string String16()
		{
			return StringTable.CachedStrings[16] ?? StringTable.Decode(16, 179, 5);
		}

		public static string String17()
		{
			return StringTable.CachedStrings[17] ?? StringTable.Decode(17, 184, 17);
		}

		public static string String18()
		{
			// 201 = 184 + 17, a 29-byte slice covering indices 201 to 229.
			return StringTable.CachedStrings[18] ?? StringTable.Decode(18, 201, 29);
		}

		public static string String19()
		{
			return StringTable.CachedStrings[19] ?? StringTable.Decode(19, 230, 26);
		}

		public static string String20()
		{
			// 256 = 230 + 26 from String19. Offsets above 255 still line up with the constructor's
			// rewrite, because its key uses only the low 8 bits of each index.
			return StringTable.CachedStrings[20] ?? StringTable.Decode(20, 256, 4);
		}

		public static string String21()
		{
			return StringTable.CachedStrings[21] ?? StringTable.Decode(21, 260, 13);
		}

		public static string String22()
		{
			return StringTable.CachedStrings[22] ?? StringTable.Decode(22, 273, 22);
		}

		public static string String23()
		{
			// A single byte at offset 295, right after String22's 273 + 22. Decoding one byte
			// yields a string of one character.
			return StringTable.CachedStrings[23] ?? StringTable.Decode(23, 295, 1);
		}

		public static string String24()
		{
			return StringTable.CachedStrings[24] ?? StringTable.Decode(24, 296, 10);
		}

		public static string String25()
		{
			return StringTable.CachedStrings[25] ?? StringTable.Decode(25, 306, 4);
		}

		public static string String26()
		{
			return StringTable.CachedStrings[26] ?? StringTable.Decode(26, 310, 4);
		}

		public static string String27()
		{
			return StringTable.CachedStrings[27] ?? StringTable.Decode(27, 314, 8);
		}

		public static string String28()
		{
			return StringTable.CachedStrings[28] ?? StringTable.Decode(28, 322, 6);
		}

		public static string String29()
		{
			return StringTable.CachedStrings[29] ?? StringTable.Decode(29, 328, 5);
		}

		public static string String30()
		{
			return StringTable.CachedStrings[30] ?? StringTable.Decode(30, 333, 9);
		}

		public static string String31()
		{
			return StringTable.CachedStrings[31] ?? StringTable.Decode(31, 342, 4);
		}

		public static string String32()
		{
			// This 52-byte slice starts at 346 = 342 + 4 and ends at 397, which is why String33
			// begins at 398.
			return StringTable.CachedStrings[32] ?? StringTable.Decode(32, 346, 52);
		}

		public static string String33()
		{
			return StringTable.CachedStrings[33] ?? StringTable.Decode(33, 398, 21);
		}

		public static string String34()
		{
			return StringTable.CachedStrings[34] ?? StringTable.Decode(34, 419, 14);
		}

		public static string String35()
		{
			return StringTable.CachedStrings[35] ?? StringTable.Decode(35, 433, 8);
		}

		public static string String36()
		{
			// 441 = 433 + 8; four bytes, indices 441 to 444.
			return StringTable.CachedStrings[36] ?? StringTable.Decode(36, 441, 4);
		}

		public static string String37()
		{
			return StringTable.CachedStrings[37] ?? StringTable.Decode(37, 445, 3);
		}

		public static string String38()
		{
			return StringTable.CachedStrings[38] ?? StringTable.Decode(38, 448, 9);
		}

		public static string String39()
		{
			return StringTable.CachedStrings[39] ?? StringTable.Decode(39, 457, 19);
		}

		public static string String40()
		{
			return StringTable.CachedStrings[40] ?? StringTable.Decode(40, 476, 22);
		}

		public static string String41()
		{
			return StringTable.CachedStrings[41] ?? StringTable.Decode(41, 498, 25);
		}

		public static string String42()
		{
			return StringTable.CachedStrings[42] ?? StringTable.Decode(42, 523, 22);
		}

		public static string String43()
		{
			return StringTable.CachedStrings[43] ?? StringTable.Decode(43, 545, 19);
		}

		public static string String44()
		{
			return StringTable.CachedStrings[44] ?? StringTable.Decode(44, 564, 20);
		}

		public static string String45()
		{
			return StringTable.CachedStrings[45] ?? StringTable.Decode(45, 584, 7);
		}

		public static string String46()
		{
			return StringTable.CachedStrings[46] ?? StringTable.Decode(46, 591, 15);
		}

		public static string String47()
		{
			// The longest slice in the table: 119 bytes from 606 = 591 + 15, occupying indices 606
			// to 724, so String48 starts at 725.
			return StringTable.CachedStrings[47] ?? StringTable.Decode(47, 606, 119);
		}

		public static string String48()
		{
			return StringTable.CachedStrings[48] ?? StringTable.Decode(48, 725, 11);
		}

		public static string String49()
		{
			return StringTable.CachedStrings[49] ?? StringTable.Decode(49, 736, 22);
		}

		public static string String50()
		{
			return StringTable.CachedStrings[50] ?? StringTable.Decode(50, 758, 28);
		}

		public static string String51()
		{
			return StringTable.CachedStrings[51] ?? StringTable.Decode(51, 786, 11);
		}

		public static string String52()
		{
			// 797 = 786 + 11, followed by 51 bytes ending at index 847.
			return StringTable.CachedStrings[52] ?? StringTable.Decode(52, 797, 51);
		}

		public static string String53()
		{
			return StringTable.CachedStrings[53] ?? StringTable.Decode(53, 848, 20);
		}

		public static string String54()
		{
			return StringTable.CachedStrings[54] ?? StringTable.Decode(54, 868, 19);
		}

		public static string String55()
		{
			return StringTable.CachedStrings[55] ?? StringTable.Decode(55, 887, 22);
		}

		public static string String56()
		{
			return StringTable.CachedStrings[56] ?? StringTable.Decode(56, 909, 21);
		}

		public static string String57()
		{
			return StringTable.CachedStrings[57] ?? StringTable.Decode(57, 930, 45);
		}

		public static string String58()
		{
			return StringTable.CachedStrings[58] ?? StringTable.Decode(58, 975, 40);
		}

		public static string String59()
		{
			// 1015 = 975 + 40. String58 and this accessor each span 40 bytes.
			return StringTable.CachedStrings[59] ?? StringTable.Decode(59, 1015, 40);
		}

		public static string String60()
		{
			return StringTable.CachedStrings[60] ?? StringTable.Decode(60, 1055, 14);
		}

		public static string String61()
		{
			// 1069 = 1055 + 14. This slice and String62's are both 6 bytes long.
			return StringTable.CachedStrings[61] ?? StringTable.Decode(61, 1069, 6);
		}

		public static string String62()
		{
			return StringTable.CachedStrings[62] ?? StringTable.Decode(62, 1075, 6);
		}

		public static string String63()
		{
			return StringTable.CachedStrings[63] ?? StringTable.Decode(63, 1081, 20);
		}

		public static string String64()
		{
			return StringTable.CachedStrings[64] ?? StringTable.Decode(64, 1101, 18);
		}

		public static string String65()
		{
			return StringTable.CachedStrings[65] ?? StringTable.Decode(65, 1119, 10);
		}

		public static string String66()
		{
			return StringTable.CachedStrings[66] ?? StringTable.Decode(66, 1129, 26);
		}

		public static string String67()
		{
			// The last slice: 1155 = 1129 + 26, with 20 bytes through index 1174. The array must
			// therefore hold at least 1175 bytes for every accessor to decode without an
			// exception.
			return StringTable.CachedStrings[67] ?? StringTable.Decode(67, 1155, 20);
		}

		/// <summary>
		/// The runtime runs this once, before the first access to any static member. Every accessor
		/// therefore sees the array only after the loop below has rewritten it.
		/// </summary>
		static StringTable()
		{
			// 68 slots, for String0 through String67. A new array starts with every slot null, and
			// the accessors read null as not yet decoded.
			StringTable.CachedStrings = new string[68];
			// These are the stored values. The loop below replaces each one in the same array, so
			// none of them remain once the constructor returns.
			StringTable.EncodedBytes = new byte[]
			{
				249, 223, 201, 219, 218, 202, 222, 131, 199, 219,
				197, 237, 199, 212, 208, 133, 210, 212, 205, 203,
				242, 222, 207, 201, 146, 128, 144, 217, 217, 194,
				198, 198, 198, 234, 251, 253, 174, 185, 172, 229,
				237, 246, 242, 242, 202, 230, 247, 241, 186, 170,
				170, 185, 246, 240, 233, 239, 225, 199, 255, 245,
				247, 238, 216, 244, 153, 159, 200, 190, 139, 138,
				135, 161, 131, 144, 148, 193, 171, 136, 138, 145,
				146, 186, 148, 149, 145, 136, 220, 147, 151, 132,
				131, 163, 147, 134, 129, 144, 185, 191, 187, 155,
				175, 161, 171, 168, 183, 176, 165, 158, 168, 162,
				179, 182, 133, 189, 189, 188, 186, 128, 191, 181,
				183, 176, 187, 179, 185, 175, 238, 179, 79, 78,
				76, 118, 93, 74, 88, 89, 75, 77, 71, 82,
				74, 72, 69, 65, 83, 85, 95, 25, 77, 75,
				93, 73, 71, 64, 85, 67, 68, 88, 70, 21,
				121, 127, 105, 125, 123, 124, 127, 121, 99, 119,
				117, 114, 67, 105, 101, 103, 118, 126, 124, 111,
				127, 115, 105, 120, 124, 118, 103, 98, 73, 113,
				113, 112, 14, 24, 55, 15, 7, 3, 24, 8,
				16, 13, 5, 22, 21, 56, 2, 0, 31, 31,
				11, 38, 24, 22, 16, 9, 23, 1, 47, 18,
				25, 25, 26, 16, 41, 63, 33, 38, 32, 60,
				34, 40, 53, 48, 31, 39, 35, 34, 32, 54,
				5, 61, 49, 53, 42, 58, 46, 2, 60, 60,
				15, 56, 34, 50, 57, 38, 196, 196, 198, 204,
				205, 199, 201, 206, 201, 193, 207, 217, 249, 203,
				205, 214, 206, 248, 215, 215, 208, 218, 223, 201,
				219, 220, 222, 226, 213, 197, 209, 208, 228, 219,
				228, 252, 233, 230, 226, 161, 206, 236, 225, 229,
				239, 233, 227, 171, 180, 181, 204, 240, 243, 250,
				218, 248, 247, 247, 211, 240, 226, 242, 243, 250,
				152, 146, 187, 144, 131, 141, 131, 129, 182, 138,
				148, 141, 131, 169, 129, 146, 137, 171, 153, 151,
				155, 147, 178, 152, 133, 128, 152, 133, 130, 135,
				135, 207, 229, 228, 160, 172, 162, 191, 226, 188,
				183, 162, 174, 181, 169, 176, 161, 183, 244, 184,
				183, 180, 241, 182, 178, 187, 189, 161, 189, 176,
				162, 190, 187, 187, 75, 71, 5, 89, 79, 65,
				73, 65, 81, 12, 78, 68, 81, 84, 101, 105,
				118, 116, 111, 102, 115, 126, 114, 104, 115, 127,
				111, 114, 100, 114, 117, 97, 67, 68, 70, 106,
				97, 97, 120, 104, 108, 119, 66, 115, 105, 112,
				119, 96, 104, 125, 113, 117, 123, 37, 51, 50,
				61, 91, 68, 92, 90, 116, 103, 102, 25, 31,
				17, 5, 11, 65, 15, 30, 17, 77, 40, 53,
				43, 43, 74, 6, 9, 8, 86, 10, 10, 6,
				16, 24, 92, 16, 3, 2, 5, 31, 27, 2,
				21, 37, 45, 62, 61, 16, 42, 40, 39, 39,
				51, 30, 32, 46, 40, 49, 63, 41, 43, 49,
				49, 40, 3, 51, 55, 36, 35, 14, 55, 37,
				32, 60, 201, 199, 205, 246, 205, 192, 194, 217,
				199, 205, 212, 201, 207, 212, 208, 202, 200, 194,
				231, 203, 223, 209, 219, 216, 237, 192, 213, 221,
				211, 212, 192, 218, 248, 231, 231, 232, 234, 208,
				226, 232, 245, 240, 223, 233, 227, 230, 224, 233,
				243, 245, 253, 234, 253, 243, 249, 252, 224, 204,
				254, 244, 225, 228, 203, 253, 143, 138, 140, 133,
				135, 129, 137, 158, 150, 134, 152, 149, 164, 136,
				156, 179, 147, 158, 143, 217, 144, 154, 139, 142,
				210, 128, 132, 158, 132, 142, 183, 207, 150, 140,
				161, 189, 162, 174, 174, 224, 144, 182, 174, 175,
				163, 181, 152, 167, 175, 178, 180, 189, 173, 131,
				238, 190, 138, 230, 146, 159, 154, 135, 136, 228,
				118, 72, 68, 64, 75, 65, 88, 113, 86, 70,
				82, 76, 79, 73, 69, 73, 102, 95, 93, 79,
				91, 83, 83, 77, 95, 86, 94, 69, 106, 103,
				70, 80, 121, 110, 102, 125, 111, 123, 101, 98,
				108, 79, 97, 120, 99, 117, 88, 85, 118, 110,
				127, 52, 119, 113, 111, 65, 66, 114, 126, 116,
				122, 100, 72, 91, 15, 28, 27, 57, 15, 1,
				9, 1, 62, 45, 5, 22, 21, 55, 5, 11,
				31, 23, 86, 26, 13, 60, 16, 24, 19, 1,
				80, 5, 23, 21, 24, 16, 38, 42, 49, 38,
				59, 59, 2, 40, 53, 48, 16, 51, 35, 49,
				45, 32, 45, 117, 48, 45, 51, 51, 114, 21,
				6, 30, 28, 127, 58, 54, 45, 58, 223, 223,
				230, 204, 217, 220, 252, 223, 199, 213, 201, 196,
				209, 137, 204, 209, 215, 215, 246, 214, 158, 209,
				217, 202, 193, 147, 201, 212, 194, 244, 220, 208,
				233, 224, 168, 253, 230, 234, 172, 227, 231, 244,
				243, 161, 224, 238, 232, 241, 255, 233, 241, 247,
				249, 191, 243, 239, 178, 253, 245, 230, 229, 183,
				242, 240, 143, 143, 155, 201, 143, 153, 141, 132,
				142, 130, 130, 136, 138, 142, 144, 156, 188, 158,
				157, 157, 222, 153, 149, 145, 134, 150, 130, 209,
				133, 146, 128, 129, 163, 165, 175, 186, 130, 160,
				173, 169, 140, 166, 183, 145, 167, 181, 165, 168,
				169, 147, 183, 181, 186, 186, 174, 179, 183, 164,
				163, 151, 179, 178, 176, 166, 108, 66, 68, 93,
				75, 93, 122, 68, 81, 74, 66, 77, 67, 68,
				75, 75, 78, 94, 86, 77, 124, 77, 83, 74,
				65, 86, 66, 103, 95, 68, 93, 87, 102, 110,
				76, 102, 46, 118, 99, 120, 34, 113, 101, 96,
				106, 107, 125, 37, 109, 122, 118, 109, 62, 107,
				115, 61, 113, 127, 117, 112, 100, 55, 96, 125,
				15, 75, 6, 12, 25, 28, 76, 5, 11, 16,
				20, 14, 20, 30, 91, 80, 73, 74, 77, 74,
				77, 61, 75, 68, 75, 68, 49, 73, 55, 70,
				48, 52, 125, 126, 12, 127, 122, 118, 116, 120,
				123, 123, 6, 115, 7, 2, 7, 115, 99, 31,
				104, 111, 28, 29, 105, 104, 98, 99, 100, 101,
				20, 98, 100, 100, 235, 156, 144, 152, 239, 236,
				233, 236, 144, 226, 149, 146, 150, 147, 229, 227,
				141, 139, 254, 129, 141, 136, 142, 139, 130, 241,
				135, 134, 131, 246, 140, 154, 165, 234, 211, 201,
				230, 253, 233, 235, 163, 190, 167, 166, 219, 243,
				229, 247, 253, 254, 236, 198, 252, 243, 253, 243,
				249, 255, 255, 240, 242, 200, 240, 244, 158, 138,
				183, 154, 154, 142, 152, 152, 145, 188, 130, 128,
				148, 171, 139, 132, 158, 146, 150, 158, 222, 155,
				157, 137, 147, 211, 150, 131, 153, 154, 212, 213,
				172, 174, 173, 173, 189, 239, 162, 162, 181, 173,
				165, 182, 181, 152, 165, 183, 174, 178, 187, 181,
				187, 128, 191, 178, 188, 167, 181, 191, 162, 136,
				177, 184, 90, 95, 81, 71, 75, 88, 95, 114,
				67, 81, 84, 72, 69, 75, 65, 122, 89, 84,
				86, 77, 91, 81, 72
			};
			// Makes one pass over the array's full length and rewrites it in place, so no second
			// copy of the bytes is kept.
			for (int i = 0; i < StringTable.EncodedBytes.Length; i++)
			{
				// Each byte is XOR-ed with its position and 170. The int result is cast back to
				// byte, which drops everything above the low eight bits, so index i and index i +
				// 256 use the same key. For example, at index 3 a stored value b becomes b ^ 3 ^
				// 170. XOR with the same value undoes itself, so running this pass a second time
				// would bring back the initializer's values.
				StringTable.EncodedBytes[i] = (byte)(StringTable.EncodedBytes[i] ^ i ^ 170);
			}
		}
	}
}
