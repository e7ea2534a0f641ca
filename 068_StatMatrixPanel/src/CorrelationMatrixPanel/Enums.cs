/*
 * Declares enums for cell, loader and matrix states, two loader callback delegates, and a static
 * table that holds 153 strings as one encoded byte array. The table's static constructor restores
 * that array in place once, before any getter can run. Each GetN then cuts a fixed offset and byte
 * count out of the array, decodes it as UTF-8 and stores the result in slot N of a parallel cache,
 * so later calls skip decoding. The slices sit back to back, and together they cover the whole
 * array.
 */
using System.Runtime.InteropServices;
using TradingPlatform.BusinessLayer;

namespace CorrelationMatrixPanel
{
    /// <summary>
    /// Each member is an int-backed enum constant counted from 0 in declaration order. Lowercase
    /// reuses Working's value, so the type has three distinct values but four names.
    /// </summary>
    public enum CellState
    {
        /// <summary>
        /// Working is 0, which is also the value a new CellState field or array element holds
        /// before anything is assigned.
        /// </summary>
        Working,
        /// <summary>
        /// Dublicate is 1 and Diagonal is 2, taken from their order after Working.
        /// </summary>
        Dublicate,
        Diagonal,
        /// <summary>
        /// Lowercase = Working makes Lowercase a second name for 0, not a fourth value. Lowercase
        /// == CellState.Working is true, and a switch cannot have case labels for both, since they
        /// are the same constant. Enum.ToString on 0 may return either name, so code should not
        /// rely on the text produced for this value.
        /// </summary>
        Lowercase = Working
    }
    /// <summary>
    /// Any void method with a (string, int, int) parameter list can be assigned here. This
    /// declaration does not say whether index is 0- or 1-based relative to totalCount, so read the
    /// invoking code before deriving a progress fraction from the two.
    /// </summary>
    public delegate void LoaderAction(string symbolName, int index, int totalCount);
    /// <summary>
    /// The handler receives one HistoricalData object from TradingPlatform.BusinessLayer and
    /// returns void, so it has no way to report a failure back through this signature.
    /// </summary>
    public delegate void LoaderResponce(HistoricalData historicalData);
    public enum LoaderStatus
    {
        Ready,
        Loading,
        /// <summary>
        /// Idle = Ready makes Idle another name for 0. A status compares equal to both, and
        /// ToString on 0 may print either name.
        /// </summary>
        Idle = Ready
    }
    /// <summary>
    /// This enum has the same shape as LoaderStatus (Ready 0, Calculation 1, Idle as an alias of
    /// 0), but it is a separate type. Converting between the two needs an explicit cast, which maps
    /// by number, so MatrixStatus.Calculation would become LoaderStatus.Loading.
    /// </summary>
    public enum MatrixStatus
    {
        Ready,
        Calculation,
        Idle = Ready
    }
}
namespace StatMatrixPanel.EncodedStrings
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class StringTable
    {
        /// <summary>
        /// Holds the bytes of every string end to end, 2025 in all. The static constructor fills
        /// the array and rewrites it in place; after that, Decode only reads from it. Because the
        /// field is internal and not readonly, other code in the assembly can replace or edit it,
        /// which would change what any not-yet-cached getter returns.
        /// </summary>
        internal static byte[] Bytes;

        /// <summary>
        /// Has one slot per getter, 153 in all, indexed by the N in GetN, and null means the slot
        /// is not decoded yet. A filled slot is returned unchanged from then on, so a later change
        /// to Bytes does not affect a getter that has already run.
        /// </summary>
        internal static string[] Cache;

        /// <summary>
        /// Every getter calls this method. It turns count bytes starting at offset into a string
        /// using UTF-8, stores it at Cache[index] and returns it. count is measured in bytes, not
        /// characters, so a slice holding multi-byte characters gives a string shorter than count.
        /// GetString throws ArgumentOutOfRangeException if offset plus count runs past the
        /// 2025-byte array.
        /// </summary>
        private static string Decode(int index, int offset, int count)
        {
            string text = System.Text.Encoding.UTF8.GetString(Bytes, offset, count);
            // Storing the result here is what lets the getters' null check skip decoding on later
            // calls. Two threads that reach an empty slot at the same moment may both decode it
            // and both write it.
            Cache[index] = text;
            return text;
        }

        /// <summary>
        /// Every getter follows this pattern: return the cached string, or decode it on first use.
        /// Get0 reads bytes 0 to 12 (offset 0, count 13), and Get1 starts at 13 = 0 + 13. In
        /// general, each offset is the previous offset plus the previous count.
        /// </summary>
        public static string Get0()
        {
            return Cache[0] ?? Decode(0,0,13);
        }

        public static string Get1()
        {
            return Cache[1] ?? Decode(1,13,15);
        }

        /// <summary>
        /// Offset 28 comes from Get1's 13 + 15. This slice covers bytes 28 to 38, so Get3 begins at
        /// 39.
        /// </summary>
        public static string Get2()
        {
            return Cache[2] ?? Decode(2,28,11);
        }

        public static string Get3()
        {
            return Cache[3] ?? Decode(3,39,3);
        }

        public static string Get4()
        {
            return Cache[4] ?? Decode(4,42,21);
        }

        public static string Get5()
        {
            return Cache[5] ?? Decode(5,63,6);
        }

        public static string Get6()
        {
            return Cache[6] ?? Decode(6,69,11);
        }

        public static string Get7()
        {
            return Cache[7] ?? Decode(7,80,5);
        }

        /// <summary>
        /// A count of 0 reads no bytes and gives an empty string. That string is not null, so it is
        /// cached, and ?? skips Decode on later calls. Because this slice uses no bytes, Get9
        /// starts at the same offset, 85.
        /// </summary>
        public static string Get8()
        {
            return Cache[8] ?? Decode(8,85,0);
        }

        /// <summary>
        /// Offset 85 with count 35 covers bytes 85 to 119, which is why Get10 starts at 120.
        /// </summary>
        public static string Get9()
        {
            return Cache[9] ?? Decode(9,85,35);
        }

        public static string Get10()
        {
            return Cache[10] ?? Decode(10,120,4);
        }

        public static string Get11()
        {
            return Cache[11] ?? Decode(11,124,13);
        }

        public static string Get12()
        {
            return Cache[12] ?? Decode(12,137,13);
        }

        public static string Get13()
        {
            return Cache[13] ?? Decode(13,150,13);
        }

        public static string Get14()
        {
            return Cache[14] ?? Decode(14,163,12);
        }

        public static string Get15()
        {
            return Cache[15] ?? Decode(15,175,12);
        }

        public static string Get16()
        {
            return Cache[16] ?? Decode(16,187,8);
        }

        public static string Get17()
        {
            return Cache[17] ?? Decode(17,195,5);
        }

        public static string Get18()
        {
            return Cache[18] ?? Decode(18,200,9);
        }

        public static string Get19()
        {
            return Cache[19] ?? Decode(19,209,2);
        }

        public static string Get20()
        {
            return Cache[20] ?? Decode(20,211,8);
        }

        public static string Get21()
        {
            return Cache[21] ?? Decode(21,219,2);
        }

        public static string Get22()
        {
            return Cache[22] ?? Decode(22,221,3);
        }

        public static string Get23()
        {
            return Cache[23] ?? Decode(23,224,2);
        }

        /// <summary>
        /// Offset 226 with count 28 covers bytes 226 to 253 and ends just before Get25's single
        /// byte at 254.
        /// </summary>
        public static string Get24()
        {
            return Cache[24] ?? Decode(24,226,28);
        }

        /// <summary>
        /// This is a one-byte slice at offset 254. The key applied to that byte at load time was
        /// 254 ^ 0xAA, that is 0xFE ^ 0xAA = 0x54.
        /// </summary>
        public static string Get25()
        {
            return Cache[25] ?? Decode(25,254,1);
        }

        /// <summary>
        /// This slice covers bytes 255 to 257, crossing the point where the index passes 255. For
        /// index 256 the key is (0x100 ^ 0xAA) cut to a byte, which is 0xAA, the same as for index
        /// 0, so the key sequence repeats every 256 bytes.
        /// </summary>
        public static string Get26()
        {
            return Cache[26] ?? Decode(26,255,3);
        }

        public static string Get27()
        {
            return Cache[27] ?? Decode(27,258,29);
        }

        public static string Get28()
        {
            return Cache[28] ?? Decode(28,287,13);
        }

        public static string Get29()
        {
            return Cache[29] ?? Decode(29,300,11);
        }

        /// <summary>
        /// This is one of the two longest slices: 131 bytes, from offset 311 to 441, so Get31
        /// begins at 442.
        /// </summary>
        public static string Get30()
        {
            return Cache[30] ?? Decode(30,311,131);
        }

        public static string Get31()
        {
            return Cache[31] ?? Decode(31,442,9);
        }

        public static string Get32()
        {
            return Cache[32] ?? Decode(32,451,12);
        }

        public static string Get33()
        {
            return Cache[33] ?? Decode(33,463,5);
        }

        public static string Get34()
        {
            return Cache[34] ?? Decode(34,468,9);
        }

        public static string Get35()
        {
            return Cache[35] ?? Decode(35,477,17);
        }

        public static string Get36()
        {
            return Cache[36] ?? Decode(36,494,8);
        }

        public static string Get37()
        {
            return Cache[37] ?? Decode(37,502,10);
        }

        public static string Get38()
        {
            return Cache[38] ?? Decode(38,512,7);
        }

        public static string Get39()
        {
            return Cache[39] ?? Decode(39,519,7);
        }

        public static string Get40()
        {
            return Cache[40] ?? Decode(40,526,1);
        }

        public static string Get41()
        {
            return Cache[41] ?? Decode(41,527,35);
        }

        public static string Get42()
        {
            return Cache[42] ?? Decode(42,562,8);
        }

        public static string Get43()
        {
            return Cache[43] ?? Decode(43,570,9);
        }

        public static string Get44()
        {
            return Cache[44] ?? Decode(44,579,10);
        }

        public static string Get45()
        {
            return Cache[45] ?? Decode(45,589,14);
        }

        public static string Get46()
        {
            return Cache[46] ?? Decode(46,603,15);
        }

        public static string Get47()
        {
            return Cache[47] ?? Decode(47,618,9);
        }

        public static string Get48()
        {
            return Cache[48] ?? Decode(48,627,9);
        }

        public static string Get49()
        {
            return Cache[49] ?? Decode(49,636,20);
        }

        public static string Get50()
        {
            return Cache[50] ?? Decode(50,656,22);
        }

        public static string Get51()
        {
            return Cache[51] ?? Decode(51,678,11);
        }

        public static string Get52()
        {
            return Cache[52] ?? Decode(52,689,12);
        }

        public static string Get53()
        {
            return Cache[53] ?? Decode(53,701,17);
        }

        public static string Get54()
        {
            return Cache[54] ?? Decode(54,718,4);
        }

        public static string Get55()
        {
            return Cache[55] ?? Decode(55,722,4);
        }

        public static string Get56()
        {
            return Cache[56] ?? Decode(56,726,19);
        }

        public static string Get57()
        {
            return Cache[57] ?? Decode(57,745,17);
        }

        public static string Get58()
        {
            return Cache[58] ?? Decode(58,762,19);
        }

        public static string Get59()
        {
            return Cache[59] ?? Decode(59,781,28);
        }

        public static string Get60()
        {
            return Cache[60] ?? Decode(60,809,24);
        }

        public static string Get61()
        {
            return Cache[61] ?? Decode(61,833,12);
        }

        public static string Get62()
        {
            return Cache[62] ?? Decode(62,845,10);
        }

        public static string Get63()
        {
            return Cache[63] ?? Decode(63,855,11);
        }

        public static string Get64()
        {
            return Cache[64] ?? Decode(64,866,11);
        }

        public static string Get65()
        {
            return Cache[65] ?? Decode(65,877,12);
        }

        public static string Get66()
        {
            return Cache[66] ?? Decode(66,889,10);
        }

        public static string Get67()
        {
            return Cache[67] ?? Decode(67,899,8);
        }

        public static string Get68()
        {
            return Cache[68] ?? Decode(68,907,9);
        }

        public static string Get69()
        {
            return Cache[69] ?? Decode(69,916,10);
        }

        public static string Get70()
        {
            return Cache[70] ?? Decode(70,926,18);
        }

        public static string Get71()
        {
            return Cache[71] ?? Decode(71,944,10);
        }

        public static string Get72()
        {
            return Cache[72] ?? Decode(72,954,18);
        }

        public static string Get73()
        {
            return Cache[73] ?? Decode(73,972,10);
        }

        public static string Get74()
        {
            return Cache[74] ?? Decode(74,982,18);
        }

        public static string Get75()
        {
            return Cache[75] ?? Decode(75,1000,10);
        }

        public static string Get76()
        {
            return Cache[76] ?? Decode(76,1010,18);
        }

        public static string Get77()
        {
            return Cache[77] ?? Decode(77,1028,10);
        }

        public static string Get78()
        {
            return Cache[78] ?? Decode(78,1038,18);
        }

        public static string Get79()
        {
            return Cache[79] ?? Decode(79,1056,5);
        }

        public static string Get80()
        {
            return Cache[80] ?? Decode(80,1061,11);
        }

        public static string Get81()
        {
            return Cache[81] ?? Decode(81,1072,19);
        }

        public static string Get82()
        {
            return Cache[82] ?? Decode(82,1091,4);
        }

        public static string Get83()
        {
            return Cache[83] ?? Decode(83,1095,20);
        }

        public static string Get84()
        {
            return Cache[84] ?? Decode(84,1115,11);
        }

        public static string Get85()
        {
            return Cache[85] ?? Decode(85,1126,2);
        }

        public static string Get86()
        {
            return Cache[86] ?? Decode(86,1128,18);
        }

        public static string Get87()
        {
            return Cache[87] ?? Decode(87,1146,19);
        }

        public static string Get88()
        {
            return Cache[88] ?? Decode(88,1165,2);
        }

        public static string Get89()
        {
            return Cache[89] ?? Decode(89,1167,1);
        }

        public static string Get90()
        {
            return Cache[90] ?? Decode(90,1168,1);
        }

        public static string Get91()
        {
            return Cache[91] ?? Decode(91,1169,12);
        }

        public static string Get92()
        {
            return Cache[92] ?? Decode(92,1181,5);
        }

        public static string Get93()
        {
            return Cache[93] ?? Decode(93,1186,16);
        }

        public static string Get94()
        {
            return Cache[94] ?? Decode(94,1202,14);
        }

        public static string Get95()
        {
            return Cache[95] ?? Decode(95,1216,11);
        }

        public static string Get96()
        {
            return Cache[96] ?? Decode(96,1227,18);
        }

        public static string Get97()
        {
            return Cache[97] ?? Decode(97,1245,16);
        }

        public static string Get98()
        {
            return Cache[98] ?? Decode(98,1261,16);
        }

        public static string Get99()
        {
            return Cache[99] ?? Decode(99,1277,18);
        }

        public static string Get100()
        {
            return Cache[100] ?? Decode(100,1295,17);
        }

        public static string Get101()
        {
            return Cache[101] ?? Decode(101,1312,17);
        }

        public static string Get102()
        {
            return Cache[102] ?? Decode(102,1329,23);
        }

        /// <summary>
        /// This 60-byte slice covers bytes 1352 to 1411. Each getter carries its own literal offset
        /// rather than taking it from the one before, so a wrong count here changes only this
        /// string. The next getter's start has to be edited by hand to stay aligned.
        /// </summary>
        public static string Get103()
        {
            return Cache[103] ?? Decode(103,1352,60);
        }

        public static string Get104()
        {
            return Cache[104] ?? Decode(104,1412,12);
        }

        public static string Get105()
        {
            return Cache[105] ?? Decode(105,1424,7);
        }

        public static string Get106()
        {
            return Cache[106] ?? Decode(106,1431,23);
        }

        public static string Get107()
        {
            return Cache[107] ?? Decode(107,1454,31);
        }

        public static string Get108()
        {
            return Cache[108] ?? Decode(108,1485,4);
        }

        public static string Get109()
        {
            return Cache[109] ?? Decode(109,1489,19);
        }

        public static string Get110()
        {
            return Cache[110] ?? Decode(110,1508,20);
        }

        public static string Get111()
        {
            return Cache[111] ?? Decode(111,1528,8);
        }

        public static string Get112()
        {
            return Cache[112] ?? Decode(112,1536,13);
        }

        public static string Get113()
        {
            return Cache[113] ?? Decode(113,1549,13);
        }

        public static string Get114()
        {
            return Cache[114] ?? Decode(114,1562,6);
        }

        public static string Get115()
        {
            return Cache[115] ?? Decode(115,1568,6);
        }

        public static string Get116()
        {
            return Cache[116] ?? Decode(116,1574,2);
        }

        public static string Get117()
        {
            return Cache[117] ?? Decode(117,1576,5);
        }

        public static string Get118()
        {
            return Cache[118] ?? Decode(118,1581,1);
        }

        /// <summary>
        /// This slice matches Get30's length of 131 bytes and runs from offset 1582 to 1712, so
        /// Get120 starts at 1713.
        /// </summary>
        public static string Get119()
        {
            return Cache[119] ?? Decode(119,1582,131);
        }

        public static string Get120()
        {
            return Cache[120] ?? Decode(120,1713,6);
        }

        public static string Get121()
        {
            return Cache[121] ?? Decode(121,1719,4);
        }

        public static string Get122()
        {
            return Cache[122] ?? Decode(122,1723,15);
        }

        public static string Get123()
        {
            return Cache[123] ?? Decode(123,1738,8);
        }

        public static string Get124()
        {
            return Cache[124] ?? Decode(124,1746,11);
        }

        public static string Get125()
        {
            return Cache[125] ?? Decode(125,1757,8);
        }

        public static string Get126()
        {
            return Cache[126] ?? Decode(126,1765,9);
        }

        public static string Get127()
        {
            return Cache[127] ?? Decode(127,1774,6);
        }

        public static string Get128()
        {
            return Cache[128] ?? Decode(128,1780,6);
        }

        public static string Get129()
        {
            return Cache[129] ?? Decode(129,1786,6);
        }

        public static string Get130()
        {
            return Cache[130] ?? Decode(130,1792,6);
        }

        public static string Get131()
        {
            return Cache[131] ?? Decode(131,1798,7);
        }

        public static string Get132()
        {
            return Cache[132] ?? Decode(132,1805,5);
        }

        public static string Get133()
        {
            return Cache[133] ?? Decode(133,1810,6);
        }

        public static string Get134()
        {
            return Cache[134] ?? Decode(134,1816,6);
        }

        public static string Get135()
        {
            return Cache[135] ?? Decode(135,1822,7);
        }

        public static string Get136()
        {
            return Cache[136] ?? Decode(136,1829,7);
        }

        public static string Get137()
        {
            return Cache[137] ?? Decode(137,1836,7);
        }

        public static string Get138()
        {
            return Cache[138] ?? Decode(138,1843,8);
        }

        public static string Get139()
        {
            return Cache[139] ?? Decode(139,1851,8);
        }

        public static string Get140()
        {
            return Cache[140] ?? Decode(140,1859,6);
        }

        public static string Get141()
        {
            return Cache[141] ?? Decode(141,1865,7);
        }

        public static string Get142()
        {
            return Cache[142] ?? Decode(142,1872,7);
        }

        public static string Get143()
        {
            return Cache[143] ?? Decode(143,1879,8);
        }

        public static string Get144()
        {
            return Cache[144] ?? Decode(144,1887,9);
        }

        public static string Get145()
        {
            return Cache[145] ?? Decode(145,1896,10);
        }

        public static string Get146()
        {
            return Cache[146] ?? Decode(146,1906,10);
        }

        public static string Get147()
        {
            return Cache[147] ?? Decode(147,1916,7);
        }

        /// <summary>
        /// This 44-byte slice covers bytes 1923 to 1966. Get149 resumes at 1967 = 1923 + 44.
        /// </summary>
        public static string Get148()
        {
            return Cache[148] ?? Decode(148,1923,44);
        }

        public static string Get149()
        {
            return Cache[149] ?? Decode(149,1967,18);
        }

        public static string Get150()
        {
            return Cache[150] ?? Decode(150,1985,25);
        }

        public static string Get151()
        {
            return Cache[151] ?? Decode(151,2010,12);
        }

        /// <summary>
        /// This is the last slice. Offset 2022 plus count 3 ends at 2025, exactly the array's
        /// length, and index 152 is the last slot of the 153-slot cache. Adding a string means
        /// appending bytes to the array, enlarging the cache and adding a getter with the next
        /// offset and index.
        /// </summary>
        public static string Get152()
        {
            return Cache[152] ?? Decode(152,2022,3);
        }
        /// <summary>
        /// The runtime runs this constructor once, before the first access to any static member of
        /// the class. That guarantees the cache exists and the bytes are restored before any getter
        /// or Decode reads them.
        /// </summary>
        static StringTable()
        {
            // The cache needs at least one slot beyond the highest getter index, 152. A smaller
            // array would make the top getters throw IndexOutOfRangeException.
            Cache = new string[153];
            // The array holds 2025 encoded bytes, matching the end of the last slice (2022 + 3).
            // These bytes are not valid text until the loop below rewrites them.
            Bytes = new byte[2025] { 248, 206, 197, 198, 216, 202, 140, 222, 219, 206, 194, 206, 202, 244, 208, 196, 206, 246, 217, 205, 204, 214, 196, 237, 211, 221, 213, 221, 229, 195, 213, 193, 170, 230, 233, 253, 252, 230, 244, 222, 207, 251, 193, 205, 202, 200, 211, 218, 215, 218, 214, 204, 223, 211, 195, 222, 192, 214, 209, 197, 223, 216, 218, 248, 139, 159, 154, 128, 150, 128, 130, 174, 135, 143, 140, 162, 138, 142, 135, 142, 140, 154, 148, 140, 155, 172, 137, 159, 129, 144, 130, 152, 148, 146, 220, 210, 167, 170, 188, 187, 167, 183, 235, 225, 226, 228, 175, 175, 133, 162, 168, 169, 153, 183, 177, 186, 181, 248, 245, 230, 191, 178, 185, 191, 185, 185, 183, 186, 68, 95, 77, 81, 90, 66, 73, 67, 87, 80, 89, 76, 68, 72, 72, 122, 86, 84, 87, 82, 75, 79, 79, 68, 95, 81, 95, 93, 69, 104, 88, 92, 121, 127, 123, 122, 122, 96, 124, 82, 110, 108, 97, 101, 111, 105, 99, 118, 99, 118, 122, 118, 114, 64, 127, 113, 119, 114, 98, 97, 100, 126, 123, 103, 3, 31, 17, 27, 15, 1, 11, 8, 3, 15, 7, 14, 20, 14, 16, 13, 23, 15, 30, 56, 26, 27, 53, 9, 23, 30, 88, 93, 86, 91, 84, 82, 109, 98, 27, 44, 58, 24, 35, 63, 41, 42, 46, 38, 21, 34, 40, 32, 57, 47, 61, 61, 29, 58, 48, 49, 17, 60, 60, 62, 36, 127, 115, 114, 134, 139, 251, 204, 218, 235, 197, 204, 197, 204, 206, 192, 202, 244, 193, 201, 223, 216, 204, 220, 218, 252, 217, 209, 222, 240, 223, 221, 217, 197, 156, 246, 230, 238, 233, 251, 218, 238, 238, 225, 231, 171, 169, 186, 199, 227, 224, 165, 233, 226, 245, 251, 241, 243, 239, 222, 168, 207, 215, 248, 226, 251, 245, 247, 199, 185, 157, 135, 128, 138, 158, 177, 128, 150, 137, 141, 130, 148, 184, 215, 153, 163, 205, 187, 176, 179, 172, 161, 195, 175, 147, 157, 159, 146, 154, 129, 150, 191, 173, 187, 163, 166, 162, 172, 174, 159, 164, 164, 176, 162, 168, 170, 170, 182, 189, 183, 170, 131, 140, 175, 183, 160, 181, 191, 162, 182, 160, 188, 69, 69, 100, 72, 87, 74, 94, 113, 114, 79, 85, 70, 11, 78, 74, 86, 102, 107, 89, 87, 91, 83, 79, 97, 97, 71, 81, 69, 123, 86, 64, 71, 99, 115, 88, 104, 96, 106, 96, 81, 81, 119, 97, 117, 75, 102, 112, 119, 115, 99, 72, 120, 112, 122, 112, 51, 113, 96, 83, 125, 115, 118, 102, 53, 11, 7, 4, 40, 9, 8, 30, 8, 5, 2, 20, 8, 9, 9, 68, 55, 27, 21, 31, 28, 63, 19, 27, 18, 0, 10, 4, 25, 27, 36, 28, 26, 61, 100, 32, 32, 42, 42, 108, 57, 45, 44, 44, 35, 39, 53, 23, 32, 46, 47, 49, 55, 57, 44, 63, 50, 62, 38, 61, 63, 24, 54, 57, 48, 216, 196, 223, 231, 207, 194, 201, 233, 199, 207, 197, 213, 195, 135, 155, 228, 200, 222, 152, 192, 209, 202, 156, 206, 199, 193, 213, 145, 207, 216, 193, 149, 253, 234, 230, 253, 174, 251, 227, 173, 225, 239, 229, 224, 244, 167, 229, 233, 246, 164, 219, 216, 210, 211, 222, 220, 209, 216, 192, 208, 196, 214, 217, 208, 190, 174, 186, 185, 175, 189, 173, 160, 167, 183, 165, 179, 212, 183, 150, 140, 149, 137, 145, 141, 135, 175, 144, 136, 149, 154, 158, 162, 147, 155, 145, 150, 190, 174, 172, 154, 183, 162, 174, 162, 174, 176, 148, 168, 171, 162, 130, 183, 187, 182, 189, 152, 178, 184, 179, 175, 187, 167, 184, 188, 187, 182, 160, 167, 67, 83, 126, 72, 66, 90, 73, 94, 114, 76, 83, 72, 82, 78, 75, 75, 119, 90, 76, 75, 87, 71, 28, 75, 83, 95, 69, 84, 69, 23, 68, 90, 121, 98, 124, 96, 97, 97, 95, 101, 109, 116, 84, 110, 105, 107, 102, 100, 104, 72, 112, 118, 105, 63, 104, 114, 125, 127, 114, 112, 100, 118, 119, 97, 3, 29, 13, 33, 11, 14, 8, 8, 16, 32, 15, 13, 9, 21, 48, 0, 2, 15, 58, 24, 29, 20, 61, 30, 6, 26, 6, 20, 86, 31, 17, 20, 46, 46, 58, 105, 45, 32, 32, 34, 48, 39, 37, 45, 35, 51, 33, 13, 63, 58, 60, 60, 44, 28, 51, 49, 61, 33, 20, 52, 58, 50, 32, 48, 138, 195, 205, 200, 202, 202, 222, 141, 193, 204, 204, 206, 212, 244, 204, 202, 205, 248, 215, 215, 216, 214, 206, 208, 211, 199, 217, 222, 216, 248, 218, 246, 230, 228, 251, 236, 222, 238, 226, 232, 238, 192, 239, 239, 224, 238, 246, 232, 186, 244, 246, 185, 238, 254, 242, 248, 254, 180, 227, 177, 245, 251, 251, 230, 143, 163, 141, 136, 138, 138, 158, 205, 145, 151, 153, 141, 131, 143, 129, 132, 158, 158, 138, 191, 145, 145, 136, 181, 151, 146, 148, 148, 132, 215, 146, 154, 164, 191, 160, 172, 175, 171, 169, 191, 129, 172, 172, 174, 180, 143, 161, 164, 190, 190, 170, 249, 189, 176, 176, 178, 160, 144, 181, 189, 186, 247, 167, 161, 83, 71, 77, 74, 75, 67, 64, 107, 77, 77, 84, 98, 67, 75, 72, 5, 92, 84, 86, 77, 93, 90, 80, 81, 113, 92, 92, 94, 68, 6, 120, 80, 124, 110, 100, 41, 63, 47, 111, 104, 110, 111, 32, 98, 105, 107, 107, 119, 121, 126, 116, 117, 93, 112, 112, 114, 96, 33, 92, 116, 96, 114, 120, 53, 88, 75, 11, 12, 2, 3, 76, 14, 13, 15, 15, 19, 5, 2, 8, 9, 57, 20, 20, 22, 12, 76, 48, 24, 4, 22, 28, 81, 69, 87, 23, 16, 38, 39, 104, 42, 33, 35, 35, 63, 33, 38, 44, 45, 5, 40, 40, 42, 40, 111, 20, 60, 40, 58, 48, 125, 102, 115, 51, 52, 58, 59, 116, 54, 197, 199, 199, 219, 205, 202, 192, 193, 225, 204, 204, 206, 212, 146, 232, 192, 204, 222, 212, 153, 139, 159, 223, 216, 222, 223, 144, 210, 217, 219, 219, 199, 250, 234, 230, 236, 226, 248, 229, 249, 234, 215, 239, 238, 234, 229, 229, 247, 244, 244, 222, 246, 235, 241, 248, 223, 254, 252, 243, 250, 172, 249, 251, 209, 139, 159, 137, 135, 129, 129, 137, 131, 141, 165, 143, 148, 136, 131, 166, 137, 149, 152, 147, 195, 178, 144, 157, 153, 155, 157, 151, 164, 134, 147, 149, 129, 175, 143, 169, 189, 175, 231, 229, 246, 151, 179, 164, 160, 178, 162, 140, 160, 187, 191, 189, 171, 141, 171, 165, 177, 183, 251, 188, 190, 183, 179, 189, 187, 77, 116, 91, 80, 67, 77, 67, 65, 24, 74, 78, 71, 73, 7, 12, 10, 19, 104, 76, 86, 78, 31, 80, 82, 83, 87, 89, 95, 81, 116, 88, 80, 107, 121, 88, 123, 103, 96, 126, 100, 118, 122, 32, 108, 103, 105, 101, 98, 127, 105, 89, 125, 122, 63, 114, 120, 101, 51, 99, 104, 123, 117, 123, 121, 57, 10, 30, 12, 10, 79, 0, 4, 17, 23, 19, 51, 3, 10, 11, 19, 31, 91, 25, 21, 18, 95, 15, 4, 31, 17, 31, 29, 5, 51, 17, 5, 62, 35, 104, 38, 40, 111, 36, 36, 49, 55, 47, 51, 63, 20, 33, 41, 63, 56, 44, 121, 63, 51, 59, 50, 32, 58, 36, 57, 59, 4, 49, 57, 207, 200, 220, 137, 207, 200, 203, 223, 199, 196, 193, 213, 207, 200, 202, 203, 213, 253, 215, 204, 208, 219, 227, 208, 211, 218, 222, 238, 194, 210, 204, 193, 196, 228, 168, 237, 239, 251, 237, 173, 246, 236, 160, 243, 227, 233, 224, 224, 232, 245, 247, 223, 241, 234, 242, 249, 205, 242, 244, 245, 255, 227, 253, 250, 132, 138, 132, 182, 154, 138, 148, 153, 177, 151, 129, 149, 198, 138, 133, 145, 136, 146, 128, 217, 137, 150, 144, 145, 210, 145, 149, 209, 146, 158, 135, 133, 166, 170, 177, 172, 170, 239, 163, 163, 161, 166, 224, 182, 163, 231, 172, 164, 172, 190, 248, 173, 182, 186, 252, 175, 183, 162, 165, 184, 164, 178, 176, 245, 78, 74, 92, 72, 66, 64, 77, 73, 75, 77, 71, 126, 82, 66, 92, 81, 118, 84, 89, 93, 87, 81, 91, 81, 93, 82, 84, 88, 88, 80, 107, 84, 110, 111, 97, 125, 103, 96, 98, 108, 110, 92, 116, 100, 126, 115, 87, 96, 110, 79, 113, 109, 114, 122, 90, 114, 96, 87, 121, 112, 113, 120, 122, 116, 6, 40, 13, 5, 2, 28, 68, 74, 25, 83, 29, 70, 79, 49, 13, 0, 13, 40, 1, 20, 28, 16, 16, 14, 62, 28, 31, 26, 3, 7, 36, 25, 63, 44, 33, 39, 25, 6, 2, 9, 13, 20, 31, 17, 9, 20, 13, 17, 19, 20, 22, 6, 10, 6, 12, 24, 2, 28, 3, 24, 2, 30, 27, 27, 249, 206, 201, 219, 205, 199, 254, 200, 211, 214, 197, 210, 210, 244, 193, 201, 223, 216, 204, 208, 209, 209, 241, 210, 214, 214, 228, 208, 222, 216, 217, 212, 228, 228, 250, 228, 239, 227, 252, 245, 240, 228, 226, 224, 174, 171, 199, 191, 198, 220, 241, 237, 242, 254, 254, 176, 192, 230, 254, 255, 243, 229, 200, 247, 159, 130, 132, 141, 157, 179, 222, 142, 186, 214, 162, 175, 170, 183, 184, 212, 166, 152, 148, 144, 155, 145, 136, 161, 134, 150, 130, 156, 159, 153, 149, 153, 150, 175, 173, 191, 171, 163, 163, 189, 175, 166, 174, 181, 154, 151, 182, 160, 169, 190, 182, 173, 191, 171, 181, 178, 188, 159, 177, 168, 179, 165, 136, 133, 70, 94, 79, 4, 71, 65, 95, 113, 114, 66, 78, 68, 74, 84, 120, 118, 78, 90, 76, 116, 95, 75, 78, 84, 74, 99, 81, 95, 83, 91, 104, 99, 99, 110, 127, 122, 82, 91, 109, 111, 110, 102, 86, 104, 99, 112, 42, 102, 105, 72, 97, 116, 124, 112, 112, 81, 119, 117, 100, 67, 127, 112, 124, 97, 74, 67, 12, 12, 8, 14, 25, 1, 22, 74, 45, 8, 20, 21, 11, 23, 31, 31, 59, 22, 12, 13, 25, 17, 19, 7, 25, 30, 24, 37, 84, 6, 59, 62, 41, 59, 43, 124, 124, 109, 47, 42, 46, 52, 50, 34, 117, 101, 50, 52, 45, 43, 108, 127, 52, 50, 39, 33, 100, 113, 62, 56, 33, 39, 156, 139, 192, 198, 219, 221, 157, 159, 130, 203, 207, 212, 212, 150, 132, 193, 219, 194, 139, 153, 218, 222, 197, 206, 135, 147, 212, 208, 207, 196, 133, 133, 170, 239, 233, 240, 253, 189, 188, 173, 230, 226, 249, 242, 183, 167, 233, 234, 244, 239, 240, 170, 190, 242, 243, 243, 230, 251, 227, 167, 182, 250, 251, 251, 158, 131, 155, 216, 206, 150, 137, 140, 144, 208, 192, 152, 131, 134, 150, 150, 207, 219, 129, 156, 159, 141, 143, 204, 210, 158, 153, 159, 131, 131, 145, 192, 234, 166, 161, 167, 187, 187, 169, 190, 243, 246, 224, 172, 175, 169, 177, 177, 191, 168, 235, 233, 254, 178, 181, 179, 167, 167, 181, 162, 226, 247, 188, 186, 95, 89, 91, 102, 64, 74, 12, 66, 80, 3, 66, 78, 82, 79, 4, 74, 92, 27, 76, 81, 91, 31, 79, 68, 95, 81, 95, 93, 69, 23, 85, 71, 111, 43, 108, 96, 125, 108, 99, 99, 108, 102, 99, 117, 99, 99, 42, 75, 117, 59, 124, 120, 106, 126, 60, 124, 100, 114, 121, 125, 119, 117, 120, 112, 68, 57, 13, 4, 1, 25, 9, 62, 27, 14, 2, 14, 10, 79, 31, 6, 31, 23, 20, 48, 16, 27, 25, 5, 72, 83, 92, 81, 4, 24, 3, 60, 36, 47, 45, 49, 116, 111, 108, 48, 107 };
            // The loop visits every index once, so each byte gets a key that depends only on its
            // position.
            for (int i = 0; i < Bytes.Length; i++)
            {
                // Each byte is XORed with i ^ 0xAA, cut to a byte. For i = 1 the key is 0xAB, and
                // for i = 0x10 it is 0xBA. XOR undoes itself, so running the loop a second time
                // would bring back the encoded form; it must run exactly once.
                Bytes[i] ^= (byte)(i ^ 0xAA);
            }
        }
    }
}
