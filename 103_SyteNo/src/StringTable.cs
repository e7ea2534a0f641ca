using System.Runtime.InteropServices;
using System.Text;

namespace SyteNo
{
	/// <summary>
	/// Sequential layout is not required because this class is only used through its static members
	/// and has no instance fields.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal partial class StringTable
	{
		/// <summary>
		/// All entries are packed back to back into one buffer. Each accessor reads its own slice,
		/// so the static constructor must leave the bytes fully restored before any accessor runs.
		/// For example, the last slice starts at 5166 and is 22 bytes long, so the buffer must hold
		/// at least 5188 bytes.
		/// </summary>
		internal static byte[] data;

		/// <summary>
		/// There is one slot per accessor, indexed 0 to 253. A null slot means the entry has not
		/// been read yet. A slot that is filled stays filled for the life of the process.
		/// </summary>
		internal static string[] cache;

		/// <summary>
		/// This reads `length` bytes from `data` starting at `offset`, decodes them as UTF-8 and
		/// stores the result in `cache[index]`. The three arguments must agree with one another. A
		/// wrong offset or length returns another entry's text or a cut string. If the range runs
		/// past the end of `data`, GetString throws and nothing is stored. A length of zero gives
		/// an empty string.
		/// </summary>
		private static string Decode(int index, int offset, int length)
		{
			// A slice that ends partway through a multi-byte UTF-8 sequence is decoded with
			// replacement characters rather than throwing. Slice boundaries must therefore fall
			// between whole characters.
			string t = Encoding.UTF8.GetString(StringTable.data, offset, length);
			// This stores the string before returning it, so later calls use the stored copy and
			// skip decoding. Two threads that both find the slot empty each decode and write. Both
			// write the same text, and the second write replaces the first.
			StringTable.cache[index] = t;
			return t;
		}

		/// <summary>
		/// Every accessor follows the same pattern: return the stored string if there is one, or
		/// decode and store it. Offsets chain from one accessor to the next. Each offset is the
		/// previous offset plus the previous length, so this entry's 0 + 30 gives the next offset
		/// of 30, and 30 + 34 gives 64.
		/// </summary>
		public static string String0()
		{
			return StringTable.cache[0] ?? Decode(0, 0, 30);
		}

		/// <summary>
		/// This slice starts at byte 30, right where the 30-byte entry before it ends.
		/// </summary>
		public static string String1()
		{
			return StringTable.cache[1] ?? Decode(1, 30, 34);
		}

		public static string String2()
		{
			return StringTable.cache[2] ?? Decode(2, 64, 34);
		}

		public static string String3()
		{
			return StringTable.cache[3] ?? Decode(3, 98, 21);
		}

		public static string String4()
		{
			return StringTable.cache[4] ?? Decode(4, 119, 11);
		}

		public static string String5()
		{
			return StringTable.cache[5] ?? Decode(5, 130, 8);
		}

		public static string String6()
		{
			return StringTable.cache[6] ?? Decode(6, 138, 5);
		}

		public static string String7()
		{
			return StringTable.cache[7] ?? Decode(7, 143, 11);
		}

		public static string String8()
		{
			return StringTable.cache[8] ?? Decode(8, 154, 27);
		}

		public static string String9()
		{
			return StringTable.cache[9] ?? Decode(9, 181, 47);
		}

		public static string String10()
		{
			return StringTable.cache[10] ?? Decode(10, 228, 45);
		}

		public static string String11()
		{
			return StringTable.cache[11] ?? Decode(11, 273, 12);
		}

		public static string String12()
		{
			return StringTable.cache[12] ?? Decode(12, 285, 28);
		}

		public static string String13()
		{
			return StringTable.cache[13] ?? Decode(13, 313, 48);
		}

		public static string String14()
		{
			return StringTable.cache[14] ?? Decode(14, 361, 46);
		}

		/// <summary>
		/// This slice starts at 407, which is 361 + 46 from the accessor before it. Inserting or
		/// resizing an entry shifts every offset after it by the same amount.
		/// </summary>
		public static string String15()
		{
			return StringTable.cache[15] ?? Decode(15, 407, 13);
		}

		public static string String16()
		{
			return StringTable.cache[16] ?? Decode(16, 420, 36);
		}

		public static string String17()
		{
			return StringTable.cache[17] ?? Decode(17, 456, 56);
		}

		public static string String18()
		{
			return StringTable.cache[18] ?? Decode(18, 512, 54);
		}

		public static string String19()
		{
			return StringTable.cache[19] ?? Decode(19, 566, 6);
		}

		public static string String20()
		{
			return StringTable.cache[20] ?? Decode(20, 572, 23);
		}

		public static string String21()
		{
			return StringTable.cache[21] ?? Decode(21, 595, 43);
		}

		public static string String22()
		{
			return StringTable.cache[22] ?? Decode(22, 638, 41);
		}

		public static string String23()
		{
			return StringTable.cache[23] ?? Decode(23, 679, 7);
		}

		public static string String24()
		{
			return StringTable.cache[24] ?? Decode(24, 686, 24);
		}

		public static string String25()
		{
			return StringTable.cache[25] ?? Decode(25, 710, 44);
		}

		public static string String26()
		{
			return StringTable.cache[26] ?? Decode(26, 754, 42);
		}

		public static string String27()
		{
			return StringTable.cache[27] ?? Decode(27, 796, 3);
		}

		public static string String28()
		{
			return StringTable.cache[28] ?? Decode(28, 799, 19);
		}

		public static string String29()
		{
			return StringTable.cache[29] ?? Decode(29, 818, 39);
		}

		public static string String30()
		{
			return StringTable.cache[30] ?? Decode(30, 857, 37);
		}

		public static string String31()
		{
			return StringTable.cache[31] ?? Decode(31, 894, 15);
		}

		public static string String32()
		{
			return StringTable.cache[32] ?? Decode(32, 909, 31);
		}

		public static string String33()
		{
			return StringTable.cache[33] ?? Decode(33, 940, 51);
		}

		public static string String34()
		{
			return StringTable.cache[34] ?? Decode(34, 991, 49);
		}

		public static string String35()
		{
			return StringTable.cache[35] ?? Decode(35, 1040, 14);
		}

		public static string String36()
		{
			return StringTable.cache[36] ?? Decode(36, 1054, 32);
		}

		public static string String37()
		{
			return StringTable.cache[37] ?? Decode(37, 1086, 52);
		}

		public static string String38()
		{
			return StringTable.cache[38] ?? Decode(38, 1138, 51);
		}

		public static string String39()
		{
			return StringTable.cache[39] ?? Decode(39, 1189, 16);
		}

		public static string String40()
		{
			return StringTable.cache[40] ?? Decode(40, 1205, 31);
		}

		public static string String41()
		{
			return StringTable.cache[41] ?? Decode(41, 1236, 51);
		}

		public static string String42()
		{
			return StringTable.cache[42] ?? Decode(42, 1287, 49);
		}

		public static string String43()
		{
			return StringTable.cache[43] ?? Decode(43, 1336, 13);
		}

		public static string String44()
		{
			return StringTable.cache[44] ?? Decode(44, 1349, 29);
		}

		public static string String45()
		{
			return StringTable.cache[45] ?? Decode(45, 1378, 49);
		}

		public static string String46()
		{
			return StringTable.cache[46] ?? Decode(46, 1427, 47);
		}

		public static string String47()
		{
			return StringTable.cache[47] ?? Decode(47, 1474, 13);
		}

		public static string String48()
		{
			return StringTable.cache[48] ?? Decode(48, 1487, 29);
		}

		public static string String49()
		{
			return StringTable.cache[49] ?? Decode(49, 1516, 49);
		}

		public static string String50()
		{
			return StringTable.cache[50] ?? Decode(50, 1565, 47);
		}

		public static string String51()
		{
			return StringTable.cache[51] ?? Decode(51, 1612, 14);
		}

		public static string String52()
		{
			return StringTable.cache[52] ?? Decode(52, 1626, 23);
		}

		public static string String53()
		{
			return StringTable.cache[53] ?? Decode(53, 1649, 43);
		}

		public static string String54()
		{
			return StringTable.cache[54] ?? Decode(54, 1692, 41);
		}

		public static string String55()
		{
			return StringTable.cache[55] ?? Decode(55, 1733, 8);
		}

		public static string String56()
		{
			return StringTable.cache[56] ?? Decode(56, 1741, 16);
		}

		public static string String57()
		{
			return StringTable.cache[57] ?? Decode(57, 1757, 36);
		}

		public static string String58()
		{
			return StringTable.cache[58] ?? Decode(58, 1793, 34);
		}

		public static string String59()
		{
			return StringTable.cache[59] ?? Decode(59, 1827, 8);
		}

		public static string String60()
		{
			return StringTable.cache[60] ?? Decode(60, 1835, 25);
		}

		public static string String61()
		{
			return StringTable.cache[61] ?? Decode(61, 1860, 45);
		}

		public static string String62()
		{
			return StringTable.cache[62] ?? Decode(62, 1905, 43);
		}

		public static string String63()
		{
			return StringTable.cache[63] ?? Decode(63, 1948, 14);
		}

		public static string String64()
		{
			return StringTable.cache[64] ?? Decode(64, 1962, 31);
		}

		public static string String65()
		{
			return StringTable.cache[65] ?? Decode(65, 1993, 51);
		}

		public static string String66()
		{
			return StringTable.cache[66] ?? Decode(66, 2044, 49);
		}

		public static string String67()
		{
			return StringTable.cache[67] ?? Decode(67, 2093, 15);
		}

		public static string String68()
		{
			return StringTable.cache[68] ?? Decode(68, 2108, 30);
		}

		public static string String69()
		{
			return StringTable.cache[69] ?? Decode(69, 2138, 50);
		}

		public static string String70()
		{
			return StringTable.cache[70] ?? Decode(70, 2188, 48);
		}

		public static string String71()
		{
			return StringTable.cache[71] ?? Decode(71, 2236, 9);
		}

		public static string String72()
		{
			return StringTable.cache[72] ?? Decode(72, 2245, 26);
		}

		public static string String73()
		{
			return StringTable.cache[73] ?? Decode(73, 2271, 46);
		}

		public static string String74()
		{
			return StringTable.cache[74] ?? Decode(74, 2317, 44);
		}

		public static string String75()
		{
			return StringTable.cache[75] ?? Decode(75, 2361, 10);
		}

		public static string String76()
		{
			return StringTable.cache[76] ?? Decode(76, 2371, 27);
		}

		public static string String77()
		{
			return StringTable.cache[77] ?? Decode(77, 2398, 47);
		}

		public static string String78()
		{
			return StringTable.cache[78] ?? Decode(78, 2445, 45);
		}

		public static string String79()
		{
			return StringTable.cache[79] ?? Decode(79, 2490, 13);
		}

		public static string String80()
		{
			return StringTable.cache[80] ?? Decode(80, 2503, 29);
		}

		public static string String81()
		{
			return StringTable.cache[81] ?? Decode(81, 2532, 49);
		}

		public static string String82()
		{
			return StringTable.cache[82] ?? Decode(82, 2581, 47);
		}

		public static string String83()
		{
			return StringTable.cache[83] ?? Decode(83, 2628, 8);
		}

		public static string String84()
		{
			return StringTable.cache[84] ?? Decode(84, 2636, 25);
		}

		public static string String85()
		{
			return StringTable.cache[85] ?? Decode(85, 2661, 45);
		}

		public static string String86()
		{
			return StringTable.cache[86] ?? Decode(86, 2706, 43);
		}

		public static string String87()
		{
			return StringTable.cache[87] ?? Decode(87, 2749, 12);
		}

		public static string String88()
		{
			return StringTable.cache[88] ?? Decode(88, 2761, 7);
		}

		public static string String89()
		{
			return StringTable.cache[89] ?? Decode(89, 2768, 32);
		}

		public static string String90()
		{
			return StringTable.cache[90] ?? Decode(90, 2800, 52);
		}

		public static string String91()
		{
			return StringTable.cache[91] ?? Decode(91, 2852, 50);
		}

		public static string String92()
		{
			return StringTable.cache[92] ?? Decode(92, 2902, 20);
		}

		public static string String93()
		{
			return StringTable.cache[93] ?? Decode(93, 2922, 5);
		}

		public static string String94()
		{
			return StringTable.cache[94] ?? Decode(94, 2927, 6);
		}

		public static string String95()
		{
			return StringTable.cache[95] ?? Decode(95, 2933, 9);
		}

		public static string String96()
		{
			return StringTable.cache[96] ?? Decode(96, 2942, 4);
		}

		public static string String97()
		{
			return StringTable.cache[97] ?? Decode(97, 2946, 7);
		}

		public static string String98()
		{
			return StringTable.cache[98] ?? Decode(98, 2953, 6);
		}

		public static string String99()
		{
			return StringTable.cache[99] ?? Decode(99, 2959, 8);
		}

		public static string String100()
		{
			return StringTable.cache[100] ?? Decode(100, 2967, 19);
		}

		/// <summary>
		/// At 105 bytes, this is one of the two longest slices in the table. Its offset of 2986
		/// plus 105 gives the next offset of 3091.
		/// </summary>
		public static string String101()
		{
			return StringTable.cache[101] ?? Decode(101, 2986, 105);
		}

		public static string String102()
		{
			return StringTable.cache[102] ?? Decode(102, 3091, 15);
		}

		public static string String103()
		{
			return StringTable.cache[103] ?? Decode(103, 3106, 8);
		}

		public static string String104()
		{
			return StringTable.cache[104] ?? Decode(104, 3114, 17);
		}

		public static string String105()
		{
			return StringTable.cache[105] ?? Decode(105, 3131, 8);
		}

		public static string String106()
		{
			return StringTable.cache[106] ?? Decode(106, 3139, 17);
		}

		public static string String107()
		{
			return StringTable.cache[107] ?? Decode(107, 3156, 6);
		}

		public static string String108()
		{
			return StringTable.cache[108] ?? Decode(108, 3162, 25);
		}

		public static string String109()
		{
			return StringTable.cache[109] ?? Decode(109, 3187, 18);
		}

		/// <summary>
		/// The length here is zero, so this returns an empty string, and that empty string is what
		/// gets stored. The next accessor also starts at 3205, because this entry takes up no
		/// bytes.
		/// </summary>
		public static string String110()
		{
			return StringTable.cache[110] ?? Decode(110, 3205, 0);
		}

		/// <summary>
		/// This slice shares its starting offset of 3205 with the zero-length entry before it. Only
		/// its length of 21 moves the chain forward.
		/// </summary>
		public static string String111()
		{
			return StringTable.cache[111] ?? Decode(111, 3205, 21);
		}

		public static string String112()
		{
			return StringTable.cache[112] ?? Decode(112, 3226, 27);
		}

		public static string String113()
		{
			return StringTable.cache[113] ?? Decode(113, 3253, 25);
		}

		public static string String114()
		{
			return StringTable.cache[114] ?? Decode(114, 3278, 3);
		}

		public static string String115()
		{
			return StringTable.cache[115] ?? Decode(115, 3281, 3);
		}

		public static string String116()
		{
			return StringTable.cache[116] ?? Decode(116, 3284, 2);
		}

		public static string String117()
		{
			return StringTable.cache[117] ?? Decode(117, 3286, 3);
		}

		public static string String118()
		{
			return StringTable.cache[118] ?? Decode(118, 3289, 2);
		}

		public static string String119()
		{
			return StringTable.cache[119] ?? Decode(119, 3291, 3);
		}

		public static string String120()
		{
			return StringTable.cache[120] ?? Decode(120, 3294, 3);
		}

		public static string String121()
		{
			return StringTable.cache[121] ?? Decode(121, 3297, 3);
		}

		public static string String122()
		{
			return StringTable.cache[122] ?? Decode(122, 3300, 2);
		}

		public static string String123()
		{
			return StringTable.cache[123] ?? Decode(123, 3302, 2);
		}

		public static string String124()
		{
			return StringTable.cache[124] ?? Decode(124, 3304, 2);
		}

		public static string String125()
		{
			return StringTable.cache[125] ?? Decode(125, 3306, 2);
		}

		public static string String126()
		{
			return StringTable.cache[126] ?? Decode(126, 3308, 2);
		}

		public static string String127()
		{
			return StringTable.cache[127] ?? Decode(127, 3310, 3);
		}

		public static string String128()
		{
			return StringTable.cache[128] ?? Decode(128, 3313, 3);
		}

		public static string String129()
		{
			return StringTable.cache[129] ?? Decode(129, 3316, 3);
		}

		public static string String130()
		{
			return StringTable.cache[130] ?? Decode(130, 3319, 3);
		}

		public static string String131()
		{
			return StringTable.cache[131] ?? Decode(131, 3322, 2);
		}

		public static string String132()
		{
			return StringTable.cache[132] ?? Decode(132, 3324, 2);
		}

		public static string String133()
		{
			return StringTable.cache[133] ?? Decode(133, 3326, 2);
		}

		public static string String134()
		{
			return StringTable.cache[134] ?? Decode(134, 3328, 2);
		}

		public static string String135()
		{
			return StringTable.cache[135] ?? Decode(135, 3330, 3);
		}

		public static string String136()
		{
			return StringTable.cache[136] ?? Decode(136, 3333, 2);
		}

		public static string String137()
		{
			return StringTable.cache[137] ?? Decode(137, 3335, 3);
		}

		public static string String138()
		{
			return StringTable.cache[138] ?? Decode(138, 3338, 2);
		}

		public static string String139()
		{
			return StringTable.cache[139] ?? Decode(139, 3340, 2);
		}

		public static string String140()
		{
			return StringTable.cache[140] ?? Decode(140, 3342, 2);
		}

		public static string String141()
		{
			return StringTable.cache[141] ?? Decode(141, 3344, 3);
		}

		public static string String142()
		{
			return StringTable.cache[142] ?? Decode(142, 3347, 2);
		}

		public static string String143()
		{
			return StringTable.cache[143] ?? Decode(143, 3349, 2);
		}

		public static string String144()
		{
			return StringTable.cache[144] ?? Decode(144, 3351, 2);
		}

		public static string String145()
		{
			return StringTable.cache[145] ?? Decode(145, 3353, 2);
		}

		public static string String146()
		{
			return StringTable.cache[146] ?? Decode(146, 3355, 4);
		}

		public static string String147()
		{
			return StringTable.cache[147] ?? Decode(147, 3359, 28);
		}

		/// <summary>
		/// This is a one-byte slice. It decodes to a single character only if that byte is below
		/// 128 once restored.
		/// </summary>
		public static string String148()
		{
			return StringTable.cache[148] ?? Decode(148, 3387, 1);
		}

		public static string String149()
		{
			return StringTable.cache[149] ?? Decode(149, 3388, 2);
		}

		public static string String150()
		{
			return StringTable.cache[150] ?? Decode(150, 3390, 18);
		}

		public static string String151()
		{
			return StringTable.cache[151] ?? Decode(151, 3408, 6);
		}

		public static string String152()
		{
			return StringTable.cache[152] ?? Decode(152, 3414, 4);
		}

		public static string String153()
		{
			return StringTable.cache[153] ?? Decode(153, 3418, 2);
		}

		public static string String154()
		{
			return StringTable.cache[154] ?? Decode(154, 3420, 10);
		}

		public static string String155()
		{
			return StringTable.cache[155] ?? Decode(155, 3430, 9);
		}

		public static string String156()
		{
			return StringTable.cache[156] ?? Decode(156, 3439, 8);
		}

		public static string String157()
		{
			return StringTable.cache[157] ?? Decode(157, 3447, 5);
		}

		public static string String158()
		{
			return StringTable.cache[158] ?? Decode(158, 3452, 4);
		}

		public static string String159()
		{
			return StringTable.cache[159] ?? Decode(159, 3456, 10);
		}

		public static string String160()
		{
			return StringTable.cache[160] ?? Decode(160, 3466, 4);
		}

		public static string String161()
		{
			return StringTable.cache[161] ?? Decode(161, 3470, 5);
		}

		public static string String162()
		{
			return StringTable.cache[162] ?? Decode(162, 3475, 36);
		}

		public static string String163()
		{
			return StringTable.cache[163] ?? Decode(163, 3511, 12);
		}

		public static string String164()
		{
			return StringTable.cache[164] ?? Decode(164, 3523, 9);
		}

		public static string String165()
		{
			return StringTable.cache[165] ?? Decode(165, 3532, 9);
		}

		public static string String166()
		{
			return StringTable.cache[166] ?? Decode(166, 3541, 29);
		}

		public static string String167()
		{
			return StringTable.cache[167] ?? Decode(167, 3570, 14);
		}

		public static string String168()
		{
			return StringTable.cache[168] ?? Decode(168, 3584, 39);
		}

		public static string String169()
		{
			return StringTable.cache[169] ?? Decode(169, 3623, 13);
		}

		public static string String170()
		{
			return StringTable.cache[170] ?? Decode(170, 3636, 20);
		}

		public static string String171()
		{
			return StringTable.cache[171] ?? Decode(171, 3656, 10);
		}

		public static string String172()
		{
			return StringTable.cache[172] ?? Decode(172, 3666, 14);
		}

		public static string String173()
		{
			return StringTable.cache[173] ?? Decode(173, 3680, 13);
		}

		public static string String174()
		{
			return StringTable.cache[174] ?? Decode(174, 3693, 11);
		}

		public static string String175()
		{
			return StringTable.cache[175] ?? Decode(175, 3704, 36);
		}

		public static string String176()
		{
			return StringTable.cache[176] ?? Decode(176, 3740, 13);
		}

		public static string String177()
		{
			return StringTable.cache[177] ?? Decode(177, 3753, 16);
		}

		public static string String178()
		{
			return StringTable.cache[178] ?? Decode(178, 3769, 14);
		}

		public static string String179()
		{
			return StringTable.cache[179] ?? Decode(179, 3783, 15);
		}

		public static string String180()
		{
			return StringTable.cache[180] ?? Decode(180, 3798, 19);
		}

		public static string String181()
		{
			return StringTable.cache[181] ?? Decode(181, 3817, 20);
		}

		public static string String182()
		{
			return StringTable.cache[182] ?? Decode(182, 3837, 19);
		}

		public static string String183()
		{
			return StringTable.cache[183] ?? Decode(183, 3856, 11);
		}

		public static string String184()
		{
			return StringTable.cache[184] ?? Decode(184, 3867, 12);
		}

		public static string String185()
		{
			return StringTable.cache[185] ?? Decode(185, 3879, 12);
		}

		public static string String186()
		{
			return StringTable.cache[186] ?? Decode(186, 3891, 29);
		}

		public static string String187()
		{
			return StringTable.cache[187] ?? Decode(187, 3920, 16);
		}

		public static string String188()
		{
			return StringTable.cache[188] ?? Decode(188, 3936, 12);
		}

		public static string String189()
		{
			return StringTable.cache[189] ?? Decode(189, 3948, 12);
		}

		public static string String190()
		{
			return StringTable.cache[190] ?? Decode(190, 3960, 11);
		}

		public static string String191()
		{
			return StringTable.cache[191] ?? Decode(191, 3971, 4);
		}

		public static string String192()
		{
			return StringTable.cache[192] ?? Decode(192, 3975, 23);
		}

		public static string String193()
		{
			return StringTable.cache[193] ?? Decode(193, 3998, 23);
		}

		public static string String194()
		{
			return StringTable.cache[194] ?? Decode(194, 4021, 28);
		}

		public static string String195()
		{
			return StringTable.cache[195] ?? Decode(195, 4049, 25);
		}

		public static string String196()
		{
			return StringTable.cache[196] ?? Decode(196, 4074, 25);
		}

		public static string String197()
		{
			return StringTable.cache[197] ?? Decode(197, 4099, 30);
		}

		public static string String198()
		{
			return StringTable.cache[198] ?? Decode(198, 4129, 17);
		}

		public static string String199()
		{
			return StringTable.cache[199] ?? Decode(199, 4146, 19);
		}

		public static string String200()
		{
			return StringTable.cache[200] ?? Decode(200, 4165, 15);
		}

		public static string String201()
		{
			return StringTable.cache[201] ?? Decode(201, 4180, 17);
		}

		public static string String202()
		{
			return StringTable.cache[202] ?? Decode(202, 4197, 18);
		}

		public static string String203()
		{
			return StringTable.cache[203] ?? Decode(203, 4215, 20);
		}

		public static string String204()
		{
			return StringTable.cache[204] ?? Decode(204, 4235, 15);
		}

		public static string String205()
		{
			return StringTable.cache[205] ?? Decode(205, 4250, 17);
		}

		public static string String206()
		{
			return StringTable.cache[206] ?? Decode(206, 4267, 9);
		}

		public static string String207()
		{
			return StringTable.cache[207] ?? Decode(207, 4276, 6);
		}

		public static string String208()
		{
			return StringTable.cache[208] ?? Decode(208, 4282, 10);
		}

		public static string String209()
		{
			return StringTable.cache[209] ?? Decode(209, 4292, 11);
		}

		public static string String210()
		{
			return StringTable.cache[210] ?? Decode(210, 4303, 10);
		}

		public static string String211()
		{
			return StringTable.cache[211] ?? Decode(211, 4313, 17);
		}

		public static string String212()
		{
			return StringTable.cache[212] ?? Decode(212, 4330, 13);
		}

		public static string String213()
		{
			return StringTable.cache[213] ?? Decode(213, 4343, 6);
		}

		public static string String214()
		{
			return StringTable.cache[214] ?? Decode(214, 4349, 1);
		}

		public static string String215()
		{
			return StringTable.cache[215] ?? Decode(215, 4350, 44);
		}

		public static string String216()
		{
			return StringTable.cache[216] ?? Decode(216, 4394, 12);
		}

		public static string String217()
		{
			return StringTable.cache[217] ?? Decode(217, 4406, 12);
		}

		public static string String218()
		{
			return StringTable.cache[218] ?? Decode(218, 4418, 12);
		}

		public static string String219()
		{
			return StringTable.cache[219] ?? Decode(219, 4430, 18);
		}

		public static string String220()
		{
			return StringTable.cache[220] ?? Decode(220, 4448, 16);
		}

		public static string String221()
		{
			return StringTable.cache[221] ?? Decode(221, 4464, 19);
		}

		public static string String222()
		{
			return StringTable.cache[222] ?? Decode(222, 4483, 16);
		}

		public static string String223()
		{
			return StringTable.cache[223] ?? Decode(223, 4499, 13);
		}

		public static string String224()
		{
			return StringTable.cache[224] ?? Decode(224, 4512, 25);
		}

		public static string String225()
		{
			return StringTable.cache[225] ?? Decode(225, 4537, 13);
		}

		public static string String226()
		{
			return StringTable.cache[226] ?? Decode(226, 4550, 11);
		}

		public static string String227()
		{
			return StringTable.cache[227] ?? Decode(227, 4561, 40);
		}

		public static string String228()
		{
			return StringTable.cache[228] ?? Decode(228, 4601, 40);
		}

		public static string String229()
		{
			return StringTable.cache[229] ?? Decode(229, 4641, 14);
		}

		public static string String230()
		{
			return StringTable.cache[230] ?? Decode(230, 4655, 12);
		}

		public static string String231()
		{
			return StringTable.cache[231] ?? Decode(231, 4667, 13);
		}

		public static string String232()
		{
			return StringTable.cache[232] ?? Decode(232, 4680, 8);
		}

		public static string String233()
		{
			return StringTable.cache[233] ?? Decode(233, 4688, 8);
		}

		public static string String234()
		{
			return StringTable.cache[234] ?? Decode(234, 4696, 16);
		}

		public static string String235()
		{
			return StringTable.cache[235] ?? Decode(235, 4712, 23);
		}

		public static string String236()
		{
			return StringTable.cache[236] ?? Decode(236, 4735, 20);
		}

		public static string String237()
		{
			return StringTable.cache[237] ?? Decode(237, 4755, 42);
		}

		public static string String238()
		{
			return StringTable.cache[238] ?? Decode(238, 4797, 18);
		}

		public static string String239()
		{
			return StringTable.cache[239] ?? Decode(239, 4815, 14);
		}

		public static string String240()
		{
			return StringTable.cache[240] ?? Decode(240, 4829, 28);
		}

		public static string String241()
		{
			return StringTable.cache[241] ?? Decode(241, 4857, 19);
		}

		public static string String242()
		{
			return StringTable.cache[242] ?? Decode(242, 4876, 13);
		}

		public static string String243()
		{
			return StringTable.cache[243] ?? Decode(243, 4889, 23);
		}

		public static string String244()
		{
			return StringTable.cache[244] ?? Decode(244, 4912, 14);
		}

		/// <summary>
		/// At 101 bytes, this is the other long slice. It starts at 4926 and ends at 5027, where
		/// the next entry begins.
		/// </summary>
		public static string String245()
		{
			return StringTable.cache[245] ?? Decode(245, 4926, 101);
		}

		public static string String246()
		{
			return StringTable.cache[246] ?? Decode(246, 5027, 13);
		}

		public static string String247()
		{
			return StringTable.cache[247] ?? Decode(247, 5040, 16);
		}

		public static string String248()
		{
			return StringTable.cache[248] ?? Decode(248, 5056, 28);
		}

		public static string String249()
		{
			return StringTable.cache[249] ?? Decode(249, 5084, 32);
		}

		public static string String250()
		{
			return StringTable.cache[250] ?? Decode(250, 5116, 16);
		}

		public static string String251()
		{
			return StringTable.cache[251] ?? Decode(251, 5132, 16);
		}

		public static string String252()
		{
			return StringTable.cache[252] ?? Decode(252, 5148, 18);
		}

		/// <summary>
		/// This is the last entry. Its slice ends at 5188, which must not be greater than
		/// `data.Length`, or the call throws.
		/// </summary>
		public static string String253()
		{
			return StringTable.cache[253] ?? Decode(253, 5166, 22);
		}

		/// <summary>
		/// A static constructor runs once, before the first access to any static member. This means
		/// `cache` and the restored `data` are both in place before any accessor can run. If it
		/// throws, every later use of the class throws TypeInitializationException.
		/// </summary>
		static StringTable()
		{
			// The size of 254 must equal the number of accessors. If an accessor's index is 254 or
			// higher, the array lookup in that accessor throws IndexOutOfRangeException.
			StringTable.cache = new string[254];
			// These bytes are stored transformed, not as UTF-8. They become readable text only
			// after the loop below has run over the whole array.
			data = new byte[]
			{
				209, 208, 136, 198, 192, 195, 213, 236, 193, 215,
				201, 215, 195, 230, 199, 198, 213, 206, 214, 205,
				205, 159, 129, 157, 201, 131, 205, 145, 203, 202,
				207, 206, 170, 231, 225, 255, 235, 175, 177, 173,
				249, 179, 253, 173, 166, 244, 225, 228, 232, 248,
				240, 205, 251, 231, 232, 189, 175, 179, 235, 160,
				235, 183, 233, 232, 145, 144, 200, 133, 135, 153,
				137, 205, 223, 195, 155, 209, 155, 203, 196, 134,
				149, 149, 140, 139, 159, 156, 136, 180, 150, 211,
				205, 209, 141, 198, 137, 213, 183, 182, 179, 178,
				238, 174, 175, 174, 173, 182, 174, 181, 143, 163,
				228, 248, 250, 160, 232, 164, 254, 162, 161, 142,
				166, 178, 162, 165, 179, 165, 250, 176, 82, 78,
				64, 93, 90, 95, 95, 23, 13, 12, 15, 64,
				86, 78, 11, 100, 86, 75, 80, 88, 30, 107,
				85, 94, 89, 64, 81, 65, 95, 25, 85, 89,
				122, 99, 105, 125, 103, 108, 103, 126, 44, 115,
				114, 110, 108, 98, 103, 113, 98, 53, 123, 118,
				115, 119, 104, 105, 98, 96, 42, 62, 57, 101,
				96, 118, 68, 10, 4, 25, 6, 14, 24, 4,
				1, 8, 19, 79, 22, 21, 11, 15, 31, 24,
				12, 1, 80, 28, 19, 16, 93, 27, 5, 19,
				5, 88, 25, 20, 56, 32, 45, 61, 38, 59,
				56, 61, 49, 121, 111, 110, 52, 51, 39, 107,
				59, 55, 40, 49, 63, 43, 53, 62, 57, 32,
				126, 33, 36, 56, 62, 48, 201, 223, 208, 135,
				205, 192, 193, 130, 202, 214, 194, 210, 137, 210,
				215, 192, 200, 250, 201, 204, 223, 159, 250, 200,
				198, 198, 194, 212, 197, 214, 196, 220, 164, 234,
				249, 252, 239, 233, 249, 249, 247, 241, 229, 242,
				168, 247, 246, 234, 240, 254, 251, 237, 230, 177,
				255, 242, 255, 251, 228, 229, 230, 228, 174, 186,
				197, 153, 156, 138, 192, 142, 157, 152, 131, 133,
				149, 149, 147, 149, 129, 150, 212, 139, 138, 150,
				148, 154, 159, 137, 138, 221, 147, 158, 155, 216,
				156, 128, 168, 184, 231, 164, 175, 189, 167, 168,
				182, 171, 180, 181, 182, 180, 254, 234, 245, 169,
				172, 186, 240, 190, 173, 168, 179, 181, 165, 165,
				163, 165, 177, 166, 4, 91, 90, 70, 68, 74,
				79, 89, 90, 13, 67, 78, 75, 8, 76, 80,
				88, 72, 23, 76, 77, 90, 78, 127, 94, 70,
				85, 17, 113, 66, 85, 71, 110, 98, 105, 103,
				111, 127, 101, 35, 96, 111, 117, 100, 97, 114,
				101, 119, 126, 114, 121, 119, 120, 106, 104, 104,
				96, 118, 99, 63, 102, 101, 123, 127, 15, 8,
				28, 17, 64, 12, 3, 0, 10, 23, 20, 17,
				21, 93, 75, 74, 8, 15, 27, 87, 28, 19,
				9, 24, 21, 6, 17, 3, 18, 30, 21, 27,
				44, 62, 60, 60, 60, 42, 63, 99, 50, 49,
				47, 43, 35, 36, 48, 61, 116, 56, 55, 52,
				113, 55, 41, 63, 33, 124, 61, 48, 36, 60,
				49, 33, 194, 223, 220, 217, 221, 149, 131, 130,
				208, 215, 195, 143, 196, 203, 209, 192, 221, 206,
				217, 203, 218, 214, 221, 211, 212, 198, 196, 196,
				196, 210, 199, 155, 250, 249, 231, 227, 235, 236,
				248, 245, 172, 224, 239, 236, 169, 239, 241, 231,
				233, 180, 237, 234, 251, 237, 222, 241, 231, 224,
				251, 232, 247, 231, 253, 187, 136, 135, 157, 154,
				133, 150, 194, 157, 144, 140, 138, 132, 133, 147,
				156, 203, 153, 148, 149, 145, 138, 139, 140, 142,
				200, 220, 223, 131, 130, 148, 218, 151, 166, 190,
				187, 162, 183, 225, 188, 191, 173, 169, 165, 162,
				178, 191, 234, 166, 181, 182, 247, 177, 171, 189,
				175, 242, 191, 178, 162, 186, 179, 163, 188, 161,
				94, 91, 91, 19, 1, 0, 94, 89, 65, 13,
				66, 77, 83, 84, 79, 92, 20, 75, 74, 86,
				84, 90, 95, 73, 74, 29, 83, 94, 91, 24,
				92, 64, 104, 120, 39, 124, 125, 106, 126, 79,
				119, 111, 101, 111, 105, 127, 101, 117, 115, 53,
				122, 108, 114, 122, 114, 114, 106, 61, 96, 99,
				121, 125, 113, 118, 30, 19, 70, 10, 1, 2,
				4, 25, 22, 19, 19, 91, 73, 72, 22, 17,
				25, 85, 26, 12, 18, 26, 18, 18, 10, 93,
				0, 3, 25, 29, 17, 22, 62, 51, 102, 42,
				33, 34, 99, 37, 55, 33, 51, 110, 43, 38,
				54, 46, 63, 47, 48, 45, 42, 47, 47, 103,
				125, 124, 34, 37, 53, 121, 54, 32, 198, 206,
				198, 198, 214, 129, 220, 223, 205, 201, 197, 194,
				210, 223, 138, 198, 213, 214, 151, 209, 203, 221,
				207, 146, 199, 192, 213, 195, 243, 143, 236, 212,
				250, 226, 166, 236, 182, 161, 252, 255, 237, 233,
				229, 226, 242, 255, 170, 230, 245, 246, 240, 237,
				234, 239, 239, 167, 189, 188, 226, 229, 245, 185,
				241, 173, 196, 155, 154, 134, 132, 138, 143, 153,
				154, 205, 131, 142, 139, 200, 140, 144, 152, 136,
				215, 148, 159, 141, 151, 152, 134, 155, 132, 133,
				134, 132, 206, 218, 229, 185, 188, 170, 224, 170,
				244, 227, 178, 177, 175, 171, 163, 164, 176, 189,
				244, 184, 183, 180, 241, 183, 169, 191, 161, 252,
				165, 162, 179, 165, 146, 160, 68, 79, 65, 71,
				73, 15, 106, 88, 86, 86, 82, 68, 85, 70,
				84, 76, 20, 93, 77, 87, 90, 86, 82, 90,
				84, 70, 68, 68, 68, 82, 71, 27, 122, 121,
				103, 99, 107, 108, 120, 117, 44, 96, 111, 108,
				110, 115, 112, 117, 105, 33, 55, 54, 108, 107,
				127, 51, 116, 102, 126, 117, 127, 121, 115, 115,
				31, 31, 29, 27, 11, 28, 66, 29, 16, 12,
				10, 4, 5, 19, 28, 75, 25, 20, 21, 86,
				22, 10, 30, 14, 93, 30, 17, 3, 29, 18,
				0, 29, 62, 63, 56, 58, 116, 96, 99, 63,
				54, 32, 110, 39, 51, 41, 32, 44, 52, 60,
				62, 44, 42, 42, 46, 56, 33, 125, 32, 35,
				57, 61, 49, 54, 222, 211, 134, 202, 193, 194,
				131, 197, 215, 193, 211, 142, 211, 212, 193, 215,
				252, 206, 214, 221, 215, 209, 219, 251, 199, 199,
				197, 195, 211, 196, 213, 197, 227, 165, 238, 252,
				224, 235, 229, 227, 229, 174, 230, 244, 242, 242,
				246, 224, 233, 181, 232, 235, 241, 245, 249, 254,
				230, 235, 190, 242, 249, 250, 252, 225, 158, 155,
				155, 211, 193, 192, 158, 153, 129, 205, 134, 148,
				136, 131, 141, 139, 157, 214, 158, 140, 138, 138,
				142, 152, 129, 221, 128, 131, 153, 157, 145, 150,
				190, 179, 230, 170, 161, 162, 227, 165, 183, 161,
				179, 238, 171, 166, 182, 174, 191, 175, 176, 173,
				170, 175, 175, 231, 253, 252, 162, 165, 181, 249,
				178, 160, 68, 79, 65, 71, 73, 2, 74, 88,
				86, 86, 82, 68, 85, 9, 84, 87, 85, 81,
				93, 90, 74, 71, 18, 94, 93, 94, 31, 89,
				67, 85, 71, 26, 127, 120, 109, 123, 46, 91,
				100, 104, 34, 69, 117, 117, 115, 117, 97, 118,
				58, 95, 125, 106, 117, 126, 108, 116, 60, 103,
				120, 116, 112, 98, 96, 96, 24, 14, 27, 13,
				11, 28, 7, 67, 18, 17, 15, 11, 3, 4,
				16, 29, 84, 24, 23, 20, 22, 11, 8, 13,
				1, 73, 95, 94, 4, 3, 23, 91, 62, 35,
				45, 47, 59, 59, 57, 63, 39, 48, 36, 36,
				53, 44, 106, 53, 40, 52, 50, 60, 61, 43,
				36, 115, 49, 60, 61, 126, 62, 34, 54, 38,
				133, 198, 201, 219, 197, 202, 216, 197, 214, 215,
				208, 210, 156, 136, 139, 215, 206, 216, 150, 205,
				214, 218, 218, 200, 198, 198, 194, 212, 197, 211,
				209, 198, 225, 165, 248, 251, 225, 229, 233, 238,
				246, 251, 174, 226, 233, 234, 171, 237, 239, 249,
				235, 182, 235, 236, 249, 239, 212, 230, 228, 228,
				228, 242, 231, 181, 175, 135, 129, 157, 139, 142,
				156, 132, 204, 133, 149, 149, 147, 149, 129, 150,
				159, 151, 145, 141, 155, 209, 140, 143, 157, 153,
				149, 146, 130, 143, 218, 150, 165, 166, 160, 189,
				186, 191, 191, 247, 237, 236, 178, 181, 165, 233,
				162, 176, 174, 174, 170, 188, 173, 186, 176, 180,
				166, 182, 254, 161, 164, 184, 190, 176, 73, 95,
				80, 7, 77, 64, 65, 2, 74, 86, 66, 82,
				9, 74, 69, 87, 81, 94, 76, 81, 74, 75,
				76, 78, 8, 28, 31, 67, 66, 84, 26, 83,
				127, 127, 125, 123, 107, 124, 105, 97, 107, 119,
				101, 47, 118, 117, 107, 111, 127, 120, 108, 97,
				48, 124, 115, 112, 61, 123, 101, 115, 101, 56,
				97, 102, 15, 25, 46, 49, 39, 41, 53, 77,
				36, 22, 20, 20, 20, 2, 23, 4, 10, 18,
				86, 31, 6, 22, 26, 4, 20, 6, 4, 4,
				4, 18, 7, 91, 58, 57, 39, 35, 43, 44,
				56, 53, 108, 32, 47, 44, 46, 51, 48, 53,
				41, 97, 119, 118, 44, 43, 63, 115, 52, 43,
				57, 55, 47, 49, 33, 33, 223, 217, 205, 218,
				128, 223, 222, 194, 200, 198, 195, 213, 222, 137,
				199, 202, 215, 148, 208, 204, 220, 204, 147, 208,
				211, 193, 219, 212, 194, 223, 192, 193, 250, 248,
				178, 166, 161, 253, 248, 238, 172, 229, 248, 232,
				224, 254, 226, 240, 238, 238, 234, 252, 237, 177,
				236, 239, 253, 249, 245, 242, 226, 239, 186, 246,
				133, 134, 199, 129, 155, 141, 159, 194, 151, 144,
				133, 147, 168, 130, 156, 162, 159, 149, 216, 191,
				139, 139, 137, 143, 151, 128, 145, 129, 159, 217,
				154, 144, 178, 172, 173, 167, 224, 191, 190, 162,
				168, 166, 163, 181, 190, 233, 167, 170, 183, 179,
				172, 173, 174, 172, 230, 242, 253, 161, 164, 178,
				248, 185, 177, 173, 77, 78, 70, 7, 94, 93,
				67, 71, 71, 64, 84, 89, 8, 68, 75, 72,
				21, 83, 77, 91, 77, 16, 81, 92, 64, 88,
				85, 69, 94, 67, 64, 69, 121, 49, 39, 38,
				124, 123, 111, 35, 108, 102, 120, 102, 99, 105,
				42, 117, 104, 116, 114, 124, 125, 107, 100, 51,
				113, 124, 125, 62, 126, 98, 118, 102, 69, 30,
				27, 12, 28, 59, 3, 29, 17, 23, 5, 17,
				62, 6, 20, 12, 84, 15, 23, 9, 13, 11,
				25, 13, 10, 93, 19, 30, 27, 31, 0, 1,
				58, 56, 114, 102, 97, 61, 56, 46, 108, 55,
				47, 49, 53, 51, 33, 53, 34, 117, 59, 54,
				51, 112, 52, 40, 48, 32, 127, 60, 55, 37,
				63, 48, 222, 195, 220, 221, 222, 220, 150, 130,
				141, 209, 212, 194, 136, 211, 203, 213, 201, 207,
				221, 201, 198, 145, 223, 210, 223, 156, 216, 196,
				212, 196, 155, 192, 249, 238, 250, 221, 252, 238,
				232, 232, 198, 226, 249, 224, 246, 238, 170, 241,
				232, 250, 252, 252, 250, 254, 229, 179, 226, 225,
				255, 251, 243, 244, 224, 237, 196, 136, 135, 132,
				134, 155, 152, 157, 145, 217, 207, 206, 148, 147,
				135, 203, 142, 137, 153, 157, 155, 155, 157, 132,
				220, 131, 130, 158, 156, 146, 151, 129, 178, 229,
				171, 166, 163, 224, 164, 184, 160, 176, 239, 172,
				167, 181, 175, 160, 174, 179, 172, 173, 174, 172,
				230, 242, 253, 161, 164, 178, 248, 163, 166, 180,
				78, 78, 76, 72, 87, 1, 92, 95, 77, 73,
				69, 66, 82, 95, 10, 70, 85, 86, 23, 81,
				75, 93, 79, 18, 71, 64, 85, 67, 98, 94,
				87, 94, 94, 98, 107, 98, 90, 125, 109, 105,
				103, 113, 97, 113, 111, 41, 112, 108, 121, 112,
				108, 112, 125, 116, 104, 111, 115, 119, 117, 99,
				56, 103, 102, 122, 0, 14, 11, 29, 22, 65,
				15, 2, 15, 11, 20, 21, 22, 20, 94, 74,
				85, 9, 12, 26, 80, 11, 21, 30, 25, 7,
				25, 18, 29, 3, 6, 20, 46, 46, 58, 103,
				62, 61, 35, 39, 39, 32, 52, 57, 104, 36,
				43, 40, 117, 51, 45, 59, 45, 112, 49, 60,
				32, 56, 53, 37, 62, 35, 32, 37, 217, 145,
				135, 134, 220, 219, 207, 131, 214, 202, 195, 202,
				210, 206, 199, 206, 206, 201, 217, 221, 219, 205,
				146, 205, 192, 220, 218, 212, 213, 195, 204, 155,
				233, 228, 229, 166, 230, 250, 238, 254, 173, 246,
				243, 228, 244, 211, 235, 245, 186, 212, 246, 252,
				190, 217, 233, 233, 231, 225, 245, 226, 247, 231,
				253, 187, 158, 132, 152, 134, 128, 138, 138, 152,
				150, 150, 146, 132, 149, 201, 148, 151, 149, 145,
				157, 154, 138, 135, 210, 158, 157, 158, 152, 133,
				130, 135, 135, 207, 229, 228, 186, 189, 173, 225,
				184, 162, 178, 172, 174, 164, 160, 178, 176, 176,
				168, 190, 171, 247, 174, 173, 179, 183, 183, 176,
				164, 169, 248, 180, 187, 184, 5, 67, 93, 75,
				93, 0, 65, 76, 80, 72, 69, 85, 78, 83,
				80, 85, 73, 1, 23, 22, 76, 75, 95, 19,
				70, 92, 64, 94, 88, 82, 82, 64, 126, 126,
				122, 108, 125, 33, 124, 127, 109, 105, 101, 98,
				114, 127, 42, 102, 117, 118, 55, 113, 107, 125,
				111, 50, 103, 96, 117, 99, 94, 120, 120, 116,
				26, 25, 1, 4, 11, 14, 28, 4, 76, 11,
				15, 13, 7, 23, 22, 12, 23, 30, 86, 9,
				12, 16, 22, 24, 17, 7, 8, 95, 21, 24,
				25, 29, 62, 63, 56, 58, 116, 96, 99, 63,
				54, 32, 110, 41, 41, 43, 37, 53, 40, 50,
				53, 60, 112, 47, 46, 50, 56, 54, 51, 37,
				46, 121, 55, 58, 199, 132, 192, 220, 204, 220,
				131, 192, 195, 209, 203, 196, 210, 207, 208, 209,
				202, 200, 130, 150, 145, 205, 200, 222, 156, 219,
				223, 221, 215, 199, 198, 220, 231, 238, 166, 249,
				252, 224, 230, 232, 225, 247, 248, 175, 229, 232,
				233, 170, 242, 238, 250, 234, 177, 234, 239, 248,
				224, 215, 241, 232, 194, 229, 245, 241, 143, 153,
				155, 136, 158, 134, 194, 137, 131, 154, 148, 147,
				135, 131, 129, 151, 137, 213, 136, 139, 145, 149,
				153, 158, 134, 139, 222, 146, 153, 154, 156, 129,
				190, 187, 187, 243, 225, 224, 190, 185, 161, 237,
				164, 160, 191, 179, 182, 164, 190, 190, 170, 170,
				240, 175, 174, 178, 184, 182, 179, 165, 174, 249,
				183, 186, 71, 4, 64, 92, 76, 92, 3, 64,
				67, 81, 75, 68, 82, 79, 80, 81, 74, 72,
				2, 22, 17, 77, 72, 94, 28, 87, 81, 72,
				66, 69, 85, 81, 111, 121, 123, 39, 126, 125,
				99, 103, 103, 96, 116, 121, 40, 100, 107, 104,
				53, 115, 109, 123, 109, 48, 105, 110, 119, 97,
				92, 100, 117, 126, 112, 53, 62, 25, 9, 13,
				7, 1, 11, 12, 18, 10, 78, 13, 19, 4,
				13, 1, 14, 9, 25, 29, 23, 17, 27, 83,
				2, 1, 31, 27, 19, 20, 0, 13, 100, 40,
				39, 36, 38, 59, 56, 61, 49, 121, 111, 110,
				52, 51, 39, 107, 54, 46, 59, 48, 58, 43,
				46, 60, 54, 58, 62, 54, 120, 39, 38, 58,
				192, 206, 203, 221, 214, 129, 207, 194, 207, 140,
				200, 212, 196, 212, 139, 200, 219, 201, 211, 220,
				202, 215, 200, 201, 194, 192, 138, 158, 153, 197,
				192, 214, 164, 231, 253, 234, 231, 235, 248, 255,
				227, 231, 233, 239, 225, 169, 244, 247, 245, 241,
				253, 250, 234, 231, 178, 254, 253, 254, 191, 249,
				227, 245, 231, 186, 159, 152, 141, 155, 186, 157,
				141, 137, 135, 138, 134, 152, 135, 151, 141, 203,
				142, 137, 153, 157, 155, 150, 154, 132, 220, 131,
				130, 158, 156, 146, 151, 129, 178, 229, 171, 166,
				163, 167, 184, 185, 178, 176, 250, 238, 233, 181,
				176, 166, 244, 175, 170, 184, 186, 186, 181, 187,
				171, 253, 160, 163, 185, 189, 177, 182, 94, 83,
				6, 74, 65, 66, 3, 69, 87, 65, 83, 14,
				75, 70, 86, 78, 95, 79, 80, 77, 74, 79,
				79, 7, 29, 28, 66, 69, 85, 25, 64, 71,
				107, 111, 109, 96, 104, 118, 34, 125, 112, 108,
				106, 100, 101, 115, 124, 43, 121, 116, 117, 54,
				118, 106, 126, 110, 61, 102, 99, 116, 100, 70,
				97, 116, 4, 31, 7, 30, 11, 29, 76, 63,
				33, 39, 5, 23, 3, 11, 11, 21, 29, 26,
				12, 28, 9, 30, 5, 80, 19, 3, 25, 92,
				18, 18, 2, 91, 57, 121, 46, 103, 62, 61,
				35, 39, 39, 32, 52, 57, 104, 36, 43, 40,
				50, 47, 44, 41, 45, 101, 115, 114, 53, 50,
				36, 52, 33, 54, 45, 120, 216, 223, 203, 132,
				202, 202, 218, 131, 209, 145, 198, 143, 214, 213,
				203, 207, 223, 216, 204, 193, 144, 220, 211, 208,
				157, 219, 197, 211, 197, 152, 217, 212, 248, 224,
				237, 253, 230, 251, 248, 253, 241, 185, 175, 174,
				225, 230, 240, 224, 237, 250, 225, 180, 236, 235,
				255, 176, 246, 246, 230, 191, 229, 165, 242, 187,
				154, 153, 135, 131, 139, 140, 152, 149, 204, 128,
				143, 140, 201, 143, 145, 135, 137, 212, 141, 138,
				155, 141, 172, 152, 128, 154, 159, 149, 214, 153,
				155, 129, 234, 184, 189, 185, 190, 160, 190, 185,
				167, 167, 140, 168, 171, 174, 176, 136, 187, 169,
				179, 188, 170, 140, 168, 178, 162, 159, 185, 188,
				191, 163, 135, 161, 69, 91, 124, 91, 0, 92,
				88, 66, 82, 96, 85, 82, 82, 72, 73, 117,
				72, 84, 82, 92, 93, 75, 100, 115, 87, 71,
				71, 94, 68, 92, 20, 64, 100, 106, 126, 104,
				103, 99, 109, 111, 110, 102, 67, 59, 90, 64,
				109, 113, 118, 122, 122, 52, 76, 106, 114, 115,
				119, 97, 76, 115, 99, 126, 120, 113, 25, 55,
				90, 10, 54, 90, 46, 35, 46, 51, 60, 80,
				58, 4, 8, 12, 31, 21, 12, 37, 10, 26,
				14, 16, 27, 29, 17, 29, 42, 19, 17, 3,
				47, 39, 39, 57, 35, 42, 34, 57, 30, 7,
				33, 53, 39, 11, 37, 60, 63, 41, 4, 9,
				44, 48, 54, 56, 49, 39, 8, 7, 51, 57,
				48, 58, 216, 247, 248, 219, 193, 197, 201, 206,
				214, 251, 246, 196, 200, 195, 203, 215, 148, 216,
				203, 250, 209, 209, 210, 216, 209, 199, 217, 222,
				216, 240, 198, 218, 255, 251, 221, 250, 235, 253,
				226, 236, 239, 230, 213, 242, 227, 245, 234, 228,
				247, 254, 184, 240, 237, 191, 249, 240, 226, 231,
				233, 193, 247, 228, 231, 226, 133, 153, 140, 185,
				143, 156, 159, 154, 141, 145, 132, 193, 143, 148,
				196, 128, 151, 139, 140, 128, 173, 154, 142, 139,
				151, 129, 163, 148, 132, 129, 145, 135, 234, 187,
				169, 187, 175, 162, 169, 185, 167, 177, 224, 168,
				181, 231, 161, 168, 170, 175, 161, 152, 189, 188,
				179, 168, 188, 167, 163, 241, 184, 184, 160, 245,
				76, 68, 93, 71, 74, 127, 94, 66, 72, 70,
				67, 85, 126, 29, 4, 73, 85, 72, 76, 25,
				77, 86, 91, 83, 83, 95, 96, 67, 89, 93,
				81, 86, 126, 83, 50, 41, 123, 124, 105, 127,
				34, 103, 105, 114, 101, 104, 106, 107, 127, 120,
				108, 124, 122, 79, 110, 114, 120, 118, 115, 101,
				78, 45, 52, 116, 9, 8, 7, 28, 0, 27,
				76, 9, 7, 15, 5, 21, 3, 3, 49, 54,
				62, 56, 53, 60, 59, 44, 49, 56, 33, 61,
				33, 60, 56, 38, 57, 50, 9, 25, 28, 16,
				13, 3, 21, 0, 5, 0, 8, 6, 21, 14,
				23, 12, 22, 22, 106, 18, 16, 20, 24, 16,
				17, 31, 1, 28, 6, 27, 26, 18, 251, 236,
				229, 240, 227, 153, 237, 224, 148, 226, 150, 227,
				144, 228, 146, 224, 247, 141, 253, 143, 244, 137,
				239, 248, 133, 133, 253, 229, 223, 218, 209, 252,
				228, 232, 231, 251, 252, 234, 239, 249, 162, 241,
				229, 240, 243, 226, 247, 241, 186, 235, 249, 235,
				255, 242, 249, 233, 247, 225, 227, 202, 203, 183,
				211, 240, 158, 203, 135, 155, 138, 138, 158, 158,
				194, 139, 137, 146, 146, 136, 150, 156, 169, 130,
				149, 155, 145, 147, 186, 143, 157, 158, 164, 158,
				183, 148, 151, 154, 191, 165, 188, 233, 135, 171,
				159, 180, 175, 161, 175, 173, 230, 142, 160, 138,
				168, 191, 189, 171, 254, 150, 184, 141, 160, 186,
				179, 180, 133, 190, 174, 176, 101, 89, 76, 76,
				92, 15, 88, 84, 82, 70, 115, 72, 66, 66,
				119, 81, 91, 79, 93, 113, 87, 76, 72, 82,
				64, 74, 16, 94, 68, 83, 81, 71, 121, 43,
				122, 108, 126, 96, 126, 121, 56, 35, 85, 111,
				109, 105, 107, 114, 116, 59, 125, 107, 108, 112,
				110, 73, 96, 114, 116, 120, 120, 112, 52, 124,
				4, 13, 7, 10, 15, 1, 51, 25, 16, 2,
				4, 4, 37, 6, 10, 69, 14, 9, 25, 29,
				27, 57, 9, 9, 7, 1, 21, 2, 86, 19,
				17, 25, 35, 61, 45, 59, 55, 111, 33, 34,
				44, 55, 40, 97, 37, 40, 32, 32, 122, 124,
				127, 121, 55, 44, 124, 51, 61, 39, 112, 39,
				55, 59, 61, 49, 194, 223, 220, 217, 221, 149,
				131, 130, 197, 194, 212, 196, 209, 198, 221, 139,
				219, 216, 219, 214, 203, 209, 200, 206, 156, 194,
				197, 208, 216, 195, 219, 194, 239, 249, 166, 234,
				225, 226, 163, 206, 243, 228, 195, 238, 232, 233,
				225, 230, 238, 242, 247, 247, 255, 205, 200, 175,
				249, 193, 221, 165, 222, 192, 216, 243, 160, 133,
				187, 184, 134, 151, 181, 218, 170, 140, 140, 128,
				198, 151, 150, 140, 151, 158, 199, 152, 157, 156,
				153, 142, 129, 172, 132, 158, 157, 146, 154, 200,
				135, 170, 186, 162, 171, 187, 136, 172, 182, 162,
				136, 180, 164, 146, 183, 160, 168, 159, 185, 173,
				191, 151, 169, 191, 144, 228, 230, 225, 231, 226,
				146, 231, 7, 27, 28, 109, 29, 2, 24, 26,
				21, 102, 13, 24, 23, 30, 21, 8, 121, 14,
				125, 11, 12, 124, 126, 15, 113, 10, 5, 6,
				119, 66, 64, 93, 37, 103, 103, 110, 103, 97,
				77, 125, 114, 74, 110, 119, 103, 107, 109, 97,
				58, 105, 125, 106, 110, 112, 114, 110, 119, 82,
				115, 114, 121, 98, 122, 97, 69, 24, 13, 8,
				28, 12, 4, 14, 13, 13, 20, 19, 7, 4,
				16, 74, 9, 30, 25, 11, 29, 23, 31, 18,
				28, 7, 2, 16, 21, 3, 91, 6, 47, 42,
				58, 42, 38, 13, 53, 4, 38, 11, 41, 50,
				50, 40, 54, 60, 117, 41, 61, 45, 44, 54,
				57, 43, 55, 17, 49, 35, 37, 7, 59, 38,
				195, 223, 193, 198, 192, 128, 223, 200, 195, 209,
				195, 201, 233, 215, 193, 203, 245, 201, 220, 220,
				204, 144, 204, 209, 211, 208, 213, 254, 196, 211,
				209, 199, 165, 230, 231, 237, 231, 233, 245, 194,
				240, 231, 229, 243, 169, 228, 229, 235, 249, 254,
				244, 201, 241, 236, 245, 233, 251, 252, 254, 190,
				230, 246, 230, 225, 131, 138, 132, 170, 130, 128,
				159, 136, 161, 140, 142, 149, 148, 134, 135, 145,
				181, 137, 156, 156, 140, 208, 143, 152, 147, 129,
				147, 153, 185, 135, 145, 155, 133, 185, 172, 172,
				188, 224, 191, 168, 163, 177, 163, 169, 146, 181,
				165, 161, 191, 244, 171, 188, 191, 173, 191, 181,
				129, 167, 177, 165, 163, 164, 251, 165, 67, 69,
				79, 89, 65, 65, 75, 126, 87, 65, 83, 66,
				84, 78, 70, 64, 121, 84, 86, 77, 76, 94,
				95, 73, 99, 70, 95, 69, 83, 68, 103, 64,
				104, 120, 107, 123, 103, 109, 105, 78, 109, 109,
				116, 115, 103, 100, 112, 81, 104, 122, 124, 124,
				109, 76, 105, 127, 97, 112, 98, 120, 116, 114,
				87, 122, 4, 31, 26, 8, 13, 27, 33, 12,
				16, 8, 5, 21, 34, 2, 20, 17, 18, 46,
				22, 10, 11, 29, 15, 30, 0, 26, 18, 20,
				53, 24, 26, 1, 56, 42, 43, 61, 31, 58,
				35, 57, 39, 48, 21, 47, 53, 50, 38, 54,
				57, 41, 49, 59, 59, 28, 51, 51, 38, 33,
				49, 50, 34, 3, 38, 52, 206, 206, 219, 252,
				192, 220, 217, 207, 209, 192, 210, 200, 196, 194,
				231, 202, 212, 207, 202, 216, 221, 203, 241, 220,
				192, 216, 213, 197, 242, 210, 196, 193, 226, 216,
				253, 235, 253, 236, 254, 228, 224, 230, 193, 226,
				229, 232, 241, 235, 238, 232, 205, 247, 237, 234,
				254, 238, 241, 225, 249, 243, 243, 214, 247, 246,
				133, 158, 134, 157, 157, 188, 153, 143, 145, 128,
				146, 136, 132, 130, 171, 151, 158, 158, 138, 138,
				171, 145, 143, 136, 144, 128, 147, 131, 159, 149,
				145, 186, 184, 175, 173, 187, 189, 156, 185, 175,
				177, 160, 178, 168, 164, 162, 148, 170, 169, 178,
				172, 176, 177, 177, 175, 136, 188, 160, 165, 179,
				165, 180, 166, 188, 72, 78, 120, 70, 93, 70,
				88, 68, 77, 77, 83, 114, 83, 69, 87, 70,
				72, 82, 90, 92, 106, 77, 93, 89, 87, 64,
				101, 95, 69, 66, 86, 70, 105, 121, 97, 107,
				107, 91, 126, 108, 102, 102, 115, 66, 103, 105,
				103, 96, 118, 119, 125, 125, 127, 124, 127, 120,
				98, 103, 100, 116, 110, 99, 59, 101, 6, 10,
				1, 7, 54, 66, 40, 8, 20, 10, 3, 4,
				75, 46, 0, 61, 87, 58, 8, 9, 83, 43,
				5, 13, 23, 34, 5, 16, 24, 3, 27, 2,
				47, 57, 101, 45, 43, 60, 39, 57, 45, 51,
				24, 108, 7, 55, 52, 104, 12, 62, 42, 42,
				55, 48, 50, 31, 55, 50, 34, 52, 36, 109,
				1, 50, 249, 154, 155, 216, 235, 247, 203, 244,
				235, 211, 233, 206, 205, 195, 208, 203, 200, 139,
				139, 237, 143, 233, 142, 196, 208, 252, 129, 134,
				218, 227, 141, 141, 230, 233, 198, 199, 217, 249,
				202, 223, 241, 190, 199, 224, 242, 226, 243, 228,
				227, 223, 253, 233, 234, 247, 219, 252, 230, 246,
				231, 240, 239, 198, 225, 250, 158, 142, 175, 136,
				154, 138, 155, 140, 155, 183, 146, 128, 130, 130,
				163, 132, 142, 158, 143, 152, 135, 170, 143, 152,
				128, 178, 147, 146, 153, 130, 154, 129, 141, 170,
				188, 172, 185, 174, 181, 152, 177, 166, 178, 142,
				180, 163, 161, 183, 157, 186, 172, 188, 169, 190,
				165, 136, 161, 182, 162, 129, 185, 164, 189, 161,
				67, 68, 70, 110, 79, 91, 73, 90, 67, 90,
				117, 82, 67, 85, 112, 87, 91, 95, 93, 126,
				95, 75, 89, 74, 83, 74, 124, 94, 81, 88,
				65, 65, 90, 121, 103, 99, 107, 108, 120, 85,
				56, 35, 82, 85, 66, 39, 118, 96, 121, 116,
				118, 119, 123, 124, 104, 120, 118, 82, 101, 101,
				126, 56, 98, 116, 6, 2, 12, 8, 26, 10,
				45, 24, 22, 11, 79, 13, 9, 0, 11, 16,
				14, 78, 75, 72, 75, 76, 79, 63, 69, 74,
				73, 70, 55, 79, 53, 68, 14, 10, 127, 124,
				10, 121, 120, 116, 122, 118, 121, 121, 0, 117,
				5, 0, 25, 109, 97, 29, 110, 105, 30, 31,
				103, 102, 96, 97, 98, 99, 22, 96, 154, 154,
				233, 158, 150, 158, 237, 238, 231, 226, 146, 224,
				147, 148, 148, 145, 251, 253, 143, 137, 248, 135,
				143, 138, 128, 133, 128, 243, 129, 128, 129, 244,
				178, 219, 250, 230, 228, 234, 239, 249, 218, 213,
				229, 239, 226, 232, 246, 245, 232, 244, 242, 252,
				253, 235, 228, 179, 225, 229, 247, 208, 250, 251,
				251, 226, 202, 159, 154, 136, 138, 134, 130, 138,
				163, 143, 140, 142, 145, 199, 183, 169, 187, 151,
				148, 150, 137, 223, 168, 173, 179, 159, 156, 158,
				129, 215, 153, 154, 174, 162, 174, 176, 238, 187,
				165, 171, 131, 175, 172, 174, 177, 231, 169, 170,
				190, 178, 190, 160, 254, 176, 174, 185, 183, 161,
				240, 165, 175, 167, 177, 153, 111, 125, 109, 101,
				28, 112, 101, 126, 125, 98, 103, 102, 116, 98,
				99, 100, 110, 126, 124, 105, 114, 126, 127, 120,
				109, 124, 98, 117, 115, 101, 107, 97, 88, 74,
				76, 64, 64, 72, 83, 66, 82, 70, 82, 64,
				82, 78, 75, 75, 69, 83, 89, 74, 65, 80,
				78, 89, 87, 65, 79, 88, 82, 86, 120, 121,
				5, 28, 72, 4, 1, 11, 5, 11, 27, 67,
				15, 19, 2, 2, 22, 48, 9, 30, 10, 89,
				16, 16, 8, 93, 20, 28, 5, 31, 18, 39,
				21, 6, 57, 60, 39, 59, 42, 111, 58, 40,
				48, 42, 38, 40, 37, 38, 48, 44, 53, 53,
				120, 63, 63, 54, 48, 56, 54, 26, 62, 39,
				55, 59, 61, 49, 138, 200, 218, 204, 202, 202,
				194, 217, 203, 194, 204, 210, 231, 215, 212, 133,
				212, 212, 204, 153, 216, 208, 201, 211, 214, 242,
				192, 193, 150, 193, 209, 199, 227, 237, 225, 234,
				239, 251, 229, 226, 236, 163, 230, 224, 239, 235,
				225, 225, 211, 245, 238, 248, 242, 246, 248, 189,
				246, 246, 230, 248, 245, 242, 216, 250, 141, 130,
				134, 201, 172, 131, 131, 142, 137, 134, 132, 219,
				198, 183, 136, 128, 155, 136, 157, 217, 146, 144,
				155, 221, 155, 157, 132, 158, 214, 131, 156, 144,
				234, 155, 186, 166, 164, 170, 175, 185, 154, 227,
				183, 164, 164, 231, 180, 169, 187, 175, 190, 182,
				172, 178, 252, 187, 187, 161, 163, 165, 246, 163,
				187, 245, 75, 72, 75, 76, 94, 91, 12, 93,
				78, 66, 84, 71, 73, 85, 73, 5, 91, 85,
				92, 25, 90, 94, 72, 92, 18, 82, 87, 67,
				83, 82, 89, 80, 100, 127, 123, 92, 96, 100,
				98, 98, 117, 109, 32, 100, 116, 117, 107, 119,
				123, 107, 104, 117, 119, 124, 125, 105, 123, 124,
				126, 62, 124, 100, 123, 123, 58, 25, 7, 3,
				11, 12, 24, 53, 66, 7, 9, 18, 5, 8,
				10, 11, 31, 24, 12, 89, 27, 13, 14, 18,
				0, 83, 74, 81, 38, 5, 27, 31, 47, 40,
				60, 17, 110, 43, 37, 62, 33, 44, 46, 47,
				35, 36, 48, 101, 63, 35, 59, 60, 46, 43,
				53, 50, 60, 115, 106, 113, 23, 27, 24, 28,
				228, 228, 230, 236, 241, 255, 237, 238, 233, 226,
				231, 228, 242, 247, 235, 230, 242, 250, 234, 237,
				225, 239, 253, 254, 249, 242, 247, 244, 242, 248,
				249, 230, 223, 217, 206, 200, 205, 202, 211, 221,
				195, 192, 203, 192, 193, 194, 210, 202, 214, 206,
				213, 220, 223, 209, 221, 209, 203, 192, 217, 194,
				201, 199, 213, 214, 161, 170, 175, 172
			};
			// The loop must cover every byte, because each slice depends on its own bytes being
			// restored. Running this loop a second time would transform the bytes again and break
			// every entry that has not yet been stored.
			for (int i = 0; i < data.Length; i++)
			{
				// Each byte is XORed with the low 8 bits of its own position and with 170. XOR
				// undoes itself, so the same operation turns plain bytes into this stored form.
				// For example, a plain 0 at position 1 is stored as 1 ^ 170 = 171, and 171 ^ 1 ^
				// 170 gives 0 back. Past position 255, only the low byte of `i` has any effect
				// after the cast to byte, so positions 1 and 257 use the same key. Moving a byte
				// to a new position changes its stored value.
				data[i] = (byte)(data[i] ^ i ^ 170);
			}
		}
	}
}
