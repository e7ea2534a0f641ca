/*
 * Keeps a set of text values as one block of UTF-8 bytes and hands each one out through a numbered
 * getter that decodes it only when first needed. Getter GetStringN reads slot N of the shared
 * cache array; only when that slot is still null does it call Decode with its own fixed byte
 * offset and byte count. Decode turns those bytes into a string, stores it in slot N and returns
 * it. The two static arrays are the only state, and both must be assigned before the first getter
 * runs. The byte ranges lie back to back with no gaps, starting at offset 0 and ending just before
 * byte 6925.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace TradingPlatform.PresentationLayer.Plugins
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal partial class StringTable
	{
		/// <summary>
		/// Holds the UTF-8 bytes of all strings one after another. The getters' ranges run from
		/// offset 0 up to 6925 with no gaps and no overlaps, so this array needs at least 6925
		/// bytes; a shorter array makes the later decodes throw ArgumentOutOfRangeException from
		/// GetString.
		/// </summary>
		internal static byte[] data;

		/// <summary>
		/// One slot per getter, indexed 0 to 338, so it needs at least 339 elements. A null slot
		/// means that string has not been decoded yet, and a filled slot is returned as is on every
		/// later call.
		/// </summary>
		internal static string[] cache;

		/// <summary>
		/// Decodes count bytes of data starting at offset and memoizes the result in cache[index],
		/// so the calling getter skips decoding next time. The three arguments are independent;
		/// only the constants in each getter tie a slot to a byte range. count is in bytes, so a
		/// range that holds multi-byte UTF-8 sequences yields fewer chars than count, and invalid
		/// bytes come back as U+FFFD.
		/// </summary>
		private static string Decode(int index, int offset, int count)
		{
			// A negative offset or count, or an offset plus count past the end of data, makes
			// GetString throw ArgumentOutOfRangeException, and nothing is stored in the slot.
			string @string = Encoding.UTF8.GetString(StringTable.data, offset, count);
			// No lock is taken, so two threads that both find the slot null may each decode and
			// store. The later store replaces the earlier one with a string of equal content, and
			// a reference write cannot tear.
			StringTable.cache[index] = @string;
			// Returns the same reference that was just stored, so the first caller and the cache
			// share one object; none of these getters ever clears a slot.
			return @string;
		}

		/// <summary>
		/// Each getter follows the same pattern: read its slot, decode only on null, return. Here N
		/// is 0 and the range is bytes 0 through 6.
		/// </summary>
		public static string GetString0()
		{
			// The slot is copied into a local, so a concurrent store made after this read cannot
			// change what this call returns.
			string text = StringTable.cache[0];
			// Only null means not yet decoded. An empty string, which getter 25 stores, counts as
			// decoded and is returned without calling Decode.
			if (text == null)
			{
				// Offset 0 with 7 bytes covers bytes 0 to 6, so the next range starts at 0 + 7 =
				// 7.
				text = Decode(0, 0, 7);
			}
			// On the first call this is the freshly decoded string; on later calls it is the
			// cached one, and both are the same object.
			return text;
		}

		/// <summary>
		/// The number in the method name, the cache index and the first argument to Decode must all
		/// agree. If two getters shared a slot, each would return whatever the other had stored
		/// first.
		/// </summary>
		public static string GetString1()
		{
			string text = StringTable.cache[1];
			if (text == null)
			{
				// Starts at 7, where getter 0's range ends; 10 bytes cover 7 to 16, and getter 2
				// begins at 17.
				text = Decode(1, 7, 10);
			}
			return text;
		}

		public static string GetString2()
		{
			string text = StringTable.cache[2];
			if (text == null)
			{
				// 43 bytes from offset 17 end at byte 59, so getter 3 starts at 17 + 43 = 60.
				text = Decode(2, 17, 43);
			}
			return text;
		}

		public static string GetString3()
		{
			string text = StringTable.cache[3];
			if (text == null)
			{
				// A long entry of 172 bytes covering 60 to 231; the next offset, 232, equals 60 +
				// 172. If the length of any entry changes, every later offset must move by the
				// same amount, or the later getters decode shifted bytes.
				text = Decode(3, 60, 172);
			}
			return text;
		}

		public static string GetString4()
		{
			string text = StringTable.cache[4];
			if (text == null)
			{
				// 12 bytes from 232 end at 243, and getter 5 picks up at 232 + 12 = 244.
				text = Decode(4, 232, 12);
			}
			return text;
		}

		public static string GetString5()
		{
			string text = StringTable.cache[5];
			if (text == null)
			{
				// 9 bytes at 244 to 252; 244 + 9 = 253 is getter 6's offset.
				text = Decode(5, 244, 9);
			}
			return text;
		}

		public static string GetString6()
		{
			string text = StringTable.cache[6];
			if (text == null)
			{
				// 5 bytes from 253 end at 257, leaving 258 for getter 7.
				text = Decode(6, 253, 5);
			}
			return text;
		}

		public static string GetString7()
		{
			string text = StringTable.cache[7];
			if (text == null)
			{
				text = Decode(7, 258, 11);
			}
			return text;
		}

		public static string GetString8()
		{
			string text = StringTable.cache[8];
			if (text == null)
			{
				text = Decode(8, 269, 4);
			}
			return text;
		}

		public static string GetString9()
		{
			string text = StringTable.cache[9];
			if (text == null)
			{
				// 9 bytes from 273 cover 273 to 281; getter 10 starts at 282.
				text = Decode(9, 273, 9);
			}
			return text;
		}

		public static string GetString10()
		{
			string text = StringTable.cache[10];
			if (text == null)
			{
				// 22 bytes from 282 run to 303. Slot 10 is filled only after this first decode
				// succeeds; if GetString throws, the slot stays null and the next call tries
				// again.
				text = Decode(10, 282, 22);
			}
			return text;
		}

		public static string GetString11()
		{
			string text = StringTable.cache[11];
			if (text == null)
			{
				// Reads a single byte at 304. A lone byte below 0x80 decodes to one char; a lone
				// byte at or above 0x80 is not a complete UTF-8 sequence and decodes to U+FFFD.
				text = Decode(11, 304, 1);
			}
			return text;
		}

		public static string GetString12()
		{
			string text = StringTable.cache[12];
			if (text == null)
			{
				text = Decode(12, 305, 16);
			}
			return text;
		}

		public static string GetString13()
		{
			string text = StringTable.cache[13];
			if (text == null)
			{
				// 17 bytes from 321 end at 337, and getter 14 starts at 338.
				text = Decode(13, 321, 17);
			}
			return text;
		}

		public static string GetString14()
		{
			string text = StringTable.cache[14];
			if (text == null)
			{
				text = Decode(14, 338, 6);
			}
			return text;
		}

		public static string GetString15()
		{
			string text = StringTable.cache[15];
			if (text == null)
			{
				text = Decode(15, 344, 6);
			}
			return text;
		}

		public static string GetString16()
		{
			string text = StringTable.cache[16];
			if (text == null)
			{
				// 20 bytes covering 350 to 369; 350 + 20 = 370 is getter 17's offset.
				text = Decode(16, 350, 20);
			}
			return text;
		}

		public static string GetString17()
		{
			string text = StringTable.cache[17];
			if (text == null)
			{
				text = Decode(17, 370, 8);
			}
			return text;
		}

		public static string GetString18()
		{
			string text = StringTable.cache[18];
			if (text == null)
			{
				text = Decode(18, 378, 17);
			}
			return text;
		}

		public static string GetString19()
		{
			string text = StringTable.cache[19];
			if (text == null)
			{
				// 23 bytes from 395 end at 417, so getter 20 starts at 418.
				text = Decode(19, 395, 23);
			}
			return text;
		}

		public static string GetString20()
		{
			string text = StringTable.cache[20];
			if (text == null)
			{
				text = Decode(20, 418, 9);
			}
			return text;
		}

		public static string GetString21()
		{
			string text = StringTable.cache[21];
			if (text == null)
			{
				text = Decode(21, 427, 17);
			}
			return text;
		}

		public static string GetString22()
		{
			string text = StringTable.cache[22];
			if (text == null)
			{
				// 41 bytes from 444 run to 484, and getter 23 begins at 485.
				text = Decode(22, 444, 41);
			}
			return text;
		}

		public static string GetString23()
		{
			string text = StringTable.cache[23];
			if (text == null)
			{
				// 13 bytes at 485 to 497; 485 + 13 = 498 starts getter 24.
				text = Decode(23, 485, 13);
			}
			return text;
		}

		public static string GetString24()
		{
			string text = StringTable.cache[24];
			if (text == null)
			{
				text = Decode(24, 498, 5);
			}
			return text;
		}

		public static string GetString25()
		{
			string text = StringTable.cache[25];
			if (text == null)
			{
				// Count 0 at offset 503 reads no bytes and yields an empty string rather than
				// null, so slot 25 counts as filled after the first call. Because this range takes
				// no room, 503 is also getter 26's offset.
				text = Decode(25, 503, 0);
			}
			return text;
		}

		public static string GetString26()
		{
			string text = StringTable.cache[26];
			if (text == null)
			{
				// Shares offset 503 with getter 25, but only this getter actually reads that byte,
				// leaving 504 for getter 27.
				text = Decode(26, 503, 1);
			}
			return text;
		}

		public static string GetString27()
		{
			string text = StringTable.cache[27];
			if (text == null)
			{
				text = Decode(27, 504, 9);
			}
			return text;
		}

		public static string GetString28()
		{
			string text = StringTable.cache[28];
			if (text == null)
			{
				// 7 bytes from 513 end at 519; getter 29 reads the single byte at 520.
				text = Decode(28, 513, 7);
			}
			return text;
		}

		public static string GetString29()
		{
			string text = StringTable.cache[29];
			if (text == null)
			{
				// One byte at 520, so 521 is the next offset; the lone-byte rule noted for getter
				// 11 applies here too.
				text = Decode(29, 520, 1);
			}
			return text;
		}

		public static string GetString30()
		{
			string text = StringTable.cache[30];
			if (text == null)
			{
				text = Decode(30, 521, 3);
			}
			return text;
		}

		public static string GetString31()
		{
			string text = StringTable.cache[31];
			if (text == null)
			{
				// 31 bytes from 524 cover 524 to 554, and getter 32 starts at 555.
				text = Decode(31, 524, 31);
			}
			return text;
		}

		public static string GetString32()
		{
			string text = StringTable.cache[32];
			if (text == null)
			{
				text = Decode(32, 555, 10);
			}
			return text;
		}

		public static string GetString33()
		{
			string text = StringTable.cache[33];
			if (text == null)
			{
				text = Decode(33, 565, 11);
			}
			return text;
		}

		public static string GetString34()
		{
			string text = StringTable.cache[34];
			if (text == null)
			{
				// 153 bytes from 576 end at 728; 576 + 153 = 729 is getter 35's offset.
				text = Decode(34, 576, 153);
			}
			return text;
		}

		public static string GetString35()
		{
			string text = StringTable.cache[35];
			if (text == null)
			{
				text = Decode(35, 729, 10);
			}
			return text;
		}

		public static string GetString36()
		{
			string text = StringTable.cache[36];
			if (text == null)
			{
				text = Decode(36, 739, 11);
			}
			return text;
		}

		public static string GetString37()
		{
			string text = StringTable.cache[37];
			if (text == null)
			{
				text = Decode(37, 750, 15);
			}
			return text;
		}

		public static string GetString38()
		{
			string text = StringTable.cache[38];
			if (text == null)
			{
				// 16 bytes from 765 run to 780, and getter 39 begins at 781.
				text = Decode(38, 765, 16);
			}
			return text;
		}

		public static string GetString39()
		{
			string text = StringTable.cache[39];
			if (text == null)
			{
				text = Decode(39, 781, 10);
			}
			return text;
		}

		public static string GetString40()
		{
			string text = StringTable.cache[40];
			if (text == null)
			{
				text = Decode(40, 791, 11);
			}
			return text;
		}

		public static string GetString41()
		{
			string text = StringTable.cache[41];
			if (text == null)
			{
				text = Decode(41, 802, 15);
			}
			return text;
		}

		public static string GetString42()
		{
			string text = StringTable.cache[42];
			if (text == null)
			{
				text = Decode(42, 817, 16);
			}
			return text;
		}

		public static string GetString43()
		{
			string text = StringTable.cache[43];
			if (text == null)
			{
				text = Decode(43, 833, 11);
			}
			return text;
		}

		public static string GetString44()
		{
			string text = StringTable.cache[44];
			if (text == null)
			{
				// 4 bytes at 844 to 847. Getter 45 also reads 4 bytes, but from 848, so equal
				// lengths never mean shared text; each has its own range and slot.
				text = Decode(44, 844, 4);
			}
			return text;
		}

		public static string GetString45()
		{
			string text = StringTable.cache[45];
			if (text == null)
			{
				// 4 bytes from 848 end at 851; 848 + 4 = 852 starts getter 46.
				text = Decode(45, 848, 4);
			}
			return text;
		}

		public static string GetString46()
		{
			string text = StringTable.cache[46];
			if (text == null)
			{
				text = Decode(46, 852, 12);
			}
			return text;
		}

		public static string GetString47()
		{
			string text = StringTable.cache[47];
			if (text == null)
			{
				text = Decode(47, 864, 13);
			}
			return text;
		}

		public static string GetString48()
		{
			string text = StringTable.cache[48];
			if (text == null)
			{
				text = Decode(48, 877, 13);
			}
			return text;
		}

		public static string GetString49()
		{
			string text = StringTable.cache[49];
			if (text == null)
			{
				text = Decode(49, 890, 12);
			}
			return text;
		}

		public static string GetString50()
		{
			string text = StringTable.cache[50];
			if (text == null)
			{
				text = Decode(50, 902, 14);
			}
			return text;
		}

		public static string GetString51()
		{
			string text = StringTable.cache[51];
			if (text == null)
			{
				// 14 bytes from 916 end at 929, the same length as getter 50's range at 902, which
				// ends at 915.
				text = Decode(51, 916, 14);
			}
			return text;
		}

		public static string GetString52()
		{
			string text = StringTable.cache[52];
			if (text == null)
			{
				text = Decode(52, 930, 16);
			}
			return text;
		}

		public static string GetString53()
		{
			string text = StringTable.cache[53];
			if (text == null)
			{
				text = Decode(53, 946, 4);
			}
			return text;
		}

		public static string GetString54()
		{
			string text = StringTable.cache[54];
			if (text == null)
			{
				text = Decode(54, 950, 7);
			}
			return text;
		}

		public static string GetString55()
		{
			string text = StringTable.cache[55];
			if (text == null)
			{
				text = Decode(55, 957, 5);
			}
			return text;
		}

		public static string GetString56()
		{
			string text = StringTable.cache[56];
			if (text == null)
			{
				text = Decode(56, 962, 12);
			}
			return text;
		}

		public static string GetString57()
		{
			string text = StringTable.cache[57];
			if (text == null)
			{
				text = Decode(57, 974, 9);
			}
			return text;
		}

		public static string GetString58()
		{
			string text = StringTable.cache[58];
			if (text == null)
			{
				text = Decode(58, 983, 6);
			}
			return text;
		}

		public static string GetString59()
		{
			string text = StringTable.cache[59];
			if (text == null)
			{
				// 22 bytes from 989 end at 1010, and getter 60 starts at 1011.
				text = Decode(59, 989, 22);
			}
			return text;
		}

		public static string GetString60()
		{
			string text = StringTable.cache[60];
			if (text == null)
			{
				// 3 bytes at 1011 to 1013; 1011 + 3 = 1014 is getter 61's offset.
				text = Decode(60, 1011, 3);
			}
			return text;
		}

		public static string GetString61()
		{
			string text = StringTable.cache[61];
			if (text == null)
			{
				text = Decode(61, 1014, 8);
			}
			return text;
		}

		public static string GetString62()
		{
			string text = StringTable.cache[62];
			if (text == null)
			{
				text = Decode(62, 1022, 8);
			}
			return text;
		}

		public static string GetString63()
		{
			string text = StringTable.cache[63];
			if (text == null)
			{
				text = Decode(63, 1030, 8);
			}
			return text;
		}

		public static string GetString64()
		{
			string text = StringTable.cache[64];
			if (text == null)
			{
				text = Decode(64, 1038, 11);
			}
			return text;
		}

		public static string GetString65()
		{
			string text = StringTable.cache[65];
			if (text == null)
			{
				text = Decode(65, 1049, 7);
			}
			return text;
		}

		public static string GetString66()
		{
			string text = StringTable.cache[66];
			if (text == null)
			{
				// Getters 66 to 73 read ranges of one or two bytes that together span 1056 to
				// 1065; each short value is still cached in its own slot.
				text = Decode(66, 1056, 1);
			}
			return text;
		}

		public static string GetString67()
		{
			string text = StringTable.cache[67];
			if (text == null)
			{
				text = Decode(67, 1057, 1);
			}
			return text;
		}

		public static string GetString68()
		{
			string text = StringTable.cache[68];
			if (text == null)
			{
				// 2 bytes at 1058 and 1059; getter 69 then reads 1060 and 1061.
				text = Decode(68, 1058, 2);
			}
			return text;
		}

		public static string GetString69()
		{
			string text = StringTable.cache[69];
			if (text == null)
			{
				text = Decode(69, 1060, 2);
			}
			return text;
		}

		public static string GetString70()
		{
			string text = StringTable.cache[70];
			if (text == null)
			{
				text = Decode(70, 1062, 1);
			}
			return text;
		}

		public static string GetString71()
		{
			string text = StringTable.cache[71];
			if (text == null)
			{
				text = Decode(71, 1063, 1);
			}
			return text;
		}

		public static string GetString72()
		{
			string text = StringTable.cache[72];
			if (text == null)
			{
				text = Decode(72, 1064, 1);
			}
			return text;
		}

		public static string GetString73()
		{
			string text = StringTable.cache[73];
			if (text == null)
			{
				text = Decode(73, 1065, 1);
			}
			return text;
		}

		public static string GetString74()
		{
			string text = StringTable.cache[74];
			if (text == null)
			{
				// 14 bytes from 1066, just after the run of one- and two-byte ranges, end at 1079.
				text = Decode(74, 1066, 14);
			}
			return text;
		}

		public static string GetString75()
		{
			string text = StringTable.cache[75];
			if (text == null)
			{
				text = Decode(75, 1080, 18);
			}
			return text;
		}

		public static string GetString76()
		{
			string text = StringTable.cache[76];
			if (text == null)
			{
				// 18 bytes from 1098 end at 1115; getter 75 also reads 18 bytes, from 1080 to
				// 1097.
				text = Decode(76, 1098, 18);
			}
			return text;
		}

		public static string GetString77()
		{
			string text = StringTable.cache[77];
			if (text == null)
			{
				text = Decode(77, 1116, 4);
			}
			return text;
		}

		public static string GetString78()
		{
			string text = StringTable.cache[78];
			if (text == null)
			{
				text = Decode(78, 1120, 4);
			}
			return text;
		}

		public static string GetString79()
		{
			string text = StringTable.cache[79];
			if (text == null)
			{
				text = Decode(79, 1124, 10);
			}
			return text;
		}

		public static string GetString80()
		{
			string text = StringTable.cache[80];
			if (text == null)
			{
				text = Decode(80, 1134, 6);
			}
			return text;
		}

		public static string GetString81()
		{
			string text = StringTable.cache[81];
			if (text == null)
			{
				// 23 bytes from 1140 end at 1162, and getter 82 starts at 1163.
				text = Decode(81, 1140, 23);
			}
			return text;
		}

		public static string GetString82()
		{
			string text = StringTable.cache[82];
			if (text == null)
			{
				text = Decode(82, 1163, 13);
			}
			return text;
		}

		public static string GetString83()
		{
			string text = StringTable.cache[83];
			if (text == null)
			{
				text = Decode(83, 1176, 20);
			}
			return text;
		}

		public static string GetString84()
		{
			string text = StringTable.cache[84];
			if (text == null)
			{
				text = Decode(84, 1196, 23);
			}
			return text;
		}

		public static string GetString85()
		{
			string text = StringTable.cache[85];
			if (text == null)
			{
				text = Decode(85, 1219, 17);
			}
			return text;
		}

		public static string GetString86()
		{
			string text = StringTable.cache[86];
			if (text == null)
			{
				// 181 bytes from 1236 run to 1416; 1236 + 181 = 1417 is getter 87's offset.
				text = Decode(86, 1236, 181);
			}
			return text;
		}

		public static string GetString87()
		{
			string text = StringTable.cache[87];
			if (text == null)
			{
				// 32 bytes from 1417 end at 1448, leaving 1449 for getter 88.
				text = Decode(87, 1417, 32);
			}
			return text;
		}

		public static string GetString88()
		{
			string text = StringTable.cache[88];
			if (text == null)
			{
				text = Decode(88, 1449, 18);
			}
			return text;
		}

		public static string GetString89()
		{
			string text = StringTable.cache[89];
			if (text == null)
			{
				text = Decode(89, 1467, 34);
			}
			return text;
		}

		public static string GetString90()
		{
			string text = StringTable.cache[90];
			if (text == null)
			{
				// 39 bytes from 1501 end at 1539; getter 91 reads another 39 bytes from 1540.
				text = Decode(90, 1501, 39);
			}
			return text;
		}

		public static string GetString91()
		{
			string text = StringTable.cache[91];
			if (text == null)
			{
				// 39 bytes from 1540 run to 1578, and getter 92 starts at 1579.
				text = Decode(91, 1540, 39);
			}
			return text;
		}

		public static string GetString92()
		{
			string text = StringTable.cache[92];
			if (text == null)
			{
				text = Decode(92, 1579, 25);
			}
			return text;
		}

		public static string GetString93()
		{
			string text = StringTable.cache[93];
			if (text == null)
			{
				// 187 bytes from 1604 end at 1790; 1604 + 187 = 1791 is getter 94's offset.
				text = Decode(93, 1604, 187);
			}
			return text;
		}

		public static string GetString94()
		{
			string text = StringTable.cache[94];
			if (text == null)
			{
				text = Decode(94, 1791, 33);
			}
			return text;
		}

		public static string GetString95()
		{
			string text = StringTable.cache[95];
			if (text == null)
			{
				text = Decode(95, 1824, 41);
			}
			return text;
		}

		public static string GetString96()
		{
			string text = StringTable.cache[96];
			if (text == null)
			{
				text = Decode(96, 1865, 31);
			}
			return text;
		}

		public static string GetString97()
		{
			string text = StringTable.cache[97];
			if (text == null)
			{
				text = Decode(97, 1896, 33);
			}
			return text;
		}

		public static string GetString98()
		{
			string text = StringTable.cache[98];
			if (text == null)
			{
				text = Decode(98, 1929, 38);
			}
			return text;
		}

		public static string GetString99()
		{
			string text = StringTable.cache[99];
			if (text == null)
			{
				// 38 bytes from 1967 end at 2004; getter 98 also reads 38 bytes, from 1929 to
				// 1966.
				text = Decode(99, 1967, 38);
			}
			return text;
		}

		public static string GetString100()
		{
			string text = StringTable.cache[100];
			if (text == null)
			{
				text = Decode(100, 2005, 5);
			}
			return text;
		}

		public static string GetString101()
		{
			string text = StringTable.cache[101];
			if (text == null)
			{
				text = Decode(101, 2010, 14);
			}
			return text;
		}

		public static string GetString102()
		{
			string text = StringTable.cache[102];
			if (text == null)
			{
				// 24 bytes from 2024 run to 2047, and getter 103 starts at 2048.
				text = Decode(102, 2024, 24);
			}
			return text;
		}

		public static string GetString103()
		{
			string text = StringTable.cache[103];
			if (text == null)
			{
				// 3 bytes at 2048 to 2050; 2048 + 3 = 2051 starts getter 104.
				text = Decode(103, 2048, 3);
			}
			return text;
		}

		public static string GetString104()
		{
			string text = StringTable.cache[104];
			if (text == null)
			{
				text = Decode(104, 2051, 16);
			}
			return text;
		}

		public static string GetString105()
		{
			string text = StringTable.cache[105];
			if (text == null)
			{
				text = Decode(105, 2067, 21);
			}
			return text;
		}

		public static string GetString106()
		{
			string text = StringTable.cache[106];
			if (text == null)
			{
				text = Decode(106, 2088, 4);
			}
			return text;
		}

		public static string GetString107()
		{
			string text = StringTable.cache[107];
			if (text == null)
			{
				text = Decode(107, 2092, 9);
			}
			return text;
		}

		public static string GetString108()
		{
			string text = StringTable.cache[108];
			if (text == null)
			{
				text = Decode(108, 2101, 4);
			}
			return text;
		}

		public static string GetString109()
		{
			string text = StringTable.cache[109];
			if (text == null)
			{
				text = Decode(109, 2105, 4);
			}
			return text;
		}

		public static string GetString110()
		{
			string text = StringTable.cache[110];
			if (text == null)
			{
				text = Decode(110, 2109, 4);
			}
			return text;
		}

		public static string GetString111()
		{
			string text = StringTable.cache[111];
			if (text == null)
			{
				// 2 bytes at 2113 and 2114; getter 112 begins at 2115.
				text = Decode(111, 2113, 2);
			}
			return text;
		}

		public static string GetString112()
		{
			string text = StringTable.cache[112];
			if (text == null)
			{
				text = Decode(112, 2115, 3);
			}
			return text;
		}

		public static string GetString113()
		{
			string text = StringTable.cache[113];
			if (text == null)
			{
				text = Decode(113, 2118, 3);
			}
			return text;
		}

		public static string GetString114()
		{
			string text = StringTable.cache[114];
			if (text == null)
			{
				text = Decode(114, 2121, 4);
			}
			return text;
		}

		public static string GetString115()
		{
			string text = StringTable.cache[115];
			if (text == null)
			{
				text = Decode(115, 2125, 7);
			}
			return text;
		}

		public static string GetString116()
		{
			string text = StringTable.cache[116];
			if (text == null)
			{
				text = Decode(116, 2132, 6);
			}
			return text;
		}

		public static string GetString117()
		{
			string text = StringTable.cache[117];
			if (text == null)
			{
				// 7 bytes from 2138 end at 2144, and getter 118 starts at 2145.
				text = Decode(117, 2138, 7);
			}
			return text;
		}

		public static string GetString118()
		{
			string text = StringTable.cache[118];
			if (text == null)
			{
				text = Decode(118, 2145, 14);
			}
			return text;
		}

		public static string GetString119()
		{
			string text = StringTable.cache[119];
			if (text == null)
			{
				text = Decode(119, 2159, 6);
			}
			return text;
		}

		public static string GetString120()
		{
			string text = StringTable.cache[120];
			if (text == null)
			{
				text = Decode(120, 2165, 16);
			}
			return text;
		}

		public static string GetString121()
		{
			string text = StringTable.cache[121];
			if (text == null)
			{
				text = Decode(121, 2181, 21);
			}
			return text;
		}

		public static string GetString122()
		{
			string text = StringTable.cache[122];
			if (text == null)
			{
				text = Decode(122, 2202, 5);
			}
			return text;
		}

		public static string GetString123()
		{
			string text = StringTable.cache[123];
			if (text == null)
			{
				text = Decode(123, 2207, 7);
			}
			return text;
		}

		public static string GetString124()
		{
			string text = StringTable.cache[124];
			if (text == null)
			{
				text = Decode(124, 2214, 7);
			}
			return text;
		}

		public static string GetString125()
		{
			string text = StringTable.cache[125];
			if (text == null)
			{
				// 175 bytes from 2221 end at 2395; 2221 + 175 = 2396 is getter 126's offset.
				text = Decode(125, 2221, 175);
			}
			return text;
		}

		public static string GetString126()
		{
			string text = StringTable.cache[126];
			if (text == null)
			{
				// 35 bytes from 2396 run to 2430, and getter 127 starts at 2431.
				text = Decode(126, 2396, 35);
			}
			return text;
		}

		public static string GetString127()
		{
			string text = StringTable.cache[127];
			if (text == null)
			{
				text = Decode(127, 2431, 4);
			}
			return text;
		}

		public static string GetString128()
		{
			string text = StringTable.cache[128];
			if (text == null)
			{
				text = Decode(128, 2435, 11);
			}
			return text;
		}

		public static string GetString129()
		{
			string text = StringTable.cache[129];
			if (text == null)
			{
				text = Decode(129, 2446, 12);
			}
			return text;
		}

		public static string GetString130()
		{
			string text = StringTable.cache[130];
			if (text == null)
			{
				// 27 bytes from 2458 end at 2484; 2458 + 27 = 2485 starts getter 131.
				text = Decode(130, 2458, 27);
			}
			return text;
		}

		public static string GetString131()
		{
			string text = StringTable.cache[131];
			if (text == null)
			{
				text = Decode(131, 2485, 17);
			}
			return text;
		}

		public static string GetString132()
		{
			string text = StringTable.cache[132];
			if (text == null)
			{
				text = Decode(132, 2502, 20);
			}
			return text;
		}

		public static string GetString133()
		{
			string text = StringTable.cache[133];
			if (text == null)
			{
				text = Decode(133, 2522, 21);
			}
			return text;
		}

		public static string GetString134()
		{
			string text = StringTable.cache[134];
			if (text == null)
			{
				text = Decode(134, 2543, 12);
			}
			return text;
		}

		public static string GetString135()
		{
			string text = StringTable.cache[135];
			if (text == null)
			{
				text = Decode(135, 2555, 14);
			}
			return text;
		}

		public static string GetString136()
		{
			string text = StringTable.cache[136];
			if (text == null)
			{
				text = Decode(136, 2569, 19);
			}
			return text;
		}

		public static string GetString137()
		{
			string text = StringTable.cache[137];
			if (text == null)
			{
				// 22 bytes from 2588 end at 2609, and getter 138 begins at 2610.
				text = Decode(137, 2588, 22);
			}
			return text;
		}

		public static string GetString138()
		{
			string text = StringTable.cache[138];
			if (text == null)
			{
				text = Decode(138, 2610, 13);
			}
			return text;
		}

		public static string GetString139()
		{
			string text = StringTable.cache[139];
			if (text == null)
			{
				text = Decode(139, 2623, 17);
			}
			return text;
		}

		public static string GetString140()
		{
			string text = StringTable.cache[140];
			if (text == null)
			{
				text = Decode(140, 2640, 13);
			}
			return text;
		}

		public static string GetString141()
		{
			string text = StringTable.cache[141];
			if (text == null)
			{
				text = Decode(141, 2653, 15);
			}
			return text;
		}

		public static string GetString142()
		{
			string text = StringTable.cache[142];
			if (text == null)
			{
				// Getters 142 to 162 read short ranges of 5 to 10 bytes, back to back from 2668 up
				// to 2820; this one takes 6 bytes, 2668 to 2673.
				text = Decode(142, 2668, 6);
			}
			return text;
		}

		public static string GetString143()
		{
			string text = StringTable.cache[143];
			if (text == null)
			{
				text = Decode(143, 2674, 7);
			}
			return text;
		}

		public static string GetString144()
		{
			string text = StringTable.cache[144];
			if (text == null)
			{
				text = Decode(144, 2681, 7);
			}
			return text;
		}

		public static string GetString145()
		{
			string text = StringTable.cache[145];
			if (text == null)
			{
				text = Decode(145, 2688, 8);
			}
			return text;
		}

		public static string GetString146()
		{
			string text = StringTable.cache[146];
			if (text == null)
			{
				text = Decode(146, 2696, 5);
			}
			return text;
		}

		public static string GetString147()
		{
			string text = StringTable.cache[147];
			if (text == null)
			{
				text = Decode(147, 2701, 6);
			}
			return text;
		}

		public static string GetString148()
		{
			string text = StringTable.cache[148];
			if (text == null)
			{
				text = Decode(148, 2707, 6);
			}
			return text;
		}

		public static string GetString149()
		{
			string text = StringTable.cache[149];
			if (text == null)
			{
				text = Decode(149, 2713, 7);
			}
			return text;
		}

		public static string GetString150()
		{
			string text = StringTable.cache[150];
			if (text == null)
			{
				text = Decode(150, 2720, 7);
			}
			return text;
		}

		public static string GetString151()
		{
			string text = StringTable.cache[151];
			if (text == null)
			{
				// 7 bytes from 2727 end at 2733, and getter 152 starts at 2734.
				text = Decode(151, 2727, 7);
			}
			return text;
		}

		public static string GetString152()
		{
			string text = StringTable.cache[152];
			if (text == null)
			{
				text = Decode(152, 2734, 7);
			}
			return text;
		}

		public static string GetString153()
		{
			string text = StringTable.cache[153];
			if (text == null)
			{
				text = Decode(153, 2741, 7);
			}
			return text;
		}

		public static string GetString154()
		{
			string text = StringTable.cache[154];
			if (text == null)
			{
				text = Decode(154, 2748, 6);
			}
			return text;
		}

		public static string GetString155()
		{
			string text = StringTable.cache[155];
			if (text == null)
			{
				text = Decode(155, 2754, 7);
			}
			return text;
		}

		public static string GetString156()
		{
			string text = StringTable.cache[156];
			if (text == null)
			{
				text = Decode(156, 2761, 7);
			}
			return text;
		}

		public static string GetString157()
		{
			string text = StringTable.cache[157];
			if (text == null)
			{
				text = Decode(157, 2768, 8);
			}
			return text;
		}

		public static string GetString158()
		{
			string text = StringTable.cache[158];
			if (text == null)
			{
				text = Decode(158, 2776, 8);
			}
			return text;
		}

		public static string GetString159()
		{
			string text = StringTable.cache[159];
			if (text == null)
			{
				text = Decode(159, 2784, 8);
			}
			return text;
		}

		public static string GetString160()
		{
			string text = StringTable.cache[160];
			if (text == null)
			{
				// 9 bytes from 2792 end at 2800; 2792 + 9 = 2801 is getter 161's offset.
				text = Decode(160, 2792, 9);
			}
			return text;
		}

		public static string GetString161()
		{
			string text = StringTable.cache[161];
			if (text == null)
			{
				text = Decode(161, 2801, 10);
			}
			return text;
		}

		public static string GetString162()
		{
			string text = StringTable.cache[162];
			if (text == null)
			{
				text = Decode(162, 2811, 10);
			}
			return text;
		}

		public static string GetString163()
		{
			string text = StringTable.cache[163];
			if (text == null)
			{
				text = Decode(163, 2821, 4);
			}
			return text;
		}

		public static string GetString164()
		{
			string text = StringTable.cache[164];
			if (text == null)
			{
				text = Decode(164, 2825, 4);
			}
			return text;
		}

		public static string GetString165()
		{
			string text = StringTable.cache[165];
			if (text == null)
			{
				text = Decode(165, 2829, 4);
			}
			return text;
		}

		public static string GetString166()
		{
			string text = StringTable.cache[166];
			if (text == null)
			{
				text = Decode(166, 2833, 6);
			}
			return text;
		}

		public static string GetString167()
		{
			string text = StringTable.cache[167];
			if (text == null)
			{
				text = Decode(167, 2839, 8);
			}
			return text;
		}

		public static string GetString168()
		{
			string text = StringTable.cache[168];
			if (text == null)
			{
				text = Decode(168, 2847, 11);
			}
			return text;
		}

		public static string GetString169()
		{
			string text = StringTable.cache[169];
			if (text == null)
			{
				// 24 bytes from 2858 run to 2881, and getter 170 starts at 2882.
				text = Decode(169, 2858, 24);
			}
			return text;
		}

		public static string GetString170()
		{
			string text = StringTable.cache[170];
			if (text == null)
			{
				text = Decode(170, 2882, 23);
			}
			return text;
		}

		public static string GetString171()
		{
			string text = StringTable.cache[171];
			if (text == null)
			{
				text = Decode(171, 2905, 9);
			}
			return text;
		}

		public static string GetString172()
		{
			string text = StringTable.cache[172];
			if (text == null)
			{
				text = Decode(172, 2914, 5);
			}
			return text;
		}

		public static string GetString173()
		{
			string text = StringTable.cache[173];
			if (text == null)
			{
				text = Decode(173, 2919, 16);
			}
			return text;
		}

		public static string GetString174()
		{
			string text = StringTable.cache[174];
			if (text == null)
			{
				text = Decode(174, 2935, 4);
			}
			return text;
		}

		public static string GetString175()
		{
			string text = StringTable.cache[175];
			if (text == null)
			{
				// 165 bytes from 2939 end at 3103; 2939 + 165 = 3104 starts getter 176.
				text = Decode(175, 2939, 165);
			}
			return text;
		}

		public static string GetString176()
		{
			string text = StringTable.cache[176];
			if (text == null)
			{
				text = Decode(176, 3104, 12);
			}
			return text;
		}

		public static string GetString177()
		{
			string text = StringTable.cache[177];
			if (text == null)
			{
				text = Decode(177, 3116, 11);
			}
			return text;
		}

		public static string GetString178()
		{
			string text = StringTable.cache[178];
			if (text == null)
			{
				text = Decode(178, 3127, 5);
			}
			return text;
		}

		public static string GetString179()
		{
			string text = StringTable.cache[179];
			if (text == null)
			{
				text = Decode(179, 3132, 17);
			}
			return text;
		}

		public static string GetString180()
		{
			string text = StringTable.cache[180];
			if (text == null)
			{
				// 20 bytes from 3149 end at 3168, and getter 181 starts at 3169.
				text = Decode(180, 3149, 20);
			}
			return text;
		}

		public static string GetString181()
		{
			string text = StringTable.cache[181];
			if (text == null)
			{
				text = Decode(181, 3169, 14);
			}
			return text;
		}

		public static string GetString182()
		{
			string text = StringTable.cache[182];
			if (text == null)
			{
				text = Decode(182, 3183, 16);
			}
			return text;
		}

		public static string GetString183()
		{
			string text = StringTable.cache[183];
			if (text == null)
			{
				text = Decode(183, 3199, 14);
			}
			return text;
		}

		public static string GetString184()
		{
			string text = StringTable.cache[184];
			if (text == null)
			{
				text = Decode(184, 3213, 15);
			}
			return text;
		}

		public static string GetString185()
		{
			string text = StringTable.cache[185];
			if (text == null)
			{
				text = Decode(185, 3228, 9);
			}
			return text;
		}

		public static string GetString186()
		{
			string text = StringTable.cache[186];
			if (text == null)
			{
				text = Decode(186, 3237, 15);
			}
			return text;
		}

		public static string GetString187()
		{
			string text = StringTable.cache[187];
			if (text == null)
			{
				// 42 bytes from 3252 run to 3293; 3252 + 42 = 3294 is getter 188's offset.
				text = Decode(187, 3252, 42);
			}
			return text;
		}

		public static string GetString188()
		{
			string text = StringTable.cache[188];
			if (text == null)
			{
				text = Decode(188, 3294, 4);
			}
			return text;
		}

		public static string GetString189()
		{
			string text = StringTable.cache[189];
			if (text == null)
			{
				text = Decode(189, 3298, 7);
			}
			return text;
		}

		public static string GetString190()
		{
			string text = StringTable.cache[190];
			if (text == null)
			{
				text = Decode(190, 3305, 16);
			}
			return text;
		}

		public static string GetString191()
		{
			string text = StringTable.cache[191];
			if (text == null)
			{
				text = Decode(191, 3321, 17);
			}
			return text;
		}

		public static string GetString192()
		{
			string text = StringTable.cache[192];
			if (text == null)
			{
				text = Decode(192, 3338, 31);
			}
			return text;
		}

		public static string GetString193()
		{
			string text = StringTable.cache[193];
			if (text == null)
			{
				text = Decode(193, 3369, 27);
			}
			return text;
		}

		public static string GetString194()
		{
			string text = StringTable.cache[194];
			if (text == null)
			{
				// 34 bytes from 3396 end at 3429, and getter 195 begins at 3430.
				text = Decode(194, 3396, 34);
			}
			return text;
		}

		public static string GetString195()
		{
			string text = StringTable.cache[195];
			if (text == null)
			{
				text = Decode(195, 3430, 11);
			}
			return text;
		}

		public static string GetString196()
		{
			string text = StringTable.cache[196];
			if (text == null)
			{
				text = Decode(196, 3441, 11);
			}
			return text;
		}

		public static string GetString197()
		{
			string text = StringTable.cache[197];
			if (text == null)
			{
				text = Decode(197, 3452, 9);
			}
			return text;
		}

		public static string GetString198()
		{
			string text = StringTable.cache[198];
			if (text == null)
			{
				text = Decode(198, 3461, 26);
			}
			return text;
		}

		public static string GetString199()
		{
			string text = StringTable.cache[199];
			if (text == null)
			{
				text = Decode(199, 3487, 15);
			}
			return text;
		}

		public static string GetString200()
		{
			string text = StringTable.cache[200];
			if (text == null)
			{
				// 190 bytes from 3502 end at 3691; 3502 + 190 = 3692 starts getter 201.
				text = Decode(200, 3502, 190);
			}
			return text;
		}

		public static string GetString201()
		{
			string text = StringTable.cache[201];
			if (text == null)
			{
				text = Decode(201, 3692, 8);
			}
			return text;
		}

		public static string GetString202()
		{
			string text = StringTable.cache[202];
			if (text == null)
			{
				// 22 bytes from 3700 run to 3721, and getter 203 starts at 3722.
				text = Decode(202, 3700, 22);
			}
			return text;
		}

		public static string GetString203()
		{
			string text = StringTable.cache[203];
			if (text == null)
			{
				text = Decode(203, 3722, 14);
			}
			return text;
		}

		public static string GetString204()
		{
			string text = StringTable.cache[204];
			if (text == null)
			{
				text = Decode(204, 3736, 12);
			}
			return text;
		}

		public static string GetString205()
		{
			string text = StringTable.cache[205];
			if (text == null)
			{
				text = Decode(205, 3748, 12);
			}
			return text;
		}

		public static string GetString206()
		{
			string text = StringTable.cache[206];
			if (text == null)
			{
				text = Decode(206, 3760, 11);
			}
			return text;
		}

		public static string GetString207()
		{
			string text = StringTable.cache[207];
			if (text == null)
			{
				text = Decode(207, 3771, 12);
			}
			return text;
		}

		public static string GetString208()
		{
			string text = StringTable.cache[208];
			if (text == null)
			{
				text = Decode(208, 3783, 11);
			}
			return text;
		}

		public static string GetString209()
		{
			string text = StringTable.cache[209];
			if (text == null)
			{
				text = Decode(209, 3794, 14);
			}
			return text;
		}

		public static string GetString210()
		{
			string text = StringTable.cache[210];
			if (text == null)
			{
				text = Decode(210, 3808, 10);
			}
			return text;
		}

		public static string GetString211()
		{
			string text = StringTable.cache[211];
			if (text == null)
			{
				// 169 bytes from 3818 end at 3986; 3818 + 169 = 3987 is getter 212's offset.
				text = Decode(211, 3818, 169);
			}
			return text;
		}

		public static string GetString212()
		{
			string text = StringTable.cache[212];
			if (text == null)
			{
				text = Decode(212, 3987, 10);
			}
			return text;
		}

		public static string GetString213()
		{
			string text = StringTable.cache[213];
			if (text == null)
			{
				text = Decode(213, 3997, 14);
			}
			return text;
		}

		public static string GetString214()
		{
			string text = StringTable.cache[214];
			if (text == null)
			{
				text = Decode(214, 4011, 13);
			}
			return text;
		}

		public static string GetString215()
		{
			string text = StringTable.cache[215];
			if (text == null)
			{
				text = Decode(215, 4024, 13);
			}
			return text;
		}

		public static string GetString216()
		{
			string text = StringTable.cache[216];
			if (text == null)
			{
				text = Decode(216, 4037, 10);
			}
			return text;
		}

		public static string GetString217()
		{
			string text = StringTable.cache[217];
			if (text == null)
			{
				// 17 bytes from 4047 end at 4063, and getter 218 starts at 4064.
				text = Decode(217, 4047, 17);
			}
			return text;
		}

		public static string GetString218()
		{
			string text = StringTable.cache[218];
			if (text == null)
			{
				text = Decode(218, 4064, 11);
			}
			return text;
		}

		public static string GetString219()
		{
			string text = StringTable.cache[219];
			if (text == null)
			{
				text = Decode(219, 4075, 11);
			}
			return text;
		}

		public static string GetString220()
		{
			string text = StringTable.cache[220];
			if (text == null)
			{
				text = Decode(220, 4086, 3);
			}
			return text;
		}

		public static string GetString221()
		{
			string text = StringTable.cache[221];
			if (text == null)
			{
				text = Decode(221, 4089, 9);
			}
			return text;
		}

		public static string GetString222()
		{
			string text = StringTable.cache[222];
			if (text == null)
			{
				// 198 bytes from 4098 run to 4295; 4098 + 198 = 4296 starts getter 223.
				text = Decode(222, 4098, 198);
			}
			return text;
		}

		public static string GetString223()
		{
			string text = StringTable.cache[223];
			if (text == null)
			{
				text = Decode(223, 4296, 16);
			}
			return text;
		}

		public static string GetString224()
		{
			string text = StringTable.cache[224];
			if (text == null)
			{
				text = Decode(224, 4312, 5);
			}
			return text;
		}

		public static string GetString225()
		{
			string text = StringTable.cache[225];
			if (text == null)
			{
				text = Decode(225, 4317, 6);
			}
			return text;
		}

		public static string GetString226()
		{
			string text = StringTable.cache[226];
			if (text == null)
			{
				text = Decode(226, 4323, 3);
			}
			return text;
		}

		public static string GetString227()
		{
			string text = StringTable.cache[227];
			if (text == null)
			{
				// 207 bytes from 4326 end at 4532, so getter 228 starts at 4533.
				text = Decode(227, 4326, 207);
			}
			return text;
		}

		public static string GetString228()
		{
			string text = StringTable.cache[228];
			if (text == null)
			{
				// Another 198-byte range, 4533 to 4730; getter 229 begins at 4533 + 198 = 4731.
				text = Decode(228, 4533, 198);
			}
			return text;
		}

		public static string GetString229()
		{
			string text = StringTable.cache[229];
			if (text == null)
			{
				text = Decode(229, 4731, 8);
			}
			return text;
		}

		public static string GetString230()
		{
			string text = StringTable.cache[230];
			if (text == null)
			{
				text = Decode(230, 4739, 9);
			}
			return text;
		}

		public static string GetString231()
		{
			string text = StringTable.cache[231];
			if (text == null)
			{
				// 208 bytes from 4748 end at 4955, and getter 232 starts at 4956.
				text = Decode(231, 4748, 208);
			}
			return text;
		}

		public static string GetString232()
		{
			string text = StringTable.cache[232];
			if (text == null)
			{
				text = Decode(232, 4956, 15);
			}
			return text;
		}

		public static string GetString233()
		{
			string text = StringTable.cache[233];
			if (text == null)
			{
				text = Decode(233, 4971, 17);
			}
			return text;
		}

		public static string GetString234()
		{
			string text = StringTable.cache[234];
			if (text == null)
			{
				text = Decode(234, 4988, 6);
			}
			return text;
		}

		public static string GetString235()
		{
			string text = StringTable.cache[235];
			if (text == null)
			{
				text = Decode(235, 4994, 23);
			}
			return text;
		}

		public static string GetString236()
		{
			string text = StringTable.cache[236];
			if (text == null)
			{
				// 229 bytes from 5017 run to 5245; 5017 + 229 = 5246 is getter 237's offset.
				text = Decode(236, 5017, 229);
			}
			return text;
		}

		public static string GetString237()
		{
			string text = StringTable.cache[237];
			if (text == null)
			{
				text = Decode(237, 5246, 21);
			}
			return text;
		}

		public static string GetString238()
		{
			string text = StringTable.cache[238];
			if (text == null)
			{
				// 49 bytes from 5267 end at 5315, and getter 239 starts at 5316.
				text = Decode(238, 5267, 49);
			}
			return text;
		}

		public static string GetString239()
		{
			string text = StringTable.cache[239];
			if (text == null)
			{
				text = Decode(239, 5316, 13);
			}
			return text;
		}

		public static string GetString240()
		{
			string text = StringTable.cache[240];
			if (text == null)
			{
				text = Decode(240, 5329, 15);
			}
			return text;
		}

		public static string GetString241()
		{
			string text = StringTable.cache[241];
			if (text == null)
			{
				// At 233 bytes, 5344 to 5576, this is the largest range in the table; getter 242
				// starts at 5344 + 233 = 5577.
				text = Decode(241, 5344, 233);
			}
			return text;
		}

		public static string GetString242()
		{
			string text = StringTable.cache[242];
			if (text == null)
			{
				text = Decode(242, 5577, 10);
			}
			return text;
		}

		public static string GetString243()
		{
			string text = StringTable.cache[243];
			if (text == null)
			{
				text = Decode(243, 5587, 19);
			}
			return text;
		}

		public static string GetString244()
		{
			string text = StringTable.cache[244];
			if (text == null)
			{
				text = Decode(244, 5606, 20);
			}
			return text;
		}

		public static string GetString245()
		{
			string text = StringTable.cache[245];
			if (text == null)
			{
				text = Decode(245, 5626, 22);
			}
			return text;
		}

		public static string GetString246()
		{
			string text = StringTable.cache[246];
			if (text == null)
			{
				// 20 bytes from 5648 end at 5667, and getter 247 begins at 5668.
				text = Decode(246, 5648, 20);
			}
			return text;
		}

		public static string GetString247()
		{
			string text = StringTable.cache[247];
			if (text == null)
			{
				text = Decode(247, 5668, 22);
			}
			return text;
		}

		public static string GetString248()
		{
			string text = StringTable.cache[248];
			if (text == null)
			{
				text = Decode(248, 5690, 19);
			}
			return text;
		}

		public static string GetString249()
		{
			string text = StringTable.cache[249];
			if (text == null)
			{
				text = Decode(249, 5709, 3);
			}
			return text;
		}

		public static string GetString250()
		{
			string text = StringTable.cache[250];
			if (text == null)
			{
				text = Decode(250, 5712, 6);
			}
			return text;
		}

		public static string GetString251()
		{
			string text = StringTable.cache[251];
			if (text == null)
			{
				// 201 bytes from 5718 run to 5918; 5718 + 201 = 5919 starts getter 252.
				text = Decode(251, 5718, 201);
			}
			return text;
		}

		public static string GetString252()
		{
			string text = StringTable.cache[252];
			if (text == null)
			{
				text = Decode(252, 5919, 10);
			}
			return text;
		}

		public static string GetString253()
		{
			string text = StringTable.cache[253];
			if (text == null)
			{
				text = Decode(253, 5929, 11);
			}
			return text;
		}

		public static string GetString254()
		{
			string text = StringTable.cache[254];
			if (text == null)
			{
				text = Decode(254, 5940, 5);
			}
			return text;
		}

		public static string GetString255()
		{
			string text = StringTable.cache[255];
			if (text == null)
			{
				text = Decode(255, 5945, 10);
			}
			return text;
		}

		public static string GetString256()
		{
			string text = StringTable.cache[256];
			if (text == null)
			{
				// 8 bytes from 5955 end at 5962, and getter 257 starts at 5963.
				text = Decode(256, 5955, 8);
			}
			return text;
		}

		public static string GetString257()
		{
			string text = StringTable.cache[257];
			if (text == null)
			{
				text = Decode(257, 5963, 13);
			}
			return text;
		}

		public static string GetString258()
		{
			string text = StringTable.cache[258];
			if (text == null)
			{
				text = Decode(258, 5976, 11);
			}
			return text;
		}

		public static string GetString259()
		{
			string text = StringTable.cache[259];
			if (text == null)
			{
				text = Decode(259, 5987, 11);
			}
			return text;
		}

		public static string GetString260()
		{
			string text = StringTable.cache[260];
			if (text == null)
			{
				text = Decode(260, 5998, 10);
			}
			return text;
		}

		public static string GetString261()
		{
			string text = StringTable.cache[261];
			if (text == null)
			{
				text = Decode(261, 6008, 14);
			}
			return text;
		}

		public static string GetString262()
		{
			string text = StringTable.cache[262];
			if (text == null)
			{
				text = Decode(262, 6022, 13);
			}
			return text;
		}

		public static string GetString263()
		{
			string text = StringTable.cache[263];
			if (text == null)
			{
				text = Decode(263, 6035, 15);
			}
			return text;
		}

		public static string GetString264()
		{
			string text = StringTable.cache[264];
			if (text == null)
			{
				text = Decode(264, 6050, 13);
			}
			return text;
		}

		public static string GetString265()
		{
			string text = StringTable.cache[265];
			if (text == null)
			{
				text = Decode(265, 6063, 5);
			}
			return text;
		}

		public static string GetString266()
		{
			string text = StringTable.cache[266];
			if (text == null)
			{
				// 11 bytes from 6068 end at 6078; 6068 + 11 = 6079 is getter 267's offset.
				text = Decode(266, 6068, 11);
			}
			return text;
		}

		public static string GetString267()
		{
			string text = StringTable.cache[267];
			if (text == null)
			{
				text = Decode(267, 6079, 8);
			}
			return text;
		}

		public static string GetString268()
		{
			string text = StringTable.cache[268];
			if (text == null)
			{
				text = Decode(268, 6087, 14);
			}
			return text;
		}

		public static string GetString269()
		{
			string text = StringTable.cache[269];
			if (text == null)
			{
				text = Decode(269, 6101, 9);
			}
			return text;
		}

		public static string GetString270()
		{
			string text = StringTable.cache[270];
			if (text == null)
			{
				text = Decode(270, 6110, 15);
			}
			return text;
		}

		public static string GetString271()
		{
			string text = StringTable.cache[271];
			if (text == null)
			{
				text = Decode(271, 6125, 9);
			}
			return text;
		}

		public static string GetString272()
		{
			string text = StringTable.cache[272];
			if (text == null)
			{
				text = Decode(272, 6134, 15);
			}
			return text;
		}

		public static string GetString273()
		{
			string text = StringTable.cache[273];
			if (text == null)
			{
				text = Decode(273, 6149, 12);
			}
			return text;
		}

		public static string GetString274()
		{
			string text = StringTable.cache[274];
			if (text == null)
			{
				text = Decode(274, 6161, 18);
			}
			return text;
		}

		public static string GetString275()
		{
			string text = StringTable.cache[275];
			if (text == null)
			{
				text = Decode(275, 6179, 16);
			}
			return text;
		}

		public static string GetString276()
		{
			string text = StringTable.cache[276];
			if (text == null)
			{
				// 22 bytes from 6195 run to 6216, and getter 277 starts at 6217.
				text = Decode(276, 6195, 22);
			}
			return text;
		}

		public static string GetString277()
		{
			string text = StringTable.cache[277];
			if (text == null)
			{
				text = Decode(277, 6217, 12);
			}
			return text;
		}

		public static string GetString278()
		{
			string text = StringTable.cache[278];
			if (text == null)
			{
				text = Decode(278, 6229, 16);
			}
			return text;
		}

		public static string GetString279()
		{
			string text = StringTable.cache[279];
			if (text == null)
			{
				text = Decode(279, 6245, 17);
			}
			return text;
		}

		public static string GetString280()
		{
			string text = StringTable.cache[280];
			if (text == null)
			{
				text = Decode(280, 6262, 18);
			}
			return text;
		}

		public static string GetString281()
		{
			string text = StringTable.cache[281];
			if (text == null)
			{
				text = Decode(281, 6280, 20);
			}
			return text;
		}

		public static string GetString282()
		{
			string text = StringTable.cache[282];
			if (text == null)
			{
				text = Decode(282, 6300, 12);
			}
			return text;
		}

		public static string GetString283()
		{
			string text = StringTable.cache[283];
			if (text == null)
			{
				text = Decode(283, 6312, 15);
			}
			return text;
		}

		public static string GetString284()
		{
			string text = StringTable.cache[284];
			if (text == null)
			{
				// 16 bytes from 6327 end at 6342; getter 285 begins at 6343.
				text = Decode(284, 6327, 16);
			}
			return text;
		}

		public static string GetString285()
		{
			string text = StringTable.cache[285];
			if (text == null)
			{
				text = Decode(285, 6343, 19);
			}
			return text;
		}

		public static string GetString286()
		{
			string text = StringTable.cache[286];
			if (text == null)
			{
				text = Decode(286, 6362, 17);
			}
			return text;
		}

		public static string GetString287()
		{
			string text = StringTable.cache[287];
			if (text == null)
			{
				text = Decode(287, 6379, 20);
			}
			return text;
		}

		public static string GetString288()
		{
			string text = StringTable.cache[288];
			if (text == null)
			{
				text = Decode(288, 6399, 13);
			}
			return text;
		}

		public static string GetString289()
		{
			string text = StringTable.cache[289];
			if (text == null)
			{
				text = Decode(289, 6412, 4);
			}
			return text;
		}

		public static string GetString290()
		{
			string text = StringTable.cache[290];
			if (text == null)
			{
				text = Decode(290, 6416, 4);
			}
			return text;
		}

		public static string GetString291()
		{
			string text = StringTable.cache[291];
			if (text == null)
			{
				text = Decode(291, 6420, 5);
			}
			return text;
		}

		public static string GetString292()
		{
			string text = StringTable.cache[292];
			if (text == null)
			{
				text = Decode(292, 6425, 8);
			}
			return text;
		}

		public static string GetString293()
		{
			string text = StringTable.cache[293];
			if (text == null)
			{
				text = Decode(293, 6433, 5);
			}
			return text;
		}

		public static string GetString294()
		{
			string text = StringTable.cache[294];
			if (text == null)
			{
				text = Decode(294, 6438, 8);
			}
			return text;
		}

		public static string GetString295()
		{
			string text = StringTable.cache[295];
			if (text == null)
			{
				text = Decode(295, 6446, 7);
			}
			return text;
		}

		public static string GetString296()
		{
			string text = StringTable.cache[296];
			if (text == null)
			{
				// 3 bytes at 6453 to 6455; getter 297 reads the next 3 bytes, from 6456.
				text = Decode(296, 6453, 3);
			}
			return text;
		}

		public static string GetString297()
		{
			string text = StringTable.cache[297];
			if (text == null)
			{
				// 3 bytes at 6456 to 6458; 6456 + 3 = 6459 starts getter 298.
				text = Decode(297, 6456, 3);
			}
			return text;
		}

		public static string GetString298()
		{
			string text = StringTable.cache[298];
			if (text == null)
			{
				text = Decode(298, 6459, 6);
			}
			return text;
		}

		public static string GetString299()
		{
			string text = StringTable.cache[299];
			if (text == null)
			{
				text = Decode(299, 6465, 8);
			}
			return text;
		}

		public static string GetString300()
		{
			string text = StringTable.cache[300];
			if (text == null)
			{
				text = Decode(300, 6473, 8);
			}
			return text;
		}

		public static string GetString301()
		{
			string text = StringTable.cache[301];
			if (text == null)
			{
				text = Decode(301, 6481, 8);
			}
			return text;
		}

		public static string GetString302()
		{
			string text = StringTable.cache[302];
			if (text == null)
			{
				text = Decode(302, 6489, 11);
			}
			return text;
		}

		public static string GetString303()
		{
			string text = StringTable.cache[303];
			if (text == null)
			{
				text = Decode(303, 6500, 8);
			}
			return text;
		}

		public static string GetString304()
		{
			string text = StringTable.cache[304];
			if (text == null)
			{
				text = Decode(304, 6508, 11);
			}
			return text;
		}

		public static string GetString305()
		{
			string text = StringTable.cache[305];
			if (text == null)
			{
				text = Decode(305, 6519, 10);
			}
			return text;
		}

		public static string GetString306()
		{
			string text = StringTable.cache[306];
			if (text == null)
			{
				text = Decode(306, 6529, 13);
			}
			return text;
		}

		public static string GetString307()
		{
			string text = StringTable.cache[307];
			if (text == null)
			{
				text = Decode(307, 6542, 10);
			}
			return text;
		}

		public static string GetString308()
		{
			string text = StringTable.cache[308];
			if (text == null)
			{
				text = Decode(308, 6552, 13);
			}
			return text;
		}

		public static string GetString309()
		{
			string text = StringTable.cache[309];
			if (text == null)
			{
				// 2 bytes at 6565 and 6566, and getter 310 starts at 6567.
				text = Decode(309, 6565, 2);
			}
			return text;
		}

		public static string GetString310()
		{
			string text = StringTable.cache[310];
			if (text == null)
			{
				text = Decode(310, 6567, 14);
			}
			return text;
		}

		public static string GetString311()
		{
			string text = StringTable.cache[311];
			if (text == null)
			{
				text = Decode(311, 6581, 14);
			}
			return text;
		}

		public static string GetString312()
		{
			string text = StringTable.cache[312];
			if (text == null)
			{
				text = Decode(312, 6595, 6);
			}
			return text;
		}

		public static string GetString313()
		{
			string text = StringTable.cache[313];
			if (text == null)
			{
				text = Decode(313, 6601, 9);
			}
			return text;
		}

		public static string GetString314()
		{
			string text = StringTable.cache[314];
			if (text == null)
			{
				text = Decode(314, 6610, 8);
			}
			return text;
		}

		public static string GetString315()
		{
			string text = StringTable.cache[315];
			if (text == null)
			{
				// 184 bytes from 6618 end at 6801; 6618 + 184 = 6802 is getter 316's offset.
				text = Decode(315, 6618, 184);
			}
			return text;
		}

		public static string GetString316()
		{
			string text = StringTable.cache[316];
			if (text == null)
			{
				text = Decode(316, 6802, 4);
			}
			return text;
		}

		public static string GetString317()
		{
			string text = StringTable.cache[317];
			if (text == null)
			{
				text = Decode(317, 6806, 5);
			}
			return text;
		}

		public static string GetString318()
		{
			string text = StringTable.cache[318];
			if (text == null)
			{
				text = Decode(318, 6811, 8);
			}
			return text;
		}

		public static string GetString319()
		{
			string text = StringTable.cache[319];
			if (text == null)
			{
				text = Decode(319, 6819, 2);
			}
			return text;
		}

		public static string GetString320()
		{
			string text = StringTable.cache[320];
			if (text == null)
			{
				text = Decode(320, 6821, 2);
			}
			return text;
		}

		public static string GetString321()
		{
			string text = StringTable.cache[321];
			if (text == null)
			{
				// A single byte at 6823; getter 322 then reads 3 bytes from 6824.
				text = Decode(321, 6823, 1);
			}
			return text;
		}

		public static string GetString322()
		{
			string text = StringTable.cache[322];
			if (text == null)
			{
				text = Decode(322, 6824, 3);
			}
			return text;
		}

		public static string GetString323()
		{
			string text = StringTable.cache[323];
			if (text == null)
			{
				text = Decode(323, 6827, 1);
			}
			return text;
		}

		public static string GetString324()
		{
			string text = StringTable.cache[324];
			if (text == null)
			{
				text = Decode(324, 6828, 4);
			}
			return text;
		}

		public static string GetString325()
		{
			string text = StringTable.cache[325];
			if (text == null)
			{
				text = Decode(325, 6832, 5);
			}
			return text;
		}

		public static string GetString326()
		{
			string text = StringTable.cache[326];
			if (text == null)
			{
				// Getters 326 to 328 each read 2 bytes, covering 6837 to 6842; getter 329 begins
				// at 6843.
				text = Decode(326, 6837, 2);
			}
			return text;
		}

		public static string GetString327()
		{
			string text = StringTable.cache[327];
			if (text == null)
			{
				text = Decode(327, 6839, 2);
			}
			return text;
		}

		public static string GetString328()
		{
			string text = StringTable.cache[328];
			if (text == null)
			{
				text = Decode(328, 6841, 2);
			}
			return text;
		}

		public static string GetString329()
		{
			string text = StringTable.cache[329];
			if (text == null)
			{
				text = Decode(329, 6843, 12);
			}
			return text;
		}

		public static string GetString330()
		{
			string text = StringTable.cache[330];
			if (text == null)
			{
				text = Decode(330, 6855, 11);
			}
			return text;
		}

		public static string GetString331()
		{
			string text = StringTable.cache[331];
			if (text == null)
			{
				text = Decode(331, 6866, 6);
			}
			return text;
		}

		public static string GetString332()
		{
			string text = StringTable.cache[332];
			if (text == null)
			{
				text = Decode(332, 6872, 3);
			}
			return text;
		}

		public static string GetString333()
		{
			string text = StringTable.cache[333];
			if (text == null)
			{
				// 17 bytes from 6875 end at 6891, and getter 334 starts at 6892.
				text = Decode(333, 6875, 17);
			}
			return text;
		}

		public static string GetString334()
		{
			string text = StringTable.cache[334];
			if (text == null)
			{
				text = Decode(334, 6892, 10);
			}
			return text;
		}

		public static string GetString335()
		{
			string text = StringTable.cache[335];
			if (text == null)
			{
				text = Decode(335, 6902, 13);
			}
			return text;
		}

		public static string GetString336()
		{
			string text = StringTable.cache[336];
			if (text == null)
			{
				text = Decode(336, 6915, 1);
			}
			return text;
		}

		public static string GetString337()
		{
			string text = StringTable.cache[337];
			if (text == null)
			{
				// One byte at 6916, directly after getter 336's single byte at 6915.
				text = Decode(337, 6916, 1);
			}
			return text;
		}

		/// <summary>
		/// The highest index in the table; slot 338 is the last one used, which is why cache needs
		/// 339 elements.
		/// </summary>
		public static string GetString338()
		{
			// A cache shorter than 339 elements fails here with IndexOutOfRangeException before
			// any decoding is tried.
			string text = StringTable.cache[338];
			if (text == null)
			{
				// 8 bytes from 6917 end at 6924, the last byte any getter reads, so data must hold
				// at least 6917 + 8 = 6925 bytes.
				text = Decode(338, 6917, 8);
			}
			return text;
		}
	}
}
