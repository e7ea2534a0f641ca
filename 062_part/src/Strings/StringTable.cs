/*
 * Serves 114 fixed strings from one byte array, each fetched by a numbered getter and decoded as
 * UTF-8 on first use only. The static constructor allocates the cache and transforms every byte of
 * EncodedData in place before any getter can run. Each getter passes its own index, byte offset
 * and byte length to Decode, which slices the array, converts the slice, stores the result in
 * Cache and returns it. Later calls with a filled slot return the stored string without touching
 * the bytes. The slices are laid end to end, from offset 0 up to byte 2116.
 */
using System.Runtime.InteropServices;

namespace Strings
{
    /// <summary>
    /// These layout and character-set settings act on instance fields and marshalling, and every
    /// member here is static, so they do not change how the table behaves.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class StringTable
    {
        /// <summary>
        /// Holds the transformed bytes once the static constructor finishes; every getter's offset
        /// indexes into it, so resizing or reordering it means changing each offset and length
        /// below.
        /// </summary>
        internal static byte[] EncodedData;

        /// <summary>
        /// One slot per getter, indexed 0 to 113; null means not decoded yet, and any non-null
        /// value, an empty string included, counts as cached.
        /// </summary>
        internal static string[] Cache;

        /// <summary>
        /// Offset and length count bytes, not characters, so a slice holding multi-byte UTF-8
        /// sequences yields a shorter string, a slice that splits a sequence yields replacement
        /// characters, and a slice past the array end makes GetString throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            string text = System.Text.Encoding.UTF8.GetString(EncodedData, offset, length);
            // Storing before returning lets the caller's ?? check find the slot filled next time;
            // two threads racing here only decode twice and store equal strings while EncodedData
            // stays unchanged.
            Cache[index] = text;
            return text;
        }
        public static string Get0()
        {
            // The ?? operator skips Decode once the slot is filled; the first call decodes bytes 0
            // to 17, the 18 bytes in front of the next getter's offset.
            return Cache[0] ?? Decode(0, 0, 18);
        }

        public static string Get1()
        {
            // Offset 18 is the previous offset 0 plus its length 18, the rule every entry below
            // repeats: this slice covers bytes 18 to 31.
            return Cache[1] ?? Decode(1, 18, 14);
        }

        public static string Get2()
        {
            // Starts at 32, that is 18 plus 14; three bytes give at most three characters, fewer
            // if any sequence is multi-byte.
            return Cache[2] ?? Decode(2, 32, 3);
        }

        public static string Get3()
        {
            // Reads 62 bytes, 35 through 96, so the following entry must begin at 97.
            return Cache[3] ?? Decode(3, 35, 62);
        }

        public static string Get4()
        {
            // Bytes 97 to 117; the index passed to Decode must equal the one read here, or the
            // cached copy lands in the wrong slot and this getter decodes on every call.
            return Cache[4] ?? Decode(4, 97, 21);
        }

        public static string Get5()
        {
            // Five bytes from 118; any edit to this length shifts every later offset by the same
            // amount.
            return Cache[5] ?? Decode(5, 118, 5);
        }

        public static string Get6()
        {
            return Cache[6] ?? Decode(6, 123, 3);
        }

        public static string Get7()
        {
            return Cache[7] ?? Decode(7, 126, 8);
        }

        public static string Get8()
        {
            return Cache[8] ?? Decode(8, 134, 9);
        }

        public static string Get9()
        {
            return Cache[9] ?? Decode(9, 143, 4);
        }

        public static string Get10()
        {
            // 21 bytes from 147, ending at 167; the next entry starts at 168.
            return Cache[10] ?? Decode(10, 147, 21);
        }

        public static string Get11()
        {
            return Cache[11] ?? Decode(11, 168, 7);
        }

        public static string Get12()
        {
            return Cache[12] ?? Decode(12, 175, 13);
        }

        public static string Get13()
        {
            return Cache[13] ?? Decode(13, 188, 5);
        }

        public static string Get14()
        {
            return Cache[14] ?? Decode(14, 193, 17);
        }

        public static string Get15()
        {
            // A zero length makes Decode return an empty string without reading any byte; that
            // string is non-null, so it is cached like any other and later calls return it
            // directly.
            return Cache[15] ?? Decode(15, 210, 0);
        }

        public static string Get16()
        {
            // Shares offset 210 with the entry before because that entry consumed no bytes; this
            // one reads bytes 210 to 250.
            return Cache[16] ?? Decode(16, 210, 41);
        }

        public static string Get17()
        {
            return Cache[17] ?? Decode(17, 251, 17);
        }

        public static string Get18()
        {
            return Cache[18] ?? Decode(18, 268, 9);
        }

        public static string Get19()
        {
            return Cache[19] ?? Decode(19, 277, 8);
        }

        public static string Get20()
        {
            // 26 bytes from 285, ending at 310, right before the two-byte slice at 311.
            return Cache[20] ?? Decode(20, 285, 26);
        }

        public static string Get21()
        {
            // Two bytes, 311 and 312; the one-byte slice that follows starts at 313.
            return Cache[21] ?? Decode(21, 311, 2);
        }

        public static string Get22()
        {
            return Cache[22] ?? Decode(22, 313, 1);
        }

        public static string Get23()
        {
            // Five bytes, 314 to 318, followed by a 25-byte slice from 319.
            return Cache[23] ?? Decode(23, 314, 5);
        }

        public static string Get24()
        {
            return Cache[24] ?? Decode(24, 319, 25);
        }

        public static string Get25()
        {
            return Cache[25] ?? Decode(25, 344, 3);
        }

        public static string Get26()
        {
            // Ten bytes from 347, reaching 356; the two-byte slice at 357 comes next.
            return Cache[26] ?? Decode(26, 347, 10);
        }

        public static string Get27()
        {
            return Cache[27] ?? Decode(27, 357, 2);
        }

        public static string Get28()
        {
            return Cache[28] ?? Decode(28, 359, 18);
        }

        public static string Get29()
        {
            return Cache[29] ?? Decode(29, 377, 18);
        }

        public static string Get30()
        {
            return Cache[30] ?? Decode(30, 395, 15);
        }

        public static string Get31()
        {
            return Cache[31] ?? Decode(31, 410, 15);
        }

        public static string Get32()
        {
            // The largest slice in the table, 144 bytes from 425 to 568, so this string can be at
            // most 144 characters long.
            return Cache[32] ?? Decode(32, 425, 144);
        }

        public static string Get33()
        {
            return Cache[33] ?? Decode(33, 569, 5);
        }

        public static string Get34()
        {
            return Cache[34] ?? Decode(34, 574, 3);
        }

        public static string Get35()
        {
            return Cache[35] ?? Decode(35, 577, 13);
        }

        public static string Get36()
        {
            // Eleven bytes from 590 through 600, then a three-byte slice at 601.
            return Cache[36] ?? Decode(36, 590, 11);
        }

        public static string Get37()
        {
            return Cache[37] ?? Decode(37, 601, 3);
        }

        public static string Get38()
        {
            return Cache[38] ?? Decode(38, 604, 7);
        }

        public static string Get39()
        {
            return Cache[39] ?? Decode(39, 611, 23);
        }

        public static string Get40()
        {
            return Cache[40] ?? Decode(40, 634, 21);
        }

        public static string Get41()
        {
            return Cache[41] ?? Decode(41, 655, 6);
        }

        public static string Get42()
        {
            return Cache[42] ?? Decode(42, 661, 22);
        }

        public static string Get43()
        {
            return Cache[43] ?? Decode(43, 683, 22);
        }

        public static string Get44()
        {
            // 30 bytes from 705 through 734; 705 is 683 plus the previous length 22.
            return Cache[44] ?? Decode(44, 705, 30);
        }

        public static string Get45()
        {
            return Cache[45] ?? Decode(45, 735, 14);
        }

        public static string Get46()
        {
            return Cache[46] ?? Decode(46, 749, 24);
        }

        public static string Get47()
        {
            return Cache[47] ?? Decode(47, 773, 27);
        }

        public static string Get48()
        {
            return Cache[48] ?? Decode(48, 800, 23);
        }

        public static string Get49()
        {
            return Cache[49] ?? Decode(49, 823, 6);
        }

        public static string Get50()
        {
            return Cache[50] ?? Decode(50, 829, 21);
        }

        public static string Get51()
        {
            return Cache[51] ?? Decode(51, 850, 17);
        }

        public static string Get52()
        {
            return Cache[52] ?? Decode(52, 867, 24);
        }

        public static string Get53()
        {
            // Another 30-byte slice, 891 to 920, starting where the 24 bytes from 867 end.
            return Cache[53] ?? Decode(53, 891, 30);
        }

        public static string Get54()
        {
            return Cache[54] ?? Decode(54, 921, 21);
        }

        public static string Get55()
        {
            return Cache[55] ?? Decode(55, 942, 23);
        }

        public static string Get56()
        {
            return Cache[56] ?? Decode(56, 965, 17);
        }

        public static string Get57()
        {
            return Cache[57] ?? Decode(57, 982, 14);
        }

        public static string Get58()
        {
            return Cache[58] ?? Decode(58, 996, 21);
        }

        public static string Get59()
        {
            // 20 bytes from 1017, so the next offset is 1037.
            return Cache[59] ?? Decode(59, 1017, 20);
        }

        public static string Get60()
        {
            return Cache[60] ?? Decode(60, 1037, 23);
        }

        public static string Get61()
        {
            return Cache[61] ?? Decode(61, 1060, 18);
        }

        public static string Get62()
        {
            return Cache[62] ?? Decode(62, 1078, 24);
        }

        public static string Get63()
        {
            return Cache[63] ?? Decode(63, 1102, 19);
        }

        public static string Get64()
        {
            return Cache[64] ?? Decode(64, 1121, 15);
        }

        public static string Get65()
        {
            return Cache[65] ?? Decode(65, 1136, 18);
        }

        public static string Get66()
        {
            return Cache[66] ?? Decode(66, 1154, 25);
        }

        public static string Get67()
        {
            return Cache[67] ?? Decode(67, 1179, 15);
        }

        public static string Get68()
        {
            return Cache[68] ?? Decode(68, 1194, 21);
        }

        public static string Get69()
        {
            return Cache[69] ?? Decode(69, 1215, 25);
        }

        public static string Get70()
        {
            return Cache[70] ?? Decode(70, 1240, 22);
        }

        public static string Get71()
        {
            return Cache[71] ?? Decode(71, 1262, 23);
        }

        public static string Get72()
        {
            // 28 bytes, 1285 through 1312; the following slice begins at 1313.
            return Cache[72] ?? Decode(72, 1285, 28);
        }

        public static string Get73()
        {
            return Cache[73] ?? Decode(73, 1313, 21);
        }

        public static string Get74()
        {
            return Cache[74] ?? Decode(74, 1334, 18);
        }

        public static string Get75()
        {
            return Cache[75] ?? Decode(75, 1352, 23);
        }

        public static string Get76()
        {
            return Cache[76] ?? Decode(76, 1375, 17);
        }

        public static string Get77()
        {
            // A short four-byte slice, 1392 to 1395, between two longer ones.
            return Cache[77] ?? Decode(77, 1392, 4);
        }

        public static string Get78()
        {
            return Cache[78] ?? Decode(78, 1396, 20);
        }

        public static string Get79()
        {
            return Cache[79] ?? Decode(79, 1416, 19);
        }

        public static string Get80()
        {
            return Cache[80] ?? Decode(80, 1435, 24);
        }

        public static string Get81()
        {
            return Cache[81] ?? Decode(81, 1459, 19);
        }

        public static string Get82()
        {
            // 32 bytes from 1478, ending at 1509; the next entry starts at 1510.
            return Cache[82] ?? Decode(82, 1478, 32);
        }

        public static string Get83()
        {
            return Cache[83] ?? Decode(83, 1510, 19);
        }

        public static string Get84()
        {
            return Cache[84] ?? Decode(84, 1529, 21);
        }

        public static string Get85()
        {
            return Cache[85] ?? Decode(85, 1550, 23);
        }

        public static string Get86()
        {
            return Cache[86] ?? Decode(86, 1573, 23);
        }

        public static string Get87()
        {
            return Cache[87] ?? Decode(87, 1596, 20);
        }

        public static string Get88()
        {
            return Cache[88] ?? Decode(88, 1616, 19);
        }

        public static string Get89()
        {
            return Cache[89] ?? Decode(89, 1635, 20);
        }

        public static string Get90()
        {
            return Cache[90] ?? Decode(90, 1655, 18);
        }

        public static string Get91()
        {
            return Cache[91] ?? Decode(91, 1673, 21);
        }

        public static string Get92()
        {
            return Cache[92] ?? Decode(92, 1694, 18);
        }

        public static string Get93()
        {
            return Cache[93] ?? Decode(93, 1712, 23);
        }

        public static string Get94()
        {
            return Cache[94] ?? Decode(94, 1735, 24);
        }

        public static string Get95()
        {
            return Cache[95] ?? Decode(95, 1759, 21);
        }

        public static string Get96()
        {
            // 26 bytes, 1780 through 1805, followed by 14 bytes at 1806.
            return Cache[96] ?? Decode(96, 1780, 26);
        }

        public static string Get97()
        {
            return Cache[97] ?? Decode(97, 1806, 14);
        }

        public static string Get98()
        {
            return Cache[98] ?? Decode(98, 1820, 23);
        }

        public static string Get99()
        {
            return Cache[99] ?? Decode(99, 1843, 20);
        }

        public static string Get100()
        {
            // Seven bytes from 1863 to 1869; the 30-byte slice after it starts at 1870.
            return Cache[100] ?? Decode(100, 1863, 7);
        }

        public static string Get101()
        {
            return Cache[101] ?? Decode(101, 1870, 30);
        }

        public static string Get102()
        {
            return Cache[102] ?? Decode(102, 1900, 25);
        }

        public static string Get103()
        {
            return Cache[103] ?? Decode(103, 1925, 22);
        }

        public static string Get104()
        {
            return Cache[104] ?? Decode(104, 1947, 24);
        }

        public static string Get105()
        {
            return Cache[105] ?? Decode(105, 1971, 24);
        }

        public static string Get106()
        {
            return Cache[106] ?? Decode(106, 1995, 25);
        }

        public static string Get107()
        {
            return Cache[107] ?? Decode(107, 2020, 25);
        }

        public static string Get108()
        {
            return Cache[108] ?? Decode(108, 2045, 27);
        }

        public static string Get109()
        {
            // 26 bytes from 2072 through 2097, leaving 2098 for the single-byte entry below.
            return Cache[109] ?? Decode(109, 2072, 26);
        }

        public static string Get110()
        {
            // A single byte, 2098; the next getter reads byte 2099 alone.
            return Cache[110] ?? Decode(110, 2098, 1);
        }

        public static string Get111()
        {
            return Cache[111] ?? Decode(111, 2099, 1);
        }

        public static string Get112()
        {
            // Fifteen bytes, 2100 to 2114, leaving only byte 2115 for the last entry.
            return Cache[112] ?? Decode(112, 2100, 15);
        }

        public static string Get113()
        {
            // The last entry reads byte 2115 alone, so all getters together cover bytes 0 through
            // 2115, 2116 bytes in all.
            return Cache[113] ?? Decode(113, 2115, 1);
        }

        /// <summary>
        /// Runs once, before the first access to any static member of the class, so every getter
        /// sees an allocated cache and already transformed bytes.
        /// </summary>
        static StringTable()
        {
            // 114 slots match Get0 to Get113; a getter with a higher index would need this size
            // raised, or its slot access throws IndexOutOfRangeException.
            Cache = new string[114];
            // These literal bytes are in stored form and become readable as UTF-8 only after the
            // loop below.
            EncodedData = new byte[] { 239, 211, 203, 193, 207, 193, 203, 200, 246, 202, 205, 196, 213, 247, 197, 203, 223, 215, 253, 193, 221, 215, 221, 211, 213, 214, 144, 197, 223, 218, 209, 198, 207, 243, 220, 225, 250, 251, 252, 254, 184, 172, 175, 233, 227, 235, 244, 171, 235, 238, 249, 247, 234, 240, 235, 248, 224, 189, 243, 254, 251, 184, 249, 252, 153, 136, 141, 133, 130, 142, 130, 136, 141, 150, 147, 204, 150, 134, 138, 128, 150, 136, 215, 156, 134, 156, 148, 156, 156, 148, 149, 220, 130, 158, 153, 144, 185, 138, 132, 133, 129, 152, 147, 128, 131, 141, 149, 128, 138, 152, 135, 151, 159, 154, 140, 144, 145, 145, 190, 184, 181, 186, 190, 180, 184, 179, 160, 188, 71, 78, 114, 70, 64, 74, 75, 95, 77, 86, 80, 111, 71, 74, 65, 75, 91, 86, 93, 106, 91, 83, 89, 94, 70, 86, 84, 116, 78, 84, 92, 84, 100, 108, 109, 122, 66, 102, 127, 121, 97, 108, 110, 117, 99, 105, 112, 106, 116, 120, 119, 119, 106, 122, 100, 105, 127, 118, 126, 100, 96, 118, 120, 96, 15, 4, 6, 32, 26, 10, 1, 46, 13, 13, 20, 4, 30, 19, 41, 0, 20, 14, 43, 12, 28, 12, 31, 15, 27, 17, 21, 89, 81, 20, 27, 27, 62, 46, 38, 61, 105, 99, 108, 106, 45, 45, 9, 53, 35, 42, 7, 42, 52, 47, 61, 33, 42, 18, 57, 51, 39, 116, 121, 18, 57, 57, 32, 48, 210, 223, 229, 204, 192, 218, 252, 193, 215, 196, 201, 207, 246, 230, 246, 228, 247, 254, 236, 252, 236, 239, 243, 238, 251, 231, 249, 254, 248, 226, 196, 209, 235, 255, 237, 202, 225, 225, 248, 232, 236, 247, 201, 245, 227, 234, 212, 234, 233, 242, 236, 240, 241, 241, 180, 177, 178, 186, 247, 227, 249, 226, 228, 192, 154, 143, 137, 157, 139, 172, 131, 131, 150, 134, 142, 149, 177, 136, 150, 142, 147, 149, 159, 173, 151, 146, 153, 213, 222, 211, 215, 153, 158, 171, 206, 152, 167, 151, 242, 186, 189, 232, 229, 152, 178, 167, 161, 181, 163, 132, 171, 171, 174, 190, 182, 173, 151, 171, 185, 176, 250, 129, 181, 188, 185, 161, 177, 150, 69, 69, 92, 76, 64, 91, 101, 89, 71, 78, 8, 114, 67, 83, 103, 74, 84, 79, 93, 87, 74, 118, 72, 88, 95, 27, 99, 84, 66, 116, 65, 71, 120, 110, 102, 125, 90, 102, 97, 104, 42, 64, 58, 93, 65, 110, 112, 105, 123, 121, 53, 75, 107, 113, 114, 120, 96, 79, 114, 100, 127, 123, 112, 102, 54, 89, 11, 49, 91, 45, 34, 33, 50, 63, 81, 61, 5, 11, 13, 0, 20, 15, 36, 13, 27, 13, 17, 20, 28, 18, 28, 45, 18, 18, 2, 16, 38, 36, 56, 36, 43, 33, 56, 17, 18, 49, 37, 50, 35, 41, 48, 36, 46, 50, 55, 55, 18, 62, 37, 56, 32, 15, 0, 61, 35, 48, 121, 60, 196, 216, 244, 249, 207, 193, 201, 193, 209, 255, 229, 217, 197, 207, 197, 203, 221, 222, 236, 208, 211, 218, 207, 237, 211, 221, 213, 221, 234, 250, 219, 209, 239, 231, 251, 213, 205, 224, 226, 249, 231, 251, 244, 204, 227, 233, 241, 214, 255, 233, 238, 240, 253, 250, 178, 254, 225, 224, 245, 225, 247, 229, 213, 217, 166, 163, 129, 141, 139, 207, 152, 133, 139, 144, 192, 131, 135, 149, 169, 138, 140, 158, 216, 141, 145, 223, 168, 146, 130, 211, 202, 209, 183, 154, 145, 135, 163, 168, 169, 135, 171, 184, 236, 148, 173, 177, 171, 225, 149, 179, 171, 166, 177, 251, 157, 161, 189, 183, 189, 179, 181, 182, 149, 176, 165, 163, 177, 167, 68, 11, 123, 93, 79, 65, 72, 76, 80, 71, 0, 117, 79, 74, 65, 107, 123, 104, 124, 120, 111, 107, 83, 79, 93, 93, 68, 94, 22, 100, 64, 90, 105, 96, 40, 76, 118, 108, 100, 108, 108, 100, 101, 76, 99, 127, 109, 102, 123, 117, 56, 74, 106, 112, 127, 118, 50, 86, 104, 114, 126, 118, 122, 114, 15, 40, 13, 7, 26, 29, 13, 1, 66, 48, 20, 0, 8, 3, 5, 23, 30, 91, 44, 16, 19, 26, 92, 85, 63, 22, 8, 24, 21, 24, 93, 55, 7, 107, 110, 105, 8, 111, 14, 34, 52, 38, 51, 49, 39, 20, 5, 101, 31, 58, 43, 45, 59, 45, 50, 125, 1, 39, 49, 63, 50, 54, 38, 49, 138, 255, 193, 196, 203, 237, 217, 200, 204, 204, 211, 129, 231, 206, 214, 192, 201, 155, 235, 205, 209, 220, 215, 157, 247, 203, 211, 217, 215, 217, 211, 208, 203, 249, 239, 236, 224, 251, 229, 227, 227, 163, 211, 245, 231, 233, 224, 228, 232, 255, 184, 205, 247, 242, 249, 216, 231, 225, 255, 225, 243, 219, 251, 251, 142, 132, 134, 201, 189, 155, 131, 142, 137, 195, 165, 153, 133, 143, 133, 139, 157, 158, 191, 180, 170, 223, 175, 137, 147, 157, 148, 144, 132, 147, 212, 161, 163, 166, 173, 143, 188, 174, 162, 166, 164, 182, 178, 181, 230, 148, 176, 170, 185, 176, 248, 156, 166, 188, 180, 188, 188, 180, 181, 146, 179, 185, 160, 167, 75, 71, 8, 108, 91, 93, 67, 93, 71, 66, 78, 1, 117, 83, 69, 75, 94, 90, 74, 93, 30, 107, 85, 80, 87, 101, 89, 84, 88, 89, 85, 21, 89, 127, 103, 106, 101, 47, 73, 117, 97, 107, 97, 111, 97, 98, 76, 96, 118, 104, 113, 119, 117, 118, 60, 78, 102, 124, 115, 122, 54, 82, 108, 118, 2, 10, 6, 14, 11, 41, 32, 40, 66, 48, 20, 0, 8, 3, 5, 23, 30, 91, 44, 16, 19, 26, 57, 8, 0, 28, 30, 20, 14, 3, 84, 37, 43, 57, 33, 58, 28, 32, 33, 44, 44, 32, 37, 97, 21, 51, 37, 43, 62, 58, 42, 61, 126, 11, 53, 48, 55, 30, 57, 61, 55, 57, 116, 6, 222, 196, 203, 194, 142, 234, 212, 206, 202, 194, 206, 198, 195, 240, 138, 133, 255, 206, 202, 214, 206, 218, 156, 238, 198, 210, 222, 213, 215, 197, 208, 149, 222, 226, 229, 236, 203, 250, 254, 226, 236, 230, 248, 245, 166, 198, 233, 246, 238, 254, 234, 253, 255, 242, 207, 233, 253, 240, 251, 249, 249, 251, 249, 181, 185, 159, 135, 138, 133, 207, 169, 149, 129, 139, 129, 143, 129, 130, 171, 150, 150, 148, 216, 170, 138, 144, 159, 150, 210, 182, 136, 146, 158, 150, 154, 146, 175, 142, 189, 187, 161, 161, 169, 181, 182, 227, 140, 168, 181, 165, 171, 171, 137, 146, 128, 249, 141, 168, 181, 174, 161, 243, 149, 169, 181, 191, 181, 187, 77, 78, 100, 92, 86, 74, 65, 79, 77, 86, 82, 70, 6, 116, 80, 74, 89, 80, 24, 124, 70, 92, 84, 92, 92, 84, 85, 124, 89, 68, 87, 90, 125, 43, 77, 113, 109, 103, 109, 99, 101, 102, 82, 116, 117, 116, 109, 100, 116, 59, 75, 109, 127, 113, 120, 124, 96, 119, 48, 69, 127, 122, 113, 86, 5, 27, 13, 7, 6, 14, 11, 8, 12, 67, 51, 21, 9, 4, 15, 69, 63, 3, 27, 17, 31, 17, 27, 24, 33, 3, 17, 31, 31, 4, 28, 85, 25, 63, 39, 42, 37, 111, 9, 53, 33, 43, 33, 47, 33, 34, 6, 48, 62, 58, 40, 60, 45, 43, 124, 14, 38, 60, 51, 58, 118, 18, 44, 54, 194, 202, 198, 206, 203, 236, 201, 195, 214, 209, 193, 205, 134, 226, 209, 215, 213, 203, 221, 153, 237, 203, 221, 211, 214, 210, 194, 213, 150, 227, 221, 216, 239, 220, 233, 251, 253, 238, 251, 173, 209, 247, 239, 226, 237, 167, 193, 253, 249, 243, 249, 247, 249, 250, 201, 246, 224, 242, 249, 255, 255, 246, 250, 181, 175, 147, 139, 129, 143, 129, 139, 136, 171, 144, 148, 128, 136, 133, 145, 137, 218, 168, 140, 150, 157, 148, 220, 184, 138, 144, 152, 144, 152, 144, 145, 178, 158, 137, 232, 154, 186, 174, 162, 169, 163, 177, 164, 225, 146, 174, 169, 160, 155, 168, 177, 184, 138, 176, 183, 164, 189, 243, 131, 165, 185, 180, 191, 245, 111, 83, 75, 65, 79, 65, 75, 72, 118, 76, 75, 88, 73, 7, 119, 81, 91, 85, 92, 88, 76, 91, 28, 105, 91, 94, 85, 121, 89, 89, 83, 21, 65, 100, 102, 110, 46, 92, 120, 98, 97, 104, 32, 68, 126, 100, 108, 100, 116, 124, 125, 90, 118, 118, 114, 124, 50, 64, 100, 112, 120, 115, 117, 103, 14, 75, 60, 0, 3, 10, 34, 12, 22, 10, 15, 15, 7, 11, 68, 54, 14, 20, 27, 18, 94, 58, 4, 30, 26, 18, 30, 22, 19, 87, 27, 19, 106, 2, 38, 45, 39, 46, 5, 35, 38, 42, 33, 97, 21, 51, 37, 43, 62, 58, 42, 61, 126, 11, 53, 48, 55, 17, 63, 60, 52, 54, 45, 117, 249, 223, 199, 202, 197, 143, 233, 213, 193, 203, 193, 207, 193, 194, 247, 205, 223, 213, 194, 209, 219, 209, 156, 238, 198, 220, 211, 218, 150, 242, 204, 214, 226, 234, 230, 238, 235, 220, 228, 236, 236, 228, 232, 224, 239, 167, 215, 241, 245, 248, 243, 185, 219, 231, 255, 245, 243, 253, 247, 244, 221, 248, 230, 240, 139, 203, 187, 157, 129, 140, 135, 205, 167, 155, 131, 137, 135, 137, 131, 128, 177, 148, 138, 156, 159, 223, 175, 137, 147, 157, 148, 144, 132, 147, 212, 161, 163, 166, 173, 154, 175, 186, 168, 164, 226, 144, 180, 174, 165, 172, 228, 128, 162, 184, 176, 184, 176, 184, 185, 156, 160, 178, 178, 241, 133, 163, 181, 187, 78, 74, 90, 77, 14, 123, 69, 64, 71, 119, 65, 72, 81, 70, 74, 5, 105, 79, 87, 90, 85, 31, 121, 69, 81, 91, 81, 95, 81, 82, 103, 92, 100, 108, 105, 121, 97, 125, 105, 45, 71, 123, 99, 105, 103, 105, 99, 96, 73, 114, 118, 126, 127, 111, 115, 111, 119, 51, 67, 101, 119, 121, 112, 116, 24, 15, 72, 61, 7, 2, 9, 36, 12, 7, 15, 15, 3, 20, 13, 4, 90, 40, 12, 22, 29, 20, 92, 56, 10, 16, 24, 16, 24, 16, 17, 38, 15, 107, 9, 58, 39, 46, 108, 30, 54, 34, 46, 37, 39, 53, 32, 101, 14, 50, 53, 60, 13, 43, 51, 62, 57, 115, 21, 41, 53, 63, 53, 59, 205, 206, 136, 198, 200, 143, 248, 197, 195, 202, 204, 192, 200, 195, 230, 208, 200, 200, 217, 153, 243, 222, 208, 220, 203, 192, 217, 208, 226, 210, 216, 149, 203, 253, 225, 255, 174, 220, 248, 226, 225, 232, 160, 196, 254, 228, 236, 228, 244, 252, 253, 208, 237, 237, 253, 248, 254, 179, 195, 229, 247, 249, 240, 244, 152, 143, 200, 189, 135, 130, 137, 162, 129, 134, 129, 143, 143, 134, 165, 144, 137, 143, 138, 152, 146, 150, 157, 147, 210, 160, 149, 146, 131, 133, 157, 129, 163, 174, 187, 233, 139, 183, 175, 165, 163, 173, 167, 164, 135, 146, 151, 229, 159, 186, 171, 173, 187, 173, 178, 253, 129, 167, 177, 191, 178, 182, 166, 177, 10, 127, 65, 68, 75, 101, 77, 64, 67, 74, 67, 64, 6, 116, 80, 74, 89, 80, 24, 124, 70, 92, 84, 92, 92, 84, 85, 98, 119, 23, 100, 84, 105, 98, 110, 96, 109, 47, 95, 121, 99, 109, 100, 96, 116, 99, 36, 81, 115, 118, 125, 87, 123, 104, 60, 71, 119, 114, 124, 112, 120, 115, 52, 70, 30, 4, 11, 2, 78, 34, 13, 31, 9, 6, 20, 47, 3, 16, 68, 63, 31, 26, 20, 24, 16, 27, 92, 46, 6, 18, 30, 21, 23, 5, 16, 85, 30, 34, 37, 44, 30, 39, 37, 33, 43, 51, 48, 40, 40, 34, 100, 22, 46, 52, 59, 50, 126, 26, 36, 62, 58, 50, 62, 54, 51, 29, 59, 61, 203, 197, 198, 204, 221, 205, 217, 223, 197, 131, 243, 213, 201, 196, 207, 133, 255, 195, 219, 209, 223, 209, 219, 216, 225, 220, 197, 197, 222, 151, 245, 211, 248, 226, 235, 232, 174, 220, 248, 236, 236, 231, 225, 243, 226, 167, 208, 236, 247, 254, 168, 163, 203, 236, 249, 239, 209, 225, 245, 240, 226, 242, 240, 217, 131, 152, 156, 129 };
            // Must run exactly once: applying the same XOR again undoes it, so a second pass would
            // put the array back in stored form and later decodes would return different text.
            for (int num = 0; num < EncodedData.Length; num++)
            {
                // Each byte is XORed with its index and with 170; the int result is cast back to
                // byte, so only the low 8 bits of the index matter, e.g. index 300 acts as 44 and
                // index 256 as 0.
                EncodedData[num] = (byte)(EncodedData[num] ^ num ^ 170);
            }
        }
    }
}
