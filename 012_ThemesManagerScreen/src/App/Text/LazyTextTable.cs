/*
 * Holds a fixed table of short UTF-8 strings packed into one byte array, with a numbered accessor
 * for each string that decodes it on first use. The static constructor builds the array and
 * unmasks every byte in place before any member can be reached. Each TextN accessor then checks
 * its slot in the shared cache and, on a miss, calls Decode with its own slot number and its byte
 * range. Decode writes the new string into that slot, so later calls return the same instance
 * without touching the bytes again. The byte ranges follow one another with no gaps or overlaps,
 * covering positions 0 to 1449.
 */
namespace App.Text
{
    using System.Runtime.InteropServices;
    using System.Text;

    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal partial class LazyTextTable
    {
        /// <summary>
        /// Holds the byte table, which the static constructor unmasks in place before any other
        /// member can be reached. Every accessor reads it through Decode using a fixed offset and
        /// length, so the decoded bytes must stay unchanged after construction.
        /// </summary>
        internal static byte[] EncodedData;

        /// <summary>
        /// Holds one slot per accessor, indexed by the accessor's number. A null slot means that
        /// string has not been decoded yet. A non-null slot is returned as is, so each string is
        /// decoded at most once per slot fill.
        /// </summary>
        internal static string[] CachedStrings;

        /// <summary>
        /// Turns one byte range of the unmasked table into a string and stores it in the cache slot
        /// given by index. Callers pass their own number as index, together with the range that
        /// belongs to that number. The length is a count of bytes, not characters, so a multi-byte
        /// UTF-8 character makes the returned string shorter than length.
        /// </summary>
        private static string Decode( int index, int offset, int length )
        {
            // GetString throws if offset plus length runs past the end of EncodedData. Bytes that
            // do not form valid UTF-8 are replaced by the encoding's default replacement character
            // instead of raising an error.
            var value = Encoding.UTF8.GetString( EncodedData, offset, length );
            // Storing before returning is what makes the accessors' null check work. On the next
            // call the slot is non-null, so the ?? short-circuits and Decode is not called again.
            CachedStrings[index] = value;

            return value;
        }

        public static string Text0()
        {
            // The first range starts at byte 0 and spans 19 bytes, so the next range begins at
            // offset 19. Every later accessor follows this rule: its offset is the previous offset
            // plus the previous length.
            return CachedStrings[0] ?? Decode( 0, 0, 19 );
        }

        public static string Text1()
        {
            // Worked example of the chaining rule: 0 + 19 gives offset 19, and 19 + 13 gives 32,
            // which is the offset used by Text2.
            return CachedStrings[1] ?? Decode( 1, 19, 13 );
        }

        public static string Text2()
        {
            // The range 32 + 3 ends at 35, where Text3 starts. Changing any length here would
            // shift every later offset.
            return CachedStrings[2] ?? Decode( 2, 32, 3 );
        }

        public static string Text3()
        {
            return CachedStrings[3] ?? Decode( 3, 35, 11 );
        }

        public static string Text4()
        {
            return CachedStrings[4] ?? Decode( 4, 46, 21 );
        }

        public static string Text5()
        {
            return CachedStrings[5] ?? Decode( 5, 67, 65 );
        }

        public static string Text6()
        {
            // This range is 140 bytes, from 132 to 272. Because lengths count bytes, the decoded
            // string can hold fewer than 140 characters.
            return CachedStrings[6] ?? Decode( 6, 132, 140 );
        }

        public static string Text7()
        {
            return CachedStrings[7] ?? Decode( 7, 272, 16 );
        }

        public static string Text8()
        {
            return CachedStrings[8] ?? Decode( 8, 288, 7 );
        }

        public static string Text9()
        {
            return CachedStrings[9] ?? Decode( 9, 295, 4 );
        }

        public static string Text10()
        {
            return CachedStrings[10] ?? Decode( 10, 299, 7 );
        }

        public static string Text11()
        {
            return CachedStrings[11] ?? Decode( 11, 306, 5 );
        }

        public static string Text12()
        {
            return CachedStrings[12] ?? Decode( 12, 311, 13 );
        }

        public static string Text13()
        {
            return CachedStrings[13] ?? Decode( 13, 324, 9 );
        }

        public static string Text14()
        {
            return CachedStrings[14] ?? Decode( 14, 333, 18 );
        }

        public static string Text15()
        {
            // The range 351 + 6 ends at 357, which is the offset used by Text16. This shows again
            // that neighbouring ranges share their boundary exactly.
            return CachedStrings[15] ?? Decode( 15, 351, 6 );
        }

        public static string Text16()
        {
            return CachedStrings[16] ?? Decode( 16, 357, 4 );
        }

        public static string Text17()
        {
            return CachedStrings[17] ?? Decode( 17, 361, 5 );
        }

        public static string Text18()
        {
            return CachedStrings[18] ?? Decode( 18, 366, 7 );
        }

        public static string Text19()
        {
            return CachedStrings[19] ?? Decode( 19, 373, 7 );
        }

        public static string Text20()
        {
            return CachedStrings[20] ?? Decode( 20, 380, 14 );
        }

        public static string Text21()
        {
            return CachedStrings[21] ?? Decode( 21, 394, 12 );
        }

        public static string Text22()
        {
            return CachedStrings[22] ?? Decode( 22, 406, 5 );
        }

        public static string Text23()
        {
            return CachedStrings[23] ?? Decode( 23, 411, 12 );
        }

        public static string Text24()
        {
            return CachedStrings[24] ?? Decode( 24, 423, 7 );
        }

        public static string Text25()
        {
            return CachedStrings[25] ?? Decode( 25, 430, 12 );
        }

        public static string Text26()
        {
            return CachedStrings[26] ?? Decode( 26, 442, 4 );
        }

        public static string Text27()
        {
            return CachedStrings[27] ?? Decode( 27, 446, 4 );
        }

        public static string Text28()
        {
            return CachedStrings[28] ?? Decode( 28, 450, 7 );
        }

        public static string Text29()
        {
            return CachedStrings[29] ?? Decode( 29, 457, 8 );
        }

        public static string Text30()
        {
            return CachedStrings[30] ?? Decode( 30, 465, 14 );
        }

        public static string Text31()
        {
            return CachedStrings[31] ?? Decode( 31, 479, 15 );
        }

        public static string Text32()
        {
            return CachedStrings[32] ?? Decode( 32, 494, 13 );
        }

        public static string Text33()
        {
            return CachedStrings[33] ?? Decode( 33, 507, 11 );
        }

        public static string Text34()
        {
            return CachedStrings[34] ?? Decode( 34, 518, 21 );
        }

        public static string Text35()
        {
            return CachedStrings[35] ?? Decode( 35, 539, 12 );
        }

        public static string Text36()
        {
            return CachedStrings[36] ?? Decode( 36, 551, 14 );
        }

        public static string Text37()
        {
            return CachedStrings[37] ?? Decode( 37, 565, 19 );
        }

        public static string Text38()
        {
            // At 205 bytes, spanning 584 to 789, this is the longest range in the table. It is
            // decoded only once, on the first call.
            return CachedStrings[38] ?? Decode( 38, 584, 205 );
        }

        public static string Text39()
        {
            return CachedStrings[39] ?? Decode( 39, 789, 22 );
        }

        public static string Text40()
        {
            // The range runs from 811 to 949. Text41 starts exactly at 949 = 811 + 138.
            return CachedStrings[40] ?? Decode( 40, 811, 138 );
        }

        public static string Text41()
        {
            return CachedStrings[41] ?? Decode( 41, 949, 12 );
        }

        public static string Text42()
        {
            return CachedStrings[42] ?? Decode( 42, 961, 5 );
        }

        public static string Text43()
        {
            return CachedStrings[43] ?? Decode( 43, 966, 10 );
        }

        public static string Text44()
        {
            return CachedStrings[44] ?? Decode( 44, 976, 11 );
        }

        public static string Text45()
        {
            return CachedStrings[45] ?? Decode( 45, 987, 13 );
        }

        public static string Text46()
        {
            return CachedStrings[46] ?? Decode( 46, 1000, 7 );
        }

        public static string Text47()
        {
            return CachedStrings[47] ?? Decode( 47, 1007, 13 );
        }

        public static string Text48()
        {
            return CachedStrings[48] ?? Decode( 48, 1020, 11 );
        }

        public static string Text49()
        {
            return CachedStrings[49] ?? Decode( 49, 1031, 9 );
        }

        public static string Text50()
        {
            return CachedStrings[50] ?? Decode( 50, 1040, 13 );
        }

        public static string Text51()
        {
            return CachedStrings[51] ?? Decode( 51, 1053, 9 );
        }

        public static string Text52()
        {
            return CachedStrings[52] ?? Decode( 52, 1062, 14 );
        }

        public static string Text53()
        {
            return CachedStrings[53] ?? Decode( 53, 1076, 12 );
        }

        public static string Text54()
        {
            return CachedStrings[54] ?? Decode( 54, 1088, 15 );
        }

        public static string Text55()
        {
            return CachedStrings[55] ?? Decode( 55, 1103, 21 );
        }

        public static string Text56()
        {
            return CachedStrings[56] ?? Decode( 56, 1124, 31 );
        }

        public static string Text57()
        {
            // The range runs from 1155 to 1298. The two-byte ranges that follow, 1298 to 1300 and
            // 1300 to 1302, start right at its end.
            return CachedStrings[57] ?? Decode( 57, 1155, 143 );
        }

        public static string Text58()
        {
            return CachedStrings[58] ?? Decode( 58, 1298, 2 );
        }

        public static string Text59()
        {
            return CachedStrings[59] ?? Decode( 59, 1300, 2 );
        }

        public static string Text60()
        {
            return CachedStrings[60] ?? Decode( 60, 1302, 12 );
        }

        public static string Text61()
        {
            return CachedStrings[61] ?? Decode( 61, 1314, 9 );
        }

        public static string Text62()
        {
            return CachedStrings[62] ?? Decode( 62, 1323, 2 );
        }

        public static string Text63()
        {
            return CachedStrings[63] ?? Decode( 63, 1325, 4 );
        }

        public static string Text64()
        {
            // This is the shortest range, a single byte at position 1329. It yields a
            // one-character string only if that byte decodes on its own as UTF-8.
            return CachedStrings[64] ?? Decode( 64, 1329, 1 );
        }

        public static string Text65()
        {
            return CachedStrings[65] ?? Decode( 65, 1330, 5 );
        }

        public static string Text66()
        {
            return CachedStrings[66] ?? Decode( 66, 1335, 22 );
        }

        public static string Text67()
        {
            return CachedStrings[67] ?? Decode( 67, 1357, 4 );
        }

        public static string Text68()
        {
            return CachedStrings[68] ?? Decode( 68, 1361, 8 );
        }

        public static string Text69()
        {
            // The range runs from 1369 to 1418. It is followed by Text70 at 1418 = 1369 + 49.
            return CachedStrings[69] ?? Decode( 69, 1369, 49 );
        }

        public static string Text70()
        {
            return CachedStrings[70] ?? Decode( 70, 1418, 15 );
        }

        public static string Text71()
        {
            return CachedStrings[71] ?? Decode( 71, 1433, 2 );
        }

        public static string Text72()
        {
            // This is the last range, from 1435 to 1449. The table must hold at least 1449 bytes,
            // or decoding this range throws.
            return CachedStrings[72] ?? Decode( 72, 1435, 14 );
        }

        /// <summary>
        /// The runtime runs this static constructor once, before the first access to any static
        /// member. That ordering guarantees the cache exists and the bytes are unmasked before any
        /// accessor or Decode reads them.
        /// </summary>
        static LazyTextTable()
        {
            // The array size must equal the number of accessors, Text0 through Text72. A smaller
            // array would make the higher accessors throw an index-out-of-range exception.
            CachedStrings = new string[73];

            // The literal is stored masked. Its bytes become UTF-8 text only after the loop below
            // runs over them.
            EncodedData = new byte[]
            {
                254, 195, 205, 196, 203, 220, 225, 204, 204, 194, 199, 196, 212, 244, 199, 215, 223, 222, 214, 237, 214, 218,
                209, 216, 193, 147, 213, 213, 223, 195, 219, 199, 222, 227, 205, 229, 239, 246, 227, 248, 246, 173, 232, 245,
                235, 235, 197, 201, 214, 212, 207, 198, 211, 222, 210, 200, 211, 223, 207, 210, 196, 210, 213, 193, 163, 164,
                166, 168, 156, 138, 204, 148, 141, 150, 192, 146, 147, 149, 129, 197, 131, 148, 141, 217, 137, 158, 146, 137,
                210, 144, 156, 158, 133, 146, 203, 213, 226, 138, 164, 165, 238, 182, 163, 184, 176, 227, 163, 169, 167, 169,
                163, 160, 169, 251, 175, 176, 178, 179, 252, 191, 183, 243, 180, 184, 165, 180, 181, 167, 78, 78, 76, 0, 109,
                21, 112, 106, 75, 87, 76, 64, 68, 10, 118, 80, 84, 85, 93, 75, 98, 93, 73, 84, 94, 87, 67, 109, 4, 84, 108,
                0, 72, 69, 68, 89, 82, 62, 80, 110, 110, 106, 101, 111, 114, 91, 112, 96, 104, 118, 113, 119, 127, 115, 64,
                121, 119, 101, 117, 125, 121, 103, 121, 112, 4, 31, 52, 57, 28, 10, 31, 8, 12, 23, 1, 21, 15, 8, 10, 41, 27,
                2, 29, 11, 34, 47, 16, 8, 21, 94, 25, 31, 5, 43, 39, 22, 56, 46, 45, 39, 61, 19, 24, 37, 39, 46, 37, 50, 11,
                38, 42, 36, 61, 62, 42, 10, 61, 45, 57, 56, 60, 15, 4, 57, 51, 58, 49, 38, 231, 202, 198, 200, 201, 202, 222,
                254, 193, 209, 197, 196, 200, 137, 199, 214, 243, 200, 239, 216, 204, 209, 213, 211, 213, 229, 217, 194, 223,
                213, 216, 208, 253, 234, 250, 231, 231, 225, 235, 227, 237, 237, 229, 241, 244, 232, 231, 224, 255, 255, 251,
                245, 241, 236, 249, 233, 250, 246, 253, 244, 197, 242, 248, 240, 137, 159, 135, 155, 154, 135, 137, 128, 135,
                173, 129, 140, 131, 148, 129, 145, 142, 146, 150, 158, 141, 160, 159, 146, 156, 135, 145, 152, 152, 146, 134,
                145, 175, 167, 173, 189, 171, 188, 173, 187, 167, 162, 176, 177, 170, 190, 160, 172, 169, 184, 185, 171, 186,
                188, 179, 176, 191, 178, 190, 181, 166, 165, 187, 182, 79, 78, 76, 106, 65, 66, 65, 76, 76, 71, 67, 77, 73, 84,
                65, 102, 85, 86, 85, 88, 80, 91, 85, 73, 87, 94, 67, 66, 83, 91, 81, 86, 126, 110, 108, 64, 122, 106, 97, 104,
                108, 98, 98, 109, 99, 99, 109, 118, 91, 117, 97, 90, 118, 126, 114, 122, 119, 96, 100, 116, 110, 99, 122, 116,
                7, 14, 30, 0, 29, 6, 14, 1, 7, 16, 5, 21, 18, 14, 10, 2, 9, 24, 16, 24, 16, 24, 25, 25, 49, 28, 29, 28, 23, 25,
                16, 28, 57, 15, 45, 37, 43, 59, 41, 12, 46, 47, 47, 54, 35, 35, 32, 32, 54, 62, 44, 60, 29, 48, 49, 48, 51, 61,
                52, 34, 55, 33, 49, 22, 197, 198, 197, 200, 192, 203, 197, 222, 227, 211, 208, 205, 223, 228, 204, 196, 212, 220,
                221, 202, 255, 211, 208, 210, 197, 214, 212, 208, 198, 199, 216, 204, 201, 228, 229, 228, 239, 225, 232, 233,
                235, 240, 227, 224, 244, 227, 199, 234, 247, 246, 249, 247, 250, 205, 249, 238, 247, 231, 176, 229, 254, 242,
                249, 240, 202, 136, 135, 133, 129, 157, 159, 210, 182, 140, 192, 148, 149, 130, 196, 145, 146, 158, 216, 173,
                150, 154, 145, 152, 129, 211, 149, 149, 159, 131, 155, 135, 230, 235, 169, 165, 162, 239, 188, 172, 172, 166,
                172, 178, 225, 231, 167, 170, 182, 180, 170, 249, 189, 183, 189, 179, 181, 182, 163, 241, 187, 162, 167, 161,
                10, 73, 77, 9, 92, 74, 95, 72, 86, 3, 84, 78, 6, 83, 76, 64, 26, 88, 77, 75, 76, 90, 82, 73, 18, 71, 88, 84,
                91, 82, 19, 70, 42, 111, 109, 111, 111, 122, 96, 121, 113, 45, 32, 85, 105, 39, 118, 96, 123, 107, 104, 117,
                103, 63, 104, 117, 119, 126, 48, 125, 119, 99, 113, 103, 70, 75, 17, 6, 27, 79, 31, 5, 13, 22, 12, 5, 70, 20,
                5, 19, 31, 91, 27, 17, 31, 17, 27, 24, 1, 83, 5, 2, 31, 25, 19, 85, 104, 24, 45, 61, 110, 46, 63, 109, 38, 38,
                38, 32, 51, 43, 48, 103, 122, 52, 42, 121, 124, 12, 61, 43, 55, 115, 49, 34, 118, 3, 49, 56, 218, 199, 201,
                221, 203, 141, 140, 221, 199, 209, 128, 196, 199, 196, 204, 133, 202, 218, 214, 220, 210, 237, 217, 206, 215,
                199, 144, 210, 217, 219, 219, 199, 249, 171, 174, 169, 254, 253, 227, 238, 231, 230, 228, 194, 188, 219, 195,
                236, 238, 247, 249, 251, 179, 205, 233, 243, 252, 246, 226, 205, 244, 226, 253, 249, 142, 152, 180, 219, 141,
                183, 217, 175, 172, 175, 176, 189, 215, 187, 135, 137, 147, 158, 150, 141, 162, 139, 153, 143, 159, 154, 158,
                144, 154, 171, 144, 144, 188, 174, 164, 166, 190, 162, 169, 163, 182, 159, 144, 179, 163, 180, 161, 171, 174,
                186, 172, 176, 177, 177, 144, 188, 171, 182, 162, 141, 134, 187, 161, 178, 7, 66, 70, 90, 114, 124, 79, 95, 71,
                70, 78, 82, 122, 115, 76, 64, 87, 94, 75, 116, 95, 81, 93, 90, 87, 65, 99, 82, 68, 82, 81, 91, 86, 95, 96, 108,
                99, 106, 127, 64, 99, 109, 97, 102, 99, 117, 82, 108, 127, 108, 54, 122, 109, 92, 112, 114, 97, 118, 48, 116,
                114, 126, 96, 122, 24, 63, 0, 12, 3, 10, 56, 5, 7, 14, 5, 65, 8, 6, 9, 0, 41, 26, 14, 28, 94, 30, 15, 93, 28,
                22, 7, 48, 6, 7, 24, 12, 106, 40, 32, 40, 32, 40, 41, 62, 6, 42, 51, 34, 39, 53, 32, 50, 59, 41, 54, 48, 48,
                56, 20, 56, 51, 55, 53, 35, 33, 54, 38, 59, 195, 197, 207, 253, 203, 215, 216, 236, 206, 207, 244, 201, 195,
                202, 193, 214, 233, 222, 212, 220, 221, 203, 217, 217, 230, 219, 213, 220, 211, 227, 220, 208, 231, 238, 198,
                232, 227, 234, 207, 226, 238, 236, 242, 242, 213, 226, 240, 241, 243, 245, 255, 234, 215, 236, 221, 243, 235,
                208, 248, 240, 248, 240, 241, 230, 163, 152, 172, 140, 130, 138, 152, 136, 163, 143, 140, 142, 145, 130, 128,
                172, 137, 186, 136, 137, 146, 134, 191, 149, 147, 157, 151, 148, 133, 182, 152, 153, 165, 188, 173, 173, 143,
                189, 169, 237, 187, 172, 181, 225, 181, 178, 182, 160, 250, 162, 183, 172, 254, 168, 189, 179, 166, 243, 164,
                190, 246, 179, 177, 185, 79, 95, 77, 106, 20, 115, 107, 68, 86, 79, 65, 67, 11, 117, 81, 75, 84, 94, 74, 101,
                92, 74, 85, 81, 86, 64, 108, 3, 85, 111, 1, 119, 68, 71, 88, 85, 63, 83, 111, 97, 107, 102, 110, 117, 90, 115,
                97, 119, 119, 114, 118, 120, 114, 67, 120, 120, 100, 118, 124, 126, 102, 122, 113, 123, 30, 55, 56, 27, 11,
                28, 9, 3, 22, 2, 20, 8, 9, 9, 40, 4, 3, 30, 10, 37, 46, 19, 9, 26, 95, 26, 30, 2, 42, 36, 23, 7, 47, 46, 38,
                58, 18, 27, 36, 40, 47, 38, 51, 12, 39, 41, 37, 34, 63, 41, 11, 58, 44, 58, 57, 51, 14, 7, 56, 52, 59, 50,
                39, 24, 203, 197, 201, 206, 203, 221, 250, 196, 199, 212, 237, 206, 194, 194, 200, 139, 217, 200, 152, 158, 153,
                128, 238, 216, 220, 210, 221, 212, 230, 219, 193, 210, 227, 229, 216, 200, 220, 206, 193, 200, 214, 198, 210,
                161, 174, 228, 235, 245, 227, 178, 204, 208, 202, 211, 217, 222, 224, 246, 241, 229, 243, 183, 250, 240, 157,
                203, 139, 134, 130, 128, 158, 205, 150, 139, 133, 140, 131, 179, 161, 189, 174, 184, 185, 181, 178, 189,
                189, 190, 185, 178, 156, 157, 214, 142, 155, 128, 184, 235, 171, 161, 175, 161, 171, 168, 177, 227, 183, 168,
                170, 171, 228, 167, 191, 251, 188, 176, 173, 188, 189, 175, 182, 182, 180, 255, 246, 150, 166, 176, 10, 82, 71,
                92, 14, 92, 89, 95, 71, 28, 116, 73, 67, 74, 65, 5, 77, 82, 76, 81, 30, 81, 93, 80, 87, 20, 16, 80, 90, 69,
                81, 84, 110, 114, 40, 108, 118, 102, 127, 121, 113,
            };

            // This loop runs once, inside the type initializer. Running it a second time would
            // reapply the same mask and restore the stored bytes, so the in-place unmasking must
            // not be repeated.
            for ( var index = 0; index < EncodedData.Length; index++ )
            {
                // Each byte is XORed with its own position and with the constant 170. The result
                // is cast back to byte, which keeps only the low eight bits of the position. So
                // positions 0 and 256 receive the same mask, and likewise every pair of positions
                // that differ by a multiple of 256.
                EncodedData[index] = (byte)(EncodedData[index] ^ index ^ 170);
            }
        }
    }
}
