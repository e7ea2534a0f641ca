/*
 * Supplies 66 strings through accessors String0 to String65, each backed by a slice of one shared
 * byte array. The static constructor first converts that array into UTF-8 bytes in place with an
 * XOR pass. After that, an accessor returns its cached string; on its first call it has Load
 * decode its slice, store the result in CachedStrings and return it. The only shared state is the
 * two static arrays. The constructor must finish before any Load reads EncodedData, and the
 * runtime ensures this by running it before the first use of a static member.
 */
#pragma warning disable

namespace Localization
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal partial class StringTable
    {
        #region Static Fields
        /// <summary>
        /// Holds the raw literal bytes until the static constructor's XOR pass, then UTF-8 text for
        /// all 66 strings laid end to end. No separators are stored between strings, so each
        /// accessor carries its own offset and length.
        /// </summary>
        internal static byte[] EncodedData;
        /// <summary>
        /// One slot per accessor, indexed 0 to 65, where a null slot means that string has not been
        /// decoded yet. The array length of 66 must match the number of accessors, or the highest
        /// index throws IndexOutOfRangeException.
        /// </summary>
        internal static string[] CachedStrings;
        #endregion
        #region Static Methods
        /// <summary>
        /// Decodes length bytes starting at offset as UTF-8 and writes the result into slot index
        /// before returning it, so later calls to the same accessor skip decoding. If offset plus
        /// length runs past the array end, GetString throws ArgumentOutOfRangeException. Two
        /// concurrent first calls may both decode, and the later write replaces the earlier one
        /// with an equal string.
        /// </summary>
        private static string Load(int index, int offset, int length) { string text = System.Text.Encoding.UTF8.GetString(EncodedData, offset, length); CachedStrings[index] = text; return text; }
        /// <summary>
        /// Every accessor follows this pattern: the ?? operator returns the cached slot when it is
        /// set, and otherwise calls Load with the accessor's own index, offset and byte length.
        /// Lengths count UTF-8 bytes, not characters, so a string containing non-ASCII text has
        /// fewer chars than its length here.
        /// </summary>
        public static string String0() { return CachedStrings[0] ?? Load(0,0,21); }
        /// <summary>
        /// Offsets run contiguously, each one equal to the previous offset plus the previous
        /// length: 0 + 21 = 21 here, then 21 + 16 = 37 for String2.
        /// </summary>
        public static string String1() { return CachedStrings[1] ?? Load(1,21,16); }
        public static string String2() { return CachedStrings[2] ?? Load(2,37,3); }
        public static string String3() { return CachedStrings[3] ?? Load(3,40,11); }
        public static string String4() { return CachedStrings[4] ?? Load(4,51,21); }
        public static string String5() { return CachedStrings[5] ?? Load(5,72,11); }
        public static string String6() { return CachedStrings[6] ?? Load(6,83,24); }
        public static string String7() { return CachedStrings[7] ?? Load(7,107,11); }
        public static string String8() { return CachedStrings[8] ?? Load(8,118,14); }
        public static string String9() { return CachedStrings[9] ?? Load(9,132,9); }
        public static string String10() { return CachedStrings[10] ?? Load(10,141,9); }
        public static string String11() { return CachedStrings[11] ?? Load(11,150,18); }
        public static string String12() { return CachedStrings[12] ?? Load(12,168,18); }
        public static string String13() { return CachedStrings[13] ?? Load(13,186,5); }
        public static string String14() { return CachedStrings[14] ?? Load(14,191,6); }
        public static string String15() { return CachedStrings[15] ?? Load(15,197,8); }
        public static string String16() { return CachedStrings[16] ?? Load(16,205,24); }
        public static string String17() { return CachedStrings[17] ?? Load(17,229,7); }
        public static string String18() { return CachedStrings[18] ?? Load(18,236,4); }
        public static string String19() { return CachedStrings[19] ?? Load(19,240,19); }
        public static string String20() { return CachedStrings[20] ?? Load(20,259,7); }
        public static string String21() { return CachedStrings[21] ?? Load(21,266,7); }
        public static string String22() { return CachedStrings[22] ?? Load(22,273,23); }
        public static string String23() { return CachedStrings[23] ?? Load(23,296,12); }
        public static string String24() { return CachedStrings[24] ?? Load(24,308,7); }
        public static string String25() { return CachedStrings[25] ?? Load(25,315,5); }
        public static string String26() { return CachedStrings[26] ?? Load(26,320,18); }
        public static string String27() { return CachedStrings[27] ?? Load(27,338,23); }
        public static string String28() { return CachedStrings[28] ?? Load(28,361,29); }
        public static string String29() { return CachedStrings[29] ?? Load(29,390,13); }
        public static string String30() { return CachedStrings[30] ?? Load(30,403,8); }
        public static string String31() { return CachedStrings[31] ?? Load(31,411,3); }
        /// <summary>
        /// Slice lengths vary widely, from 1 for String61 up to 147 for String56 and 142 here.
        /// Adding or resizing a string means shifting every later offset by the same number of
        /// bytes.
        /// </summary>
        public static string String32() { return CachedStrings[32] ?? Load(32,414,142); }
        public static string String33() { return CachedStrings[33] ?? Load(33,556,15); }
        public static string String34() { return CachedStrings[34] ?? Load(34,571,20); }
        public static string String35() { return CachedStrings[35] ?? Load(35,591,18); }
        public static string String36() { return CachedStrings[36] ?? Load(36,609,25); }
        public static string String37() { return CachedStrings[37] ?? Load(37,634,6); }
        public static string String38() { return CachedStrings[38] ?? Load(38,640,8); }
        public static string String39() { return CachedStrings[39] ?? Load(39,648,17); }
        public static string String40() { return CachedStrings[40] ?? Load(40,665,9); }
        public static string String41() { return CachedStrings[41] ?? Load(41,674,15); }
        public static string String42() { return CachedStrings[42] ?? Load(42,689,3); }
        public static string String43() { return CachedStrings[43] ?? Load(43,692,2); }
        public static string String44() { return CachedStrings[44] ?? Load(44,694,19); }
        public static string String45() { return CachedStrings[45] ?? Load(45,713,14); }
        public static string String46() { return CachedStrings[46] ?? Load(46,727,18); }
        public static string String47() { return CachedStrings[47] ?? Load(47,745,9); }
        public static string String48() { return CachedStrings[48] ?? Load(48,754,23); }
        public static string String49() { return CachedStrings[49] ?? Load(49,777,29); }
        public static string String50() { return CachedStrings[50] ?? Load(50,806,9); }
        public static string String51() { return CachedStrings[51] ?? Load(51,815,8); }
        public static string String52() { return CachedStrings[52] ?? Load(52,823,23); }
        public static string String53() { return CachedStrings[53] ?? Load(53,846,15); }
        public static string String54() { return CachedStrings[54] ?? Load(54,861,13); }
        public static string String55() { return CachedStrings[55] ?? Load(55,874,17); }
        public static string String56() { return CachedStrings[56] ?? Load(56,891,147); }
        public static string String57() { return CachedStrings[57] ?? Load(57,1038,2); }
        public static string String58() { return CachedStrings[58] ?? Load(58,1040,4); }
        public static string String59() { return CachedStrings[59] ?? Load(59,1044,56); }
        public static string String60() { return CachedStrings[60] ?? Load(60,1100,2); }
        public static string String61() { return CachedStrings[61] ?? Load(61,1102,1); }
        public static string String62() { return CachedStrings[62] ?? Load(62,1103,19); }
        public static string String63() { return CachedStrings[63] ?? Load(63,1122,16); }
        public static string String64() { return CachedStrings[64] ?? Load(64,1138,24); }
        /// <summary>
        /// The last slice ends at 1162 + 33 = 1195, which is the furthest byte any accessor reaches
        /// into EncodedData.
        /// </summary>
        public static string String65() { return CachedStrings[65] ?? Load(65,1162,33); }
        /// <summary>
        /// Runs once, before the first access to any static member of the class, so both arrays are
        /// ready before any accessor or Load can run.
        /// </summary>
        static StringTable()
        {
            // Allocated with every slot null, so the first call to each accessor goes through
            // Load.
            CachedStrings = new string[66];
            // These literal values only become UTF-8 after the loop below. Because each byte's key
            // depends on its position alone, editing one value changes only the decoded byte at
            // that same position.
            EncodedData = new byte[] { 236, 222, 220, 220, 220, 202, 223, 255, 205, 207, 204, 206, 208, 194, 214, 246, 217, 201, 221, 220, 208, 249, 201, 201, 199, 193, 213, 194, 150, 229, 219, 217, 230, 228, 254, 236, 252, 201, 249, 223, 238, 226, 249, 238, 243, 243, 170, 237, 238, 246, 244, 216, 210, 211, 211, 202, 205, 222, 209, 223, 195, 214, 216, 202, 169, 185, 173, 168, 186, 166, 163, 163, 161, 140, 142, 143, 131, 132, 144, 140, 149, 149, 139, 176, 141, 190, 144, 145, 177, 156, 158, 159, 147, 148, 128, 156, 165, 165, 187, 154, 171, 163, 169, 174, 182, 166, 164, 162, 169, 169, 170, 160, 185, 175, 177, 182, 176, 172, 174, 178, 190, 191, 191, 167, 179, 165, 153, 176, 94, 67, 71, 77, 74, 78, 85, 94, 97, 76, 85, 79, 82, 67, 77, 87, 95, 88, 76, 80, 81, 81, 88, 79, 83, 68, 89, 95, 81, 68, 117, 81, 96, 126, 123, 125, 99, 106, 98, 121, 102, 113, 97, 118, 111, 105, 99, 85, 104, 114, 123, 124, 81, 121, 122, 110, 119, 103, 117, 99, 100, 120, 102, 118, 11, 5, 11, 12, 2, 29, 3, 1, 14, 12, 22, 4, 20, 14, 23, 36, 22, 23, 59, 22, 16, 17, 25, 30, 6, 26, 31, 31, 5, 36, 17, 25, 47, 40, 60, 44, 42, 42, 34, 44, 32, 47, 37, 37, 50, 34, 60, 49, 41, 62, 52, 60, 61, 43, 57, 57, 17, 60, 62, 63, 51, 52, 32, 60, 197, 197, 219, 202, 198, 202, 207, 198, 199, 199, 195, 206, 203, 202, 197, 203, 222, 200, 221, 213, 219, 220, 200, 254, 221, 221, 222, 212, 213, 195, 221, 218, 228, 200, 231, 228, 227, 238, 226, 233, 241, 230, 236, 228, 229, 243, 225, 225, 211, 239, 253, 244, 232, 246, 239, 244, 240, 255, 245, 231, 247, 251, 225, 240, 142, 138, 145, 154, 186, 134, 128, 129, 167, 155, 144, 136, 148, 134, 144, 140, 149, 149, 156, 139, 159, 136, 149, 147, 149, 128, 160, 131, 159, 148, 145, 180, 174, 161, 189, 186, 186, 162, 169, 163, 182, 167, 178, 160, 177, 174, 170, 162, 169, 139, 170, 176, 189, 186, 157, 185, 184, 166, 163, 165, 187, 178, 186, 161, 101, 77, 78, 90, 75, 91, 79, 76, 76, 64, 69, 77, 101, 72, 73, 72, 91, 85, 92, 73, 76, 80, 91, 79, 87, 64, 67, 112, 90, 91, 119, 15, 86, 76, 97, 125, 98, 110, 110, 32, 80, 118, 110, 111, 99, 117, 88, 103, 111, 114, 116, 125, 109, 67, 46, 126, 74, 38, 82, 95, 90, 71, 72, 36, 54, 8, 4, 0, 11, 1, 24, 49, 22, 6, 18, 12, 15, 9, 5, 9, 38, 31, 29, 15, 27, 19, 19, 13, 31, 22, 30, 5, 42, 39, 6, 16, 57, 46, 38, 61, 47, 59, 37, 34, 44, 15, 33, 56, 35, 53, 24, 21, 54, 46, 63, 116, 55, 49, 47, 1, 1, 48, 34, 52, 51, 57, 39, 9, 236, 222, 220, 220, 220, 202, 223, 255, 205, 207, 204, 206, 208, 194, 214, 246, 217, 201, 221, 220, 208, 227, 250, 200, 198, 198, 194, 212, 197, 229, 219, 217, 230, 228, 254, 236, 252, 217, 229, 232, 245, 173, 227, 242, 212, 232, 232, 233, 245, 237, 253, 235, 190, 242, 249, 233, 250, 252, 244, 213, 247, 238, 231, 181, 158, 130, 132, 133, 206, 138, 148, 157, 139, 145, 129, 149, 143, 136, 138, 183, 149, 151, 148, 150, 136, 154, 142, 221, 150, 154, 130, 148, 149, 131, 157, 154, 164, 136, 160, 168, 188, 187, 236, 169, 176, 162, 183, 168, 168, 160, 183, 229, 187, 191, 178, 172, 173, 171, 177, 184, 188, 167, 147, 176, 184, 180, 177, 185, 120, 68, 68, 69, 65, 89, 73, 95, 97, 76, 78, 85, 67, 95, 80, 104, 95, 85, 77, 105, 82, 74, 91, 84, 92, 99, 113, 99, 119, 122, 113, 97, 79, 89, 107, 101, 103, 108, 103, 45, 118, 108, 32, 114, 99, 107, 97, 102, 110, 122, 116, 117, 50, 63, 79, 120, 126, 118, 115, 101, 115, 115, 87, 122, 4, 5, 13, 10, 26, 6, 3, 3, 17, 49, 15, 13, 10, 8, 18, 0, 8, 54, 29, 13, 22, 16, 24, 57, 19, 10, 3, 37, 31, 27, 24, 48, 50, 59, 33, 59, 47, 59, 37, 34, 44, 7, 41, 51, 35, 36, 48, 44, 53, 53, 28, 43, 63, 40, 53, 51, 53, 32, 0, 35, 63, 52, 49, 20, 206, 193, 221, 218, 218, 194, 201, 195, 214, 231, 210, 192, 209, 206, 202, 194, 201, 235, 202, 208, 221, 218, 253, 217, 216, 198, 195, 197, 219, 210, 218, 193, 197, 237, 238, 250, 235, 251, 201, 255, 240, 236, 242, 213, 227, 255, 240, 213, 232, 244, 255, 235, 251, 236, 239, 206, 247, 255, 245, 242, 226, 212, 251, 251, 132, 142, 139, 157, 135, 128, 130, 174, 141, 142, 141, 128, 136, 131, 182, 138, 150, 151, 151, 143, 155, 141, 191, 146, 159, 158, 145, 159, 146, 180, 149, 155, 169, 174, 164, 138, 161, 162, 161, 172, 172, 167, 146, 174, 170, 171, 171, 179, 191, 169, 248, 191, 183, 177, 181, 174, 186, 182, 180, 146, 236, 139, 147, 188, 94, 71, 73, 75, 3, 125, 89, 67, 76, 70, 82, 125, 68, 82, 77, 73, 94, 72, 100, 11, 93, 103, 9, 127, 124, 127, 96, 109, 7, 107, 87, 89, 99, 110, 102, 125, 82, 123, 105, 127, 111, 106, 110, 96, 106, 91, 96, 96, 108, 126, 116, 118, 110, 114, 121, 115, 102, 79, 64, 99, 115, 100, 113, 123, 30, 10, 28, 0, 1, 1, 32, 12, 27, 6, 18, 61, 54, 11, 17, 2, 87, 18, 22, 10, 34, 44, 31, 15, 23, 22, 30, 2, 42, 49, 1, 1, 63, 57, 45, 58, 28, 32, 32, 33, 45, 53, 37, 51, 21, 36, 54, 32, 63, 53, 4, 31, 43, 43, 41, 47, 55, 32, 2, 62, 58, 59, 59, 35, 207, 217, 254, 192, 203, 216, 225, 194, 198, 198, 204, 143, 197, 212, 244, 148, 128, 155, 136, 153, 216, 202, 200, 200, 192, 214, 195, 145, 193, 210, 198, 208, 170, 249, 231, 229, 226, 234, 232, 173, 224, 230, 227, 224, 243, 244, 225, 165, 238, 243, 253, 235, 251, 191, 235, 248, 224, 246, 176, 255, 249, 183, 251, 229, 143, 133, 141, 141, 206, 159, 128, 152, 133, 138, 142, 146, 220, 199, 196, 131, 143, 143, 141, 139, 155, 140, 220, 138, 151, 129, 149, 209, 132, 152, 152, 153, 175, 175, 142, 188, 186, 186, 190, 168, 177, 227, 178, 174, 170, 171, 171, 179, 191, 169, 140, 177, 187, 173, 185, 253, 179, 161, 181, 241, 184, 184, 244, 182, 69, 69, 70, 76, 77, 91, 69, 66, 76, 80, 116, 73, 67, 85, 65, 5, 91, 73, 93, 25, 80, 80, 28, 78, 87, 95, 85, 82, 66, 82, 80, 21, 105, 100, 102, 103, 107, 108, 120, 100, 109, 109, 115 };
            // Rewrites the array in place. Running this pass a second time would apply the same
            // keys again and restore the literal values, so it must stay in the static
            // constructor, which executes once.
            for (int i = 0; i < EncodedData.Length; i++)
            {
                // The key for each position is the index XORed with 170, since 168 | 2 = 170. The
                // int result is cast back to byte, keeping only the low eight bits, so an index of
                // 300 acts as 300 & 255 = 44 and the key pattern repeats every 256 bytes. XOR
                // undoes itself, so applying this same formula to UTF-8 bytes at the same
                // positions yields the values to store in the literal.
                EncodedData[i] = (byte)(EncodedData[i] ^ i ^ (168 | 2));
            }
        }
        #endregion
    }
}
