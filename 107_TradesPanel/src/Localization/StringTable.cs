/*
 * Holds 90 text entries packed into one byte array and hands each one out through its own numbered
 * accessor. The static constructor fills EncodedBytes and then transforms every byte in place,
 * XORing it with its own index and the constant 170, before any accessor can run. Each StringN
 * method passes a fixed index, byte offset and byte count to Decode, which turns that slice into a
 * UTF-8 string and stores it in DecodedStrings. Later calls return the stored string, so each
 * slice is normally decoded once. The slices sit end to end: every offset equals the previous
 * offset plus the previous count.
 */
using System.Buffers;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text;
using TradingPlatform.BusinessLayer;


namespace Localization
{
	/// <summary>
	/// The layout attribute governs how instance fields are arranged and marshalled, but the class
	/// declares only static members, so it has nothing here to arrange.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal class StringTable
	{
		/// <summary>
		/// Holds the packed text bytes; once the static constructor finishes, it holds the plain
		/// UTF-8 that Decode slices by offset and count. The field is writable, so replacing or
		/// editing it after start-up changes what any not-yet-cached accessor returns.
		/// </summary>
		internal static byte[] EncodedBytes;

		/// <summary>
		/// One cache slot per accessor, indexed 0 to 89 to match String0 to String89; a null slot
		/// means that entry has not been decoded yet. Adding an accessor means growing this length,
		/// or the store in Decode throws IndexOutOfRangeException.
		/// </summary>
		internal static string[] DecodedStrings = new string[90];
		/// <summary>
		/// Converts count bytes starting at offset into a string and caches it at index. The count
		/// is in bytes, not characters: a slice holding multi-byte UTF-8 sequences yields a shorter
		/// string. If offset plus count runs past the array end, GetString throws
		/// ArgumentOutOfRangeException before anything is cached.
		/// </summary>
		private static string Decode(int index, int offset, int count)
		{
			string result = Encoding.UTF8.GetString(EncodedBytes, offset, count);
			// Storing before returning lets the next call for the same index take the ?? shortcut.
			// If two threads make a first call at once, each may decode and store; both get equal
			// text from the same bytes, so whichever write lands last gives the same result.
			DecodedStrings[index] = result;
			return result;
		}
		public static string String0()
		{
			// String0 reads bytes 0 to 10; every later accessor starts where the previous one
			// ended, so String1 begins at 0 + 11 = 11.
			return DecodedStrings[0] ?? Decode(0, 0, 11);
		}

		public static string String1()
		{
			return DecodedStrings[1] ?? Decode(1, 11, 6);
		}

		public static string String2()
		{
			return DecodedStrings[2] ?? Decode(2, 17, 3);
		}

		public static string String3()
		{
			// Entries differ widely in size: this slice covers 50 bytes, offsets 20 through 69,
			// and String4 starts at 20 + 50 = 70.
			return DecodedStrings[3] ?? Decode(3, 20, 50);
		}

		public static string String4()
		{
			return DecodedStrings[4] ?? Decode(4, 70, 21);
		}

		public static string String5()
		{
			return DecodedStrings[5] ?? Decode(5, 91, 9);
		}

		public static string String6()
		{
			return DecodedStrings[6] ?? Decode(6, 100, 10);
		}

		public static string String7()
		{
			// The largest slice in the table, 123 bytes from offset 110 through 232; the next
			// entry therefore starts at 233.
			return DecodedStrings[7] ?? Decode(7, 110, 123);
		}

		public static string String8()
		{
			return DecodedStrings[8] ?? Decode(8, 233, 5);
		}

		public static string String9()
		{
			return DecodedStrings[9] ?? Decode(9, 238, 15);
		}

		public static string String10()
		{
			return DecodedStrings[10] ?? Decode(10, 253, 4);
		}

		public static string String11()
		{
			return DecodedStrings[11] ?? Decode(11, 257, 17);
		}

		public static string String12()
		{
			return DecodedStrings[12] ?? Decode(12, 274, 11);
		}

		public static string String13()
		{
			return DecodedStrings[13] ?? Decode(13, 285, 5);
		}

		public static string String14()
		{
			return DecodedStrings[14] ?? Decode(14, 290, 18);
		}

		public static string String15()
		{
			return DecodedStrings[15] ?? Decode(15, 308, 21);
		}

		public static string String16()
		{
			return DecodedStrings[16] ?? Decode(16, 329, 30);
		}

		public static string String17()
		{
			return DecodedStrings[17] ?? Decode(17, 359, 62);
		}

		public static string String18()
		{
			return DecodedStrings[18] ?? Decode(18, 421, 16);
		}

		public static string String19()
		{
			return DecodedStrings[19] ?? Decode(19, 437, 8);
		}

		public static string String20()
		{
			return DecodedStrings[20] ?? Decode(20, 445, 13);
		}

		public static string String21()
		{
			return DecodedStrings[21] ?? Decode(21, 458, 9);
		}

		public static string String22()
		{
			return DecodedStrings[22] ?? Decode(22, 467, 21);
		}

		public static string String23()
		{
			return DecodedStrings[23] ?? Decode(23, 488, 5);
		}

		public static string String24()
		{
			return DecodedStrings[24] ?? Decode(24, 493, 9);
		}

		public static string String25()
		{
			return DecodedStrings[25] ?? Decode(25, 502, 11);
		}

		public static string String26()
		{
			return DecodedStrings[26] ?? Decode(26, 513, 10);
		}

		public static string String27()
		{
			// Same byte count as String26, but equal counts say nothing about equal text, since
			// each slice occupies different positions and so received different masks in the
			// static constructor.
			return DecodedStrings[27] ?? Decode(27, 523, 10);
		}

		public static string String28()
		{
			return DecodedStrings[28] ?? Decode(28, 533, 6);
		}

		public static string String29()
		{
			return DecodedStrings[29] ?? Decode(29, 539, 17);
		}

		public static string String30()
		{
			return DecodedStrings[30] ?? Decode(30, 556, 24);
		}

		public static string String31()
		{
			return DecodedStrings[31] ?? Decode(31, 580, 47);
		}

		public static string String32()
		{
			return DecodedStrings[32] ?? Decode(32, 627, 14);
		}

		public static string String33()
		{
			return DecodedStrings[33] ?? Decode(33, 641, 26);
		}

		public static string String34()
		{
			return DecodedStrings[34] ?? Decode(34, 667, 32);
		}

		public static string String35()
		{
			return DecodedStrings[35] ?? Decode(35, 699, 13);
		}

		public static string String36()
		{
			return DecodedStrings[36] ?? Decode(36, 712, 8);
		}

		public static string String37()
		{
			// A two-byte slice, offsets 720 and 721; it decodes to one or two characters depending
			// on whether the bytes form a single two-byte UTF-8 sequence.
			return DecodedStrings[37] ?? Decode(37, 720, 2);
		}

		public static string String38()
		{
			return DecodedStrings[38] ?? Decode(38, 722, 7);
		}

		public static string String39()
		{
			return DecodedStrings[39] ?? Decode(39, 729, 12);
		}

		public static string String40()
		{
			return DecodedStrings[40] ?? Decode(40, 741, 9);
		}

		public static string String41()
		{
			return DecodedStrings[41] ?? Decode(41, 750, 37);
		}

		public static string String42()
		{
			return DecodedStrings[42] ?? Decode(42, 787, 6);
		}

		public static string String43()
		{
			return DecodedStrings[43] ?? Decode(43, 793, 11);
		}

		public static string String44()
		{
			return DecodedStrings[44] ?? Decode(44, 804, 11);
		}

		public static string String45()
		{
			return DecodedStrings[45] ?? Decode(45, 815, 29);
		}

		public static string String46()
		{
			return DecodedStrings[46] ?? Decode(46, 844, 11);
		}

		public static string String47()
		{
			return DecodedStrings[47] ?? Decode(47, 855, 22);
		}

		public static string String48()
		{
			return DecodedStrings[48] ?? Decode(48, 877, 15);
		}

		public static string String49()
		{
			return DecodedStrings[49] ?? Decode(49, 892, 36);
		}

		public static string String50()
		{
			return DecodedStrings[50] ?? Decode(50, 928, 12);
		}

		public static string String51()
		{
			return DecodedStrings[51] ?? Decode(51, 940, 23);
		}

		public static string String52()
		{
			return DecodedStrings[52] ?? Decode(52, 963, 4);
		}

		public static string String53()
		{
			return DecodedStrings[53] ?? Decode(53, 967, 26);
		}

		public static string String54()
		{
			return DecodedStrings[54] ?? Decode(54, 993, 10);
		}

		public static string String55()
		{
			return DecodedStrings[55] ?? Decode(55, 1003, 21);
		}

		public static string String56()
		{
			// Offset 1024 is past 255, so these bytes were transformed using only the low eight
			// bits of their indexes, as worked through in the static constructor.
			return DecodedStrings[56] ?? Decode(56, 1024, 8);
		}

		public static string String57()
		{
			return DecodedStrings[57] ?? Decode(57, 1032, 18);
		}

		public static string String58()
		{
			return DecodedStrings[58] ?? Decode(58, 1050, 5);
		}

		public static string String59()
		{
			return DecodedStrings[59] ?? Decode(59, 1055, 15);
		}

		public static string String60()
		{
			return DecodedStrings[60] ?? Decode(60, 1070, 9);
		}

		public static string String61()
		{
			return DecodedStrings[61] ?? Decode(61, 1079, 60);
		}

		public static string String62()
		{
			return DecodedStrings[62] ?? Decode(62, 1139, 3);
		}

		public static string String63()
		{
			return DecodedStrings[63] ?? Decode(63, 1142, 9);
		}

		public static string String64()
		{
			return DecodedStrings[64] ?? Decode(64, 1151, 7);
		}

		public static string String65()
		{
			return DecodedStrings[65] ?? Decode(65, 1158, 56);
		}

		public static string String66()
		{
			return DecodedStrings[66] ?? Decode(66, 1214, 11);
		}

		public static string String67()
		{
			return DecodedStrings[67] ?? Decode(67, 1225, 28);
		}

		public static string String68()
		{
			return DecodedStrings[68] ?? Decode(68, 1253, 8);
		}

		public static string String69()
		{
			return DecodedStrings[69] ?? Decode(69, 1261, 15);
		}

		public static string String70()
		{
			return DecodedStrings[70] ?? Decode(70, 1276, 8);
		}

		public static string String71()
		{
			return DecodedStrings[71] ?? Decode(71, 1284, 15);
		}

		public static string String72()
		{
			return DecodedStrings[72] ?? Decode(72, 1299, 11);
		}

		public static string String73()
		{
			return DecodedStrings[73] ?? Decode(73, 1310, 18);
		}

		public static string String74()
		{
			return DecodedStrings[74] ?? Decode(74, 1328, 15);
		}

		public static string String75()
		{
			return DecodedStrings[75] ?? Decode(75, 1343, 22);
		}

		public static string String76()
		{
			return DecodedStrings[76] ?? Decode(76, 1365, 7);
		}

		public static string String77()
		{
			return DecodedStrings[77] ?? Decode(77, 1372, 15);
		}

		public static string String78()
		{
			return DecodedStrings[78] ?? Decode(78, 1387, 8);
		}

		public static string String79()
		{
			return DecodedStrings[79] ?? Decode(79, 1395, 13);
		}

		public static string String80()
		{
			return DecodedStrings[80] ?? Decode(80, 1408, 15);
		}

		public static string String81()
		{
			return DecodedStrings[81] ?? Decode(81, 1423, 61);
		}

		public static string String82()
		{
			return DecodedStrings[82] ?? Decode(82, 1484, 20);
		}

		public static string String83()
		{
			// The second-largest slice, 88 bytes from 1504 through 1591, ending right where
			// String84 begins.
			return DecodedStrings[83] ?? Decode(83, 1504, 88);
		}

		public static string String84()
		{
			return DecodedStrings[84] ?? Decode(84, 1592, 5);
		}

		public static string String85()
		{
			// A one-byte slice at 1597. A single byte decodes to one character when it is below
			// 0x80; otherwise it is an incomplete sequence, and Encoding.UTF8 substitutes the
			// replacement character.
			return DecodedStrings[85] ?? Decode(85, 1597, 1);
		}

		public static string String86()
		{
			return DecodedStrings[86] ?? Decode(86, 1598, 1);
		}

		public static string String87()
		{
			return DecodedStrings[87] ?? Decode(87, 1599, 4);
		}

		public static string String88()
		{
			return DecodedStrings[88] ?? Decode(88, 1603, 3);
		}

		public static string String89()
		{
			// The last slice, 25 bytes from 1606 through 1630; the array must be at least 1631
			// bytes long for this first call to succeed.
			return DecodedStrings[89] ?? Decode(89, 1606, 25);
		}

		/// <summary>
		/// Runs once, before the first access to any static member of the class, so EncodedBytes is
		/// already transformed when any accessor reaches Decode. The DecodedStrings initializer
		/// runs before this body, because static field initializers execute ahead of the static
		/// constructor.
		/// </summary>
		static StringTable()
		{
			// The literal is the stored form of the text; these values are not meaningful UTF-8
			// until the loop below has run over every one of them.
			EncodedBytes = new byte[]{
		254, 217, 201, 205, 203, 220, 252, 204, 204, 198, 204, 245, 212, 198, 192,
		192, 201, 239, 202, 221, 214, 203, 200, 205, 193, 137, 159, 158, 222, 210,
		216, 197, 164, 250, 253, 232, 224, 251, 227, 250, 231, 241, 174, 226, 233,
		234, 171, 245, 245, 233, 236, 255, 241, 243, 245, 242, 191, 227, 241, 255,
		243, 251, 231, 186, 158, 153, 137, 141, 139, 156, 173, 161, 174, 172, 183,
		190, 171, 166, 170, 176, 187, 183, 167, 186, 172, 186, 189, 169, 187, 188,
		190, 163, 153, 128, 135, 185, 163, 166, 161, 189, 156, 160, 187, 190, 226,
		175, 169, 172, 175, 179, 135, 255, 134, 156, 177, 173, 178, 190, 190, 240,
		128, 166, 190, 191, 179, 165, 136, 183, 95, 66, 68, 77, 93, 115, 30, 78, 122,
		22, 98, 111, 106, 119, 120, 20, 102, 88, 84, 80, 91, 81, 72, 97, 70, 86, 66,
		92, 95, 89, 85, 89, 86, 111, 109, 127, 107, 99, 99, 125, 111, 102, 110, 117,
		90, 87, 118, 96, 105, 126, 118, 109, 127, 107, 117, 114, 124, 95, 113, 104,
		115, 101, 72, 69, 6, 30, 15, 68, 7, 1, 31, 49, 50, 2, 14, 4, 10, 20, 56, 49,
		8, 26, 28, 28, 13, 47, 29, 19, 23, 31, 44, 37, 4, 22, 16, 16, 57, 27, 41, 39,
		43, 35, 98, 46, 49, 17, 33, 47, 33, 34, 16, 42, 53, 55, 58, 56, 44, 13, 57,
		51, 54, 54, 34, 52, 36, 27, 59, 52, 206, 238, 208, 217, 193, 221, 216, 141,
		214, 204, 128, 235, 201, 210, 214, 203, 219, 215, 235, 209, 209, 200, 232,
		210, 221, 223, 242, 208, 196, 197, 213, 219, 237, 238, 218, 236, 226, 224,
		237, 233, 162, 229, 242, 238, 235, 167, 247, 224, 232, 237, 253, 235, 218,
		246, 239, 237, 254, 242, 233, 192, 227, 246, 250, 225, 131, 159, 145, 160,
		128, 163, 131, 153, 145, 183, 136, 132, 148, 130, 196, 132, 136, 158, 216,
		151, 145, 223, 136, 143, 147, 151, 149, 130, 214, 131, 155, 213, 175, 179,
		184, 166, 188, 187, 226, 137, 173, 227, 185, 174, 179, 231, 182, 160, 187,
		183, 180, 160, 254, 168, 189, 179, 166, 243, 164, 190, 246, 178, 172, 165,
		69, 89, 92, 9, 87, 64, 89, 95, 2, 87, 82, 64, 66, 66, 87, 5, 83, 85, 76, 86,
		30, 107, 78, 92, 86, 90, 94, 86, 22, 125, 91, 64, 120, 101, 105, 101, 49, 70,
		98, 110, 109, 113, 114, 100, 101, 115, 36, 97, 123, 111, 125, 106, 63, 79,
		83, 78, 91, 71, 89, 94, 88, 66, 68, 81, 43, 63, 45, 54, 47, 44, 56, 36, 45,
		45, 48, 32, 52, 38, 41, 32, 46, 62, 42, 61, 31, 11, 25, 45, 27, 16, 27, 20,
		4, 39, 27, 5, 63, 59, 24, 37, 59, 40, 37, 35, 22, 44, 36, 32, 63, 30, 33, 54,
		46, 62, 42, 61, 63, 38, 16, 60, 33, 39, 112, 102, 118, 19, 53, 44, 217, 255,
		192, 192, 221, 143, 225, 194, 204, 215, 200, 237, 199, 212, 208, 133, 247,
		212, 214, 205, 214, 252, 201, 206, 198, 220, 221, 253, 217, 214, 208, 220,
		228, 236, 168, 253, 252, 238, 232, 232, 241, 173, 174, 175, 210, 232, 240,
		228, 246, 187, 249, 244, 241, 234, 242, 233, 178, 252, 246, 177, 226, 229,
		245, 241, 143, 152, 200, 193, 199, 207, 133, 158, 194, 142, 143, 147, 131,
		199, 144, 141, 155, 149, 216, 154, 139, 141, 142, 152, 156, 135, 208, 157,
		159, 154, 157, 129, 234, 173, 167, 187, 238, 155, 190, 172, 166, 166, 179,
		225, 182, 166, 170, 160, 182, 251, 240, 240, 240, 255, 147, 179, 190, 170,
		240, 183, 191, 165, 167, 161, 10, 11, 92, 91, 79, 75, 73, 94, 2, 84, 73, 77,
		74, 7, 70, 64, 26, 95, 81, 74, 78, 83, 93, 68, 87, 87, 30, 89, 66, 67, 68, 70,
		48, 36, 39, 110, 111, 123, 105, 122, 99, 122, 46, 110, 118, 115, 109, 104,
		111, 104, 126, 117, 113, 104, 50, 124, 98, 99, 63, 84, 110, 103, 123, 103,
		30, 75, 28, 27, 15, 11, 9, 30, 1, 12, 13, 17, 10, 2, 16, 0, 21, 16, 57, 26,
		29, 16, 9, 19, 6, 50, 19, 18, 25, 2, 26, 1, 106, 37, 41, 36, 43, 11, 45, 57,
		39, 108, 20, 40, 43, 34, 16, 45, 63, 123, 60, 56, 42, 58, 115, 41, 59, 62,
		53, 113, 33, 63, 49, 59, 138, 223, 218, 200, 202, 202, 140, 218, 195, 208,
		128, 196, 222, 194, 199, 208, 206, 222, 220, 234, 199, 210, 222, 210, 222,
		224, 201, 220, 212, 216, 216, 149, 228, 234, 229, 236, 202, 234, 255, 238,
		240, 234, 240, 245, 239, 232, 234, 209, 242, 254, 184, 253, 251, 236, 255,
		239, 251, 227, 228, 248, 249, 249, 180, 250, 140, 203, 156, 129, 139, 207,
		159, 148, 143, 129, 143, 141, 181, 158, 137, 135, 149, 151, 216, 141, 135,
		143, 153, 174, 139, 158, 146, 158, 154, 21, 116, 108, 185, 235, 169, 186,
		189, 170, 184, 237, 161, 175, 161, 178, 181, 130, 188, 181, 179, 169, 185,
		173, 183, 176, 178, 253, 182, 178, 164, 180, 147, 175, 164, 188, 88, 74, 92,
		64, 65, 65, 12, 73, 67, 87, 69, 1, 73, 65, 4, 65, 95, 73, 81, 79, 95, 75, 85,
		75, 87, 19, 67, 72, 91, 85, 91, 89, 89, 127, 122, 96, 101, 106, 44, 125, 112,
		106, 99, 100, 73, 119, 112, 108, 117, 117, 250, 153, 135, 108, 60, 110, 102,
		97, 121, 122, 115, 55, 100, 103, 3, 8, 13, 58, 7, 11, 9, 57, 10, 6, 64, 5,
		15, 21, 1, 6, 14, 18, 23, 23, 94, 16, 26, 93, 6, 27, 21, 81, 2, 5, 21, 17, 47,
		4, 58, 45, 43, 61, 108, 57, 59, 51, 37, 21, 46, 34, 100, 49, 35, 43, 61, 121,
		49, 57, 124, 41, 58, 54, 112, 62, 36, 51, 49, 39, 251, 222, 201, 199, 218,
		198, 216, 212, 246, 209, 193, 197, 195, 69, 36, 60, 201, 155, 201, 204, 223,
		209, 200, 212, 198, 202, 224, 195, 223, 212, 209, 225, 248, 234, 236, 236,
		108, 15, 21, 254, 162, 243, 242, 232, 229, 226, 195, 247, 245, 232, 235,
		185, 206, 176, 208, 201, 224, 242, 244, 244, 116, 23, 13, 230, 202, 155,
		154, 134, 136, 134, 152, 194, 142, 140, 147, 146, 198, 145, 133, 137, 143,
		158, 212, 217, 137, 150, 136, 149, 157, 134, 132, 209, 144, 146, 145, 218,
		169, 164, 165, 164, 167, 188, 191, 164, 173, 173, 224, 160, 182, 183, 168,
		188, 179, 181, 191, 159, 187, 186, 154, 184, 183, 243, 166, 176, 186, 162,
		177, 155, 79, 95, 8, 121, 1, 99, 120, 95, 67, 71, 69, 195, 166, 190, 87, 5,
		74, 73, 87, 95, 87, 75, 19, 81, 93, 64, 67, 17, 64, 86, 88, 64, 111, 43, 124,
		97, 111, 123, 44, 100, 108, 96, 108, 116, 98, 98, 119, 37, 124, 126, 125,
		54, 125, 112, 113, 112, 123, 96, 99, 120, 121, 121, 64, 103, 11, 15, 13, 73,
		24, 14, 0, 24, 7, 42, 14, 21, 20, 14, 10, 22, 19, 24, 88, 15, 31, 19, 9, 24,
		82, 28, 22, 81, 2, 31, 17, 85, 62, 57, 41, 45, 43, 27, 62, 44, 38, 38, 96, 8,
		2, 14, 0, 101, 53, 61, 120, 45, 54, 58, 124, 41, 32, 50, 52, 52, 25, 37, 48,
		48, 216, 139, 225, 237, 231, 235, 140, 194, 196, 131, 212, 201, 195, 135,
		203, 215, 222, 222, 202, 233, 209, 204, 213, 201, 219, 220, 222, 145, 255,
		243, 253, 241, 170, 228, 238, 169, 250, 231, 233, 173, 242, 236, 243, 232,
		242, 238, 235, 235, 217, 244, 246, 247, 251, 252, 232, 244, 253, 253, 176,
		255, 247, 250, 241, 193, 130, 142, 200, 135, 143, 130, 137, 205, 141, 133,
		192, 130, 137, 137, 138, 128, 153, 143, 145, 150, 144, 188, 147, 144, 159,
		150, 158, 133, 162, 133, 149, 145, 175, 236, 187, 233, 173, 160, 161, 160,
		167, 173, 180, 132, 190, 164, 172, 164, 180, 188, 189, 156, 166, 188, 180,
		188, 188, 180, 181, 241, 184, 182, 185, 176, 109, 89, 71, 90, 93, 15, 124,
		2, 110, 15, 84, 72, 69, 76, 87, 102, 79, 73, 74, 92, 80, 75, 28, 77, 64, 92,
		86, 88, 66, 24, 88, 90, 121, 120, 40, 127, 111, 99, 121, 104, 46, 35, 112,
		115, 99, 116, 97, 107, 110, 126, 124, 57, 119, 113, 60, 115, 103, 126, 114,
		116, 100, 55, 123, 115, 74, 27, 26, 0, 13, 10, 76, 25, 11, 0, 11, 18, 33, 21,
		11, 22, 9, 91, 40, 86, 50, 87, 45, 9, 11, 90, 92, 5, 31, 20, 31, 6, 9, 62, 58,
		59, 43, 33, 56, 109, 50, 49, 47, 39, 47, 51, 107, 41, 53, 40, 43, 121, 40,
		62, 48, 40, 55, 115, 61, 36, 58, 35, 61, 37, 198, 194, 205, 205, 142, 205,
		213, 141, 214, 203, 197, 129, 215, 210, 197, 203, 206, 210, 204, 192, 146,
		159, 204, 207, 215, 192, 213, 223, 194, 210, 208, 149, 227, 229, 168, 231,
		251, 226, 238, 232, 240, 163, 239, 231, 166, 247, 246, 236, 249, 254, 184,
		237, 247, 252, 247, 238, 230, 250, 243, 250, 229, 228, 206, 198, 143, 135,
		132, 171, 155, 150, 184, 159, 131, 135, 133, 146, 182, 134, 138, 128, 150,
		190, 128, 141, 155, 141, 146, 156, 158, 160, 159, 132, 132, 148, 145
		};
			// Visits each byte once; the transform for a byte depends only on its own value and
			// index k, so the visiting order does not affect the result.
			for (int k = 0; k < EncodedBytes.Length; k++)
			{
				// The XOR is computed as int and the byte cast keeps only the low eight bits, so
				// from k = 256 on the index's effect repeats every 256 bytes. For k = 0 the mask
				// is just 170; for k = 300 the low byte is 44, and 44 ^ 170 = 134 is the mask
				// applied. XOR undoes itself, so running this loop a second time would restore the
				// literal values.
				EncodedBytes[k] = (byte)(EncodedBytes[k] ^ k ^ 170);
			}
		}
	}
}
