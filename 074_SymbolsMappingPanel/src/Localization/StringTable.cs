/*
 * Holds a fixed set of 75 UTF-8 texts packed into one byte array and hands each one out through a
 * numbered static accessor, decoding it on first use. The static constructor fills the byte array,
 * restores it in place with a per-position XOR, and allocates the cache before any accessor can
 * run. Each accessor checks its own cache slot and, when the slot is null, calls Decode with its
 * slot index, a byte offset and a byte length. Decode turns that span into a string and stores it,
 * so later calls return the stored instance without reading the bytes again.
 */
namespace Localization
{
	[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
	internal partial class StringTable
	{
		/// <summary>
		/// Holds every text back to back as UTF-8 once the static constructor has finished, and
		/// each accessor reads its span from here. The spans are contiguous: each offset equals the
		/// previous offset plus the previous length, and the last one, 1582 plus 19, ends at byte
		/// 1601. Any code in the assembly can write this field. Editing or replacing it after a
		/// slot has been cached changes only the slots that are still null.
		/// </summary>
		internal static byte[] EncodedBytes;

		/// <summary>
		/// Has one slot per accessor, indexed 0 to 74, and a null slot means not yet decoded. The
		/// array is created with exactly 75 entries. A new accessor therefore needs a larger array
		/// and a span appended after byte 1601, or its index throws IndexOutOfRangeException.
		/// </summary>
		internal static string[] CachedStrings;

		/// <summary>
		/// Every accessor shares this method. The index picks the cache slot, and the offset and
		/// length pick the byte span. The caller must keep the three consistent, because nothing
		/// here checks that the span belongs to that slot.
		/// </summary>
		private static string Decode(int index, int offset, int length)
		{
			// The length counts bytes, not characters, so a span that holds multi-byte UTF-8
			// sequences yields a shorter string. Byte sequences that are not valid UTF-8 come back
			// as the replacement character instead of throwing. A span that runs past the end of
			// the array throws ArgumentOutOfRangeException before the cache is written, so the
			// slot stays null and the next call tries again.
			string value = global::System.Text.Encoding.UTF8.GetString(global::Localization.StringTable.EncodedBytes, offset, length);
			// Storing the value before returning makes later calls cheap, because the accessor's
			// null-coalescing check finds it and skips decoding. If two callers reach an empty
			// slot at once, both decode and both write. Each gets a string with the same content,
			// and the slot keeps whichever write came last.
			global::Localization.StringTable.CachedStrings[index] = value;
			// Hands back the same reference that now sits in the slot, so the first call and later
			// calls share one instance unless a concurrent write replaced it.
			return value;
		}

		/// <summary>
		/// Every accessor follows one shape: read the slot, and on null fall through to Decode with
		/// the slot number and its span. For slot 0 the span starts at byte 0 and is 23 bytes long,
		/// so slot 1 starts at 0 plus 23, which is 23.
		/// </summary>
		public static string String0()
		{
			// The slot index and the first Decode argument must match. Otherwise this accessor
			// would keep reading its own null slot while filling another one.
			return global::Localization.StringTable.CachedStrings[0] ?? global::Localization.StringTable.Decode(0, 0, 23);
		}

		public static string String1()
		{
			// Starts at 23, where slot 0 ended, and 23 plus 22 gives 45, the offset slot 2 uses.
			return global::Localization.StringTable.CachedStrings[1] ?? global::Localization.StringTable.Decode(1, 23, 22);
		}

		public static string String2()
		{
			return global::Localization.StringTable.CachedStrings[2] ?? global::Localization.StringTable.Decode(2, 45, 19);
		}

		public static string String3()
		{
			return global::Localization.StringTable.CachedStrings[3] ?? global::Localization.StringTable.Decode(3, 64, 28);
		}

		public static string String4()
		{
			// Slots 4 through 8 are short spans of 6 to 13 bytes, each starting exactly where the
			// one before ended: 92, 102, 113, 123 and 136.
			return global::Localization.StringTable.CachedStrings[4] ?? global::Localization.StringTable.Decode(4, 92, 10);
		}

		public static string String5()
		{
			return global::Localization.StringTable.CachedStrings[5] ?? global::Localization.StringTable.Decode(5, 102, 11);
		}

		public static string String6()
		{
			return global::Localization.StringTable.CachedStrings[6] ?? global::Localization.StringTable.Decode(6, 113, 10);
		}

		public static string String7()
		{
			return global::Localization.StringTable.CachedStrings[7] ?? global::Localization.StringTable.Decode(7, 123, 13);
		}

		public static string String8()
		{
			return global::Localization.StringTable.CachedStrings[8] ?? global::Localization.StringTable.Decode(8, 136, 6);
		}

		public static string String9()
		{
			return global::Localization.StringTable.CachedStrings[9] ?? global::Localization.StringTable.Decode(9, 142, 24);
		}

		public static string String10()
		{
			// The longest span, 143 bytes, begins at 166 (142 plus the 24 bytes of slot 9) and
			// ends at 309, where slot 11 starts.
			return global::Localization.StringTable.CachedStrings[10] ?? global::Localization.StringTable.Decode(10, 166, 143);
		}

		public static string String11()
		{
			return global::Localization.StringTable.CachedStrings[11] ?? global::Localization.StringTable.Decode(11, 309, 77);
		}

		public static string String12()
		{
			// A 3-byte span from 386 to 389. Even a text this short takes a full cache slot once
			// decoded.
			return global::Localization.StringTable.CachedStrings[12] ?? global::Localization.StringTable.Decode(12, 386, 3);
		}

		public static string String13()
		{
			return global::Localization.StringTable.CachedStrings[13] ?? global::Localization.StringTable.Decode(13, 389, 6);
		}

		public static string String14()
		{
			return global::Localization.StringTable.CachedStrings[14] ?? global::Localization.StringTable.Decode(14, 395, 21);
		}

		public static string String15()
		{
			return global::Localization.StringTable.CachedStrings[15] ?? global::Localization.StringTable.Decode(15, 416, 3);
		}

		public static string String16()
		{
			return global::Localization.StringTable.CachedStrings[16] ?? global::Localization.StringTable.Decode(16, 419, 16);
		}

		public static string String17()
		{
			return global::Localization.StringTable.CachedStrings[17] ?? global::Localization.StringTable.Decode(17, 435, 17);
		}

		public static string String18()
		{
			return global::Localization.StringTable.CachedStrings[18] ?? global::Localization.StringTable.Decode(18, 452, 8);
		}

		public static string String19()
		{
			return global::Localization.StringTable.CachedStrings[19] ?? global::Localization.StringTable.Decode(19, 460, 27);
		}

		public static string String20()
		{
			// 23 bytes from 487, which is 460 plus slot 19's 27, ending at 510 where slot 21
			// begins.
			return global::Localization.StringTable.CachedStrings[20] ?? global::Localization.StringTable.Decode(20, 487, 23);
		}

		public static string String21()
		{
			return global::Localization.StringTable.CachedStrings[21] ?? global::Localization.StringTable.Decode(21, 510, 32);
		}

		public static string String22()
		{
			return global::Localization.StringTable.CachedStrings[22] ?? global::Localization.StringTable.Decode(22, 542, 15);
		}

		public static string String23()
		{
			return global::Localization.StringTable.CachedStrings[23] ?? global::Localization.StringTable.Decode(23, 557, 23);
		}

		public static string String24()
		{
			return global::Localization.StringTable.CachedStrings[24] ?? global::Localization.StringTable.Decode(24, 580, 22);
		}

		public static string String25()
		{
			return global::Localization.StringTable.CachedStrings[25] ?? global::Localization.StringTable.Decode(25, 602, 18);
		}

		public static string String26()
		{
			return global::Localization.StringTable.CachedStrings[26] ?? global::Localization.StringTable.Decode(26, 620, 20);
		}

		public static string String27()
		{
			return global::Localization.StringTable.CachedStrings[27] ?? global::Localization.StringTable.Decode(27, 640, 17);
		}

		public static string String28()
		{
			return global::Localization.StringTable.CachedStrings[28] ?? global::Localization.StringTable.Decode(28, 657, 21);
		}

		public static string String29()
		{
			return global::Localization.StringTable.CachedStrings[29] ?? global::Localization.StringTable.Decode(29, 678, 11);
		}

		public static string String30()
		{
			return global::Localization.StringTable.CachedStrings[30] ?? global::Localization.StringTable.Decode(30, 689, 6);
		}

		public static string String31()
		{
			return global::Localization.StringTable.CachedStrings[31] ?? global::Localization.StringTable.Decode(31, 695, 6);
		}

		public static string String32()
		{
			return global::Localization.StringTable.CachedStrings[32] ?? global::Localization.StringTable.Decode(32, 701, 12);
		}

		public static string String33()
		{
			return global::Localization.StringTable.CachedStrings[33] ?? global::Localization.StringTable.Decode(33, 713, 9);
		}

		public static string String34()
		{
			return global::Localization.StringTable.CachedStrings[34] ?? global::Localization.StringTable.Decode(34, 722, 11);
		}

		public static string String35()
		{
			return global::Localization.StringTable.CachedStrings[35] ?? global::Localization.StringTable.Decode(35, 733, 4);
		}

		public static string String36()
		{
			return global::Localization.StringTable.CachedStrings[36] ?? global::Localization.StringTable.Decode(36, 737, 11);
		}

		public static string String37()
		{
			return global::Localization.StringTable.CachedStrings[37] ?? global::Localization.StringTable.Decode(37, 748, 15);
		}

		public static string String38()
		{
			return global::Localization.StringTable.CachedStrings[38] ?? global::Localization.StringTable.Decode(38, 763, 19);
		}

		public static string String39()
		{
			return global::Localization.StringTable.CachedStrings[39] ?? global::Localization.StringTable.Decode(39, 782, 11);
		}

		public static string String40()
		{
			return global::Localization.StringTable.CachedStrings[40] ?? global::Localization.StringTable.Decode(40, 793, 15);
		}

		public static string String41()
		{
			return global::Localization.StringTable.CachedStrings[41] ?? global::Localization.StringTable.Decode(41, 808, 6);
		}

		public static string String42()
		{
			// 9 bytes from 814 to 823; offsets in this range climb by only a few bytes per slot.
			return global::Localization.StringTable.CachedStrings[42] ?? global::Localization.StringTable.Decode(42, 814, 9);
		}

		public static string String43()
		{
			return global::Localization.StringTable.CachedStrings[43] ?? global::Localization.StringTable.Decode(43, 823, 8);
		}

		public static string String44()
		{
			return global::Localization.StringTable.CachedStrings[44] ?? global::Localization.StringTable.Decode(44, 831, 6);
		}

		public static string String45()
		{
			return global::Localization.StringTable.CachedStrings[45] ?? global::Localization.StringTable.Decode(45, 837, 3);
		}

		public static string String46()
		{
			return global::Localization.StringTable.CachedStrings[46] ?? global::Localization.StringTable.Decode(46, 840, 8);
		}

		public static string String47()
		{
			// The 138-byte span from 848 ends at 986, the start of slot 48. Offsets are literal
			// constants, not computed, so lengthening this span without repacking would make it
			// overlap slot 48's bytes.
			return global::Localization.StringTable.CachedStrings[47] ?? global::Localization.StringTable.Decode(47, 848, 138);
		}

		public static string String48()
		{
			return global::Localization.StringTable.CachedStrings[48] ?? global::Localization.StringTable.Decode(48, 986, 14);
		}

		public static string String49()
		{
			return global::Localization.StringTable.CachedStrings[49] ?? global::Localization.StringTable.Decode(49, 1000, 15);
		}

		public static string String50()
		{
			// A 3-byte span from 1015 to 1018, directly before the 70-byte span of slot 51.
			return global::Localization.StringTable.CachedStrings[50] ?? global::Localization.StringTable.Decode(50, 1015, 3);
		}

		public static string String51()
		{
			// 70 bytes from 1018 to 1088, where slot 52 starts.
			return global::Localization.StringTable.CachedStrings[51] ?? global::Localization.StringTable.Decode(51, 1018, 70);
		}

		public static string String52()
		{
			return global::Localization.StringTable.CachedStrings[52] ?? global::Localization.StringTable.Decode(52, 1088, 21);
		}

		public static string String53()
		{
			return global::Localization.StringTable.CachedStrings[53] ?? global::Localization.StringTable.Decode(53, 1109, 15);
		}

		public static string String54()
		{
			return global::Localization.StringTable.CachedStrings[54] ?? global::Localization.StringTable.Decode(54, 1124, 11);
		}

		public static string String55()
		{
			// 139 bytes from 1135 to 1274, second in size only to slot 10.
			return global::Localization.StringTable.CachedStrings[55] ?? global::Localization.StringTable.Decode(55, 1135, 139);
		}

		public static string String56()
		{
			return global::Localization.StringTable.CachedStrings[56] ?? global::Localization.StringTable.Decode(56, 1274, 15);
		}

		public static string String57()
		{
			return global::Localization.StringTable.CachedStrings[57] ?? global::Localization.StringTable.Decode(57, 1289, 10);
		}

		public static string String58()
		{
			return global::Localization.StringTable.CachedStrings[58] ?? global::Localization.StringTable.Decode(58, 1299, 13);
		}

		public static string String59()
		{
			return global::Localization.StringTable.CachedStrings[59] ?? global::Localization.StringTable.Decode(59, 1312, 15);
		}

		public static string String60()
		{
			// 43 bytes from 1327 to 1370, followed by slot 61's 42-byte span.
			return global::Localization.StringTable.CachedStrings[60] ?? global::Localization.StringTable.Decode(60, 1327, 43);
		}

		public static string String61()
		{
			return global::Localization.StringTable.CachedStrings[61] ?? global::Localization.StringTable.Decode(61, 1370, 42);
		}

		public static string String62()
		{
			return global::Localization.StringTable.CachedStrings[62] ?? global::Localization.StringTable.Decode(62, 1412, 14);
		}

		public static string String63()
		{
			return global::Localization.StringTable.CachedStrings[63] ?? global::Localization.StringTable.Decode(63, 1426, 48);
		}

		public static string String64()
		{
			// Slots 64 and 65 are back-to-back 3-byte spans at 1474 and 1477, and slot 66 follows
			// at 1480.
			return global::Localization.StringTable.CachedStrings[64] ?? global::Localization.StringTable.Decode(64, 1474, 3);
		}

		public static string String65()
		{
			return global::Localization.StringTable.CachedStrings[65] ?? global::Localization.StringTable.Decode(65, 1477, 3);
		}

		public static string String66()
		{
			return global::Localization.StringTable.CachedStrings[66] ?? global::Localization.StringTable.Decode(66, 1480, 19);
		}

		public static string String67()
		{
			return global::Localization.StringTable.CachedStrings[67] ?? global::Localization.StringTable.Decode(67, 1499, 8);
		}

		public static string String68()
		{
			return global::Localization.StringTable.CachedStrings[68] ?? global::Localization.StringTable.Decode(68, 1507, 20);
		}

		public static string String69()
		{
			return global::Localization.StringTable.CachedStrings[69] ?? global::Localization.StringTable.Decode(69, 1527, 8);
		}

		public static string String70()
		{
			return global::Localization.StringTable.CachedStrings[70] ?? global::Localization.StringTable.Decode(70, 1535, 11);
		}

		public static string String71()
		{
			return global::Localization.StringTable.CachedStrings[71] ?? global::Localization.StringTable.Decode(71, 1546, 13);
		}

		public static string String72()
		{
			return global::Localization.StringTable.CachedStrings[72] ?? global::Localization.StringTable.Decode(72, 1559, 13);
		}

		public static string String73()
		{
			return global::Localization.StringTable.CachedStrings[73] ?? global::Localization.StringTable.Decode(73, 1572, 10);
		}

		public static string String74()
		{
			// The final span, 19 bytes from 1582, ends at 1601. A new text would have to start at
			// 1601, and the byte array would have to grow to hold it.
			return global::Localization.StringTable.CachedStrings[74] ?? global::Localization.StringTable.Decode(74, 1582, 19);
		}

		/// <summary>
		/// Runs once, before the first access to any member of the class, so every accessor and
		/// Decode see a filled cache array and already restored bytes. If it throws, the type
		/// becomes unusable and every later access raises TypeInitializationException.
		/// </summary>
		static StringTable()
		{
			// Allocated first so that all 75 slots start as null, which the accessors read as not
			// yet decoded.
			global::Localization.StringTable.CachedStrings = new string[75];
			// The listed values are not the UTF-8 bytes themselves. The loop below turns them into
			// those bytes in place, and no accessor must decode before it finishes.
			global::Localization.StringTable.EncodedBytes = new byte[]
			{
				249, 210, 197, 203, 193, 195, 225, 204, 210, 211, 201, 207, 193, 230, 209, 209, 213, 232, 219, 203, 219, 218, 210, 252, 199, 199, 223, 156, 219, 214, 192, 214, 226, 226, 230, 238, 174, 252, 233, 249, 246, 234, 238, 230, 245, 212, 253, 232, 248, 244, 244, 234, 211, 254, 236, 237, 251, 253, 247, 193, 247, 249, 241, 249,
				185, 146, 133, 139, 129, 131, 161, 140, 146, 147, 137, 143, 129, 166, 145, 145, 149, 168, 155, 139, 155, 154, 146, 211, 154, 135, 157, 157, 149, 152, 154, 155, 175, 168, 188, 160, 161, 161, 168, 168, 177, 160, 178, 168, 182, 179, 173, 170, 180, 186, 188, 189, 129, 189, 169, 169, 166, 188, 190, 178, 183, 185, 183, 176,
				70, 116, 74, 92, 90, 91, 67, 67, 113, 122, 109, 99, 105, 107, 103, 74, 72, 73, 93, 74, 78, 80, 82, 89, 91, 93, 87, 17, 85, 88, 90, 91, 111, 104, 124, 96, 97, 97, 79, 55, 94, 68, 105, 117, 106, 102, 102, 40, 72, 110, 118, 119, 123, 109, 64, 127, 103, 122, 124, 117, 101, 75, 38, 118,
				50, 94, 42, 39, 34, 63, 48, 92, 62, 0, 12, 8, 3, 9, 16, 57, 14, 30, 10, 20, 23, 17, 29, 17, 46, 23, 21, 7, 19, 27, 27, 5, 39, 46, 38, 61, 18, 31, 62, 40, 49, 38, 46, 53, 39, 51, 45, 42, 52, 23, 57, 32, 59, 45, 0, 13, 62, 38, 55, 124, 63, 57, 39, 9,
				250, 202, 198, 204, 194, 220, 240, 254, 219, 206, 194, 206, 202, 212, 233, 196, 202, 203, 209, 215, 217, 239, 221, 211, 215, 223, 236, 226, 207, 218, 214, 218, 230, 198, 233, 249, 254, 230, 226, 234, 195, 246, 244, 238, 213, 228, 246, 224, 255, 245, 182, 250, 237, 200, 249, 189, 229, 250, 252, 253, 182, 227, 230, 236,
				202, 159, 135, 201, 143, 154, 152, 130, 143, 130, 148, 136, 133, 134, 136, 156, 218, 159, 157, 141, 155, 156, 136, 221, 134, 155, 149, 209, 148, 146, 135, 129, 234, 166, 169, 189, 173, 167, 165, 163, 165, 227, 179, 184, 171, 165, 171, 169, 169, 251, 190, 171, 177, 178, 252, 169, 186, 186, 163, 241, 160, 178, 186, 177,
				69, 89, 105, 77, 74, 108, 77, 67, 65, 70, 76, 114, 95, 74, 70, 74, 86, 72, 24, 88, 75, 75, 83, 16, 95, 82, 68, 82, 94, 94, 90, 82, 42, 36, 40, 68, 111, 127, 127, 45, 97, 113, 101, 96, 114, 110, 107, 107, 52, 53, 54, 74, 103, 114, 126, 114, 126, 51, 125, 112, 102, 55, 117, 113,
				14, 2, 6, 14, 45, 0, 1, 29, 14, 6, 20, 4, 53, 30, 9, 7, 21, 23, 53, 24, 14, 15, 21, 19, 21, 32, 21, 5, 2, 30, 26, 18, 57, 24, 43, 59, 43, 42, 34, 30, 59, 46, 34, 46, 42, 103, 41, 36, 42, 43, 49, 55, 57, 127, 47, 56, 38, 39, 57, 63, 49, 36, 7, 44,
				199, 201, 199, 197, 227, 206, 220, 221, 203, 205, 199, 242, 195, 211, 208, 204, 212, 220, 203, 234, 221, 205, 217, 216, 220, 157, 216, 197, 219, 219, 192, 199, 235, 239, 233, 235, 226, 234, 211, 225, 237, 236, 235, 244, 246, 246, 241, 234, 238, 254, 235, 216, 240, 251, 212, 244, 225, 231, 255, 227, 239, 200, 248, 250,
				133, 128, 157, 153, 159, 154, 131, 153, 135, 144, 161, 143, 130, 179, 150, 132, 158, 158, 139, 166, 146, 144, 147, 150, 135, 131, 132, 152, 149, 156, 188, 156, 185, 191, 167, 187, 183, 144, 160, 162, 173, 168, 181, 177, 171, 174, 170, 176, 174, 190, 144, 176, 173, 171, 179, 175, 171, 140, 188, 190, 185, 188, 161, 165,
				78, 74, 81, 97, 71, 92, 88, 66, 80, 90, 127, 77, 73, 72, 79, 80, 74, 77, 87, 85, 75, 82, 89, 124, 92, 82, 92, 72, 69, 94, 71, 106, 102, 100, 103, 98, 123, 127, 97, 108, 114, 115, 105, 111, 97, 83, 125, 117, 127, 72, 113, 116, 110, 115, 121, 94, 103, 96, 100, 126, 123, 118, 100, 101,
				6, 18, 55, 11, 27, 27, 24, 2, 12, 51, 33, 51, 39, 42, 33, 49, 63, 41, 11, 16, 19, 15, 16, 24, 45, 9, 31, 31, 19, 25, 27, 27, 47, 40, 61, 58, 58, 32, 33, 18, 56, 44, 46, 36, 18, 53, 37, 33, 59, 57, 52, 60, 126, 44, 37, 48, 48, 60, 60, 5, 36, 54, 48, 52,
				200, 199, 205, 137, 205, 192, 194, 195, 199, 192, 212, 200, 201, 201, 224, 196, 206, 218, 152, 202, 199, 210, 222, 210, 222, 247, 209, 197, 215, 151, 215, 218, 228, 229, 237, 234, 250, 230, 227, 227, 195, 224, 244, 232, 240, 226, 205, 246, 186, 250, 251, 237, 247, 233, 249, 206, 247, 231, 228, 248, 248, 240, 231, 199,
				143, 134, 135, 159, 139, 161, 195, 172, 175, 150, 140, 149, 143, 151, 136, 128, 185, 193, 164, 190, 151, 139, 144, 156, 144, 222, 162, 132, 152, 153, 145, 135, 150, 169, 189, 160, 162, 171, 191, 145, 240, 160, 152, 244, 132, 137, 136, 149, 134, 234, 132, 186, 178, 182, 185, 179, 166, 143, 164, 180, 164, 186, 189, 187,
				75, 71, 116, 77, 75, 89, 73, 65, 77, 83, 77, 68, 72, 83, 120, 117, 72, 94, 75, 92, 80, 75, 93, 73, 91, 92, 94, 125, 87, 78, 81, 71, 86, 91, 100, 124, 105, 34, 101, 99, 113, 95, 80, 96, 104, 98, 104, 118, 70, 72, 97, 116, 124, 112, 112, 110, 95, 114, 96, 97, 127, 121, 115, 69,
				11, 5, 13, 5, 50, 60, 21, 0, 0, 12, 12, 44, 7, 23, 48, 4, 24, 23, 29, 48, 10, 26, 17, 83, 17, 0, 35, 8, 27, 21, 27, 25, 57, 6, 41, 57, 62, 38, 34, 42, 17, 58, 45, 35, 41, 43, 55, 101, 55, 58, 40, 41, 55, 49, 59, 14, 31, 35, 56, 37, 34, 39, 39, 111,
				133, 132, 192, 204, 194, 223, 130, 220, 215, 194, 206, 213, 201, 208, 193, 215, 148, 216, 215, 212, 145, 210, 213, 206, 209, 214, 220, 221, 215, 217, 209, 218, 255, 248, 165, 249, 239, 225, 233, 225, 241, 172, 243, 248, 235, 229, 235, 233, 183, 246, 249, 233, 238, 246, 242, 250, 191, 254, 241, 255, 247, 240, 241, 231,
				171, 167, 164, 166, 185, 176, 161, 172, 172, 182, 161, 173, 185, 164, 182, 160, 187, 175, 177, 182, 176, 139, 147, 146, 158, 177, 145, 131, 164, 146, 154, 145, 175, 185, 173, 187, 143, 171, 168, 237, 177, 186, 173, 163, 169, 171, 183, 134, 224, 135, 159, 176, 170, 179, 189, 191, 255, 129, 165, 191, 184, 178, 166, 137,
				72, 94, 65, 69, 74, 92, 112, 31, 65, 123, 21, 99, 104, 107, 116, 121, 11, 103, 91, 85, 87, 90, 82, 73, 110, 71, 85, 67, 91, 94, 90, 84, 102, 87, 108, 108, 120, 106, 96, 98, 114, 110, 101, 111, 114, 91, 84, 119, 127, 104, 125, 119, 106, 126, 104, 116, 125, 125, 92, 112, 111, 114, 102, 73,
				58, 7, 29, 14, 67, 6, 2, 30, 62, 51, 1, 15, 3, 11, 23, 57, 41, 2, 21, 27, 17, 19, 15, 48, 19, 3, 0, 24, 24, 16, 36, 20, 36, 46, 36, 21, 29, 54, 33, 47, 45, 47, 51, 12, 39, 55, 52, 44, 52, 60, 8, 56, 48, 58, 48, 115, 49, 32, 20, 52, 58, 50, 32, 48,
				138, 216, 205, 197, 203, 204, 216, 200, 198, 231, 197, 205, 195, 211, 193, 133, 219, 215, 212, 248, 218, 219, 156, 206, 203, 222, 210, 222, 218, 159, 199, 156, 206, 238, 228, 236, 250, 234, 172, 236, 238, 239, 160, 236, 231, 247, 247, 196, 232, 254, 184, 224, 241, 234, 188, 238, 231, 225, 245, 177, 239, 248, 225, 181,
				157, 138, 134, 157, 206, 155, 131, 205, 134, 134, 140, 132, 146, 130, 196, 150, 131, 150, 154, 150, 146, 223, 145, 156, 130, 204, 177, 131, 147, 215, 141, 154, 191, 235, 187, 188, 188, 170, 236, 180, 173, 182, 224, 182, 167, 169, 176, 229, 174, 180, 248, 189, 187, 179, 185, 169, 183, 243, 163, 180, 186, 178, 183, 161,
				79, 79, 8, 1, 7, 15, 95, 84, 79, 65, 79, 77, 6, 74, 69, 85, 73, 4, 121, 75, 91, 31, 69, 82, 71, 19, 67, 68, 68, 82, 20, 76, 101, 126, 40, 126, 111, 97, 120, 45, 118, 108, 32, 101, 99, 107, 97, 113, 127, 59, 121, 117, 114, 63, 111, 100, 127, 113, 127, 125, 54, 122, 117, 101,
				25, 84, 134, 204, 242, 129, 200, 234, 49, 26, 13, 3, 9, 11, 23, 41, 21, 20, 19, 12, 14, 47, 16, 8, 21, 26, 30, 50, 55, 59, 56, 55, 11, 8, 3, 30, 7, 1, 8, 2, 21, 28, 16, 14, 21, 14, 16, 12, 21, 21, 7, 13, 7, 15, 25, 13, 29, 0, 25, 5, 31, 24, 26, 25,
				227, 230, 225, 253, 241, 226, 229, 227, 253, 250, 243, 196, 199, 213, 199, 205, 232, 222, 201, 204, 219, 204, 200, 238, 215, 223, 213, 210, 194, 222, 219, 219, 199, 228, 236, 236, 200, 230, 224, 249, 240, 226, 244, 232, 233, 233, 215, 252, 247, 249, 247, 245, 190, 242, 253, 237, 178, 247, 245, 253, 243, 227, 253, 251,
				141
			};
			// Walks the whole array once and overwrites each element. The static constructor
			// guarantees this completes before any accessor runs.
			for (int index = 0; index < global::Localization.StringTable.EncodedBytes.Length; index++)
			{
				// Each byte is XORed with its own position and with 170, and the cast keeps only
				// the low eight bits, so the position effectively wraps every 256 bytes. At
				// position 300, for example, the low byte of 300 is 44, and 44 XOR 170 gives 134,
				// the mask applied there. Position 256 gets mask 170, the same as position 0. XOR
				// is its own inverse, so running this loop a second time would bring back the
				// listed values.
				global::Localization.StringTable.EncodedBytes[index] = (byte)(global::Localization.StringTable.EncodedBytes[index] ^ index ^ 170);
			}
		}
	}
}
