/*
 * Supplies 82 text values from one embedded byte table through numbered getters Get0 to Get81. The
 * static constructor builds the table and transforms every byte in place before any getter can
 * run, so getters always read transformed bytes. Each getter names a fixed slice by offset and
 * length. It returns the cached string when its slot is filled; otherwise it calls Decode, which
 * reads the slice as UTF-8 and stores the result in the slot with the getter's number. The slices
 * are laid end to end, so each offset equals the previous offset plus the previous length.
 */
using System.Runtime.InteropServices;
using System.Text;
using TradingPlatform.BusinessLayer;

namespace MarketHeatMapPanel
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class StringTable
    {
        /// <summary>
        /// Holds the byte table. Once the static constructor finishes, it contains the transformed
        /// bytes, not the literal values written below, and Decode reads slices of it directly.
        /// </summary>
        internal static byte[] data;
        /// <summary>
        /// One slot per getter, indexed by the getter's number; a null slot means that string has
        /// not been built yet. With 82 slots, an index of 82 or more would throw
        /// IndexOutOfRangeException.
        /// </summary>
        internal static string[] cache;

        /// <summary>
        /// Builds the string for one getter and memoizes it. The index only chooses the cache slot,
        /// while offset and length alone choose the bytes, so a call whose index does not match its
        /// slice would fill another getter's slot.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            // Reads length bytes starting at offset as UTF-8. If offset plus length runs past the
            // end of data, GetString throws ArgumentOutOfRangeException and nothing is cached.
            // Encoding.UTF8 replaces invalid byte sequences with a replacement character instead
            // of throwing.
            string text = Encoding.UTF8.GetString(data, offset, length);
            // Storing before returning makes every later call for this index take the cache
            // branch. Two threads making the first call at the same moment may both decode and
            // both store; each stores a string built from the same bytes.
            cache[index] = text;
            // Returns the instance just stored, so this first call and later cache hits yield the
            // same string object.
            return text;
        }

        /// <summary>
        /// The ?? operator calls Decode only while the slot is null. The first slice starts at byte
        /// 0 and is 18 bytes long, covering bytes 0 to 17, which is why Get1 starts at 18.
        /// </summary>
        public static string Get0() => cache[0] ?? Decode(0, 0, 18);

        /// <summary>
        /// Offset 18 plus length 15 gives 33, the start of Get2's slice. This chaining holds for
        /// every getter, so changing one length means shifting every later offset.
        /// </summary>
        public static string Get1() => cache[1] ?? Decode(1, 18, 15);

        public static string Get2() => cache[2] ?? Decode(2, 33, 2);

        public static string Get3() => cache[3] ?? Decode(3, 35, 63);

        public static string Get4() => cache[4] ?? Decode(4, 98, 21);

        public static string Get5() => cache[5] ?? Decode(5, 119, 9);

        public static string Get6() => cache[6] ?? Decode(6, 128, 15);

        public static string Get7() => cache[7] ?? Decode(7, 143, 17);

        public static string Get8() => cache[8] ?? Decode(8, 160, 21);

        public static string Get9() => cache[9] ?? Decode(9, 181, 11);

        /// <summary>
        /// The longest slices (136 bytes here, 137 for Get40, 154 for Get48 and 159 for Get58) are
        /// read the same way. Length counts bytes, not characters, so a non-ASCII character takes
        /// more than one of them.
        /// </summary>
        public static string Get10() => cache[10] ?? Decode(10, 192, 136);

        public static string Get11() => cache[11] ?? Decode(11, 328, 9);

        public static string Get12() => cache[12] ?? Decode(12, 337, 11);

        public static string Get13() => cache[13] ?? Decode(13, 348, 15);

        public static string Get14() => cache[14] ?? Decode(14, 363, 9);

        public static string Get15() => cache[15] ?? Decode(15, 372, 12);

        public static string Get16() => cache[16] ?? Decode(16, 384, 12);

        public static string Get17() => cache[17] ?? Decode(17, 396, 9);

        public static string Get18() => cache[18] ?? Decode(18, 405, 4);

        public static string Get19() => cache[19] ?? Decode(19, 409, 12);

        /// <summary>
        /// A length of zero reads no bytes, which is why Get21 starts at the same offset 421.
        /// Decode returns a zero-length string here, which is not null, so the slot counts as
        /// filled after the first call.
        /// </summary>
        public static string Get20() => cache[20] ?? Decode(20, 421, 0);

        public static string Get21() => cache[21] ?? Decode(21, 421, 9);

        public static string Get22() => cache[22] ?? Decode(22, 430, 9);

        public static string Get23() => cache[23] ?? Decode(23, 439, 9);

        public static string Get24() => cache[24] ?? Decode(24, 448, 13);

        public static string Get25() => cache[25] ?? Decode(25, 461, 14);

        public static string Get26() => cache[26] ?? Decode(26, 475, 18);

        public static string Get27() => cache[27] ?? Decode(27, 493, 11);

        public static string Get28() => cache[28] ?? Decode(28, 504, 3);

        public static string Get29() => cache[29] ?? Decode(29, 507, 3);

        public static string Get30() => cache[30] ?? Decode(30, 510, 3);

        public static string Get31() => cache[31] ?? Decode(31, 513, 3);

        public static string Get32() => cache[32] ?? Decode(32, 516, 10);

        public static string Get33() => cache[33] ?? Decode(33, 526, 7);

        public static string Get34() => cache[34] ?? Decode(34, 533, 10);

        public static string Get35() => cache[35] ?? Decode(35, 543, 1);

        public static string Get36() => cache[36] ?? Decode(36, 544, 1);

        public static string Get37() => cache[37] ?? Decode(37, 545, 8);

        public static string Get38() => cache[38] ?? Decode(38, 553, 13);

        public static string Get39() => cache[39] ?? Decode(39, 566, 21);

        public static string Get40() => cache[40] ?? Decode(40, 587, 137);

        public static string Get41() => cache[41] ?? Decode(41, 724, 9);

        public static string Get42() => cache[42] ?? Decode(42, 733, 7);

        public static string Get43() => cache[43] ?? Decode(43, 740, 1);

        public static string Get44() => cache[44] ?? Decode(44, 741, 2);

        public static string Get45() => cache[45] ?? Decode(45, 743, 1);

        public static string Get46() => cache[46] ?? Decode(46, 744, 15);

        public static string Get47() => cache[47] ?? Decode(47, 759, 10);

        public static string Get48() => cache[48] ?? Decode(48, 769, 154);

        public static string Get49() => cache[49] ?? Decode(49, 923, 9);

        public static string Get50() => cache[50] ?? Decode(50, 932, 5);

        public static string Get51() => cache[51] ?? Decode(51, 937, 17);

        public static string Get52() => cache[52] ?? Decode(52, 954, 8);

        public static string Get53() => cache[53] ?? Decode(53, 962, 19);

        public static string Get54() => cache[54] ?? Decode(54, 981, 9);

        public static string Get55() => cache[55] ?? Decode(55, 990, 16);

        public static string Get56() => cache[56] ?? Decode(56, 1006, 1);

        public static string Get57() => cache[57] ?? Decode(57, 1007, 1);

        public static string Get58() => cache[58] ?? Decode(58, 1008, 159);

        public static string Get59() => cache[59] ?? Decode(59, 1167, 12);

        public static string Get60() => cache[60] ?? Decode(60, 1179, 5);

        public static string Get61() => cache[61] ?? Decode(61, 1184, 10);

        public static string Get62() => cache[62] ?? Decode(62, 1194, 11);

        public static string Get63() => cache[63] ?? Decode(63, 1205, 21);

        public static string Get64() => cache[64] ?? Decode(64, 1226, 12);

        public static string Get65() => cache[65] ?? Decode(65, 1238, 16);

        public static string Get66() => cache[66] ?? Decode(66, 1254, 10);

        public static string Get67() => cache[67] ?? Decode(67, 1264, 15);

        public static string Get68() => cache[68] ?? Decode(68, 1279, 12);

        public static string Get69() => cache[69] ?? Decode(69, 1291, 17);

        public static string Get70() => cache[70] ?? Decode(70, 1308, 8);

        public static string Get71() => cache[71] ?? Decode(71, 1316, 19);

        public static string Get72() => cache[72] ?? Decode(72, 1335, 8);

        public static string Get73() => cache[73] ?? Decode(73, 1343, 20);

        public static string Get74() => cache[74] ?? Decode(74, 1363, 13);

        public static string Get75() => cache[75] ?? Decode(75, 1376, 13);

        /// <summary>
        /// From here the slices shrink to 3 and then 2 bytes each and stay chained: 1389 + 3 =
        /// 1392, then steps of 2 up to 1400.
        /// </summary>
        public static string Get76() => cache[76] ?? Decode(76, 1389, 3);

        public static string Get77() => cache[77] ?? Decode(77, 1392, 2);

        public static string Get78() => cache[78] ?? Decode(78, 1394, 2);

        public static string Get79() => cache[79] ?? Decode(79, 1396, 2);

        public static string Get80() => cache[80] ?? Decode(80, 1398, 2);

        /// <summary>
        /// The last slice runs from byte 1400 to byte 1401, so the table must hold at least 1402
        /// bytes for every getter to succeed.
        /// </summary>
        public static string Get81() => cache[81] ?? Decode(81, 1400, 2);

        /// <summary>
        /// Runs once, before the first access to any member of the class, so cache and data are
        /// ready before any getter or Decode executes.
        /// </summary>
        static StringTable()
        {
            // Sized to match the 82 getters. Every slot starts as null, which the getters read as
            // not yet decoded.
            cache = new string[82];
            // The literal values are stored bytes, not UTF-8 text; the loop below must run over
            // them before any slice is read.
            data = new byte[]
            {
                231, 202, 218, 194, 203, 219, 228, 200, 195, 215, 237, 192, 214, 247, 197, 203, 223, 215, 245, 216,
                204, 212, 217, 201, 146, 219, 213, 208, 194, 151, 217, 212, 250, 198, 192, 225, 250, 251, 252, 254,
                184, 172, 175, 233, 227, 235, 244, 171, 235, 238, 249, 247, 234, 240, 235, 248, 224, 189, 243, 254,
                251, 184, 249, 252, 153, 136, 141, 133, 130, 142, 130, 136, 141, 150, 147, 204, 150, 134, 138, 128,
                150, 136, 215, 148, 159, 141, 151, 152, 134, 222, 152, 148, 151, 131, 217, 152, 171, 187, 137, 133,
                130, 128, 155, 146, 143, 130, 142, 148, 135, 139, 155, 134, 136, 158, 153, 141, 151, 144, 146, 141,
                147, 129, 145, 156, 147, 131, 145, 135, 102, 100, 105, 109, 103, 97, 107, 13, 106, 106, 115, 117,
                105, 117, 125, 100, 88, 89, 74, 92, 72, 86, 93, 73, 87, 101, 95, 93, 67, 90, 81, 70,
                78, 98, 123, 121, 98, 110, 117, 92, 119, 98, 110, 117, 111, 115, 125, 76, 116, 87, 119, 109,
                109, 94, 120, 121, 50, 96, 105, 124, 116, 120, 120, 102, 41, 81, 52, 46, 7, 27, 0, 12,
                0, 78, 50, 20, 8, 9, 1, 23, 38, 25, 13, 16, 18, 27, 15, 33, 64, 16, 40, 68,
                52, 57, 56, 37, 22, 122, 20, 42, 34, 38, 41, 35, 54, 31, 52, 36, 52, 42, 45, 43,
                59, 55, 4, 61, 59, 41, 57, 49, 61, 35, 61, 52, 56, 35, 8, 5, 216, 206, 219, 204,
                192, 219, 205, 217, 203, 204, 206, 237, 199, 222, 193, 215, 230, 235, 212, 204, 217, 146, 213, 211,
                193, 239, 224, 208, 216, 210, 216, 198, 214, 198, 233, 251, 229, 234, 248, 197, 231, 226, 244, 204,
                231, 247, 212, 228, 244, 254, 244, 197, 211, 254, 247, 248, 230, 219, 245, 240, 226, 218, 245, 229,
                186, 138, 134, 140, 130, 193, 143, 158, 161, 143, 133, 128, 148, 199, 133, 137, 150, 168, 153, 143,
                155, 155, 220, 145, 155, 128, 132, 130, 164, 146, 153, 154, 188, 174, 232, 186, 171, 163, 169, 174,
                182, 166, 164, 151, 175, 162, 179, 229, 183, 180, 188, 188, 157, 176, 177, 173, 179, 161, 181, 241,
                187, 184, 176, 176, 104, 82, 8, 106, 70, 78, 66, 74, 71, 15, 0, 4, 100, 94, 4, 115,
                85, 87, 77, 84, 91, 105, 85, 88, 69, 112, 95, 92, 70, 86, 70, 80, 42, 70, 103, 109,
                107, 89, 101, 104, 117, 35, 77, 110, 98, 98, 64, 100, 110, 122, 56, 84, 113, 123, 121, 89,
                115, 103, 113, 49, 123, 120, 112, 112, 57, 14, 4, 12, 13, 27, 9, 9, 66, 7, 1, 21,
                3, 36, 17, 23, 8, 30, 22, 13, 45, 6, 17, 31, 29, 31, 3, 39, 31, 18, 3, 39,
                47, 37, 44, 44, 60, 42, 62, 62, 5, 49, 47, 52, 54, 10, 37, 44, 52, 15, 55, 54,
                50, 61, 61, 47, 188, 247, 196, 191, 242, 200, 186, 241, 38, 69, 12, 45, 253, 219, 205, 206,
                201, 243, 193, 207, 195, 203, 240, 215, 223, 222, 245, 216, 206, 243, 211, 220, 214, 218, 222, 214,
                152, 153, 154, 149, 175, 219, 199, 218, 199, 219, 197, 194, 204, 214, 208, 197, 199, 211, 193, 218,
                219, 216, 204, 208, 209, 209, 216, 252, 230, 246, 192, 248, 245, 252, 241, 231, 186, 132, 152, 156,
                158, 191, 128, 152, 133, 138, 142, 162, 220, 187, 163, 140, 142, 151, 153, 155, 211, 173, 137, 147,
                156, 150, 130, 173, 148, 130, 157, 153, 174, 184, 148, 251, 173, 151, 249, 143, 140, 143, 144, 157,
                247, 155, 167, 169, 179, 190, 182, 173, 130, 171, 185, 175, 191, 186, 190, 176, 186, 139, 176, 176,
                92, 78, 68, 70, 94, 66, 73, 67, 86, 127, 112, 83, 67, 84, 65, 75, 78, 90, 76, 80,
                81, 81, 112, 92, 75, 86, 66, 109, 102, 91, 65, 82, 39, 98, 102, 122, 82, 95, 109, 99,
                103, 111, 115, 93, 75, 102, 118, 110, 127, 111, 80, 124, 127, 107, 81, 124, 98, 67, 113, 127,
                115, 123, 72, 88, 11, 25, 3, 12, 26, 39, 9, 12, 22, 46, 1, 17, 51, 19, 13, 9,
                9, 85, 27, 10, 44, 26, 29, 17, 82, 7, 25, 28, 19, 63, 29, 6, 62, 36, 58, 48,
                116, 111, 100, 100, 7, 45, 33, 35, 42, 34, 16, 32, 34, 47, 27, 54, 50, 48, 46, 9,
                55, 43, 36, 113, 53, 56, 56, 58, 216, 232, 146, 245, 233, 198, 216, 193, 195, 193, 141, 243,
                211, 201, 202, 192, 200, 231, 218, 204, 215, 211, 216, 206, 238, 129, 211, 233, 131, 245, 250, 249,
                218, 215, 185, 213, 237, 227, 229, 232, 236, 247, 220, 245, 227, 245, 233, 236, 244, 250, 244, 197,
                250, 250, 234, 248, 254, 252, 224, 252, 243, 249, 224, 201, 186, 153, 141, 154, 139, 129, 152, 140,
                150, 138, 143, 143, 170, 134, 157, 128, 136, 167, 168, 149, 139, 152, 209, 148, 156, 128, 172, 161,
                151, 153, 145, 153, 185, 151, 133, 168, 188, 164, 169, 185, 138, 166, 161, 181, 139, 166, 180, 149,
                187, 181, 189, 181, 130, 141, 185, 179, 182, 182, 162, 180, 164, 164, 136, 157, 79, 74, 92, 100,
                79, 95, 122, 68, 71, 84, 114, 68, 72, 67, 65, 87, 95, 73, 75, 126, 76, 80, 73, 77,
                28, 80, 67, 97, 89, 68, 93, 65, 99, 125, 109, 58, 77, 96, 96, 98, 112, 75, 105, 102,
                110, 39, 114, 100, 118, 110, 125, 106, 62, 124, 115, 113, 125, 97, 94, 116, 99, 99, 102, 116,
                6, 91, 37, 0, 10, 11, 0, 8, 66, 21, 1, 13, 19, 2, 23, 69, 25, 20, 20, 22,
                12, 49, 25, 26, 19, 7, 25, 7, 19, 68, 56, 26, 61, 107, 62, 40, 34, 58, 41, 62,
                98, 32, 47, 45, 41, 53, 116, 110, 25, 97, 4, 30, 55, 43, 48, 60, 48, 126, 2, 36,
                56, 57, 49, 39, 246, 201, 221, 192, 194, 203, 223, 241, 144, 192, 248, 148, 228, 233, 232, 245,
                230, 138, 228, 218, 210, 214, 217, 211, 198, 239, 196, 212, 196, 218, 221, 219, 235, 231, 212, 237,
                235, 249, 233, 225, 237, 243, 237, 228, 232, 243, 216, 213, 232, 254, 235, 252, 240, 235, 253, 233,
                251, 252, 254, 221, 247, 238, 241, 231, 182, 187, 132, 156, 137, 194, 133, 131, 145, 191, 176, 128,
                136, 130, 136, 150, 166, 182, 153, 139, 149, 154, 136, 181, 151, 146, 132, 188, 151, 135, 164, 148,
                164, 174, 164, 149, 156, 170, 162, 169, 167, 177, 165, 179, 181, 155, 135, 170, 183, 182, 183, 183,
                130, 157, 189, 174, 183, 155, 181, 176, 162, 154, 181, 165, 124, 66, 77, 94, 124, 74, 66, 73,
                71, 81, 69, 83, 8, 68, 87, 102, 72, 94, 89, 77, 91, 31, 76, 92, 92, 86, 92, 114,
                94, 86, 70, 65, 73, 99, 105, 123, 122, 95, 109, 99, 103, 111, 79, 115, 98, 98, 118, 37,
                127, 117, 108, 107, 103, 76, 117, 115, 117, 127, 117, 94, 100, 115, 113, 103, 47, 5, 28, 27,
                23, 63, 13, 3, 7, 15, 45, 0, 20, 12, 1, 17, 90, 63, 29, 9, 10, 23, 49, 28,
                0, 24, 21, 5, 50, 18, 4, 1, 34, 27, 41, 39, 43, 35, 8, 2, 15, 99, 20, 51,
                39, 35, 33, 55, 22, 58, 60, 61, 59, 45, 10, 52, 55, 36, 0, 48, 56, 50, 56, 1,
                195, 198, 205, 137, 136, 143, 255, 204, 206, 198, 211, 245, 207, 202, 193, 228, 212, 223, 235, 216,
                210, 218, 207, 237, 211, 221, 213, 221, 229, 210, 192, 193, 227, 229, 239, 250, 221, 246, 225, 239,
                237, 239, 243, 205, 233, 232, 239, 240, 234, 203, 244, 236, 249, 246, 242, 222, 211, 223, 220, 211,
                215, 212, 223, 194, 163, 165, 172, 166, 185, 176, 188, 162, 177, 170, 180, 168, 169, 169, 187, 177,
                163, 171, 189, 170, 155, 158, 142, 158, 154, 161, 149, 128, 131, 146, 135, 129, 153, 174, 164, 172,
                173, 187, 165, 162, 172, 142, 175, 165, 163, 132, 172, 255, 152, 225, 153, 227, 146, 229, 138, 231,
                145, 233
            };
            // Transforms the whole table once, in place, rather than per slice, so Decode can read
            // any slice directly by offset.
            for (int i = 0; i < data.Length; i++)
            {
                // Each byte is XORed with its own index and with 170. The XOR promotes to int and
                // the cast keeps the low eight bits, so only the low byte of the index matters:
                // positions 5 and 261 get the same mask, 5 ^ 170. Because the mask depends on
                // position, inserting a byte changes the mask applied to every byte after it.
                data[i] = (byte)(data[i] ^ i ^ 170);
            }
        }
    }
}
