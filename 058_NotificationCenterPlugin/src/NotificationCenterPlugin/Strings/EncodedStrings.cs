/*
 * Holds a fixed table of 139 UTF-8 strings, packed end to end in one byte array whose bytes are
 * stored XOR-masked, and hands each one out through its own numbered accessor. The static
 * constructor allocates the cache and unmasks the array in place before any accessor can run. Each
 * accessor returns the cached string for its index. On first use it instead calls Decode with that
 * index and the slice's byte offset and length, and Decode converts the slice and stores it in the
 * cache. The slices are contiguous: every offset equals the previous offset plus its length,
 * running from 0 to the array's end at 2300.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace NotificationCenterPlugin.Strings
{
    /// <summary>
    /// LayoutKind.Auto and CharSet.Auto govern instance field layout and string marshalling. Every
    /// field and method in this class is static, so nothing here is laid out per instance.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class EncodedStrings
    {
        /// <summary>
        /// Concatenated bytes for all 139 entries. The static constructor fills it masked and then
        /// XORs each byte back, so after type initialization it holds the plain UTF-8 that Decode
        /// slices by offset and length. The field is internal and writable, so a change after
        /// startup alters what any not-yet-cached accessor returns.
        /// </summary>
        internal static byte[] data;

        /// <summary>
        /// One slot per accessor, indexed 0 to 138 and sized 139 by the static constructor. A null
        /// slot means that entry has not been decoded yet. A slot is written by Decode and read by
        /// the matching accessor's ?? check on every later call.
        /// </summary>
        internal static string[] cache;
        /// <summary>
        /// Converts length bytes starting at offset into a string with UTF-8, stores it in
        /// cache[index] and returns it, so the caller's ?? expression yields the same text on the
        /// first call as on cached calls. Length counts bytes, not characters, so a slice holding
        /// multi-byte sequences gives a shorter string. Offset plus length beyond 2300 throws
        /// ArgumentOutOfRangeException, and an index above 138 throws IndexOutOfRangeException.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            string text = Encoding.UTF8.GetString(EncodedStrings.data, offset, length);
            // Caching happens here rather than in each accessor, which keeps every accessor a
            // single expression. Two threads making the first call at the same time may both
            // decode; each writes an equal string while data is unchanged, so the slot ends up
            // with the same text either way.
            EncodedStrings.cache[index] = text;
            return text;
        }

        
        /// <summary>
        /// First slice: bytes 0 to 23 (offset 0, length 24). The ?? calls Decode only while
        /// cache[0] is null, so the UTF-8 conversion normally runs once per index.
        /// </summary>
        public static string String0()
        {
            return EncodedStrings.cache[0] ?? EncodedStrings.Decode(0, 0, 24);
        }

        
        /// <summary>
        /// Starts at byte 24, exactly where String0's 24 bytes end, and takes 19 bytes, through
        /// byte 42. The method is public, but the internal class limits callers to this assembly.
        /// </summary>
        public static string String1()
        {
            return EncodedStrings.cache[1] ?? EncodedStrings.Decode(1, 24, 19);
        }

        
        /// <summary>
        /// Offset 43 = 24 + 19; its 10 bytes cover 43 through 52.
        /// </summary>
        public static string String2()
        {
            return EncodedStrings.cache[2] ?? EncodedStrings.Decode(2, 43, 10);
        }

        
        /// <summary>
        /// Offset 53 = 43 + 10 and length 18, so the following slice has to start at 71.
        /// </summary>
        public static string String3()
        {
            return EncodedStrings.cache[3] ?? EncodedStrings.Decode(3, 53, 18);
        }

        
        /// <summary>
        /// A one-byte slice at offset 71. A single UTF-8 byte decodes to exactly one character.
        /// </summary>
        public static string String4()
        {
            return EncodedStrings.cache[4] ?? EncodedStrings.Decode(4, 71, 1);
        }

        
        /// <summary>
        /// Offset 72 = 71 + 1; 10 bytes, through byte 81.
        /// </summary>
        public static string String5()
        {
            return EncodedStrings.cache[5] ?? EncodedStrings.Decode(5, 72, 10);
        }

        
        /// <summary>
        /// Bytes 82 to 89, eight in all, ending just before String7's offset of 90.
        /// </summary>
        public static string String6()
        {
            return EncodedStrings.cache[6] ?? EncodedStrings.Decode(6, 82, 8);
        }

        
        /// <summary>
        /// Offset 90 = 82 + 8 and length 9, ending at byte 98.
        /// </summary>
        public static string String7()
        {
            return EncodedStrings.cache[7] ?? EncodedStrings.Decode(7, 90, 9);
        }

        
        /// <summary>
        /// Six bytes, 99 to 104.
        /// </summary>
        public static string String8()
        {
            return EncodedStrings.cache[8] ?? EncodedStrings.Decode(8, 99, 6);
        }

        
        /// <summary>
        /// Bytes 105 to 112; the next slice starts at 113.
        /// </summary>
        public static string String9()
        {
            return EncodedStrings.cache[9] ?? EncodedStrings.Decode(9, 105, 8);
        }

        
        /// <summary>
        /// The index passed to Decode must equal the one read by ??. If they differed, the text
        /// would be stored in a slot this accessor never reads: it would decode again on every call
        /// and overwrite another accessor's entry.
        /// </summary>
        public static string String10()
        {
            return EncodedStrings.cache[10] ?? EncodedStrings.Decode(10, 113, 9);
        }

        
        /// <summary>
        /// Offset 122 = 113 + 9; 22 bytes, ending at 143.
        /// </summary>
        public static string String11()
        {
            return EncodedStrings.cache[11] ?? EncodedStrings.Decode(11, 122, 22);
        }

        
        /// <summary>
        /// Offset 144 = 122 + 22, length 12, through 155.
        /// </summary>
        public static string String12()
        {
            return EncodedStrings.cache[12] ?? EncodedStrings.Decode(12, 144, 12);
        }

        
        /// <summary>
        /// Four bytes, 156 to 159.
        /// </summary>
        public static string String13()
        {
            return EncodedStrings.cache[13] ?? EncodedStrings.Decode(13, 156, 4);
        }

        
        /// <summary>
        /// Offset 160 = 156 + 4; 20 bytes, through 179.
        /// </summary>
        public static string String14()
        {
            return EncodedStrings.cache[14] ?? EncodedStrings.Decode(14, 160, 20);
        }

        
        /// <summary>
        /// Bytes 180 to 192, thirteen in all.
        /// </summary>
        public static string String15()
        {
            return EncodedStrings.cache[15] ?? EncodedStrings.Decode(15, 180, 13);
        }

        
        /// <summary>
        /// Five bytes from 193, ending at 197.
        /// </summary>
        public static string String16()
        {
            return EncodedStrings.cache[16] ?? EncodedStrings.Decode(16, 193, 5);
        }

        
        /// <summary>
        /// Offset 198 = 193 + 5, length 9, through 206.
        /// </summary>
        public static string String17()
        {
            return EncodedStrings.cache[17] ?? EncodedStrings.Decode(17, 198, 9);
        }

        
        /// <summary>
        /// Bytes 207 to 212.
        /// </summary>
        public static string String18()
        {
            return EncodedStrings.cache[18] ?? EncodedStrings.Decode(18, 207, 6);
        }

        
        /// <summary>
        /// Offset 213 = 207 + 6, length 23, ending at 235.
        /// </summary>
        public static string String19()
        {
            return EncodedStrings.cache[19] ?? EncodedStrings.Decode(19, 213, 23);
        }

        
        /// <summary>
        /// Thirty-four bytes, 236 through 269; the offset is 213 + 23.
        /// </summary>
        public static string String20()
        {
            return EncodedStrings.cache[20] ?? EncodedStrings.Decode(20, 236, 34);
        }

        
        /// <summary>
        /// Offset 270 = 236 + 34, eight bytes, through 277.
        /// </summary>
        public static string String21()
        {
            return EncodedStrings.cache[21] ?? EncodedStrings.Decode(21, 270, 8);
        }

        
        /// <summary>
        /// Bytes 278 to 284.
        /// </summary>
        public static string String22()
        {
            return EncodedStrings.cache[22] ?? EncodedStrings.Decode(22, 278, 7);
        }

        
        /// <summary>
        /// Offset 285 = 278 + 7, twelve bytes, through 296.
        /// </summary>
        public static string String23()
        {
            return EncodedStrings.cache[23] ?? EncodedStrings.Decode(23, 285, 12);
        }

        
        /// <summary>
        /// Five bytes, 297 to 301.
        /// </summary>
        public static string String24()
        {
            return EncodedStrings.cache[24] ?? EncodedStrings.Decode(24, 297, 5);
        }

        
        /// <summary>
        /// Offset 302 = 297 + 5; bytes 302 through 313.
        /// </summary>
        public static string String25()
        {
            return EncodedStrings.cache[25] ?? EncodedStrings.Decode(25, 302, 12);
        }

        
        /// <summary>
        /// Bytes 314 to 319.
        /// </summary>
        public static string String26()
        {
            return EncodedStrings.cache[26] ?? EncodedStrings.Decode(26, 314, 6);
        }

        
        /// <summary>
        /// Offset 320 = 314 + 6, length 10, through 329.
        /// </summary>
        public static string String27()
        {
            return EncodedStrings.cache[27] ?? EncodedStrings.Decode(27, 320, 10);
        }

        
        /// <summary>
        /// Fourteen bytes, 330 to 343, ending just before the long slice at 344.
        /// </summary>
        public static string String28()
        {
            return EncodedStrings.cache[28] ?? EncodedStrings.Decode(28, 330, 14);
        }

        
        /// <summary>
        /// The longest slice in the table: 180 bytes from 344 through 523. The offset is 330 + 14.
        /// </summary>
        public static string String29()
        {
            return EncodedStrings.cache[29] ?? EncodedStrings.Decode(29, 344, 180);
        }

        
        /// <summary>
        /// Offset 524 = 344 + 180. Each offset is a literal, so changing any one length leaves
        /// every other slice in place; the slices would then overlap or leave a gap rather than
        /// shift.
        /// </summary>
        public static string String30()
        {
            return EncodedStrings.cache[30] ?? EncodedStrings.Decode(30, 524, 18);
        }

        
        /// <summary>
        /// Eleven bytes, 542 to 552; 542 = 524 + 18.
        /// </summary>
        public static string String31()
        {
            return EncodedStrings.cache[31] ?? EncodedStrings.Decode(31, 542, 11);
        }

        
        /// <summary>
        /// Bytes 553 to 558.
        /// </summary>
        public static string String32()
        {
            return EncodedStrings.cache[32] ?? EncodedStrings.Decode(32, 553, 6);
        }

        
        /// <summary>
        /// Offset 559 = 553 + 6; twelve bytes, through 570.
        /// </summary>
        public static string String33()
        {
            return EncodedStrings.cache[33] ?? EncodedStrings.Decode(33, 559, 12);
        }

        
        /// <summary>
        /// Five bytes, 571 to 575.
        /// </summary>
        public static string String34()
        {
            return EncodedStrings.cache[34] ?? EncodedStrings.Decode(34, 571, 5);
        }

        
        /// <summary>
        /// Offset 576 = 571 + 5, length 9, through 584.
        /// </summary>
        public static string String35()
        {
            return EncodedStrings.cache[35] ?? EncodedStrings.Decode(35, 576, 9);
        }

        
        /// <summary>
        /// Bytes 585 to 597.
        /// </summary>
        public static string String36()
        {
            return EncodedStrings.cache[36] ?? EncodedStrings.Decode(36, 585, 13);
        }

        
        /// <summary>
        /// Offset 598 = 585 + 13; five bytes, through 602.
        /// </summary>
        public static string String37()
        {
            return EncodedStrings.cache[37] ?? EncodedStrings.Decode(37, 598, 5);
        }

        
        /// <summary>
        /// A two-byte slice, 603 and 604. It decodes to one character if the bytes form one UTF-8
        /// sequence, or to two otherwise.
        /// </summary>
        public static string String38()
        {
            return EncodedStrings.cache[38] ?? EncodedStrings.Decode(38, 603, 2);
        }

        
        /// <summary>
        /// One byte at offset 605 = 603 + 2.
        /// </summary>
        public static string String39()
        {
            return EncodedStrings.cache[39] ?? EncodedStrings.Decode(39, 605, 1);
        }

        
        /// <summary>
        /// Offset 606 = 605 + 1; seven bytes, through 612.
        /// </summary>
        public static string String40()
        {
            return EncodedStrings.cache[40] ?? EncodedStrings.Decode(40, 606, 7);
        }

        
        /// <summary>
        /// Twenty-six bytes, 613 through 638.
        /// </summary>
        public static string String41()
        {
            return EncodedStrings.cache[41] ?? EncodedStrings.Decode(41, 613, 26);
        }

        
        /// <summary>
        /// Offset 639 = 613 + 26, length 10, through 648.
        /// </summary>
        public static string String42()
        {
            return EncodedStrings.cache[42] ?? EncodedStrings.Decode(42, 639, 10);
        }

        
        /// <summary>
        /// Bytes 649 to 655.
        /// </summary>
        public static string String43()
        {
            return EncodedStrings.cache[43] ?? EncodedStrings.Decode(43, 649, 7);
        }

        
        /// <summary>
        /// Four bytes from 656 = 649 + 7, through 659.
        /// </summary>
        public static string String44()
        {
            return EncodedStrings.cache[44] ?? EncodedStrings.Decode(44, 656, 4);
        }

        
        /// <summary>
        /// Three bytes, 660 to 662.
        /// </summary>
        public static string String45()
        {
            return EncodedStrings.cache[45] ?? EncodedStrings.Decode(45, 660, 3);
        }

        
        /// <summary>
        /// Offset 663 = 660 + 3; eight bytes, through 670.
        /// </summary>
        public static string String46()
        {
            return EncodedStrings.cache[46] ?? EncodedStrings.Decode(46, 663, 8);
        }

        
        /// <summary>
        /// Two bytes, 671 and 672.
        /// </summary>
        public static string String47()
        {
            return EncodedStrings.cache[47] ?? EncodedStrings.Decode(47, 671, 2);
        }

        
        /// <summary>
        /// Bytes 673 to 679; the offset is 671 + 2.
        /// </summary>
        public static string String48()
        {
            return EncodedStrings.cache[48] ?? EncodedStrings.Decode(48, 673, 7);
        }

        
        /// <summary>
        /// Twenty-seven bytes, 680 through 706.
        /// </summary>
        public static string String49()
        {
            return EncodedStrings.cache[49] ?? EncodedStrings.Decode(49, 680, 27);
        }

        
        /// <summary>
        /// Offset 707 = 680 + 27; 158 bytes, through 864, the third-longest slice after 180 and
        /// 160.
        /// </summary>
        public static string String50()
        {
            return EncodedStrings.cache[50] ?? EncodedStrings.Decode(50, 707, 158);
        }

        
        /// <summary>
        /// Offset 865 = 707 + 158; twelve bytes, through 876.
        /// </summary>
        public static string String51()
        {
            return EncodedStrings.cache[51] ?? EncodedStrings.Decode(51, 865, 12);
        }

        
        /// <summary>
        /// Bytes 877 to 889.
        /// </summary>
        public static string String52()
        {
            return EncodedStrings.cache[52] ?? EncodedStrings.Decode(52, 877, 13);
        }

        
        /// <summary>
        /// Four bytes, 890 to 893; String54 is also four bytes long and starts right after, at 894.
        /// </summary>
        public static string String53()
        {
            return EncodedStrings.cache[53] ?? EncodedStrings.Decode(53, 890, 4);
        }

        
        /// <summary>
        /// Offset 894 = 890 + 4; bytes 894 to 897.
        /// </summary>
        public static string String54()
        {
            return EncodedStrings.cache[54] ?? EncodedStrings.Decode(54, 894, 4);
        }

        
        /// <summary>
        /// Eleven bytes from 898, ending at 908.
        /// </summary>
        public static string String55()
        {
            return EncodedStrings.cache[55] ?? EncodedStrings.Decode(55, 898, 11);
        }

        
        /// <summary>
        /// Offset 909 = 898 + 11, length 10.
        /// </summary>
        public static string String56()
        {
            return EncodedStrings.cache[56] ?? EncodedStrings.Decode(56, 909, 10);
        }

        
        /// <summary>
        /// Twenty-two bytes, 919 through 940.
        /// </summary>
        public static string String57()
        {
            return EncodedStrings.cache[57] ?? EncodedStrings.Decode(57, 919, 22);
        }

        
        /// <summary>
        /// Offset 941 = 919 + 22; bytes 941 to 950.
        /// </summary>
        public static string String58()
        {
            return EncodedStrings.cache[58] ?? EncodedStrings.Decode(58, 941, 10);
        }

        
        /// <summary>
        /// Sixteen bytes, 951 through 966.
        /// </summary>
        public static string String59()
        {
            return EncodedStrings.cache[59] ?? EncodedStrings.Decode(59, 951, 16);
        }

        
        /// <summary>
        /// Offset 967 = 951 + 16, length 13, through 979.
        /// </summary>
        public static string String60()
        {
            return EncodedStrings.cache[60] ?? EncodedStrings.Decode(60, 967, 13);
        }

        
        /// <summary>
        /// Seven bytes, 980 to 986.
        /// </summary>
        public static string String61()
        {
            return EncodedStrings.cache[61] ?? EncodedStrings.Decode(61, 980, 7);
        }

        
        /// <summary>
        /// A 154-byte slice from 987 through 1140; the offset is 980 + 7.
        /// </summary>
        public static string String62()
        {
            return EncodedStrings.cache[62] ?? EncodedStrings.Decode(62, 987, 154);
        }

        
        /// <summary>
        /// Offset 1141 = 987 + 154; sixteen bytes, through 1156.
        /// </summary>
        public static string String63()
        {
            return EncodedStrings.cache[63] ?? EncodedStrings.Decode(63, 1141, 16);
        }

        
        /// <summary>
        /// Bytes 1157 to 1173.
        /// </summary>
        public static string String64()
        {
            return EncodedStrings.cache[64] ?? EncodedStrings.Decode(64, 1157, 17);
        }

        
        /// <summary>
        /// Offset 1174 = 1157 + 17, length 16.
        /// </summary>
        public static string String65()
        {
            return EncodedStrings.cache[65] ?? EncodedStrings.Decode(65, 1174, 16);
        }

        
        /// <summary>
        /// Eight bytes, 1190 to 1197.
        /// </summary>
        public static string String66()
        {
            return EncodedStrings.cache[66] ?? EncodedStrings.Decode(66, 1190, 8);
        }

        
        /// <summary>
        /// Offset 1198 = 1190 + 8; nine bytes, through 1206.
        /// </summary>
        public static string String67()
        {
            return EncodedStrings.cache[67] ?? EncodedStrings.Decode(67, 1198, 9);
        }

        
        /// <summary>
        /// Bytes 1207 to 1217.
        /// </summary>
        public static string String68()
        {
            return EncodedStrings.cache[68] ?? EncodedStrings.Decode(68, 1207, 11);
        }

        
        /// <summary>
        /// Twelve bytes from 1218 = 1207 + 11.
        /// </summary>
        public static string String69()
        {
            return EncodedStrings.cache[69] ?? EncodedStrings.Decode(69, 1218, 12);
        }

        
        /// <summary>
        /// Offset 1230 = 1218 + 12; twenty bytes, through 1249.
        /// </summary>
        public static string String70()
        {
            return EncodedStrings.cache[70] ?? EncodedStrings.Decode(70, 1230, 20);
        }

        
        /// <summary>
        /// Twenty-three bytes, 1250 to 1272.
        /// </summary>
        public static string String71()
        {
            return EncodedStrings.cache[71] ?? EncodedStrings.Decode(71, 1250, 23);
        }

        
        /// <summary>
        /// Offset 1273 = 1250 + 23, length 29, through 1301.
        /// </summary>
        public static string String72()
        {
            return EncodedStrings.cache[72] ?? EncodedStrings.Decode(72, 1273, 29);
        }

        
        /// <summary>
        /// Bytes 1302 to 1318.
        /// </summary>
        public static string String73()
        {
            return EncodedStrings.cache[73] ?? EncodedStrings.Decode(73, 1302, 17);
        }

        
        /// <summary>
        /// Offset 1319 = 1302 + 17; eighteen bytes.
        /// </summary>
        public static string String74()
        {
            return EncodedStrings.cache[74] ?? EncodedStrings.Decode(74, 1319, 18);
        }

        
        /// <summary>
        /// Thirty-eight bytes, 1337 through 1374.
        /// </summary>
        public static string String75()
        {
            return EncodedStrings.cache[75] ?? EncodedStrings.Decode(75, 1337, 38);
        }

        
        /// <summary>
        /// Offset 1375 = 1337 + 38, length 15.
        /// </summary>
        public static string String76()
        {
            return EncodedStrings.cache[76] ?? EncodedStrings.Decode(76, 1375, 15);
        }

        
        /// <summary>
        /// Bytes 1390 to 1404.
        /// </summary>
        public static string String77()
        {
            return EncodedStrings.cache[77] ?? EncodedStrings.Decode(77, 1390, 15);
        }

        
        /// <summary>
        /// Sixteen bytes from 1405; String79 and String80 also take 16 each.
        /// </summary>
        public static string String78()
        {
            return EncodedStrings.cache[78] ?? EncodedStrings.Decode(78, 1405, 16);
        }

        
        /// <summary>
        /// Offset 1421 = 1405 + 16.
        /// </summary>
        public static string String79()
        {
            return EncodedStrings.cache[79] ?? EncodedStrings.Decode(79, 1421, 16);
        }

        
        /// <summary>
        /// Offset 1437 = 1421 + 16, through 1452.
        /// </summary>
        public static string String80()
        {
            return EncodedStrings.cache[80] ?? EncodedStrings.Decode(80, 1437, 16);
        }

        
        /// <summary>
        /// Bytes 1453 to 1466.
        /// </summary>
        public static string String81()
        {
            return EncodedStrings.cache[81] ?? EncodedStrings.Decode(81, 1453, 14);
        }

        
        /// <summary>
        /// Offset 1467 = 1453 + 14; seventeen bytes, through 1483.
        /// </summary>
        public static string String82()
        {
            return EncodedStrings.cache[82] ?? EncodedStrings.Decode(82, 1467, 17);
        }

        
        /// <summary>
        /// Six bytes, 1484 to 1489.
        /// </summary>
        public static string String83()
        {
            return EncodedStrings.cache[83] ?? EncodedStrings.Decode(83, 1484, 6);
        }

        
        /// <summary>
        /// Offset 1490 = 1484 + 6, length 13.
        /// </summary>
        public static string String84()
        {
            return EncodedStrings.cache[84] ?? EncodedStrings.Decode(84, 1490, 13);
        }

        
        /// <summary>
        /// Bytes 1503 to 1518.
        /// </summary>
        public static string String85()
        {
            return EncodedStrings.cache[85] ?? EncodedStrings.Decode(85, 1503, 16);
        }

        
        /// <summary>
        /// Offset 1519 = 1503 + 16; fifteen bytes.
        /// </summary>
        public static string String86()
        {
            return EncodedStrings.cache[86] ?? EncodedStrings.Decode(86, 1519, 15);
        }

        
        /// <summary>
        /// Bytes 1534 to 1548.
        /// </summary>
        public static string String87()
        {
            return EncodedStrings.cache[87] ?? EncodedStrings.Decode(87, 1534, 15);
        }

        
        /// <summary>
        /// Six bytes from 1549 = 1534 + 15.
        /// </summary>
        public static string String88()
        {
            return EncodedStrings.cache[88] ?? EncodedStrings.Decode(88, 1549, 6);
        }

        
        /// <summary>
        /// Offset 1555 = 1549 + 6, length 9.
        /// </summary>
        public static string String89()
        {
            return EncodedStrings.cache[89] ?? EncodedStrings.Decode(89, 1555, 9);
        }

        
        /// <summary>
        /// Bytes 1564 to 1570.
        /// </summary>
        public static string String90()
        {
            return EncodedStrings.cache[90] ?? EncodedStrings.Decode(90, 1564, 7);
        }

        
        /// <summary>
        /// Offset 1571 = 1564 + 7; ten bytes, through 1580.
        /// </summary>
        public static string String91()
        {
            return EncodedStrings.cache[91] ?? EncodedStrings.Decode(91, 1571, 10);
        }

        
        /// <summary>
        /// Zero length at offset 1581, so Decode returns a string with no characters. That result
        /// is non-null, so cache[92] counts as filled and later calls skip Decode.
        /// </summary>
        public static string String92()
        {
            return EncodedStrings.cache[92] ?? EncodedStrings.Decode(92, 1581, 0);
        }

        
        /// <summary>
        /// Also starts at 1581, because the slice before it takes no bytes; one byte long.
        /// </summary>
        public static string String93()
        {
            return EncodedStrings.cache[93] ?? EncodedStrings.Decode(93, 1581, 1);
        }

        
        /// <summary>
        /// Offset 1582 = 1581 + 1; two bytes.
        /// </summary>
        public static string String94()
        {
            return EncodedStrings.cache[94] ?? EncodedStrings.Decode(94, 1582, 2);
        }

        
        /// <summary>
        /// One byte at 1584.
        /// </summary>
        public static string String95()
        {
            return EncodedStrings.cache[95] ?? EncodedStrings.Decode(95, 1584, 1);
        }

        
        /// <summary>
        /// Offset 1585 = 1584 + 1; five bytes, through 1589.
        /// </summary>
        public static string String96()
        {
            return EncodedStrings.cache[96] ?? EncodedStrings.Decode(96, 1585, 5);
        }

        
        /// <summary>
        /// Bytes 1590 to 1604.
        /// </summary>
        public static string String97()
        {
            return EncodedStrings.cache[97] ?? EncodedStrings.Decode(97, 1590, 15);
        }

        
        /// <summary>
        /// Offset 1605 = 1590 + 15, length 23.
        /// </summary>
        public static string String98()
        {
            return EncodedStrings.cache[98] ?? EncodedStrings.Decode(98, 1605, 23);
        }

        
        /// <summary>
        /// Eight bytes, 1628 to 1635.
        /// </summary>
        public static string String99()
        {
            return EncodedStrings.cache[99] ?? EncodedStrings.Decode(99, 1628, 8);
        }

        
        /// <summary>
        /// Offset 1636 = 1628 + 8; seven bytes.
        /// </summary>
        public static string String100()
        {
            return EncodedStrings.cache[100] ?? EncodedStrings.Decode(100, 1636, 7);
        }

        
        /// <summary>
        /// Bytes 1643 to 1655.
        /// </summary>
        public static string String101()
        {
            return EncodedStrings.cache[101] ?? EncodedStrings.Decode(101, 1643, 13);
        }

        
        /// <summary>
        /// Offset 1656 = 1643 + 13, length 10.
        /// </summary>
        public static string String102()
        {
            return EncodedStrings.cache[102] ?? EncodedStrings.Decode(102, 1656, 10);
        }

        
        /// <summary>
        /// Eleven bytes, 1666 to 1676.
        /// </summary>
        public static string String103()
        {
            return EncodedStrings.cache[103] ?? EncodedStrings.Decode(103, 1666, 11);
        }

        
        /// <summary>
        /// Offset 1677 = 1666 + 11; fourteen bytes.
        /// </summary>
        public static string String104()
        {
            return EncodedStrings.cache[104] ?? EncodedStrings.Decode(104, 1677, 14);
        }

        
        /// <summary>
        /// Bytes 1691 to 1696.
        /// </summary>
        public static string String105()
        {
            return EncodedStrings.cache[105] ?? EncodedStrings.Decode(105, 1691, 6);
        }

        
        /// <summary>
        /// Offset 1697 = 1691 + 6; twenty-one bytes, through 1717.
        /// </summary>
        public static string String106()
        {
            return EncodedStrings.cache[106] ?? EncodedStrings.Decode(106, 1697, 21);
        }

        
        /// <summary>
        /// Ten bytes, 1718 to 1727.
        /// </summary>
        public static string String107()
        {
            return EncodedStrings.cache[107] ?? EncodedStrings.Decode(107, 1718, 10);
        }

        
        /// <summary>
        /// Offset 1728 = 1718 + 10, length 8.
        /// </summary>
        public static string String108()
        {
            return EncodedStrings.cache[108] ?? EncodedStrings.Decode(108, 1728, 8);
        }

        
        /// <summary>
        /// Bytes 1736 to 1756.
        /// </summary>
        public static string String109()
        {
            return EncodedStrings.cache[109] ?? EncodedStrings.Decode(109, 1736, 21);
        }

        
        /// <summary>
        /// Offset 1757 = 1736 + 21; twenty bytes.
        /// </summary>
        public static string String110()
        {
            return EncodedStrings.cache[110] ?? EncodedStrings.Decode(110, 1757, 20);
        }

        
        /// <summary>
        /// Ten bytes, 1777 to 1786.
        /// </summary>
        public static string String111()
        {
            return EncodedStrings.cache[111] ?? EncodedStrings.Decode(111, 1777, 10);
        }

        
        /// <summary>
        /// Three bytes from 1787 = 1777 + 10.
        /// </summary>
        public static string String112()
        {
            return EncodedStrings.cache[112] ?? EncodedStrings.Decode(112, 1787, 3);
        }

        
        /// <summary>
        /// Offset 1790 = 1787 + 3, length 7.
        /// </summary>
        public static string String113()
        {
            return EncodedStrings.cache[113] ?? EncodedStrings.Decode(113, 1790, 7);
        }

        
        /// <summary>
        /// Bytes 1797 to 1803.
        /// </summary>
        public static string String114()
        {
            return EncodedStrings.cache[114] ?? EncodedStrings.Decode(114, 1797, 7);
        }

        
        /// <summary>
        /// Offset 1804 = 1797 + 7; seventeen bytes.
        /// </summary>
        public static string String115()
        {
            return EncodedStrings.cache[115] ?? EncodedStrings.Decode(115, 1804, 17);
        }

        
        /// <summary>
        /// Four bytes, 1821 to 1824.
        /// </summary>
        public static string String116()
        {
            return EncodedStrings.cache[116] ?? EncodedStrings.Decode(116, 1821, 4);
        }

        
        /// <summary>
        /// Offset 1825 = 1821 + 4, length 16.
        /// </summary>
        public static string String117()
        {
            return EncodedStrings.cache[117] ?? EncodedStrings.Decode(117, 1825, 16);
        }

        
        /// <summary>
        /// Twenty-seven bytes, 1841 through 1867.
        /// </summary>
        public static string String118()
        {
            return EncodedStrings.cache[118] ?? EncodedStrings.Decode(118, 1841, 27);
        }

        
        /// <summary>
        /// Offset 1868 = 1841 + 27; seventeen bytes.
        /// </summary>
        public static string String119()
        {
            return EncodedStrings.cache[119] ?? EncodedStrings.Decode(119, 1868, 17);
        }

        
        /// <summary>
        /// Bytes 1885 to 1909; String121 has the same 25-byte length and follows directly.
        /// </summary>
        public static string String120()
        {
            return EncodedStrings.cache[120] ?? EncodedStrings.Decode(120, 1885, 25);
        }

        
        /// <summary>
        /// Offset 1910 = 1885 + 25.
        /// </summary>
        public static string String121()
        {
            return EncodedStrings.cache[121] ?? EncodedStrings.Decode(121, 1910, 25);
        }

        
        /// <summary>
        /// Bytes 1935 to 1958.
        /// </summary>
        public static string String122()
        {
            return EncodedStrings.cache[122] ?? EncodedStrings.Decode(122, 1935, 24);
        }

        
        /// <summary>
        /// Offset 1959 = 1935 + 24; twenty-six bytes.
        /// </summary>
        public static string String123()
        {
            return EncodedStrings.cache[123] ?? EncodedStrings.Decode(123, 1959, 26);
        }

        
        /// <summary>
        /// Eight bytes, 1985 to 1992.
        /// </summary>
        public static string String124()
        {
            return EncodedStrings.cache[124] ?? EncodedStrings.Decode(124, 1985, 8);
        }

        
        /// <summary>
        /// Offset 1993 = 1985 + 8, length 6.
        /// </summary>
        public static string String125()
        {
            return EncodedStrings.cache[125] ?? EncodedStrings.Decode(125, 1993, 6);
        }

        
        /// <summary>
        /// Bytes 1999 to 2013.
        /// </summary>
        public static string String126()
        {
            return EncodedStrings.cache[126] ?? EncodedStrings.Decode(126, 1999, 15);
        }

        
        /// <summary>
        /// A 160-byte slice from 2014 through 2173; the offset is 1999 + 15.
        /// </summary>
        public static string String127()
        {
            return EncodedStrings.cache[127] ?? EncodedStrings.Decode(127, 2014, 160);
        }

        
        /// <summary>
        /// Offset 2174 = 2014 + 160; four bytes.
        /// </summary>
        public static string String128()
        {
            return EncodedStrings.cache[128] ?? EncodedStrings.Decode(128, 2174, 4);
        }

        
        /// <summary>
        /// Bytes 2178 to 2190.
        /// </summary>
        public static string String129()
        {
            return EncodedStrings.cache[129] ?? EncodedStrings.Decode(129, 2178, 13);
        }

        
        /// <summary>
        /// Offset 2191 = 2178 + 13, length 8.
        /// </summary>
        public static string String130()
        {
            return EncodedStrings.cache[130] ?? EncodedStrings.Decode(130, 2191, 8);
        }

        
        /// <summary>
        /// Ten bytes, 2199 to 2208.
        /// </summary>
        public static string String131()
        {
            return EncodedStrings.cache[131] ?? EncodedStrings.Decode(131, 2199, 10);
        }

        
        /// <summary>
        /// Offset 2209 = 2199 + 10; five bytes.
        /// </summary>
        public static string String132()
        {
            return EncodedStrings.cache[132] ?? EncodedStrings.Decode(132, 2209, 5);
        }

        
        /// <summary>
        /// Bytes 2214 to 2230.
        /// </summary>
        public static string String133()
        {
            return EncodedStrings.cache[133] ?? EncodedStrings.Decode(133, 2214, 17);
        }

        
        /// <summary>
        /// Offset 2231 = 2214 + 17, length 15.
        /// </summary>
        public static string String134()
        {
            return EncodedStrings.cache[134] ?? EncodedStrings.Decode(134, 2231, 15);
        }

        
        /// <summary>
        /// Six bytes, 2246 to 2251.
        /// </summary>
        public static string String135()
        {
            return EncodedStrings.cache[135] ?? EncodedStrings.Decode(135, 2246, 6);
        }

        
        /// <summary>
        /// Offset 2252 = 2246 + 6; seven bytes.
        /// </summary>
        public static string String136()
        {
            return EncodedStrings.cache[136] ?? EncodedStrings.Decode(136, 2252, 7);
        }

        
        /// <summary>
        /// Bytes 2259 to 2278.
        /// </summary>
        public static string String137()
        {
            return EncodedStrings.cache[137] ?? EncodedStrings.Decode(137, 2259, 20);
        }

        
        /// <summary>
        /// The last slice: offset 2279 = 2259 + 20, and 2279 + 21 = 2300, the array's length, so
        /// the table is used to its final byte.
        /// </summary>
        public static string String138()
        {
            return EncodedStrings.cache[138] ?? EncodedStrings.Decode(138, 2279, 21);
        }

        /// <summary>
        /// Runs once, before the first access to any static member, so cache and data are ready
        /// before any accessor or Decode runs. It must create the 139-slot cache and unmask data
        /// before it returns.
        /// </summary>
        static EncodedStrings()
        {
            // Sized to match the 139 accessors String0 through String138. All slots start null,
            // which sends each accessor to Decode on its first call.
            EncodedStrings.cache = new string[139];
            // 2300 bytes: 143 rows of 16 plus a final row of 12. This matches the end of
            // String138's slice.
            EncodedStrings.data = new byte[]
            {
                228, 196, 220, 192, 200, 198, 207, 204, 214, 202, 207, 207, 229, 194, 202, 209,
                223, 201, 232, 213, 203, 216, 213, 211, 252, 220, 196, 216, 208, 222, 215, 212,
                254, 226, 231, 231, 174, 236, 233, 227, 246, 230, 242, 209, 233, 247, 241, 245,
                217, 247, 247, 234, 251, 249, 245, 241, 230, 246, 226, 244, 242, 212, 245, 225,
                143, 140, 135, 155, 135, 138, 159, 178, 145, 139, 143, 150, 185, 151, 139, 149,
                143, 139, 138, 156, 159, 155, 163, 156, 158, 159, 147, 157, 147, 150, 134, 170,
                171, 167, 164, 175, 167, 163, 184, 168, 176, 176, 165, 181, 178, 174, 170, 162,
                169, 139, 153, 139, 159, 146, 153, 137, 151, 129, 180, 180, 183, 187, 249, 161,
                67, 72, 67, 76, 90, 92, 1, 78, 77, 77, 84, 64, 79, 73, 65, 87,
                95, 86, 72, 77, 71, 18, 79, 94, 64, 86, 85, 95, 88, 88, 90, 80,
                89, 110, 124, 125, 103, 97, 107, 126, 81, 96, 114, 100, 99, 105, 84, 105,
                111, 124, 113, 119, 87, 92, 73, 78, 70, 92, 93, 88, 76, 86, 86, 89,
                47, 63, 33, 61, 34, 42, 76, 30, 7, 23, 20, 8, 8, 0, 23, 35,
                19, 23, 12, 28, 12, 49, 19, 9, 27, 21, 25, 18, 23, 3, 29, 26,
                36, 27, 39, 57, 59, 63, 28, 33, 55, 36, 41, 47, 42, 38, 61, 42,
                47, 47, 22, 54, 42, 54, 58, 52, 49, 50, 36, 56, 57, 57, 4, 58,
                218, 222, 216, 249, 194, 218, 203, 196, 204, 141, 200, 213, 203, 203, 199, 201,
                223, 218, 202, 248, 210, 211, 216, 201, 237, 209, 223, 213, 207, 216, 218, 216,
                229, 254, 251, 236, 235, 225, 248, 232, 240, 245, 225, 237, 243, 226, 235, 235,
                247, 244, 237, 234, 251, 243, 249, 252, 228, 246, 242, 254, 226, 227, 251, 248,
                169, 138, 156, 140, 137, 128, 158, 132, 135, 144, 161, 141, 138, 199, 135, 132,
                142, 158, 159, 150, 140, 150, 153, 142, 177, 201, 172, 182, 159, 131, 152, 148,
                168, 230, 154, 188, 160, 161, 169, 191, 158, 161, 181, 168, 170, 163, 183, 153,
                232, 184, 128, 236, 156, 145, 144, 141, 142, 226, 140, 178, 186, 190, 177, 187,
                94, 119, 92, 76, 92, 66, 69, 67, 67, 79, 124, 69, 67, 81, 65, 73,
                85, 75, 85, 92, 80, 75, 96, 109, 64, 86, 67, 84, 88, 67, 85, 65,
                99, 100, 102, 69, 111, 118, 105, 127, 94, 83, 108, 116, 97, 42, 109, 107,
                105, 71, 76, 124, 125, 119, 114, 116, 113, 114, 124, 77, 88, 120, 96, 124,
                12, 2, 11, 8, 26, 6, 3, 3, 33, 6, 14, 21, 3, 21, 52, 9,
                15, 28, 17, 23, 34, 41, 21, 24, 5, 48, 31, 31, 2, 5, 27, 25,
                38, 46, 58, 58, 18, 12, 45, 57, 39, 36, 47, 51, 47, 34, 55, 3,
                51, 55, 44, 60, 44, 29, 41, 41, 38, 60, 62, 7, 63, 50, 35, 22,
                197, 197, 220, 219, 193, 195, 192, 200, 208, 141, 195, 210, 221, 151, 217, 138,
                193, 138, 197, 153, 253, 222, 200, 216, 213, 220, 194, 216, 211, 196, 208, 208,
                235, 231, 165, 253, 231, 236, 231, 232, 246, 185, 244, 232, 242, 235, 225, 191,
                254, 254, 235, 250, 236, 246, 236, 233, 251, 252, 254, 171, 226, 254, 249, 240,
                208, 155, 154, 134, 152, 134, 136, 136, 144, 217, 131, 141, 137, 148, 129, 223,
                152, 142, 140, 141, 145, 145, 142, 154, 144, 146, 216, 221, 214, 222, 155, 155,
                169, 167, 161, 170, 165, 139, 169, 172, 174, 151, 169, 162, 173, 162, 176, 129,
                191, 175, 185, 176, 178, 150, 178, 187, 189, 131, 188, 164, 177, 190, 186, 133,
                107, 121, 105, 100, 107, 123, 105, 127, 16, 25, 65, 66, 69, 66, 74, 81,
                72, 94, 89, 93, 88, 89, 90, 21, 8, 64, 67, 77, 12, 68, 29, 17,
                59, 79, 109, 111, 111, 122, 96, 121, 81, 107, 111, 118, 38, 110, 106, 37,
                84, 116, 108, 112, 120, 118, 127, 124, 102, 122, 127, 127, 54, 84, 113, 123,
                30, 14, 26, 42, 84, 51, 43, 4, 22, 15, 1, 3, 75, 53, 17, 11,
                20, 30, 10, 37, 28, 10, 21, 17, 22, 0, 44, 67, 21, 47, 65, 55,
                4, 7, 24, 21, 127, 19, 47, 33, 43, 38, 46, 53, 26, 51, 33, 55,
                55, 50, 54, 56, 50, 3, 56, 56, 36, 54, 60, 62, 38, 58, 49, 59,
                222, 247, 248, 219, 203, 220, 201, 195, 214, 194, 212, 200, 201, 201, 232, 196,
                195, 222, 202, 229, 238, 211, 201, 218, 159, 218, 222, 194, 234, 227, 209, 214,
                226, 229, 225, 234, 239, 227, 208, 195, 237, 247, 233, 231, 239, 228, 229, 241,
                243, 244, 246, 218, 251, 241, 232, 248, 224, 195, 252, 228, 241, 254, 250, 201,
                167, 132, 140, 140, 130, 179, 162, 130, 150, 138, 134, 136, 133, 134, 144, 140,
                149, 149, 187, 152, 138, 154, 155, 146, 128, 138, 178, 144, 133, 146, 218, 150,
                185, 138, 171, 170, 171, 161, 184, 237, 161, 172, 172, 174, 180, 151, 171, 181,
                247, 174, 168, 249, 189, 176, 176, 178, 160, 160, 132, 180, 174, 163, 150, 180,
                73, 64, 123, 65, 65, 88, 12, 93, 77, 83, 13, 84, 86, 116, 75, 80,
                84, 95, 24, 95, 87, 83, 89, 106, 83, 69, 16, 87, 95, 91, 81, 70,
                42, 35, 38, 126, 111, 121, 37, 113, 40, 45, 119, 96, 112, 87, 104, 100,
                99, 59, 107, 118, 107, 113, 120, 78, 119, 125, 116, 49, 98, 120, 52, 97,
                15, 7, 13, 14, 28, 14, 1, 62, 7, 13, 4, 65, 18, 8, 68, 0,
                23, 26, 17, 21, 57, 26, 18, 24, 0, 18, 28, 50, 76, 43, 51, 28,
                62, 39, 41, 43, 99, 29, 57, 35, 44, 38, 50, 29, 36, 50, 45, 41,
                62, 40, 4, 107, 61, 7, 105, 31, 28, 31, 0, 13, 103, 11, 55, 57,
                195, 206, 198, 221, 242, 219, 201, 223, 207, 202, 206, 192, 202, 251, 192, 192,
                204, 222, 212, 214, 206, 210, 217, 211, 198, 239, 224, 195, 211, 196, 209, 219,
                254, 234, 252, 224, 225, 225, 192, 236, 251, 230, 242, 221, 214, 235, 241, 226,
                183, 242, 246, 234, 194, 203, 249, 254, 250, 253, 249, 242, 247, 251, 200, 219,
                133, 159, 129, 143, 135, 140, 141, 153, 139, 140, 142, 162, 131, 137, 144, 128,
                136, 171, 148, 140, 153, 150, 146, 161, 191, 156, 148, 148, 154, 171, 186, 154,
                190, 162, 174, 160, 173, 174, 184, 164, 173, 173, 179, 140, 167, 169, 165, 162,
                191, 169, 246, 186, 173, 155, 185, 187, 179, 166, 188, 165, 246, 180, 181, 161,
                79, 76, 71, 91, 87, 108, 89, 94, 86, 76, 77, 1, 69, 70, 80, 64,
                93, 84, 74, 80, 91, 76, 125, 89, 86, 19, 94, 84, 65, 23, 87, 84,
                126, 110, 111, 102, 124, 118, 88, 98, 114, 35, 108, 100, 96, 115, 80, 106,
                106, 59, 106, 112, 121, 119, 104, 95, 125, 103, 100, 126, 123, 55, 120, 112,
                12, 31, 42, 6, 26, 27, 3, 0, 66, 17, 9, 6, 14, 19, 33, 11,
                27, 25, 20, 28, 94, 17, 19, 9, 27, 21, 25, 18, 23, 3, 29, 26,
                36, 56, 5, 40, 54, 38, 33, 56, 47, 99, 48, 46, 54, 106, 49, 53,
                41, 123, 57, 45, 126, 48, 50, 62, 55, 18, 37, 37, 57, 119, 60, 60,
                206, 206, 136, 217, 193, 223, 129, 216, 210, 208, 128, 197, 195, 203, 197, 220,
                154, 147, 203, 220, 221, 150, 236, 210, 194, 158, 197, 193, 197, 151, 196, 217,
                235, 232, 237, 228, 235, 225, 248, 201, 247, 243, 236, 232, 229, 230, 240, 224,
                186, 248, 249, 237, 251, 248, 243, 239, 235, 210, 226, 244, 182, 238, 251, 224,
                202, 152, 157, 155, 139, 207, 155, 140, 140, 151, 192, 149, 137, 199, 128, 128,
                150, 158, 140, 156, 222, 139, 148, 148, 129, 211, 153, 133, 147, 154, 203, 167,
                175, 166, 167, 191, 171, 239, 175, 172, 182, 166, 167, 174, 180, 190, 128, 160,
                188, 186, 173, 181, 170, 156, 189, 169, 183, 180, 191, 163, 175, 148, 161, 166,
                94, 68, 69, 106, 79, 91, 73, 74, 77, 81, 73, 68, 85, 100, 81, 86,
                78, 84, 85, 25, 93, 94, 72, 88, 85, 92, 66, 72, 22, 115, 81, 83,
                107, 126, 100, 125, 79, 99, 105, 127, 118, 45, 119, 96, 112, 39, 107, 119,
                126, 126, 106, 57, 125, 109, 121, 124, 102, 118, 116, 65, 119, 101, 96, 124,
                11, 7, 4, 16, 78, 9, 5, 1, 14, 6, 4, 65, 70, 8, 22, 1,
                31, 9, 88, 22, 12, 27, 25, 15, 82, 21, 25, 29, 26, 18, 16, 85,
                37, 57, 44, 44, 60, 111, 47, 44, 44, 32, 37, 45, 42, 34, 32, 101,
                53, 41, 60, 60, 44, 127, 46, 56, 56, 54, 51, 37, 51, 51, 116, 58,
                216, 207, 205, 219, 142, 198, 194, 204, 193, 215, 201, 215, 195, 193, 205, 201,
                214, 222, 220, 218, 223, 209, 223, 216, 222, 223, 213, 213, 213, 197, 209, 212,
                254, 238, 236, 202, 251, 252, 248, 226, 239, 205, 225, 236, 227, 167, 164, 222,
                199, 187, 254, 246, 236, 191, 211, 239, 251, 244, 249, 255, 247, 251, 180, 198,
                158, 138, 156, 156, 157, 172, 128, 130, 145, 134, 192, 145, 137, 148, 141, 145,
                147, 148, 150, 217, 140, 154, 141, 136, 151, 128, 132, 209, 151, 148, 151, 144,
                186, 191, 173, 173, 188, 170, 170, 184, 177, 166, 164, 145, 169, 180, 173, 177,
                179, 180, 182, 249, 151, 155, 230, 253, 128, 182, 161, 164, 179, 164, 160, 245,
                99, 111, 120, 70, 93, 70, 88, 68, 77, 77, 0, 104, 98, 100, 72, 74,
                73, 94, 24, 72, 75, 94, 82, 73, 91, 71, 73, 98, 66, 86, 64, 64,
                121, 72, 105, 103, 109, 106, 96, 45, 109, 113, 100, 100, 116, 39, 118, 96,
                107, 110, 125, 106, 106, 63, 83, 111, 118, 118, 98, 49, 95, 83, 46, 53,
                37, 25, 12, 12, 28, 79, 37, 41, 47, 12, 4, 8, 0, 30, 68, 10,
                8, 31, 29, 11, 94, 13, 25, 12, 7, 22, 3, 5, 86, 39, 24, 20,
                41, 46, 104, 38, 60, 43, 41, 63, 98, 49, 37, 48, 51, 34, 55, 49,
                122, 20, 42, 61, 59, 45, 124, 52, 54, 105, 112, 31, 121, 22, 25, 48,
                217, 216, 201, 206, 203, 143, 222, 200, 209, 214, 204, 213, 242, 213, 197, 193,
                211, 213, 223, 153, 204, 218, 205, 200, 215, 192, 196, 145, 149, 151, 221, 198,
                170, 165, 168, 222, 231, 251, 228, 173, 237, 241, 228, 228, 244, 167, 237, 225,
                186, 216, 244, 246, 237, 250, 188, 237, 253, 224, 249, 229, 255, 248, 250, 181,
                152, 142, 153, 156, 139, 156, 152, 205, 145, 134, 142, 149, 198, 164, 136, 138,
                137, 158, 216, 136, 139, 158, 146, 137, 155, 135, 137, 203, 214, 180, 149, 155,
                169, 174, 164, 233, 161, 189, 168, 168, 176, 227, 178, 164, 183, 178, 161, 182,
                174, 251, 171, 188, 176, 171, 145, 178, 182, 186, 182, 168, 246, 184, 166, 177,
                79, 89, 8, 91, 75, 94, 89, 72, 81, 87, 0, 82, 67, 73, 80, 117,
                86, 90, 91, 92, 30, 80, 78, 89, 87, 65, 16, 67, 83, 70, 65, 80,
                121, 127, 40, 122, 107, 97, 120, 89, 112, 98, 100, 104, 104, 96, 87, 108,
                125, 117, 121, 117, 90, 122, 104, 124, 123, 127, 99, 66, 117, 101, 113, 112,
                4, 40, 41, 37, 34, 45, 45, 46, 41, 38, 14, 0, 4, 11, 1, 32,
                20, 26, 26, 21, 27, 95, 31, 28, 6, 22, 23, 30, 4, 14, 55, 79,
                22, 12, 33, 61, 34, 46, 46, 96, 16, 54, 46, 47, 35, 53, 24, 39,
                47, 50, 52, 61, 45, 3, 110, 62, 10, 102, 18, 31, 26, 7, 8, 100,
                246, 200, 196, 192, 203, 193, 216, 241, 214, 198, 210, 204, 207, 201, 197, 201,
                230, 223, 221, 207, 219, 211, 211, 205, 223, 214, 222, 197, 234, 231, 198, 208,
                249, 238, 230, 253, 239, 251, 229, 226, 236, 207, 225, 248, 227, 245, 216, 213,
                246, 238, 255, 180, 247, 241, 239, 193, 198, 246, 243, 249, 248, 254, 247, 244,
                134, 183, 166, 134, 154, 134, 138, 132, 129, 130, 148, 136, 137, 137, 167, 128,
                148, 143, 157, 139, 174, 147, 137, 154, 155, 157, 172, 188, 153, 147, 145, 153,
                150, 133, 167, 189, 167, 169, 165, 174, 163, 183, 169, 174, 168, 132, 177, 182,
                174, 180, 181, 154, 191, 171, 185, 186, 189, 161, 169, 255, 181, 164, 154, 180,
                71, 78, 107, 72, 90, 74, 75, 66, 80, 90, 0, 79, 71, 74, 65, 117,
                72, 82, 87, 75, 87, 75, 69, 126, 93, 93, 84, 88, 66, 94, 91, 91,
                121, 95, 97, 125, 98, 106, 66, 98, 118, 106, 102, 104, 101, 102, 112, 108,
                117, 117, 56, 109, 103, 111, 121, 94, 125, 125, 126, 116, 117, 99, 125, 122,
                4, 75, 6, 8, 3, 10, 63, 20, 15, 1, 15, 13, 39, 4, 7, 10,
                15, 21, 12, 55, 17, 11, 21, 27, 27, 16, 17, 5, 31, 24, 26, 6,
                106, 45, 33, 37, 58, 42, 62, 30, 43, 45, 39, 45, 35, 8, 54, 33,
                63, 41, 29, 55, 42, 45, 37, 13, 51, 61, 53, 61
            };

            // Visits each index exactly once. Because XOR undoes itself, running the loop a second
            // time would re-apply the mask, and any accessor decoded afterward would read masked
            // bytes.
            for (int i = 0; i < EncodedStrings.data.Length; i++)
            {
                // The mask for byte i is i XOR 170, and the byte cast keeps only the low 8 bits,
                // so only i's low byte matters. For example, at i = 0 the mask is 170 and at i = 1
                // it is 171. At i = 300 the low byte is 44, and 44 ^ 170 = 134, the same as at i =
                // 44, so the mask pattern repeats every 256 bytes.
                EncodedStrings.data[i] = (byte)((int)EncodedStrings.data[i] ^ i ^ 170);
            }
        }
    }
}
