/*
 * Returns strings from a fixed table, decoding each lazily from one shared UTF-8 byte buffer and
 * caching it after first use. Each public accessor owns one slot of the cache array bw and one
 * byte range of bv. On a call it returns the cached string if the slot is filled, and otherwise
 * calls bx, which decodes that range, stores the result in the slot and returns it. Both static
 * arrays are shared by all accessors and must be filled before the first call, because nothing
 * here creates them. The slices sit back to back in bv, so one slice's offset plus its length
 * gives the next slice's offset.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace a
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal partial class bj
    {
        /// <summary>
        /// Holds the source bytes for every string in the table; only bx reads it, and always as
        /// UTF-8. Accessors address it by byte offset and byte length. The highest range used ends
        /// at byte 5073 (slot 338: offset 5059 plus length 14), so the array must hold at least
        /// 5073 bytes. A shorter array makes GetString throw ArgumentOutOfRangeException on the
        /// first call that reaches past its end, and a null array makes it throw
        /// ArgumentNullException.
        /// </summary>
        internal static byte[] bv;

        /// <summary>
        /// Caches decoded strings, one slot per accessor, indexed 0 through 338. A null slot means
        /// the string has not been decoded yet; bx fills it on first demand, and later calls return
        /// the stored string without touching bv. The array must exist with at least 339 slots
        /// before any accessor runs, because the ?? read dereferences it first. A null array throws
        /// NullReferenceException and a shorter one throws IndexOutOfRangeException.
        /// </summary>
        internal static string[] bw;

        /// <summary>
        /// Every accessor follows this pattern: read slot 41, and only if it is null, decode bytes
        /// 621 through 632 (offset 621, length 12) and cache them. The next accessor starts at 633,
        /// which is 621 + 12, so each slice begins where the previous one ends.
        /// </summary>
        public static string 쓞()
        {
            // Because of the ?? operator, bx runs once per slot in single-threaded use. Two
            // threads that find the slot empty at the same time may both decode and both write,
            // but they store equal text, so callers see the same value either way.
            return bj.bw[41] ?? bj.bx(41, 621, 12);
        }

        public static string 쓐()
        {
            return bj.bw[42] ?? bj.bx(42, 633, 15);
        }

        public static string 쓄()
        {
            // Once the slot holds a string, later calls return that same instance rather than
            // decoding again, so repeated results of one accessor share a single string object.
            return bj.bw[43] ?? bj.bx(43, 648, 16);
        }

        public static string 쒲()
        {
            return bj.bw[44] ?? bj.bx(44, 664, 12);
        }

        public static string 쒟()
        {
            return bj.bw[45] ?? bj.bx(45, 676, 24);
        }

        /// <summary>
        /// A length of 1 here means slot 46 is the single byte at offset 700, so slot 47 begins at
        /// 701.
        /// </summary>
        public static string 쒫()
        {
            return bj.bw[46] ?? bj.bx(46, 700, 1);
        }

        public static string 쓳()
        {
            return bj.bw[47] ?? bj.bx(47, 701, 8);
        }

        public static string 쒑()
        {
            return bj.bw[48] ?? bj.bx(48, 709, 21);
        }

        public static string 쓌()
        {
            return bj.bw[49] ?? bj.bx(49, 730, 4);
        }

        /// <summary>
        /// A zero-length slice: bx(50, 734, 0) decodes nothing and yields the empty string. That
        /// string is not null, so it is cached in slot 50 and the ?? test short-circuits on later
        /// calls, as it does for non-empty entries.
        /// </summary>
        public static string 쓑()
        {
            return bj.bw[50] ?? bj.bx(50, 734, 0);
        }

        /// <summary>
        /// Starts at offset 734, the same as the preceding slot, because that slot's length of 0
        /// advanced the running offset by nothing; this slice covers bytes 734 through 746.
        /// </summary>
        public static string 쒐()
        {
            return bj.bw[51] ?? bj.bx(51, 734, 13);
        }

        public static string 쓷()
        {
            return bj.bw[52] ?? bj.bx(52, 747, 8);
        }

        public static string 쓵()
        {
            return bj.bw[53] ?? bj.bx(53, 755, 19);
        }

        public static string 쒢()
        {
            return bj.bw[54] ?? bj.bx(54, 774, 11);
        }

        public static string 쓡()
        {
            return bj.bw[55] ?? bj.bx(55, 785, 19);
        }

        public static string 쓒()
        {
            return bj.bw[56] ?? bj.bx(56, 804, 10);
        }

        public static string 쓹()
        {
            return bj.bw[57] ?? bj.bx(57, 814, 8);
        }

        /// <summary>
        /// Covers 27 bytes, 822 through 848, so slot 59 begins at 849.
        /// </summary>
        public static string 쓪()
        {
            return bj.bw[58] ?? bj.bx(58, 822, 27);
        }

        public static string 쓘()
        {
            return bj.bw[59] ?? bj.bx(59, 849, 22);
        }

        public static string 쓜()
        {
            return bj.bw[60] ?? bj.bx(60, 871, 14);
        }

        public static string 쒻()
        {
            return bj.bw[61] ?? bj.bx(61, 885, 22);
        }

        public static string 쒗()
        {
            return bj.bw[62] ?? bj.bx(62, 907, 18);
        }

        public static string 쒳()
        {
            return bj.bw[63] ?? bj.bx(63, 925, 21);
        }

        public static string 쒴()
        {
            return bj.bw[64] ?? bj.bx(64, 946, 13);
        }

        public static string 쒸()
        {
            return bj.bw[65] ?? bj.bx(65, 959, 21);
        }

        public static string 쒋()
        {
            return bj.bw[66] ?? bj.bx(66, 980, 17);
        }

        public static string 쒆()
        {
            return bj.bw[67] ?? bj.bx(67, 997, 13);
        }

        public static string 쒱()
        {
            return bj.bw[68] ?? bj.bx(68, 1010, 7);
        }

        /// <summary>
        /// The largest slice in the first stretch: 191 bytes from offset 1017, ending at byte 1207,
        /// so the next slot opens at 1208. The length counts bytes, not characters, so the returned
        /// string is shorter than 191 characters if the slice holds multi-byte UTF-8 sequences.
        /// </summary>
        public static string 쓩()
        {
            return bj.bw[69] ?? bj.bx(69, 1017, 191);
        }

        public static string 쒅()
        {
            return bj.bw[70] ?? bj.bx(70, 1208, 19);
        }

        public static string 쓭()
        {
            return bj.bw[71] ?? bj.bx(71, 1227, 11);
        }

        public static string 쒖()
        {
            return bj.bw[72] ?? bj.bx(72, 1238, 19);
        }

        public static string 쓶()
        {
            return bj.bw[73] ?? bj.bx(73, 1257, 14);
        }

        public static string 쓂()
        {
            return bj.bw[74] ?? bj.bx(74, 1271, 8);
        }

        public static string 쒽()
        {
            return bj.bw[75] ?? bj.bx(75, 1279, 8);
        }

        public static string 쓨()
        {
            return bj.bw[76] ?? bj.bx(76, 1287, 21);
        }

        public static string 쒎()
        {
            return bj.bw[77] ?? bj.bx(77, 1308, 18);
        }

        public static string 쓔()
        {
            return bj.bw[78] ?? bj.bx(78, 1326, 24);
        }

        public static string 쓓()
        {
            return bj.bw[79] ?? bj.bx(79, 1350, 9);
        }

        public static string 쓫()
        {
            return bj.bw[80] ?? bj.bx(80, 1359, 9);
        }

        public static string 쑼()
        {
            return bj.bw[81] ?? bj.bx(81, 1368, 22);
        }

        public static string 쒬()
        {
            return bj.bw[82] ?? bj.bx(82, 1390, 3);
        }

        /// <summary>
        /// Covers 190 bytes from offset 1393, bytes 1393 through 1582, and the next slot begins at
        /// 1583.
        /// </summary>
        public static string 쒨()
        {
            return bj.bw[83] ?? bj.bx(83, 1393, 190);
        }

        public static string 쓱()
        {
            return bj.bw[84] ?? bj.bx(84, 1583, 22);
        }

        public static string 쓃()
        {
            return bj.bw[85] ?? bj.bx(85, 1605, 4);
        }

        public static string 쒡()
        {
            return bj.bw[86] ?? bj.bx(86, 1609, 5);
        }

        public static string 쒪()
        {
            return bj.bw[87] ?? bj.bx(87, 1614, 19);
        }

        public static string 쓟()
        {
            return bj.bw[88] ?? bj.bx(88, 1633, 11);
        }

        public static string 쒣()
        {
            return bj.bw[89] ?? bj.bx(89, 1644, 19);
        }

        public static string 쓆()
        {
            return bj.bw[90] ?? bj.bx(90, 1663, 21);
        }

        public static string 쓲()
        {
            return bj.bw[91] ?? bj.bx(91, 1684, 18);
        }

        public static string 쓥()
        {
            return bj.bw[92] ?? bj.bx(92, 1702, 18);
        }

        public static string 쒺()
        {
            return bj.bw[93] ?? bj.bx(93, 1720, 19);
        }

        public static string 쒧()
        {
            return bj.bw[94] ?? bj.bx(94, 1739, 11);
        }

        public static string 쓚()
        {
            return bj.bw[95] ?? bj.bx(95, 1750, 19);
        }

        public static string 쓣()
        {
            return bj.bw[96] ?? bj.bx(96, 1769, 11);
        }

        public static string 쒭()
        {
            return bj.bw[97] ?? bj.bx(97, 1780, 12);
        }

        public static string 쓇()
        {
            return bj.bw[98] ?? bj.bx(98, 1792, 9);
        }

        /// <summary>
        /// Covers 21 bytes, 1801 through 1821; slot 100 then starts at 1822.
        /// </summary>
        public static string 쒚()
        {
            return bj.bw[99] ?? bj.bx(99, 1801, 21);
        }

        public static string 쓊()
        {
            return bj.bw[100] ?? bj.bx(100, 1822, 13);
        }

        public static string 쒈()
        {
            return bj.bw[101] ?? bj.bx(101, 1835, 7);
        }

        public static string 쒼()
        {
            return bj.bw[102] ?? bj.bx(102, 1842, 4);
        }

        public static string 쓰()
        {
            return bj.bw[103] ?? bj.bx(103, 1846, 10);
        }

        public static string 쒶()
        {
            return bj.bw[104] ?? bj.bx(104, 1856, 13);
        }

        public static string 쒛()
        {
            return bj.bw[105] ?? bj.bx(105, 1869, 11);
        }

        public static string 쒕()
        {
            return bj.bw[106] ?? bj.bx(106, 1880, 11);
        }

        public static string 쓙()
        {
            return bj.bw[107] ?? bj.bx(107, 1891, 14);
        }

        /// <summary>
        /// Covers 181 bytes, 1905 through 2085; 1905 + 181 = 2086 is where slot 109 starts.
        /// </summary>
        public static string 쒔()
        {
            return bj.bw[108] ?? bj.bx(108, 1905, 181);
        }

        public static string 쒾()
        {
            return bj.bw[109] ?? bj.bx(109, 2086, 21);
        }

        public static string 쒃()
        {
            return bj.bw[110] ?? bj.bx(110, 2107, 15);
        }

        public static string 쓅()
        {
            return bj.bw[111] ?? bj.bx(111, 2122, 13);
        }

        public static string 쓬()
        {
            return bj.bw[112] ?? bj.bx(112, 2135, 13);
        }

        public static string 쒰()
        {
            return bj.bw[113] ?? bj.bx(113, 2148, 7);
        }

        public static string 쓁()
        {
            return bj.bw[114] ?? bj.bx(114, 2155, 4);
        }

        public static string 쒝()
        {
            return bj.bw[115] ?? bj.bx(115, 2159, 12);
        }

        public static string 쓦()
        {
            return bj.bw[116] ?? bj.bx(116, 2171, 4);
        }

        public static string 쒂()
        {
            return bj.bw[117] ?? bj.bx(117, 2175, 9);
        }

        public static string 쒩()
        {
            return bj.bw[118] ?? bj.bx(118, 2184, 6);
        }

        public static string 쓉()
        {
            return bj.bw[119] ?? bj.bx(119, 2190, 13);
        }

        public static string 쒘()
        {
            return bj.bw[120] ?? bj.bx(120, 2203, 7);
        }

        public static string 쑿()
        {
            return bj.bw[121] ?? bj.bx(121, 2210, 13);
        }

        public static string 쒠()
        {
            return bj.bw[122] ?? bj.bx(122, 2223, 7);
        }

        public static string 쒯()
        {
            return bj.bw[123] ?? bj.bx(123, 2230, 5);
        }

        public static string 쒒()
        {
            return bj.bw[124] ?? bj.bx(124, 2235, 10);
        }

        public static string 쓕()
        {
            return bj.bw[125] ?? bj.bx(125, 2245, 16);
        }

        public static string 쒞()
        {
            return bj.bw[126] ?? bj.bx(126, 2261, 4);
        }

        public static string 쓋()
        {
            return bj.bw[127] ?? bj.bx(127, 2265, 19);
        }

        /// <summary>
        /// Slot 128 continues the same running sequence: slot 127 ended at 2265 + 19 = 2284, so
        /// this slice starts at 2284 and spans 14 bytes.
        /// </summary>
        public static string 쓢쒵()
        {
            return bj.bw[128] ?? bj.bx(128, 2284, 14);
        }

        public static string 쓢쓢()
        {
            return bj.bw[129] ?? bj.bx(129, 2298, 24);
        }

        public static string 쓢쓀()
        {
            return bj.bw[130] ?? bj.bx(130, 2322, 11);
        }

        public static string 쓢쓴()
        {
            return bj.bw[131] ?? bj.bx(131, 2333, 10);
        }

        public static string 쓢쒇()
        {
            return bj.bw[132] ?? bj.bx(132, 2343, 6);
        }

        public static string 쓢쑻()
        {
            return bj.bw[133] ?? bj.bx(133, 2349, 22);
        }

        public static string 쓢쒁()
        {
            return bj.bw[134] ?? bj.bx(134, 2371, 10);
        }

        /// <summary>
        /// Covers 162 bytes from 2381 through 2542, with slot 136 starting at 2543.
        /// </summary>
        public static string 쓢쓺()
        {
            return bj.bw[135] ?? bj.bx(135, 2381, 162);
        }

        public static string 쓢쓠()
        {
            return bj.bw[136] ?? bj.bx(136, 2543, 6);
        }

        public static string 쓢쒤()
        {
            return bj.bw[137] ?? bj.bx(137, 2549, 18);
        }

        public static string 쓢쓖()
        {
            return bj.bw[138] ?? bj.bx(138, 2567, 31);
        }

        public static string 쓢쓯()
        {
            return bj.bw[139] ?? bj.bx(139, 2598, 8);
        }

        public static string 쓢쒉()
        {
            return bj.bw[140] ?? bj.bx(140, 2606, 13);
        }

        public static string 쓢쒊()
        {
            return bj.bw[141] ?? bj.bx(141, 2619, 21);
        }

        public static string 쓢쓏()
        {
            return bj.bw[142] ?? bj.bx(142, 2640, 6);
        }

        public static string 쓢쒹()
        {
            return bj.bw[143] ?? bj.bx(143, 2646, 14);
        }

        /// <summary>
        /// Slots 144 and 146 are one-byte slices at offsets 2660 and 2665. They sit between 4-byte
        /// and 18-byte neighbours, and their cache slots behave like any other.
        /// </summary>
        public static string 쓢쒜()
        {
            return bj.bw[144] ?? bj.bx(144, 2660, 1);
        }

        public static string 쓢쒌()
        {
            return bj.bw[145] ?? bj.bx(145, 2661, 4);
        }

        public static string 쓢쒿()
        {
            return bj.bw[146] ?? bj.bx(146, 2665, 1);
        }

        public static string 쓢쓮()
        {
            return bj.bw[147] ?? bj.bx(147, 2666, 18);
        }

        public static string 쓢쑾()
        {
            return bj.bw[148] ?? bj.bx(148, 2684, 16);
        }

        public static string 쓢쓎()
        {
            return bj.bw[149] ?? bj.bx(149, 2700, 13);
        }

        public static string 쓢쓤()
        {
            return bj.bw[150] ?? bj.bx(150, 2713, 16);
        }

        public static string 쓢쒮()
        {
            return bj.bw[151] ?? bj.bx(151, 2729, 16);
        }

        public static string 쓢쒏()
        {
            return bj.bw[152] ?? bj.bx(152, 2745, 5);
        }

        /// <summary>
        /// Slot 153 is a two-byte slice, 2750 to 2751, followed by the one-byte slot 154 at 2752.
        /// </summary>
        public static string 쓢쒥()
        {
            return bj.bw[153] ?? bj.bx(153, 2750, 2);
        }

        public static string 쓢쒀()
        {
            return bj.bw[154] ?? bj.bx(154, 2752, 1);
        }

        public static string 쓢쒍()
        {
            return bj.bw[155] ?? bj.bx(155, 2753, 4);
        }

        public static string 쓢쑽()
        {
            return bj.bw[156] ?? bj.bx(156, 2757, 7);
        }

        public static string 쓢쓈()
        {
            return bj.bw[157] ?? bj.bx(157, 2764, 15);
        }

        public static string 쓢쓛()
        {
            return bj.bw[158] ?? bj.bx(158, 2779, 15);
        }

        public static string 쓢쓸()
        {
            return bj.bw[159] ?? bj.bx(159, 2794, 17);
        }

        public static string 쓢쒄()
        {
            return bj.bw[160] ?? bj.bx(160, 2811, 15);
        }

        public static string 쓢쒓()
        {
            return bj.bw[161] ?? bj.bx(161, 2826, 10);
        }

        public static string 쓢쒦()
        {
            return bj.bw[162] ?? bj.bx(162, 2836, 9);
        }

        public static string 쓢쓧()
        {
            return bj.bw[163] ?? bj.bx(163, 2845, 13);
        }

        public static string 쓢쓗()
        {
            return bj.bw[164] ?? bj.bx(164, 2858, 10);
        }

        public static string 쓢쒷()
        {
            return bj.bw[165] ?? bj.bx(165, 2868, 8);
        }

        public static string 쓢쓝()
        {
            return bj.bw[166] ?? bj.bx(166, 2876, 8);
        }

        public static string 쓢쒙()
        {
            return bj.bw[167] ?? bj.bx(167, 2884, 4);
        }

        public static string 쓢쓍()
        {
            return bj.bw[168] ?? bj.bx(168, 2888, 3);
        }

        /// <summary>
        /// Slots 169 through 172 are four larger consecutive slices of 45, 47, 45 and 50 bytes.
        /// They run from offset 2891: 2891 + 45 = 2936, + 47 = 2983, + 45 = 3028, + 50 = 3078,
        /// which is where slot 173 starts.
        /// </summary>
        public static string 쓢쓞()
        {
            return bj.bw[169] ?? bj.bx(169, 2891, 45);
        }

        public static string 쓢쓐()
        {
            return bj.bw[170] ?? bj.bx(170, 2936, 47);
        }

        public static string 쓢쓄()
        {
            return bj.bw[171] ?? bj.bx(171, 2983, 45);
        }

        public static string 쓢쒲()
        {
            return bj.bw[172] ?? bj.bx(172, 3028, 50);
        }

        public static string 쓢쒟()
        {
            return bj.bw[173] ?? bj.bx(173, 3078, 5);
        }

        public static string 쓢쒫()
        {
            return bj.bw[174] ?? bj.bx(174, 3083, 8);
        }

        public static string 쓢쓳()
        {
            return bj.bw[175] ?? bj.bx(175, 3091, 9);
        }

        public static string 쓢쒑()
        {
            return bj.bw[176] ?? bj.bx(176, 3100, 4);
        }

        public static string 쓢쓌()
        {
            return bj.bw[177] ?? bj.bx(177, 3104, 8);
        }

        public static string 쓢쓑()
        {
            return bj.bw[178] ?? bj.bx(178, 3112, 15);
        }

        public static string 쓢쒐()
        {
            return bj.bw[179] ?? bj.bx(179, 3127, 5);
        }

        /// <summary>
        /// From slot 180 onward, many slots alternate a 3-byte slice with a longer one. Slot 180
        /// takes 3132–3134 and slot 181 takes 3135–3149, then slot 182 again takes 3 bytes at 3150.
        /// </summary>
        public static string 쓢쓷()
        {
            return bj.bw[180] ?? bj.bx(180, 3132, 3);
        }

        public static string 쓢쓵()
        {
            return bj.bw[181] ?? bj.bx(181, 3135, 15);
        }

        public static string 쓢쒢()
        {
            return bj.bw[182] ?? bj.bx(182, 3150, 3);
        }

        public static string 쓢쓡()
        {
            return bj.bw[183] ?? bj.bx(183, 3153, 10);
        }

        public static string 쓢쓒()
        {
            return bj.bw[184] ?? bj.bx(184, 3163, 3);
        }

        public static string 쓢쓹()
        {
            return bj.bw[185] ?? bj.bx(185, 3166, 8);
        }

        public static string 쓢쓪()
        {
            return bj.bw[186] ?? bj.bx(186, 3174, 3);
        }

        public static string 쓢쓘()
        {
            return bj.bw[187] ?? bj.bx(187, 3177, 10);
        }

        public static string 쓢쓜()
        {
            return bj.bw[188] ?? bj.bx(188, 3187, 3);
        }

        public static string 쓢쒻()
        {
            return bj.bw[189] ?? bj.bx(189, 3190, 14);
        }

        public static string 쓢쒗()
        {
            return bj.bw[190] ?? bj.bx(190, 3204, 3);
        }

        public static string 쓢쒳()
        {
            return bj.bw[191] ?? bj.bx(191, 3207, 13);
        }

        public static string 쓢쒴()
        {
            return bj.bw[192] ?? bj.bx(192, 3220, 3);
        }

        public static string 쓢쒸()
        {
            return bj.bw[193] ?? bj.bx(193, 3223, 4);
        }

        public static string 쓢쒋()
        {
            return bj.bw[194] ?? bj.bx(194, 3227, 3);
        }

        public static string 쓢쒆()
        {
            return bj.bw[195] ?? bj.bx(195, 3230, 12);
        }

        public static string 쓢쒱()
        {
            return bj.bw[196] ?? bj.bx(196, 3242, 3);
        }

        public static string 쓢쓩()
        {
            return bj.bw[197] ?? bj.bx(197, 3245, 18);
        }

        public static string 쓢쒅()
        {
            return bj.bw[198] ?? bj.bx(198, 3263, 3);
        }

        public static string 쓢쓭()
        {
            return bj.bw[199] ?? bj.bx(199, 3266, 14);
        }

        public static string 쓢쒖()
        {
            return bj.bw[200] ?? bj.bx(200, 3280, 3);
        }

        public static string 쓢쓶()
        {
            return bj.bw[201] ?? bj.bx(201, 3283, 5);
        }

        public static string 쓢쓂()
        {
            return bj.bw[202] ?? bj.bx(202, 3288, 3);
        }

        public static string 쓢쒽()
        {
            return bj.bw[203] ?? bj.bx(203, 3291, 11);
        }

        public static string 쓢쓨()
        {
            return bj.bw[204] ?? bj.bx(204, 3302, 3);
        }

        public static string 쓢쒎()
        {
            return bj.bw[205] ?? bj.bx(205, 3305, 9);
        }

        public static string 쓢쓔()
        {
            return bj.bw[206] ?? bj.bx(206, 3314, 3);
        }

        public static string 쓢쓓()
        {
            return bj.bw[207] ?? bj.bx(207, 3317, 20);
        }

        public static string 쓢쓫()
        {
            return bj.bw[208] ?? bj.bx(208, 3337, 3);
        }

        public static string 쓢쑼()
        {
            return bj.bw[209] ?? bj.bx(209, 3340, 6);
        }

        public static string 쓢쒬()
        {
            return bj.bw[210] ?? bj.bx(210, 3346, 3);
        }

        public static string 쓢쒨()
        {
            return bj.bw[211] ?? bj.bx(211, 3349, 12);
        }

        public static string 쓢쓱()
        {
            return bj.bw[212] ?? bj.bx(212, 3361, 3);
        }

        public static string 쓢쓃()
        {
            return bj.bw[213] ?? bj.bx(213, 3364, 4);
        }

        public static string 쓢쒡()
        {
            return bj.bw[214] ?? bj.bx(214, 3368, 3);
        }

        public static string 쓢쒪()
        {
            return bj.bw[215] ?? bj.bx(215, 3371, 11);
        }

        public static string 쓢쓟()
        {
            return bj.bw[216] ?? bj.bx(216, 3382, 3);
        }

        public static string 쓢쒣()
        {
            return bj.bw[217] ?? bj.bx(217, 3385, 18);
        }

        public static string 쓢쓆()
        {
            return bj.bw[218] ?? bj.bx(218, 3403, 3);
        }

        public static string 쓢쓲()
        {
            return bj.bw[219] ?? bj.bx(219, 3406, 18);
        }

        public static string 쓢쓥()
        {
            return bj.bw[220] ?? bj.bx(220, 3424, 3);
        }

        public static string 쓢쒺()
        {
            return bj.bw[221] ?? bj.bx(221, 3427, 9);
        }

        public static string 쓢쒧()
        {
            return bj.bw[222] ?? bj.bx(222, 3436, 3);
        }

        public static string 쓢쓚()
        {
            return bj.bw[223] ?? bj.bx(223, 3439, 9);
        }

        public static string 쓢쓣()
        {
            return bj.bw[224] ?? bj.bx(224, 3448, 3);
        }

        public static string 쓢쒭()
        {
            return bj.bw[225] ?? bj.bx(225, 3451, 8);
        }

        public static string 쓢쓇()
        {
            return bj.bw[226] ?? bj.bx(226, 3459, 3);
        }

        public static string 쓢쒚()
        {
            return bj.bw[227] ?? bj.bx(227, 3462, 9);
        }

        public static string 쓢쓊()
        {
            return bj.bw[228] ?? bj.bx(228, 3471, 3);
        }

        public static string 쓢쒈()
        {
            return bj.bw[229] ?? bj.bx(229, 3474, 8);
        }

        public static string 쓢쒼()
        {
            return bj.bw[230] ?? bj.bx(230, 3482, 3);
        }

        public static string 쓢쓰()
        {
            return bj.bw[231] ?? bj.bx(231, 3485, 9);
        }

        public static string 쓢쒶()
        {
            return bj.bw[232] ?? bj.bx(232, 3494, 3);
        }

        public static string 쓢쒛()
        {
            return bj.bw[233] ?? bj.bx(233, 3497, 6);
        }

        public static string 쓢쒕()
        {
            return bj.bw[234] ?? bj.bx(234, 3503, 3);
        }

        public static string 쓢쓙()
        {
            return bj.bw[235] ?? bj.bx(235, 3506, 6);
        }

        public static string 쓢쒔()
        {
            return bj.bw[236] ?? bj.bx(236, 3512, 3);
        }

        public static string 쓢쒾()
        {
            return bj.bw[237] ?? bj.bx(237, 3515, 7);
        }

        public static string 쓢쒃()
        {
            return bj.bw[238] ?? bj.bx(238, 3522, 3);
        }

        public static string 쓢쓅()
        {
            return bj.bw[239] ?? bj.bx(239, 3525, 14);
        }

        public static string 쓢쓬()
        {
            return bj.bw[240] ?? bj.bx(240, 3539, 3);
        }

        public static string 쓢쒰()
        {
            return bj.bw[241] ?? bj.bx(241, 3542, 7);
        }

        public static string 쓢쓁()
        {
            return bj.bw[242] ?? bj.bx(242, 3549, 3);
        }

        public static string 쓢쒝()
        {
            return bj.bw[243] ?? bj.bx(243, 3552, 6);
        }

        public static string 쓢쓦()
        {
            return bj.bw[244] ?? bj.bx(244, 3558, 3);
        }

        /// <summary>
        /// Here the alternation breaks: slots 244, 245 and 246 are all 3 bytes (at 3558, 3561 and
        /// 3564), followed by the 4-byte slot 247 at 3567.
        /// </summary>
        public static string 쓢쒂()
        {
            return bj.bw[245] ?? bj.bx(245, 3561, 3);
        }

        public static string 쓢쒩()
        {
            return bj.bw[246] ?? bj.bx(246, 3564, 3);
        }

        public static string 쓢쓉()
        {
            return bj.bw[247] ?? bj.bx(247, 3567, 4);
        }

        public static string 쓢쒘()
        {
            return bj.bw[248] ?? bj.bx(248, 3571, 3);
        }

        /// <summary>
        /// Slot 249 is 2 bytes, 3574 to 3575, between two 3-byte slots.
        /// </summary>
        public static string 쓢쑿()
        {
            return bj.bw[249] ?? bj.bx(249, 3574, 2);
        }

        public static string 쓢쒠()
        {
            return bj.bw[250] ?? bj.bx(250, 3576, 3);
        }

        public static string 쓢쒯()
        {
            return bj.bw[251] ?? bj.bx(251, 3579, 4);
        }

        public static string 쓢쒒()
        {
            return bj.bw[252] ?? bj.bx(252, 3583, 3);
        }

        public static string 쓢쓕()
        {
            return bj.bw[253] ?? bj.bx(253, 3586, 9);
        }

        public static string 쓢쒞()
        {
            return bj.bw[254] ?? bj.bx(254, 3595, 3);
        }

        public static string 쓢쓋()
        {
            return bj.bw[255] ?? bj.bx(255, 3598, 13);
        }

        public static string 쓀쒵()
        {
            return bj.bw[256] ?? bj.bx(256, 3611, 3);
        }

        /// <summary>
        /// Slot 257 takes 12 bytes at 3614, right after the 3-byte slot 256 that covered 3611
        /// through 3613.
        /// </summary>
        public static string 쓀쓢()
        {
            return bj.bw[257] ?? bj.bx(257, 3614, 12);
        }

        public static string 쓀쓀()
        {
            return bj.bw[258] ?? bj.bx(258, 3626, 3);
        }

        public static string 쓀쓴()
        {
            return bj.bw[259] ?? bj.bx(259, 3629, 8);
        }

        public static string 쓀쒇()
        {
            return bj.bw[260] ?? bj.bx(260, 3637, 3);
        }

        public static string 쓀쑻()
        {
            return bj.bw[261] ?? bj.bx(261, 3640, 15);
        }

        public static string 쓀쒁()
        {
            return bj.bw[262] ?? bj.bx(262, 3655, 3);
        }

        public static string 쓀쓺()
        {
            return bj.bw[263] ?? bj.bx(263, 3658, 4);
        }

        public static string 쓀쓠()
        {
            return bj.bw[264] ?? bj.bx(264, 3662, 3);
        }

        public static string 쓀쒤()
        {
            return bj.bw[265] ?? bj.bx(265, 3665, 7);
        }

        public static string 쓀쓖()
        {
            return bj.bw[266] ?? bj.bx(266, 3672, 3);
        }

        public static string 쓀쓯()
        {
            return bj.bw[267] ?? bj.bx(267, 3675, 10);
        }

        public static string 쓀쒉()
        {
            return bj.bw[268] ?? bj.bx(268, 3685, 3);
        }

        public static string 쓀쒊()
        {
            return bj.bw[269] ?? bj.bx(269, 3688, 17);
        }

        public static string 쓀쓏()
        {
            return bj.bw[270] ?? bj.bx(270, 3705, 3);
        }

        public static string 쓀쒹()
        {
            return bj.bw[271] ?? bj.bx(271, 3708, 18);
        }

        public static string 쓀쒜()
        {
            return bj.bw[272] ?? bj.bx(272, 3726, 3);
        }

        public static string 쓀쒌()
        {
            return bj.bw[273] ?? bj.bx(273, 3729, 15);
        }

        public static string 쓀쒿()
        {
            return bj.bw[274] ?? bj.bx(274, 3744, 3);
        }

        public static string 쓀쓮()
        {
            return bj.bw[275] ?? bj.bx(275, 3747, 5);
        }

        public static string 쓀쑾()
        {
            return bj.bw[276] ?? bj.bx(276, 3752, 3);
        }

        public static string 쓀쓎()
        {
            return bj.bw[277] ?? bj.bx(277, 3755, 6);
        }

        public static string 쓀쓤()
        {
            return bj.bw[278] ?? bj.bx(278, 3761, 3);
        }

        public static string 쓀쒮()
        {
            return bj.bw[279] ?? bj.bx(279, 3764, 4);
        }

        /// <summary>
        /// Slot 280 ends the run of short entries with a 13-byte slice at 3768, following slot
        /// 279's 4 bytes at 3764.
        /// </summary>
        public static string 쓀쒏()
        {
            return bj.bw[280] ?? bj.bx(280, 3768, 13);
        }

        public static string 쓀쒥()
        {
            return bj.bw[281] ?? bj.bx(281, 3781, 17);
        }

        public static string 쓀쒀()
        {
            return bj.bw[282] ?? bj.bx(282, 3798, 5);
        }

        public static string 쓀쒍()
        {
            return bj.bw[283] ?? bj.bx(283, 3803, 6);
        }

        /// <summary>
        /// Covers 184 bytes from 3809, bytes 3809 through 3992; slot 285 then starts at 3993.
        /// </summary>
        public static string 쓀쑽()
        {
            return bj.bw[284] ?? bj.bx(284, 3809, 184);
        }

        public static string 쓀쓈()
        {
            return bj.bw[285] ?? bj.bx(285, 3993, 17);
        }

        public static string 쓀쓛()
        {
            return bj.bw[286] ?? bj.bx(286, 4010, 16);
        }

        public static string 쓀쓸()
        {
            return bj.bw[287] ?? bj.bx(287, 4026, 22);
        }

        public static string 쓀쒄()
        {
            return bj.bw[288] ?? bj.bx(288, 4048, 28);
        }

        public static string 쓀쒓()
        {
            return bj.bw[289] ?? bj.bx(289, 4076, 5);
        }

        public static string 쓀쒦()
        {
            return bj.bw[290] ?? bj.bx(290, 4081, 3);
        }

        /// <summary>
        /// Covers 49 bytes, 4084 through 4132.
        /// </summary>
        public static string 쓀쓧()
        {
            return bj.bw[291] ?? bj.bx(291, 4084, 49);
        }

        public static string 쓀쓗()
        {
            return bj.bw[292] ?? bj.bx(292, 4133, 15);
        }

        public static string 쓀쒷()
        {
            return bj.bw[293] ?? bj.bx(293, 4148, 21);
        }

        public static string 쓀쓝()
        {
            return bj.bw[294] ?? bj.bx(294, 4169, 9);
        }

        /// <summary>
        /// Covers 30 bytes, 4178 through 4207, and slot 296 starts at 4208.
        /// </summary>
        public static string 쓀쒙()
        {
            return bj.bw[295] ?? bj.bx(295, 4178, 30);
        }

        public static string 쓀쓍()
        {
            return bj.bw[296] ?? bj.bx(296, 4208, 13);
        }

        public static string 쓀쓞()
        {
            return bj.bw[297] ?? bj.bx(297, 4221, 27);
        }

        public static string 쓀쓐()
        {
            return bj.bw[298] ?? bj.bx(298, 4248, 17);
        }

        public static string 쓀쓄()
        {
            return bj.bw[299] ?? bj.bx(299, 4265, 17);
        }

        /// <summary>
        /// Covers 121 bytes from 4282, ending at 4402; slot 301 starts at 4403.
        /// </summary>
        public static string 쓀쒲()
        {
            return bj.bw[300] ?? bj.bx(300, 4282, 121);
        }

        public static string 쓀쒟()
        {
            return bj.bw[301] ?? bj.bx(301, 4403, 15);
        }

        public static string 쓀쒫()
        {
            return bj.bw[302] ?? bj.bx(302, 4418, 15);
        }

        public static string 쓀쓳()
        {
            return bj.bw[303] ?? bj.bx(303, 4433, 16);
        }

        public static string 쓀쒑()
        {
            return bj.bw[304] ?? bj.bx(304, 4449, 16);
        }

        /// <summary>
        /// Slots 305 through 308 are each 15 bytes, at 4465, 4480, 4495 and 4510, a steady 15-byte
        /// stride that hands off to slot 309 at 4525.
        /// </summary>
        public static string 쓀쓌()
        {
            return bj.bw[305] ?? bj.bx(305, 4465, 15);
        }

        public static string 쓀쓑()
        {
            return bj.bw[306] ?? bj.bx(306, 4480, 15);
        }

        public static string 쓀쒐()
        {
            return bj.bw[307] ?? bj.bx(307, 4495, 15);
        }

        public static string 쓀쓷()
        {
            return bj.bw[308] ?? bj.bx(308, 4510, 15);
        }

        public static string 쓀쓵()
        {
            return bj.bw[309] ?? bj.bx(309, 4525, 20);
        }

        public static string 쓀쒢()
        {
            return bj.bw[310] ?? bj.bx(310, 4545, 18);
        }

        public static string 쓀쓡()
        {
            return bj.bw[311] ?? bj.bx(311, 4563, 15);
        }

        public static string 쓀쓒()
        {
            return bj.bw[312] ?? bj.bx(312, 4578, 9);
        }

        public static string 쓀쓹()
        {
            return bj.bw[313] ?? bj.bx(313, 4587, 16);
        }

        public static string 쓀쓪()
        {
            return bj.bw[314] ?? bj.bx(314, 4603, 18);
        }

        /// <summary>
        /// Slots 315 and 316 are 22 and 23 bytes, covering 4621–4642 and 4643–4665.
        /// </summary>
        public static string 쓀쓘()
        {
            return bj.bw[315] ?? bj.bx(315, 4621, 22);
        }

        public static string 쓀쓜()
        {
            return bj.bw[316] ?? bj.bx(316, 4643, 23);
        }

        public static string 쓀쒻()
        {
            return bj.bw[317] ?? bj.bx(317, 4666, 15);
        }

        public static string 쓀쒗()
        {
            return bj.bw[318] ?? bj.bx(318, 4681, 13);
        }

        public static string 쓀쒳()
        {
            return bj.bw[319] ?? bj.bx(319, 4694, 14);
        }

        public static string 쓀쒴()
        {
            return bj.bw[320] ?? bj.bx(320, 4708, 11);
        }

        public static string 쓀쒸()
        {
            return bj.bw[321] ?? bj.bx(321, 4719, 12);
        }

        public static string 쓀쒋()
        {
            return bj.bw[322] ?? bj.bx(322, 4731, 12);
        }

        public static string 쓀쒆()
        {
            return bj.bw[323] ?? bj.bx(323, 4743, 8);
        }

        public static string 쓀쒱()
        {
            return bj.bw[324] ?? bj.bx(324, 4751, 7);
        }

        public static string 쓀쓩()
        {
            return bj.bw[325] ?? bj.bx(325, 4758, 26);
        }

        /// <summary>
        /// Slots 326 and 327 are both 30 bytes, at 4784 and 4814, so slot 328 starts at 4844.
        /// </summary>
        public static string 쓀쒅()
        {
            return bj.bw[326] ?? bj.bx(326, 4784, 30);
        }

        public static string 쓀쓭()
        {
            return bj.bw[327] ?? bj.bx(327, 4814, 30);
        }

        public static string 쓀쒖()
        {
            return bj.bw[328] ?? bj.bx(328, 4844, 18);
        }

        public static string 쓀쓶()
        {
            return bj.bw[329] ?? bj.bx(329, 4862, 22);
        }

        public static string 쓀쓂()
        {
            return bj.bw[330] ?? bj.bx(330, 4884, 21);
        }

        public static string 쓀쒽()
        {
            return bj.bw[331] ?? bj.bx(331, 4905, 19);
        }

        public static string 쓀쓨()
        {
            return bj.bw[332] ?? bj.bx(332, 4924, 26);
        }

        /// <summary>
        /// Slots 333 and 334 are both 29 bytes, at 4950 and 4979, with slot 335 starting at 5008.
        /// </summary>
        public static string 쓀쒎()
        {
            return bj.bw[333] ?? bj.bx(333, 4950, 29);
        }

        public static string 쓀쓔()
        {
            return bj.bw[334] ?? bj.bx(334, 4979, 29);
        }

        public static string 쓀쓓()
        {
            return bj.bw[335] ?? bj.bx(335, 5008, 24);
        }

        public static string 쓀쓫()
        {
            return bj.bw[336] ?? bj.bx(336, 5032, 14);
        }

        public static string 쓀쑼()
        {
            return bj.bw[337] ?? bj.bx(337, 5046, 13);
        }

        /// <summary>
        /// The last slot in the table: index 338, bytes 5059 through 5072. Its end, 5073, is the
        /// minimum length bv must have, and 338 is the highest index bw must accept.
        /// </summary>
        public static string 쓀쒬()
        {
            return bj.bw[338] ?? bj.bx(338, 5059, 14);
        }

        /// <summary>
        /// Decodes length bytes of bv starting at offset as UTF-8, stores the result at bw[index]
        /// and returns it. It does not check the slot first; accessors reach it only through ??, so
        /// it runs only when the slot is null. It does not validate its arguments either. A
        /// negative range, or one running past bv, raises ArgumentOutOfRangeException from
        /// GetString, while a bad index raises IndexOutOfRangeException only after decoding. The
        /// index must match the accessor's own slot, or another accessor's cached value would be
        /// overwritten.
        /// </summary>
        private static string bx(int index, int offset, int length)
        {
            // Encoding.UTF8 replaces malformed byte sequences with U+FFFD instead of throwing. A
            // slice boundary that splits a multi-byte character still yields a string, with
            // replacement characters at the cut.
            string text = Encoding.UTF8.GetString(bj.bv, offset, length);
            // Storing before returning is what lets later calls skip decoding. Without this write,
            // every call would decode and allocate a fresh string.
            bj.bw[index] = text;
            return text;
        }

        /// <summary>
        /// Slot 0 starts the byte buffer at offset 0 and covers bytes 0 through 10. Although
        /// declared after bx, slots 0–40 are the start of the sequence; slot 40 ends at 620, and
        /// slot 41, declared first in the class, starts at 621.
        /// </summary>
        public static string 쒵()
        {
            return bj.bw[0] ?? bj.bx(0, 0, 11);
        }

        /// <summary>
        /// Covers 9 bytes, 11 through 19; offset 11 is slot 0's start of 0 plus its length of 11.
        /// </summary>
        public static string 쓢()
        {
            return bj.bw[1] ?? bj.bx(1, 11, 9);
        }

        /// <summary>
        /// Covers 3 bytes, 20 through 22, so slot 3 begins at 23.
        /// </summary>
        public static string 쓀()
        {
            return bj.bw[2] ?? bj.bx(2, 20, 3);
        }

        public static string 쓴()
        {
            return bj.bw[3] ?? bj.bx(3, 23, 8);
        }

        public static string 쒇()
        {
            return bj.bw[4] ?? bj.bx(4, 31, 15);
        }

        public static string 쑻()
        {
            return bj.bw[5] ?? bj.bx(5, 46, 20);
        }

        public static string 쒁()
        {
            return bj.bw[6] ?? bj.bx(6, 66, 13);
        }

        public static string 쓺()
        {
            return bj.bw[7] ?? bj.bx(7, 79, 23);
        }

        public static string 쓠()
        {
            return bj.bw[8] ?? bj.bx(8, 102, 20);
        }

        /// <summary>
        /// Slots 9 and 10 are both 31 bytes, covering 122–152 and 153–183.
        /// </summary>
        public static string 쒤()
        {
            return bj.bw[9] ?? bj.bx(9, 122, 31);
        }

        public static string 쓖()
        {
            return bj.bw[10] ?? bj.bx(10, 153, 31);
        }

        public static string 쓯()
        {
            return bj.bw[11] ?? bj.bx(11, 184, 27);
        }

        public static string 쒉()
        {
            return bj.bw[12] ?? bj.bx(12, 211, 24);
        }

        /// <summary>
        /// Covers 35 bytes at 235, the longest among slots 0–40, ending at 269.
        /// </summary>
        public static string 쒊()
        {
            return bj.bw[13] ?? bj.bx(13, 235, 35);
        }

        public static string 쓏()
        {
            return bj.bw[14] ?? bj.bx(14, 270, 11);
        }

        public static string 쒹()
        {
            return bj.bw[15] ?? bj.bx(15, 281, 10);
        }

        public static string 쒜()
        {
            return bj.bw[16] ?? bj.bx(16, 291, 13);
        }

        public static string 쒌()
        {
            return bj.bw[17] ?? bj.bx(17, 304, 24);
        }

        public static string 쒿()
        {
            return bj.bw[18] ?? bj.bx(18, 328, 15);
        }

        public static string 쓮()
        {
            return bj.bw[19] ?? bj.bx(19, 343, 22);
        }

        public static string 쑾()
        {
            return bj.bw[20] ?? bj.bx(20, 365, 26);
        }

        public static string 쓎()
        {
            return bj.bw[21] ?? bj.bx(21, 391, 11);
        }

        public static string 쓤()
        {
            return bj.bw[22] ?? bj.bx(22, 402, 6);
        }

        public static string 쒮()
        {
            return bj.bw[23] ?? bj.bx(23, 408, 11);
        }

        public static string 쒏()
        {
            return bj.bw[24] ?? bj.bx(24, 419, 9);
        }

        public static string 쒥()
        {
            return bj.bw[25] ?? bj.bx(25, 428, 11);
        }

        public static string 쒀()
        {
            return bj.bw[26] ?? bj.bx(26, 439, 13);
        }

        public static string 쒍()
        {
            return bj.bw[27] ?? bj.bx(27, 452, 20);
        }

        public static string 쑽()
        {
            return bj.bw[28] ?? bj.bx(28, 472, 25);
        }

        public static string 쓈()
        {
            return bj.bw[29] ?? bj.bx(29, 497, 10);
        }

        public static string 쓛()
        {
            return bj.bw[30] ?? bj.bx(30, 507, 9);
        }

        public static string 쓸()
        {
            return bj.bw[31] ?? bj.bx(31, 516, 23);
        }

        public static string 쒄()
        {
            return bj.bw[32] ?? bj.bx(32, 539, 8);
        }

        public static string 쒓()
        {
            return bj.bw[33] ?? bj.bx(33, 547, 6);
        }

        public static string 쒦()
        {
            return bj.bw[34] ?? bj.bx(34, 553, 8);
        }

        public static string 쓧()
        {
            return bj.bw[35] ?? bj.bx(35, 561, 11);
        }

        public static string 쓗()
        {
            return bj.bw[36] ?? bj.bx(36, 572, 12);
        }

        public static string 쒷()
        {
            return bj.bw[37] ?? bj.bx(37, 584, 10);
        }

        public static string 쓝()
        {
            return bj.bw[38] ?? bj.bx(38, 594, 11);
        }

        public static string 쒙()
        {
            return bj.bw[39] ?? bj.bx(39, 605, 12);
        }

        /// <summary>
        /// The final slot of the 0–40 run: 4 bytes at 617, ending at 620, so the sequence continues
        /// with slot 41 at 621.
        /// </summary>
        public static string 쓍()
        {
            return bj.bw[40] ?? bj.bx(40, 617, 4);
        }
    }
}
