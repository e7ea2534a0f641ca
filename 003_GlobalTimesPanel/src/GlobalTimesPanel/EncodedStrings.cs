/*
 * Holds 117 strings packed end to end as UTF-8 bytes in one array, which the static constructor
 * unmasks in place before any member can run. Each StringN accessor returns its Cache slot and,
 * when that slot is still null, calls Decode with its own index, start offset and byte count.
 * Decode slices Data, stores the text in Cache and returns it, so later calls return the stored
 * string. Offsets chain: each one is the previous offset plus the previous count, so String0
 * covers bytes 0 to 9 and String1 begins at 10.
 */
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using TradingPlatform.BusinessLayer;

namespace GlobalTimesPanel
{
    /// <summary>
    /// Automatic layout leaves field ordering to the runtime. The class declares only static fields
    /// and methods, so there is no instance layout for the attribute to arrange.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class EncodedStrings
    {
        /// <summary>
        /// Holds the masked values from the initializer until the static constructor finishes, and
        /// plain UTF-8 after that. All 1691 bytes are claimed: String116 reads 7 bytes from 1684
        /// and ends exactly at 1691.
        /// </summary>
        internal static byte[] Data;
        /// <summary>
        /// One slot per accessor, indexed 0 to 116, and null means not yet decoded. Nothing locks
        /// it, so two threads that miss the same slot at once each decode the bytes and each write
        /// an equal string.
        /// </summary>
        internal static string[] Cache;

        /// <summary>
        /// Reads bytes 0 to 9, ten bytes. The next accessor starts exactly where this one ends.
        /// </summary>
        public static string String0()
        {
            // Every accessor follows this pattern: the null-coalescing operator returns the cached
            // string, and only a null slot falls through to Decode. Decode's return value then
            // becomes the result of this call as well.
            return Cache[0] ?? Decode(0, 0, 10);
        }

        public static string String1()
        {
            // Offset 10 is 0 plus String0's count of 10, and every later accessor keeps the same
            // chaining.
            return Cache[1] ?? Decode(1, 10, 6);
        }

        public static string String2()
        {
            return Cache[2] ?? Decode(2, 16, 9);
        }

        public static string String3()
        {
            return Cache[3] ?? Decode(3, 25, 13);
        }

        public static string String4()
        {
            // The index argument always equals the method's number, so each Cache slot belongs to
            // exactly one accessor.
            return Cache[4] ?? Decode(4, 38, 7);
        }

        public static string String5()
        {
            return Cache[5] ?? Decode(5, 45, 7);
        }

        public static string String6()
        {
            // A count of 0 makes Decode return an empty string. That string is non-null, so it is
            // cached and later calls return it without decoding.
            return Cache[6] ?? Decode(6, 52, 0);
        }

        public static string String7()
        {
            // Shares offset 52 with String6 because that slice is empty. This one reads bytes 52
            // to 67.
            return Cache[7] ?? Decode(7, 52, 16);
        }

        public static string String8()
        {
            return Cache[8] ?? Decode(8, 68, 17);
        }

        public static string String9()
        {
            // One of the three longest slices, 147 bytes from 85, so the next offset is 85 + 147 =
            // 232.
            return Cache[9] ?? Decode(9, 85, 147);
        }

        public static string String10()
        {
            // Starts at 232, right after String9's 147-byte slice.
            return Cache[10] ?? Decode(10, 232, 13);
        }

        public static string String11()
        {
            return Cache[11] ?? Decode(11, 245, 14);
        }

        public static string String12()
        {
            return Cache[12] ?? Decode(12, 259, 14);
        }

        public static string String13()
        {
            return Cache[13] ?? Decode(13, 273, 15);
        }

        public static string String14()
        {
            return Cache[14] ?? Decode(14, 288, 14);
        }

        public static string String15()
        {
            return Cache[15] ?? Decode(15, 302, 15);
        }

        public static string String16()
        {
            // Four bytes from 317, so String17 begins at 321.
            return Cache[16] ?? Decode(16, 317, 4);
        }

        public static string String17()
        {
            return Cache[17] ?? Decode(17, 321, 10);
        }

        public static string String18()
        {
            return Cache[18] ?? Decode(18, 331, 11);
        }

        public static string String19()
        {
            return Cache[19] ?? Decode(19, 342, 18);
        }

        public static string String20()
        {
            return Cache[20] ?? Decode(20, 360, 20);
        }

        public static string String21()
        {
            return Cache[21] ?? Decode(21, 380, 10);
        }

        public static string String22()
        {
            return Cache[22] ?? Decode(22, 390, 11);
        }

        public static string String23()
        {
            // Reads 28 bytes from 401 and ends at byte 428 inclusive.
            return Cache[23] ?? Decode(23, 401, 28);
        }

        public static string String24()
        {
            return Cache[24] ?? Decode(24, 429, 24);
        }

        public static string String25()
        {
            return Cache[25] ?? Decode(25, 453, 25);
        }

        public static string String26()
        {
            return Cache[26] ?? Decode(26, 478, 4);
        }

        public static string String27()
        {
            return Cache[27] ?? Decode(27, 482, 6);
        }

        public static string String28()
        {
            return Cache[28] ?? Decode(28, 488, 5);
        }

        public static string String29()
        {
            return Cache[29] ?? Decode(29, 493, 5);
        }

        public static string String30()
        {
            return Cache[30] ?? Decode(30, 498, 5);
        }

        public static string String31()
        {
            return Cache[31] ?? Decode(31, 503, 6);
        }

        public static string String32()
        {
            // Reads 22 bytes from 509, and 509 + 22 = 531 is where String33 starts.
            return Cache[32] ?? Decode(32, 509, 22);
        }

        public static string String33()
        {
            return Cache[33] ?? Decode(33, 531, 6);
        }

        public static string String34()
        {
            return Cache[34] ?? Decode(34, 537, 15);
        }

        public static string String35()
        {
            return Cache[35] ?? Decode(35, 552, 6);
        }

        public static string String36()
        {
            return Cache[36] ?? Decode(36, 558, 5);
        }

        public static string String37()
        {
            return Cache[37] ?? Decode(37, 563, 14);
        }

        public static string String38()
        {
            return Cache[38] ?? Decode(38, 577, 14);
        }

        public static string String39()
        {
            return Cache[39] ?? Decode(39, 591, 9);
        }

        public static string String40()
        {
            // String40 and String41 both read 8 bytes, at 600 and 608. Equal lengths say nothing
            // about equal content.
            return Cache[40] ?? Decode(40, 600, 8);
        }

        public static string String41()
        {
            return Cache[41] ?? Decode(41, 608, 8);
        }

        public static string String42()
        {
            // Reads 137 bytes from 616, so String43 starts at 616 + 137 = 753.
            return Cache[42] ?? Decode(42, 616, 137);
        }

        public static string String43()
        {
            return Cache[43] ?? Decode(43, 753, 9);
        }

        public static string String44()
        {
            return Cache[44] ?? Decode(44, 762, 10);
        }

        public static string String45()
        {
            return Cache[45] ?? Decode(45, 772, 11);
        }

        public static string String46()
        {
            return Cache[46] ?? Decode(46, 783, 4);
        }

        public static string String47()
        {
            return Cache[47] ?? Decode(47, 787, 14);
        }

        public static string String48()
        {
            return Cache[48] ?? Decode(48, 801, 15);
        }

        public static string String49()
        {
            return Cache[49] ?? Decode(49, 816, 10);
        }

        public static string String50()
        {
            return Cache[50] ?? Decode(50, 826, 11);
        }

        public static string String51()
        {
            return Cache[51] ?? Decode(51, 837, 10);
        }

        public static string String52()
        {
            return Cache[52] ?? Decode(52, 847, 11);
        }

        public static string String53()
        {
            return Cache[53] ?? Decode(53, 858, 14);
        }

        public static string String54()
        {
            return Cache[54] ?? Decode(54, 872, 15);
        }

        public static string String55()
        {
            return Cache[55] ?? Decode(55, 887, 10);
        }

        public static string String56()
        {
            return Cache[56] ?? Decode(56, 897, 11);
        }

        public static string String57()
        {
            return Cache[57] ?? Decode(57, 908, 6);
        }

        public static string String58()
        {
            return Cache[58] ?? Decode(58, 914, 8);
        }

        public static string String59()
        {
            return Cache[59] ?? Decode(59, 922, 11);
        }

        public static string String60()
        {
            return Cache[60] ?? Decode(60, 933, 5);
        }

        public static string String61()
        {
            // A one-byte slice decodes to a single character. A lone byte at or above 0x80 is not
            // valid UTF-8 and comes back as U+FFFD.
            return Cache[61] ?? Decode(61, 938, 1);
        }

        public static string String62()
        {
            // Another one-byte slice, at 939, directly after String61's byte at 938.
            return Cache[62] ?? Decode(62, 939, 1);
        }

        public static string String63()
        {
            return Cache[63] ?? Decode(63, 940, 5);
        }

        public static string String64()
        {
            return Cache[64] ?? Decode(64, 945, 15);
        }

        public static string String65()
        {
            return Cache[65] ?? Decode(65, 960, 9);
        }

        public static string String66()
        {
            return Cache[66] ?? Decode(66, 969, 17);
        }

        public static string String67()
        {
            return Cache[67] ?? Decode(67, 986, 16);
        }

        public static string String68()
        {
            // Offsets pass 1000 here. Decode takes int offsets, so the only limit is the 1691-byte
            // array.
            return Cache[68] ?? Decode(68, 1002, 12);
        }

        public static string String69()
        {
            // Two bytes decode to one character if they form a two-byte UTF-8 sequence, and to two
            // characters otherwise. The string length therefore depends on the stored bytes.
            return Cache[69] ?? Decode(69, 1014, 2);
        }

        public static string String70()
        {
            return Cache[70] ?? Decode(70, 1016, 21);
        }

        public static string String71()
        {
            return Cache[71] ?? Decode(71, 1037, 4);
        }

        public static string String72()
        {
            return Cache[72] ?? Decode(72, 1041, 4);
        }

        public static string String73()
        {
            return Cache[73] ?? Decode(73, 1045, 13);
        }

        public static string String74()
        {
            return Cache[74] ?? Decode(74, 1058, 5);
        }

        public static string String75()
        {
            return Cache[75] ?? Decode(75, 1063, 10);
        }

        public static string String76()
        {
            return Cache[76] ?? Decode(76, 1073, 17);
        }

        public static string String77()
        {
            // Reads 44 bytes from 1090, the longest slice apart from the three of over 130 bytes.
            // String78 follows at 1134.
            return Cache[77] ?? Decode(77, 1090, 44);
        }

        public static string String78()
        {
            return Cache[78] ?? Decode(78, 1134, 8);
        }

        public static string String79()
        {
            return Cache[79] ?? Decode(79, 1142, 8);
        }

        public static string String80()
        {
            return Cache[80] ?? Decode(80, 1150, 8);
        }

        public static string String81()
        {
            return Cache[81] ?? Decode(81, 1158, 24);
        }

        public static string String82()
        {
            return Cache[82] ?? Decode(82, 1182, 16);
        }

        public static string String83()
        {
            return Cache[83] ?? Decode(83, 1198, 9);
        }

        public static string String84()
        {
            // Reads 28 bytes from 1207, and String85 follows at 1235.
            return Cache[84] ?? Decode(84, 1207, 28);
        }

        public static string String85()
        {
            // A two-byte slice covering bytes 1235 and 1236.
            return Cache[85] ?? Decode(85, 1235, 2);
        }

        public static string String86()
        {
            return Cache[86] ?? Decode(86, 1237, 10);
        }

        public static string String87()
        {
            // A single byte at 1247.
            return Cache[87] ?? Decode(87, 1247, 1);
        }

        public static string String88()
        {
            return Cache[88] ?? Decode(88, 1248, 12);
        }

        public static string String89()
        {
            return Cache[89] ?? Decode(89, 1260, 11);
        }

        public static string String90()
        {
            return Cache[90] ?? Decode(90, 1271, 10);
        }

        public static string String91()
        {
            return Cache[91] ?? Decode(91, 1281, 13);
        }

        public static string String92()
        {
            return Cache[92] ?? Decode(92, 1294, 9);
        }

        public static string String93()
        {
            // Reads 133 bytes from 1303, ending at 1435, so String94 begins at 1436.
            return Cache[93] ?? Decode(93, 1303, 133);
        }

        public static string String94()
        {
            return Cache[94] ?? Decode(94, 1436, 16);
        }

        public static string String95()
        {
            return Cache[95] ?? Decode(95, 1452, 17);
        }

        public static string String96()
        {
            return Cache[96] ?? Decode(96, 1469, 8);
        }

        public static string String97()
        {
            return Cache[97] ?? Decode(97, 1477, 17);
        }

        public static string String98()
        {
            return Cache[98] ?? Decode(98, 1494, 9);
        }

        public static string String99()
        {
            return Cache[99] ?? Decode(99, 1503, 7);
        }

        public static string String100()
        {
            return Cache[100] ?? Decode(100, 1510, 10);
        }

        public static string String101()
        {
            return Cache[101] ?? Decode(101, 1520, 11);
        }

        public static string String102()
        {
            return Cache[102] ?? Decode(102, 1531, 12);
        }

        public static string String103()
        {
            return Cache[103] ?? Decode(103, 1543, 13);
        }

        public static string String104()
        {
            return Cache[104] ?? Decode(104, 1556, 13);
        }

        public static string String105()
        {
            return Cache[105] ?? Decode(105, 1569, 13);
        }

        public static string String106()
        {
            // Reads 20 bytes from 1582, ending at 1601.
            return Cache[106] ?? Decode(106, 1582, 20);
        }

        public static string String107()
        {
            return Cache[107] ?? Decode(107, 1602, 13);
        }

        public static string String108()
        {
            return Cache[108] ?? Decode(108, 1615, 5);
        }

        public static string String109()
        {
            return Cache[109] ?? Decode(109, 1620, 8);
        }

        public static string String110()
        {
            return Cache[110] ?? Decode(110, 1628, 14);
        }

        public static string String111()
        {
            return Cache[111] ?? Decode(111, 1642, 5);
        }

        public static string String112()
        {
            return Cache[112] ?? Decode(112, 1647, 11);
        }

        public static string String113()
        {
            return Cache[113] ?? Decode(113, 1658, 8);
        }

        public static string String114()
        {
            // Four bytes from 1666.
            return Cache[114] ?? Decode(114, 1666, 4);
        }

        public static string String115()
        {
            return Cache[115] ?? Decode(115, 1670, 14);
        }

        public static string String116()
        {
            // The last slice: 7 bytes from 1684 reach exactly the array length of 1691. A larger
            // count here would make Decode throw.
            return Cache[116] ?? Decode(116, 1684, 7);
        }

        /// <summary>
        /// Turns a byte range of Data into a string and caches it under index. The caller supplies
        /// all three values, so index must be below 117 and offset plus count at most 1691, or the
        /// array write or GetString throws.
        /// </summary>
        private static string Decode(int index, int offset, int count)
        {
            // Byte count and character count can differ, because a multi-byte UTF-8 sequence
            // becomes one character. A slice length therefore gives no exact string length.
            // Invalid sequences are replaced rather than rejected.
            string result = Encoding.UTF8.GetString(Data, offset, count);
            // Storing before returning is what lets the accessor's ?? find the text next time.
            // GetString does not return null, so a slot once filled stays filled.
            Cache[index] = result;
            return result;
        }

        /// <summary>
        /// Runs once, before the first access to any static member. By the time any accessor reads
        /// Data or Cache, the unmasking and the allocation are both done.
        /// </summary>
        static EncodedStrings()
        {
            // Creates 117 slots, one per accessor from String0 to String116, all starting null.
            Cache = new string[117];
            // The initializer holds masked values, and reading them before the loop below finishes
            // would give the wrong text.
            Data = new byte[1691]
            {
        233, 199, 199, 202, 197, 143, 194, 204, 207, 198,
        244, 192, 206, 200, 201, 196, 233, 222, 200, 216,
        204, 222, 200, 216, 214, 242, 197, 197, 217, 151,
        218, 208, 253, 171, 228, 224, 224, 234, 190, 185,
        175, 235, 239, 244, 244, 195, 237, 226, 243, 239,
        249, 245, 215, 235, 249, 240, 225, 208, 255, 255,
        226, 246, 253, 251, 135, 142, 134, 157, 167, 155,
        137, 128, 145, 195, 131, 142, 136, 147, 133, 140,
        148, 150, 157, 151, 138, 188, 198, 161, 181, 154,
        132, 157, 151, 149, 217, 167, 191, 165, 166, 172,
        188, 147, 174, 184, 171, 175, 164, 178, 154, 245,
        167, 157, 239, 153, 150, 149, 142, 131, 237, 129,
        177, 191, 185, 180, 184, 163, 136, 161, 79, 89,
        69, 64, 64, 78, 64, 113, 70, 70, 86, 68,
        74, 72, 84, 72, 95, 85, 76, 101, 110, 77,
        89, 78, 87, 93, 68, 80, 66, 94, 91, 91,
        70, 106, 113, 108, 124, 83, 92, 97, 119, 100,
        45, 104, 104, 116, 88, 85, 123, 117, 125, 117,
        109, 67, 91, 113, 125, 113, 113, 125, 66, 126,
        121, 112, 25, 59, 9, 7, 11, 3, 48, 46,
        14, 12, 3, 10, 21, 36, 11, 11, 14, 26,
        17, 23, 27, 13, 47, 24, 6, 7, 25, 31,
        17, 4, 57, 20, 36, 42, 47, 44, 60, 97,
        47, 62, 11, 55, 37, 44, 53, 8, 50, 32,
        40, 61, 52, 54, 41, 22, 40, 56, 63, 32,
        112, 62, 32, 50, 38, 51, 198, 196, 223, 224,
        218, 202, 193, 222, 227, 207, 201, 198, 200, 202,
        193, 203, 206, 242, 204, 220, 211, 204, 156, 220,
        222, 218, 215, 223, 219, 210, 218, 193, 201, 228,
        230, 253, 239, 230, 226, 232, 240, 192, 239, 237,
        233, 245, 199, 234, 244, 239, 249, 240, 240, 250,
        238, 189, 241, 252, 252, 254, 228, 213, 245, 246,
        129, 168, 132, 134, 141, 132, 191, 153, 155, 143,
        133, 162, 138, 136, 135, 142, 218, 136, 140, 128,
        146, 154, 181, 137, 151, 158, 131, 189, 151, 149,
        145, 153, 154, 167, 169, 170, 163, 170, 162, 185,
        139, 183, 165, 172, 181, 231, 168, 164, 184, 190,
        180, 249, 174, 179, 189, 190, 191, 182, 190, 165,
        130, 190, 185, 176, 108, 68, 90, 68, 79, 91,
        120, 68, 79, 70, 0, 71, 73, 85, 73, 68,
        78, 104, 80, 86, 73, 124, 83, 83, 84, 90,
        66, 92, 87, 67, 93, 90, 100, 68, 102, 74,
        98, 96, 127, 104, 82, 98, 110, 100, 106, 68,
        107, 107, 124, 114, 106, 116, 62, 112, 114, 61,
        98, 114, 126, 116, 122, 48, 103, 53, 9, 7,
        7, 26, 11, 44, 3, 3, 22, 2, 9, 15,
        3, 21, 68, 6, 22, 20, 27, 18, 13, 95,
        15, 24, 6, 7, 25, 31, 17, 4, 56, 16,
        44, 63, 11, 44, 32, 59, 41, 63, 16, 42,
        39, 41, 50, 6, 38, 42, 44, 62, 26, 60,
        50, 48, 43, 20, 60, 63, 57, 63, 51, 16,
        56, 58, 200, 202, 196, 137, 205, 195, 195, 206,
        201, 208, 128, 210, 195, 211, 208, 204, 212, 220,
        203, 243, 209, 214, 210, 216, 214, 252, 222, 212,
        150, 219, 221, 219, 239, 171, 224, 224, 234, 235,
        233, 227, 195, 237, 225, 237, 233, 224, 197, 200,
        181, 203, 213, 218, 242, 240, 255, 246, 178, 224,
        245, 229, 226, 254, 250, 242, 153, 168, 132, 134,
        141, 132, 191, 153, 155, 143, 133, 181, 159, 151,
        129, 182, 149, 137, 140, 176, 144, 155, 153, 133,
        160, 156, 135, 184, 152, 147, 145, 141, 158, 162,
        165, 172, 180, 160, 162, 168, 129, 249, 156, 134,
        175, 179, 168, 164, 184, 246, 138, 172, 176, 177,
        185, 175, 142, 177, 165, 184, 186, 179, 167, 137,
        24, 72, 112, 28, 108, 97, 96, 125, 126, 18,
        124, 66, 74, 78, 65, 75, 78, 103, 76, 92,
        76, 82, 85, 83, 83, 95, 108, 85, 83, 65,
        81, 89, 101, 123, 101, 108, 96, 123, 80, 93,
        112, 102, 115, 100, 104, 115, 101, 113, 115, 116,
        118, 85, 127, 102, 121, 111, 78, 67, 124, 100,
        113, 58, 125, 123, 25, 55, 56, 8, 0, 10,
        0, 30, 62, 36, 12, 14, 4, 6, 8, 49,
        19, 22, 29, 10, 46, 30, 18, 24, 30, 47,
        51, 29, 25, 20, 31, 38, 47, 63, 60, 32,
        32, 40, 63, 0, 35, 45, 33, 38, 35, 53,
        106, 38, 41, 24, 52, 54, 61, 52, 18, 60,
        63, 54, 28, 48, 52, 50, 56, 22, 197, 199,
        199, 219, 226, 206, 206, 200, 206, 131, 195, 206,
        202, 200, 214, 241, 223, 195, 204, 245, 223, 221,
        217, 209, 243, 223, 217, 214, 216, 218, 209, 219,
        254, 199, 233, 235, 235, 227, 172, 236, 238, 234,
        231, 239, 235, 226, 234, 241, 214, 250, 250, 252,
        242, 204, 232, 228, 254, 246, 220, 240, 244, 242,
        248, 181, 153, 159, 145, 133, 139, 185, 141, 129,
        151, 134, 163, 142, 138, 136, 150, 179, 155, 151,
        141, 156, 222, 156, 147, 145, 157, 129, 166, 144,
        154, 130, 145, 180, 166, 162, 175, 167, 163, 170,
        162, 185, 148, 162, 172, 180, 163, 231, 165, 169,
        179, 188, 182, 180, 187, 177, 168, 139, 179, 191,
        165, 180, 133, 163, 173, 185, 79, 125, 73, 69,
        91, 74, 12, 94, 86, 90, 76, 68, 72, 72,
        86, 72, 91, 87, 112, 113, 4, 82, 81, 7,
        65, 64, 88, 89, 12, 90, 89, 15, 121, 120,
        40, 125, 122, 125, 107, 111, 99, 43, 44, 40,
        101, 107, 107, 102, 113, 114, 107, 77, 113, 112,
        112, 127, 115, 97, 67, 121, 121, 96, 113, 113,
        9, 7, 7, 10, 5, 35, 5, 30, 22, 0,
        15, 15, 18, 6, 13, 11, 31, 9, 43, 28,
        10, 11, 21, 19, 21, 0, 55, 29, 25, 21,
        21, 25, 30, 34, 37, 44, 61, 31, 45, 35,
        39, 47, 7, 45, 41, 37, 37, 41, 122, 15,
        49, 52, 59, 44, 27, 9, 19, 31, 28, 30,
        1, 8, 25, 20, 228, 254, 233, 229, 241, 236,
        254, 232, 227, 247, 233, 238, 232, 241, 205, 192,
        205, 214, 217, 208, 208, 208, 210, 222, 221, 221,
        196, 212, 206, 195, 217, 208, 228, 254, 254, 232,
        226, 250, 233, 238, 238, 236, 227, 234, 245, 228,
        235, 235, 238, 244, 246, 208, 234, 250, 241, 222,
        253, 253, 228, 244, 238, 227, 217, 240, 132, 158,
        187, 156, 140, 156, 143, 159, 139, 129, 133, 201,
        193, 132, 136, 138, 153, 144, 139, 154, 145, 145,
        136, 218, 222, 211, 215, 158, 152, 190, 128, 144,
        167, 136, 167, 167, 186, 170, 180, 185, 143, 166,
        174, 180, 225, 238, 165, 161, 190, 184, 180, 182,
        189, 180, 172, 175, 187, 188, 162, 184, 162, 174,
        167, 176, 94, 95, 65, 71, 73, 92, 79, 65,
        77, 64, 75, 82, 67, 83, 80, 76, 84, 92,
        103, 74, 93, 77, 89, 88, 92, 108, 95, 95,
        120, 113, 87, 89, 101, 104, 99, 122, 77, 96,
        98, 121, 99, 106, 110, 100, 116, 39, 119, 96,
        106, 122, 106, 120, 106, 122, 60, 72, 98, 119,
        113, 101, 115, 84, 120, 122, 9, 0, 27, 42,
        1, 1, 24, 12, 11, 13, 5, 19, 37, 8,
        8, 10, 8, 83, 95, 94, 87, 29, 14, 24,
        19, 24, 28, 24, 24, 18, 84, 85, 43, 39,
        33, 46, 32, 12, 41, 35, 54, 38, 50, 97,
        39, 43, 45, 34, 52, 9, 49, 62, 54, 43,
        124, 49, 51, 49, 53, 61, 20, 50, 56, 58,
        221, 207, 193, 206, 199, 219, 205, 193, 235, 205,
        204, 200, 200, 194, 229, 193, 222, 155, 219, 213,
        209, 220, 215, 254, 136, 239, 247, 216, 194, 219,
        213, 215, 167, 217, 253, 231, 224, 234, 254, 209,
        224, 246, 233, 237, 226, 244, 216, 183, 249, 195,
        173, 219, 208, 211, 204, 193, 163, 207, 243, 253,
        255, 242, 250, 225, 182, 159, 141, 155, 131, 134,
        130, 140, 142, 191, 132, 132, 144, 130, 136, 138,
        138, 150, 157, 151, 138, 163, 172, 143, 151, 128,
        149, 159, 130, 150, 128, 156, 165, 165, 132, 168,
        183, 170, 190, 145, 146, 175, 181, 166, 235, 174,
        170, 182, 134, 139, 185, 183, 187, 179, 175, 129,
        149, 191, 191, 179, 183, 187, 128, 188, 71, 78,
        91, 121, 79, 65, 73, 65, 126, 100, 76, 78,
        68, 70, 72, 113, 83, 86, 93, 74, 110, 94,
        82, 88, 94, 29, 83, 66, 102, 69, 93, 90,
        120, 98, 124, 112, 46, 98, 109, 99, 99, 100,
        101, 115, 85, 111, 107, 114, 53, 115, 113, 125,
        123, 63, 104, 114, 125, 127, 114, 112, 100, 68,
        113, 97, 30, 2, 6, 14, 29, 44, 3, 3,
        22, 6, 24, 21, 43, 2, 10, 16, 42, 23,
        13, 30, 23, 17, 44, 60, 32, 50, 61, 52,
        34, 50, 38, 5, 43, 37, 45, 37, 7, 43,
        9, 41, 43, 55, 96, 34, 42, 40, 39, 46,
        25, 55, 55, 55, 59, 127, 63, 49, 61, 48,
        59, 3, 51, 58, 59, 35, 207, 139, 203, 197,
        193, 204, 199, 238, 208, 198, 193, 213, 195, 228,
        200, 202, 217, 208, 144, 158, 235, 207, 216, 220,
        198, 214, 243, 221, 217, 212, 223, 157, 173, 217,
        237, 228, 225, 249, 233, 206, 238, 236, 227, 234,
        174, 160, 215, 224, 238, 239, 241, 247, 249, 236,
        207, 254, 224, 246, 245, 255, 198, 251, 225, 242,
        131, 133, 161, 170, 187, 188, 184, 162, 175, 170,
        186, 160, 164, 171, 161, 177, 179, 175, 180, 188,
        189, 190, 176, 177, 176, 178, 179, 186, 166, 133,
        157, 154, 184, 162, 188, 176, 158, 163, 185, 170,
        171, 173, 176, 160, 168, 162, 168, 178, 179, 175,
        176, 141, 177, 176, 176, 191, 179, 161, 190, 190,
        162, 177, 187, 160, 68, 79, 70, 70, 64, 74,
        88, 66, 77, 79, 66, 64, 84, 80, 86, 68,
        74, 75, 93, 75, 87, 81, 84, 88, 64, 90,
        68
            };
            // Unmasks the whole array in place, which must finish before Decode runs; the static
            // constructor guarantees that order. XOR is its own inverse, so running the loop a
            // second time would restore the masked bytes.
            for (int i = 0; i < Data.Length; i++)
            {
                // The expression is computed as an int, and the cast keeps only its low byte, so
                // the mask repeats every 256 positions. At i = 0 and i = 256 the mask is 0xAA, and
                // at i = 1 it is 0xAB.
                Data[i] = (byte)(Data[i] ^ i ^ 0xAA);
            }
        }
    }
}
