/*
 * Turns fixed byte spans of one shared buffer into strings, through 347 numbered accessors, Text0
 * to Text346, and decodes each span only once. Each accessor TextN looks in slot N of the cache
 * array. If that slot is null, it calls Decode with N and its own offset and byte count. Decode
 * reads those bytes as UTF-8, stores the string in slot N and returns it. The spans lie back to
 * back, with each offset equal to the previous offset plus the previous count, so the table ends
 * at byte 5631. Both static arrays must be assigned before the first accessor runs.
 */
namespace OptionAnalyticsPanel {
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Text;
    using System.Drawing.Drawing2D;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;

    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    partial class StringTable
    {
        /// <summary>
        /// Holds the UTF-8 bytes behind every accessor. It must hold at least 5631 bytes, because
        /// the last span starts at 5622 and runs for 9 bytes. If it is null when an uncached
        /// accessor runs, GetString throws ArgumentNullException. If it is shorter than an entry's
        /// offset plus count, GetString throws ArgumentOutOfRangeException and nothing is cached
        /// for that index.
        /// </summary>
        static internal byte[] data;

        /// <summary>
        /// Holds one decoded string per accessor, indexed by the accessor's number. A null slot
        /// means "not decoded yet", and a non-null slot is returned as-is. The array needs at least
        /// 347 slots, for indices 0 to 346. A shorter array makes the higher accessors throw
        /// IndexOutOfRangeException. A null array makes every accessor throw NullReferenceException
        /// at the first cache lookup.
        /// </summary>
        static internal string[] cache;
        #region Methods

        /// <summary>
        /// Decodes the span data[offset, offset + count) and records the result under index, so
        /// each accessor's later calls skip decoding. The count is in bytes, not characters. A
        /// multi-byte UTF-8 sequence gives fewer characters than bytes, for example three bytes
        /// forming a single character. Invalid byte sequences become U+FFFD under the default UTF8
        /// encoding rather than throwing.
        /// </summary>
        static string Decode(int index, int offset, int count)
        {
            // The string is written to the cache before it is returned, so the value seen by the
            // first caller is the one kept. There is no lock. If two threads reach an empty slot
            // at once, both decode, each stores its own string with the same content, and the
            // later write stays in the slot.
            var text = Encoding.UTF8.GetString(data, offset, count); cache[index] = text; return text;
        }

        /// <summary>
        /// The first span starts the buffer at byte 0 and covers 20 bytes, 0 to 19. Byte 20, where
        /// it stops, is exactly where Text1 begins.
        /// </summary>
        public static string Text0() => cache[0] ?? Decode(0, 0, 20);

        /// <summary>
        /// Starts where Text0 ends (0 + 20 = 20) and reads 16 bytes. Its end, 36, is Text2's
        /// offset. Each later accessor follows the same rule of previous offset plus previous
        /// count.
        /// </summary>
        public static string Text1() => cache[1] ?? Decode(1, 20, 16);

        public static string Text2() => cache[2] ?? Decode(2, 36, 3);

        public static string Text3() => cache[3] ?? Decode(3, 39, 21);

        public static string Text4() => cache[4] ?? Decode(4, 60, 28);

        public static string Text5() => cache[5] ?? Decode(5, 88, 26);

        public static string Text6() => cache[6] ?? Decode(6, 114, 4);

        /// <summary>
        /// One of the longest spans, at 141 bytes from offset 118, ending at 259 where Text8
        /// starts. Longer spans cost more on the first call only, because later calls return the
        /// cached string.
        /// </summary>
        public static string Text7() => cache[7] ?? Decode(7, 118, 141);

        public static string Text8() => cache[8] ?? Decode(8, 259, 8);

        public static string Text9() => cache[9] ?? Decode(9, 267, 10);

        public static string Text10() => cache[10] ?? Decode(10, 277, 11);

        public static string Text11() => cache[11] ?? Decode(11, 288, 24);

        public static string Text12() => cache[12] ?? Decode(12, 312, 12);

        public static string Text13() => cache[13] ?? Decode(13, 324, 16);

        public static string Text14() => cache[14] ?? Decode(14, 340, 18);

        /// <summary>
        /// Has a count of 0, so Decode returns an empty string for it. That string is non-null, so
        /// it is cached like any other, and later calls return it without decoding again. Its
        /// offset of 358 is shared with Text16, since a zero-length span moves the running offset
        /// by nothing (340 + 18 = 358 for both).
        /// </summary>
        public static string Text15() => cache[15] ?? Decode(15, 358, 0);

        /// <summary>
        /// Starts at 358, the same offset as Text15, because the preceding span was empty. It reads
        /// bytes 358 to 360, and the next span begins at 361.
        /// </summary>
        public static string Text16() => cache[16] ?? Decode(16, 358, 3);

        public static string Text17() => cache[17] ?? Decode(17, 361, 3);

        public static string Text18() => cache[18] ?? Decode(18, 364, 4);

        public static string Text19() => cache[19] ?? Decode(19, 368, 11);

        public static string Text20() => cache[20] ?? Decode(20, 379, 20);

        public static string Text21() => cache[21] ?? Decode(21, 399, 12);

        public static string Text22() => cache[22] ?? Decode(22, 411, 13);

        public static string Text23() => cache[23] ?? Decode(23, 424, 16);

        public static string Text24() => cache[24] ?? Decode(24, 440, 13);

        public static string Text25() => cache[25] ?? Decode(25, 453, 14);

        public static string Text26() => cache[26] ?? Decode(26, 467, 11);

        public static string Text27() => cache[27] ?? Decode(27, 478, 7);

        public static string Text28() => cache[28] ?? Decode(28, 485, 11);

        public static string Text29() => cache[29] ?? Decode(29, 496, 8);

        public static string Text30() => cache[30] ?? Decode(30, 504, 15);

        public static string Text31() => cache[31] ?? Decode(31, 519, 10);

        public static string Text32() => cache[32] ?? Decode(32, 529, 20);

        public static string Text33() => cache[33] ?? Decode(33, 549, 23);

        public static string Text34() => cache[34] ?? Decode(34, 572, 5);

        public static string Text35() => cache[35] ?? Decode(35, 577, 5);

        public static string Text36() => cache[36] ?? Decode(36, 582, 13);

        public static string Text37() => cache[37] ?? Decode(37, 595, 31);

        public static string Text38() => cache[38] ?? Decode(38, 626, 68);

        public static string Text39() => cache[39] ?? Decode(39, 694, 3);

        public static string Text40() => cache[40] ?? Decode(40, 697, 20);

        public static string Text41() => cache[41] ?? Decode(41, 717, 3);

        public static string Text42() => cache[42] ?? Decode(42, 720, 27);

        public static string Text43() => cache[43] ?? Decode(43, 747, 52);

        public static string Text44() => cache[44] ?? Decode(44, 799, 44);

        public static string Text45() => cache[45] ?? Decode(45, 843, 32);

        public static string Text46() => cache[46] ?? Decode(46, 875, 25);

        public static string Text47() => cache[47] ?? Decode(47, 900, 19);

        public static string Text48() => cache[48] ?? Decode(48, 919, 19);

        public static string Text49() => cache[49] ?? Decode(49, 938, 10);

        public static string Text50() => cache[50] ?? Decode(50, 948, 10);

        public static string Text51() => cache[51] ?? Decode(51, 958, 6);

        public static string Text52() => cache[52] ?? Decode(52, 964, 15);

        public static string Text53() => cache[53] ?? Decode(53, 979, 4);

        public static string Text54() => cache[54] ?? Decode(54, 983, 29);

        /// <summary>
        /// Spans of one or two bytes, like this one at 1012 and the two single-byte entries after
        /// it at 1014 and 1015, still go through the same cache-then-decode path. A one-byte span
        /// yields one character only if that byte is below 0x80. Otherwise it is an incomplete
        /// UTF-8 sequence and decodes to U+FFFD.
        /// </summary>
        public static string Text55() => cache[55] ?? Decode(55, 1012, 2);

        public static string Text56() => cache[56] ?? Decode(56, 1014, 1);

        public static string Text57() => cache[57] ?? Decode(57, 1015, 1);

        public static string Text58() => cache[58] ?? Decode(58, 1016, 36);

        public static string Text59() => cache[59] ?? Decode(59, 1052, 9);

        public static string Text60() => cache[60] ?? Decode(60, 1061, 8);

        /// <summary>
        /// Covers 166 bytes from 1069, ending at 1235, where Text62 starts. Like every entry, it is
        /// decoded on demand and not when the class loads.
        /// </summary>
        public static string Text61() => cache[61] ?? Decode(61, 1069, 166);

        public static string Text62() => cache[62] ?? Decode(62, 1235, 11);

        public static string Text63() => cache[63] ?? Decode(63, 1246, 12);

        public static string Text64() => cache[64] ?? Decode(64, 1258, 16);

        public static string Text65() => cache[65] ?? Decode(65, 1274, 9);

        public static string Text66() => cache[66] ?? Decode(66, 1283, 4);

        public static string Text67() => cache[67] ?? Decode(67, 1287, 9);

        public static string Text68() => cache[68] ?? Decode(68, 1296, 19);

        public static string Text69() => cache[69] ?? Decode(69, 1315, 3);

        public static string Text70() => cache[70] ?? Decode(70, 1318, 5);

        public static string Text71() => cache[71] ?? Decode(71, 1323, 4);

        public static string Text72() => cache[72] ?? Decode(72, 1327, 16);

        public static string Text73() => cache[73] ?? Decode(73, 1343, 18);

        public static string Text74() => cache[74] ?? Decode(74, 1361, 1);

        public static string Text75() => cache[75] ?? Decode(75, 1362, 2);

        public static string Text76() => cache[76] ?? Decode(76, 1364, 33);

        public static string Text77() => cache[77] ?? Decode(77, 1397, 13);

        public static string Text78() => cache[78] ?? Decode(78, 1410, 7);

        public static string Text79() => cache[79] ?? Decode(79, 1417, 7);

        public static string Text80() => cache[80] ?? Decode(80, 1424, 8);

        public static string Text81() => cache[81] ?? Decode(81, 1432, 2);

        public static string Text82() => cache[82] ?? Decode(82, 1434, 6);

        public static string Text83() => cache[83] ?? Decode(83, 1440, 6);

        public static string Text84() => cache[84] ?? Decode(84, 1446, 4);

        public static string Text85() => cache[85] ?? Decode(85, 1450, 4);

        public static string Text86() => cache[86] ?? Decode(86, 1454, 3);

        public static string Text87() => cache[87] ?? Decode(87, 1457, 9);

        public static string Text88() => cache[88] ?? Decode(88, 1466, 12);

        public static string Text89() => cache[89] ?? Decode(89, 1478, 5);

        public static string Text90() => cache[90] ?? Decode(90, 1483, 5);

        public static string Text91() => cache[91] ?? Decode(91, 1488, 5);

        public static string Text92() => cache[92] ?? Decode(92, 1493, 4);

        public static string Text93() => cache[93] ?? Decode(93, 1497, 3);

        public static string Text94() => cache[94] ?? Decode(94, 1500, 17);

        public static string Text95() => cache[95] ?? Decode(95, 1517, 2);

        /// <summary>
        /// Four single-byte spans follow one another here, at offsets 1519, 1520, 1521 and 1522.
        /// Each ends one byte after it starts, so Text100 begins at 1523.
        /// </summary>
        public static string Text96() => cache[96] ?? Decode(96, 1519, 1);

        public static string Text97() => cache[97] ?? Decode(97, 1520, 1);

        public static string Text98() => cache[98] ?? Decode(98, 1521, 1);

        public static string Text99() => cache[99] ?? Decode(99, 1522, 1);

        /// <summary>
        /// Reads 2 bytes at 1523 and 1524. If they form one two-byte UTF-8 sequence, the string has
        /// length 1, which shows that count limits bytes and not characters.
        /// </summary>
        public static string Text100() => cache[100] ?? Decode(100, 1523, 2);

        public static string Text101() => cache[101] ?? Decode(101, 1525, 14);

        public static string Text102() => cache[102] ?? Decode(102, 1539, 8);

        public static string Text103() => cache[103] ?? Decode(103, 1547, 13);

        public static string Text104() => cache[104] ?? Decode(104, 1560, 8);

        public static string Text105() => cache[105] ?? Decode(105, 1568, 13);

        public static string Text106() => cache[106] ?? Decode(106, 1581, 9);

        public static string Text107() => cache[107] ?? Decode(107, 1590, 14);

        public static string Text108() => cache[108] ?? Decode(108, 1604, 19);

        public static string Text109() => cache[109] ?? Decode(109, 1623, 10);

        public static string Text110() => cache[110] ?? Decode(110, 1633, 7);

        public static string Text111() => cache[111] ?? Decode(111, 1640, 10);

        public static string Text112() => cache[112] ?? Decode(112, 1650, 10);

        public static string Text113() => cache[113] ?? Decode(113, 1660, 10);

        public static string Text114() => cache[114] ?? Decode(114, 1670, 9);

        public static string Text115() => cache[115] ?? Decode(115, 1679, 8);

        public static string Text116() => cache[116] ?? Decode(116, 1687, 11);

        public static string Text117() => cache[117] ?? Decode(117, 1698, 11);

        public static string Text118() => cache[118] ?? Decode(118, 1709, 25);

        public static string Text119() => cache[119] ?? Decode(119, 1734, 24);

        public static string Text120() => cache[120] ?? Decode(120, 1758, 24);

        public static string Text121() => cache[121] ?? Decode(121, 1782, 11);

        public static string Text122() => cache[122] ?? Decode(122, 1793, 14);

        public static string Text123() => cache[123] ?? Decode(123, 1807, 9);

        public static string Text124() => cache[124] ?? Decode(124, 1816, 9);

        public static string Text125() => cache[125] ?? Decode(125, 1825, 8);

        public static string Text126() => cache[126] ?? Decode(126, 1833, 16);

        public static string Text127() => cache[127] ?? Decode(127, 1849, 21);

        public static string Text128() => cache[128] ?? Decode(128, 1870, 18);

        public static string Text129() => cache[129] ?? Decode(129, 1888, 22);

        public static string Text130() => cache[130] ?? Decode(130, 1910, 26);

        public static string Text131() => cache[131] ?? Decode(131, 1936, 15);

        public static string Text132() => cache[132] ?? Decode(132, 1951, 6);

        public static string Text133() => cache[133] ?? Decode(133, 1957, 14);

        public static string Text134() => cache[134] ?? Decode(134, 1971, 25);

        public static string Text135() => cache[135] ?? Decode(135, 1996, 21);

        public static string Text136() => cache[136] ?? Decode(136, 2017, 17);

        public static string Text137() => cache[137] ?? Decode(137, 2034, 20);

        public static string Text138() => cache[138] ?? Decode(138, 2054, 15);

        public static string Text139() => cache[139] ?? Decode(139, 2069, 7);

        public static string Text140() => cache[140] ?? Decode(140, 2076, 8);

        public static string Text141() => cache[141] ?? Decode(141, 2084, 8);

        public static string Text142() => cache[142] ?? Decode(142, 2092, 13);

        public static string Text143() => cache[143] ?? Decode(143, 2105, 10);

        public static string Text144() => cache[144] ?? Decode(144, 2115, 23);

        public static string Text145() => cache[145] ?? Decode(145, 2138, 23);

        public static string Text146() => cache[146] ?? Decode(146, 2161, 24);

        public static string Text147() => cache[147] ?? Decode(147, 2185, 10);

        public static string Text148() => cache[148] ?? Decode(148, 2195, 10);

        public static string Text149() => cache[149] ?? Decode(149, 2205, 7);

        public static string Text150() => cache[150] ?? Decode(150, 2212, 8);

        public static string Text151() => cache[151] ?? Decode(151, 2220, 9);

        public static string Text152() => cache[152] ?? Decode(152, 2229, 9);

        public static string Text153() => cache[153] ?? Decode(153, 2238, 9);

        public static string Text154() => cache[154] ?? Decode(154, 2247, 6);

        public static string Text155() => cache[155] ?? Decode(155, 2253, 9);

        public static string Text156() => cache[156] ?? Decode(156, 2262, 18);

        public static string Text157() => cache[157] ?? Decode(157, 2280, 13);

        public static string Text158() => cache[158] ?? Decode(158, 2293, 8);

        public static string Text159() => cache[159] ?? Decode(159, 2301, 12);

        public static string Text160() => cache[160] ?? Decode(160, 2313, 7);

        public static string Text161() => cache[161] ?? Decode(161, 2320, 12);

        public static string Text162() => cache[162] ?? Decode(162, 2332, 7);

        public static string Text163() => cache[163] ?? Decode(163, 2339, 13);

        public static string Text164() => cache[164] ?? Decode(164, 2352, 5);

        public static string Text165() => cache[165] ?? Decode(165, 2357, 29);

        public static string Text166() => cache[166] ?? Decode(166, 2386, 21);

        /// <summary>
        /// Reads 158 bytes from 2407, ending at 2565. Slot 167 is filled on the first call, so
        /// later calls return without touching the buffer.
        /// </summary>
        public static string Text167() => cache[167] ?? Decode(167, 2407, 158);

        public static string Text168() => cache[168] ?? Decode(168, 2565, 14);

        public static string Text169() => cache[169] ?? Decode(169, 2579, 16);

        public static string Text170() => cache[170] ?? Decode(170, 2595, 12);

        public static string Text171() => cache[171] ?? Decode(171, 2607, 13);

        public static string Text172() => cache[172] ?? Decode(172, 2620, 19);

        public static string Text173() => cache[173] ?? Decode(173, 2639, 21);

        public static string Text174() => cache[174] ?? Decode(174, 2660, 26);

        public static string Text175() => cache[175] ?? Decode(175, 2686, 19);

        /// <summary>
        /// Covers 161 bytes from 2705, so Text177 starts at 2705 + 161 = 2866.
        /// </summary>
        public static string Text176() => cache[176] ?? Decode(176, 2705, 161);

        public static string Text177() => cache[177] ?? Decode(177, 2866, 7);

        public static string Text178() => cache[178] ?? Decode(178, 2873, 12);

        public static string Text179() => cache[179] ?? Decode(179, 2885, 6);

        public static string Text180() => cache[180] ?? Decode(180, 2891, 11);

        public static string Text181() => cache[181] ?? Decode(181, 2902, 11);

        public static string Text182() => cache[182] ?? Decode(182, 2913, 29);

        public static string Text183() => cache[183] ?? Decode(183, 2942, 11);

        public static string Text184() => cache[184] ?? Decode(184, 2953, 22);

        public static string Text185() => cache[185] ?? Decode(185, 2975, 15);

        public static string Text186() => cache[186] ?? Decode(186, 2990, 36);

        public static string Text187() => cache[187] ?? Decode(187, 3026, 12);

        public static string Text188() => cache[188] ?? Decode(188, 3038, 23);

        public static string Text189() => cache[189] ?? Decode(189, 3061, 4);

        public static string Text190() => cache[190] ?? Decode(190, 3065, 29);

        public static string Text191() => cache[191] ?? Decode(191, 3094, 8);

        public static string Text192() => cache[192] ?? Decode(192, 3102, 20);

        public static string Text193() => cache[193] ?? Decode(193, 3122, 10);

        public static string Text194() => cache[194] ?? Decode(194, 3132, 43);

        public static string Text195() => cache[195] ?? Decode(195, 3175, 13);

        public static string Text196() => cache[196] ?? Decode(196, 3188, 28);

        public static string Text197() => cache[197] ?? Decode(197, 3216, 9);

        public static string Text198() => cache[198] ?? Decode(198, 3225, 57);

        public static string Text199() => cache[199] ?? Decode(199, 3282, 3);

        /// <summary>
        /// From this entry on, offsets are above 3000 and keep rising by each count. Here 3285 + 9
        /// = 3294 is where Text201 starts.
        /// </summary>
        public static string Text200() => cache[200] ?? Decode(200, 3285, 9);

        public static string Text201() => cache[201] ?? Decode(201, 3294, 7);

        public static string Text202() => cache[202] ?? Decode(202, 3301, 54);

        public static string Text203() => cache[203] ?? Decode(203, 3355, 15);

        public static string Text204() => cache[204] ?? Decode(204, 3370, 61);

        public static string Text205() => cache[205] ?? Decode(205, 3431, 9);

        public static string Text206() => cache[206] ?? Decode(206, 3440, 15);

        public static string Text207() => cache[207] ?? Decode(207, 3455, 11);

        public static string Text208() => cache[208] ?? Decode(208, 3466, 17);

        public static string Text209() => cache[209] ?? Decode(209, 3483, 5);

        public static string Text210() => cache[210] ?? Decode(210, 3488, 11);

        public static string Text211() => cache[211] ?? Decode(211, 3499, 26);

        public static string Text212() => cache[212] ?? Decode(212, 3525, 57);

        public static string Text213() => cache[213] ?? Decode(213, 3582, 29);

        public static string Text214() => cache[214] ?? Decode(214, 3611, 60);

        public static string Text215() => cache[215] ?? Decode(215, 3671, 9);

        public static string Text216() => cache[216] ?? Decode(216, 3680, 38);

        public static string Text217() => cache[217] ?? Decode(217, 3718, 11);

        public static string Text218() => cache[218] ?? Decode(218, 3729, 22);

        public static string Text219() => cache[219] ?? Decode(219, 3751, 10);

        public static string Text220() => cache[220] ?? Decode(220, 3761, 21);

        public static string Text221() => cache[221] ?? Decode(221, 3782, 3);

        public static string Text222() => cache[222] ?? Decode(222, 3785, 14);

        public static string Text223() => cache[223] ?? Decode(223, 3799, 7);

        public static string Text224() => cache[224] ?? Decode(224, 3806, 5);

        public static string Text225() => cache[225] ?? Decode(225, 3811, 6);

        public static string Text226() => cache[226] ?? Decode(226, 3817, 8);

        public static string Text227() => cache[227] ?? Decode(227, 3825, 9);

        public static string Text228() => cache[228] ?? Decode(228, 3834, 14);

        public static string Text229() => cache[229] ?? Decode(229, 3848, 11);

        public static string Text230() => cache[230] ?? Decode(230, 3859, 8);

        public static string Text231() => cache[231] ?? Decode(231, 3867, 8);

        public static string Text232() => cache[232] ?? Decode(232, 3875, 6);

        public static string Text233() => cache[233] ?? Decode(233, 3881, 9);

        public static string Text234() => cache[234] ?? Decode(234, 3890, 11);

        public static string Text235() => cache[235] ?? Decode(235, 3901, 16);

        public static string Text236() => cache[236] ?? Decode(236, 3917, 13);

        public static string Text237() => cache[237] ?? Decode(237, 3930, 20);

        public static string Text238() => cache[238] ?? Decode(238, 3950, 6);

        public static string Text239() => cache[239] ?? Decode(239, 3956, 5);

        public static string Text240() => cache[240] ?? Decode(240, 3961, 13);

        public static string Text241() => cache[241] ?? Decode(241, 3974, 14);

        public static string Text242() => cache[242] ?? Decode(242, 3988, 7);

        public static string Text243() => cache[243] ?? Decode(243, 3995, 15);

        public static string Text244() => cache[244] ?? Decode(244, 4010, 9);

        public static string Text245() => cache[245] ?? Decode(245, 4019, 14);

        public static string Text246() => cache[246] ?? Decode(246, 4033, 13);

        public static string Text247() => cache[247] ?? Decode(247, 4046, 13);

        public static string Text248() => cache[248] ?? Decode(248, 4059, 8);

        public static string Text249() => cache[249] ?? Decode(249, 4067, 8);

        public static string Text250() => cache[250] ?? Decode(250, 4075, 8);

        public static string Text251() => cache[251] ?? Decode(251, 4083, 3);

        public static string Text252() => cache[252] ?? Decode(252, 4086, 16);

        public static string Text253() => cache[253] ?? Decode(253, 4102, 4);

        public static string Text254() => cache[254] ?? Decode(254, 4106, 18);

        public static string Text255() => cache[255] ?? Decode(255, 4124, 15);

        public static string Text256() => cache[256] ?? Decode(256, 4139, 23);

        /// <summary>
        /// Covers 151 bytes from 4162 and ends at 4313, Text258's offset.
        /// </summary>
        public static string Text257() => cache[257] ?? Decode(257, 4162, 151);

        public static string Text258() => cache[258] ?? Decode(258, 4313, 16);

        public static string Text259() => cache[259] ?? Decode(259, 4329, 17);

        public static string Text260() => cache[260] ?? Decode(260, 4346, 10);

        public static string Text261() => cache[261] ?? Decode(261, 4356, 11);

        public static string Text262() => cache[262] ?? Decode(262, 4367, 9);

        public static string Text263() => cache[263] ?? Decode(263, 4376, 15);

        public static string Text264() => cache[264] ?? Decode(264, 4391, 12);

        public static string Text265() => cache[265] ?? Decode(265, 4403, 10);

        public static string Text266() => cache[266] ?? Decode(266, 4413, 17);

        public static string Text267() => cache[267] ?? Decode(267, 4430, 10);

        public static string Text268() => cache[268] ?? Decode(268, 4440, 3);

        public static string Text269() => cache[269] ?? Decode(269, 4443, 5);

        public static string Text270() => cache[270] ?? Decode(270, 4448, 5);

        public static string Text271() => cache[271] ?? Decode(271, 4453, 5);

        public static string Text272() => cache[272] ?? Decode(272, 4458, 4);

        public static string Text273() => cache[273] ?? Decode(273, 4462, 3);

        public static string Text274() => cache[274] ?? Decode(274, 4465, 9);

        public static string Text275() => cache[275] ?? Decode(275, 4474, 9);

        public static string Text276() => cache[276] ?? Decode(276, 4483, 10);

        public static string Text277() => cache[277] ?? Decode(277, 4493, 10);

        public static string Text278() => cache[278] ?? Decode(278, 4503, 10);

        public static string Text279() => cache[279] ?? Decode(279, 4513, 10);

        public static string Text280() => cache[280] ?? Decode(280, 4523, 11);

        public static string Text281() => cache[281] ?? Decode(281, 4534, 11);

        public static string Text282() => cache[282] ?? Decode(282, 4545, 17);

        public static string Text283() => cache[283] ?? Decode(283, 4562, 11);

        public static string Text284() => cache[284] ?? Decode(284, 4573, 8);

        public static string Text285() => cache[285] ?? Decode(285, 4581, 14);

        public static string Text286() => cache[286] ?? Decode(286, 4595, 10);

        /// <summary>
        /// Single-byte span at 4605. The next entry starts at 4606, and another single byte follows
        /// later at 4618.
        /// </summary>
        public static string Text287() => cache[287] ?? Decode(287, 4605, 1);

        public static string Text288() => cache[288] ?? Decode(288, 4606, 12);

        public static string Text289() => cache[289] ?? Decode(289, 4618, 1);

        public static string Text290() => cache[290] ?? Decode(290, 4619, 2);

        public static string Text291() => cache[291] ?? Decode(291, 4621, 21);

        public static string Text292() => cache[292] ?? Decode(292, 4642, 5);

        public static string Text293() => cache[293] ?? Decode(293, 4647, 19);

        public static string Text294() => cache[294] ?? Decode(294, 4666, 13);

        public static string Text295() => cache[295] ?? Decode(295, 4679, 12);

        public static string Text296() => cache[296] ?? Decode(296, 4691, 11);

        public static string Text297() => cache[297] ?? Decode(297, 4702, 12);

        public static string Text298() => cache[298] ?? Decode(298, 4714, 15);

        public static string Text299() => cache[299] ?? Decode(299, 4729, 38);

        /// <summary>
        /// Covers 169 bytes from 4767, ending at 4936. It is the second longest span after Text339.
        /// </summary>
        public static string Text300() => cache[300] ?? Decode(300, 4767, 169);

        public static string Text301() => cache[301] ?? Decode(301, 4936, 25);

        public static string Text302() => cache[302] ?? Decode(302, 4961, 26);

        public static string Text303() => cache[303] ?? Decode(303, 4987, 24);

        public static string Text304() => cache[304] ?? Decode(304, 5011, 14);

        public static string Text305() => cache[305] ?? Decode(305, 5025, 15);

        public static string Text306() => cache[306] ?? Decode(306, 5040, 15);

        public static string Text307() => cache[307] ?? Decode(307, 5055, 21);

        public static string Text308() => cache[308] ?? Decode(308, 5076, 16);

        public static string Text309() => cache[309] ?? Decode(309, 5092, 13);

        public static string Text310() => cache[310] ?? Decode(310, 5105, 12);

        public static string Text311() => cache[311] ?? Decode(311, 5117, 16);

        public static string Text312() => cache[312] ?? Decode(312, 5133, 14);

        public static string Text313() => cache[313] ?? Decode(313, 5147, 17);

        public static string Text314() => cache[314] ?? Decode(314, 5164, 21);

        /// <summary>
        /// One byte at 5185. Text316 then starts at 5186 and reads 24 bytes to 5210.
        /// </summary>
        public static string Text315() => cache[315] ?? Decode(315, 5185, 1);

        public static string Text316() => cache[316] ?? Decode(316, 5186, 24);

        public static string Text317() => cache[317] ?? Decode(317, 5210, 25);

        public static string Text318() => cache[318] ?? Decode(318, 5235, 7);

        public static string Text319() => cache[319] ?? Decode(319, 5242, 3);

        public static string Text320() => cache[320] ?? Decode(320, 5245, 8);

        public static string Text321() => cache[321] ?? Decode(321, 5253, 6);

        public static string Text322() => cache[322] ?? Decode(322, 5259, 29);

        public static string Text323() => cache[323] ?? Decode(323, 5288, 3);

        public static string Text324() => cache[324] ?? Decode(324, 5291, 4);

        public static string Text325() => cache[325] ?? Decode(325, 5295, 6);

        public static string Text326() => cache[326] ?? Decode(326, 5301, 4);

        public static string Text327() => cache[327] ?? Decode(327, 5305, 5);

        public static string Text328() => cache[328] ?? Decode(328, 5310, 5);

        public static string Text329() => cache[329] ?? Decode(329, 5315, 7);

        public static string Text330() => cache[330] ?? Decode(330, 5322, 15);

        public static string Text331() => cache[331] ?? Decode(331, 5337, 4);

        public static string Text332() => cache[332] ?? Decode(332, 5341, 5);

        public static string Text333() => cache[333] ?? Decode(333, 5346, 10);

        public static string Text334() => cache[334] ?? Decode(334, 5356, 4);

        public static string Text335() => cache[335] ?? Decode(335, 5360, 4);

        public static string Text336() => cache[336] ?? Decode(336, 5364, 7);

        public static string Text337() => cache[337] ?? Decode(337, 5371, 5);

        public static string Text338() => cache[338] ?? Decode(338, 5376, 9);

        /// <summary>
        /// The longest span in the table, at 170 bytes from 5385, ending at 5555. A buffer shorter
        /// than 5555 bytes makes this call throw, even though every earlier entry would decode.
        /// </summary>
        public static string Text339() => cache[339] ?? Decode(339, 5385, 170);

        public static string Text340() => cache[340] ?? Decode(340, 5555, 23);

        public static string Text341() => cache[341] ?? Decode(341, 5578, 4);

        public static string Text342() => cache[342] ?? Decode(342, 5582, 6);

        public static string Text343() => cache[343] ?? Decode(343, 5588, 8);

        public static string Text344() => cache[344] ?? Decode(344, 5596, 10);

        public static string Text345() => cache[345] ?? Decode(345, 5606, 16);

        /// <summary>
        /// The last entry reads 9 bytes from 5622 and ends at 5631, the smallest buffer length that
        /// lets every accessor decode. It uses cache slot 346, the highest index, so the cache
        /// array must have at least 347 slots.
        /// </summary>
        public static string Text346() => cache[346] ?? Decode(346, 5622, 9);
        #endregion
    }
}
