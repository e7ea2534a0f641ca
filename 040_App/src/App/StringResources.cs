/*
 * Decodes a fixed byte table into UTF-8 strings on demand and caches each one. The static
 * constructor runs once, before any member is used, and reverses a position-based XOR over the
 * whole table in place. Each TextNN accessor then owns one cache slot and one slice of the decoded
 * bytes. The first call to an accessor decodes its slice through Load and stores the result. Later
 * calls return the stored string without decoding again.
 */
namespace App
{
    internal partial class StringResources
    {
        /// <summary>
        /// After the static constructor finishes, holds the UTF-8 bytes of every text back to back;
        /// accessors read fixed, non-overlapping slices of it by offset and length.
        /// </summary>
        internal static byte[] encodedBytes;
        /// <summary>
        /// One slot per accessor, indices 0 to 52; a null slot means that text has not been decoded
        /// yet.
        /// </summary>
        internal static string[] textCache;

        /// <summary>
        /// Decodes the bytes from offset up to offset + length - 1, stores the string in the given
        /// slot and returns it. A slice that runs past the end of the array makes GetString throw.
        /// There is no lock, so two threads calling the same accessor for the first time may each
        /// decode and store an equal string, and the last write stays.
        /// </summary>
        private static string Load(int index, int offset, int length)
        {
            string text = System.Text.Encoding.UTF8.GetString(encodedBytes, offset, length);
            textCache[index] = text;
            return text;
        }

        /// <summary>
        /// Every accessor uses the same pattern: the ?? operator returns the cached string if its
        /// slot is non-null and otherwise calls Load. For example, Text00 decodes the 21 bytes at
        /// positions 0 to 20.
        /// </summary>
        public static string Text00() { return textCache[0] ?? Load(0, 0, 21); }
        /// <summary>
        /// Each offset equals the previous offset plus the previous length, for example 0 + 21 = 21
        /// here and 21 + 4 = 25 for Text02. Changing any length therefore means shifting every
        /// later offset.
        /// </summary>
        public static string Text01() { return textCache[1] ?? Load(1, 21, 4); }
        public static string Text02() { return textCache[2] ?? Load(2, 25, 13); }
        public static string Text03() { return textCache[3] ?? Load(3, 38, 5); }
        public static string Text04() { return textCache[4] ?? Load(4, 43, 9); }
        /// <summary>
        /// A zero length yields an empty string, which is non-null, so it is cached like any other
        /// text. Text06 starts at the same offset 52 because this slice takes no bytes.
        /// </summary>
        public static string Text05() { return textCache[5] ?? Load(5, 52, 0); }
        public static string Text06() { return textCache[6] ?? Load(6, 52, 19); }
        public static string Text07() { return textCache[7] ?? Load(7, 71, 10); }
        public static string Text08() { return textCache[8] ?? Load(8, 81, 8); }
        public static string Text09() { return textCache[9] ?? Load(9, 89, 9); }
        public static string Text10() { return textCache[10] ?? Load(10, 98, 7); }
        public static string Text11() { return textCache[11] ?? Load(11, 105, 32); }
        public static string Text12() { return textCache[12] ?? Load(12, 137, 3); }
        public static string Text13() { return textCache[13] ?? Load(13, 140, 12); }
        public static string Text14() { return textCache[14] ?? Load(14, 152, 4); }
        public static string Text15() { return textCache[15] ?? Load(15, 156, 8); }
        public static string Text16() { return textCache[16] ?? Load(16, 164, 4); }
        public static string Text17() { return textCache[17] ?? Load(17, 168, 2); }
        public static string Text18() { return textCache[18] ?? Load(18, 170, 5); }
        public static string Text19() { return textCache[19] ?? Load(19, 175, 1); }
        public static string Text20() { return textCache[20] ?? Load(20, 176, 4); }
        public static string Text21() { return textCache[21] ?? Load(21, 180, 4); }
        public static string Text22() { return textCache[22] ?? Load(22, 184, 2); }
        public static string Text23() { return textCache[23] ?? Load(23, 186, 2); }
        public static string Text24() { return textCache[24] ?? Load(24, 188, 2); }
        public static string Text25() { return textCache[25] ?? Load(25, 190, 2); }
        public static string Text26() { return textCache[26] ?? Load(26, 192, 1); }
        public static string Text27() { return textCache[27] ?? Load(27, 193, 1); }
        public static string Text28() { return textCache[28] ?? Load(28, 194, 1); }
        public static string Text29() { return textCache[29] ?? Load(29, 195, 1); }
        /// <summary>
        /// The longer slices (42, 49, 98, 148 bytes and so on) follow the same chaining, for
        /// example 196 + 42 = 238 for Text31.
        /// </summary>
        public static string Text30() { return textCache[30] ?? Load(30, 196, 42); }
        public static string Text31() { return textCache[31] ?? Load(31, 238, 49); }
        public static string Text32() { return textCache[32] ?? Load(32, 287, 1); }
        public static string Text33() { return textCache[33] ?? Load(33, 288, 14); }
        public static string Text34() { return textCache[34] ?? Load(34, 302, 14); }
        public static string Text35() { return textCache[35] ?? Load(35, 316, 98); }
        public static string Text36() { return textCache[36] ?? Load(36, 414, 33); }
        public static string Text37() { return textCache[37] ?? Load(37, 447, 56); }
        public static string Text38() { return textCache[38] ?? Load(38, 503, 26); }
        public static string Text39() { return textCache[39] ?? Load(39, 529, 43); }
        public static string Text40() { return textCache[40] ?? Load(40, 572, 148); }
        public static string Text41() { return textCache[41] ?? Load(41, 720, 36); }
        public static string Text42() { return textCache[42] ?? Load(42, 756, 36); }
        public static string Text43() { return textCache[43] ?? Load(43, 792, 3); }
        public static string Text44() { return textCache[44] ?? Load(44, 795, 6); }
        public static string Text45() { return textCache[45] ?? Load(45, 801, 9); }
        public static string Text46() { return textCache[46] ?? Load(46, 810, 4); }
        public static string Text47() { return textCache[47] ?? Load(47, 814, 4); }
        public static string Text48() { return textCache[48] ?? Load(48, 818, 8); }
        public static string Text49() { return textCache[49] ?? Load(49, 826, 3); }
        public static string Text50() { return textCache[50] ?? Load(50, 829, 9); }
        public static string Text51() { return textCache[51] ?? Load(51, 838, 2); }
        /// <summary>
        /// Text52 uses the last slot, index 52, and its slice ends at 840 + 2 = 842. A new accessor
        /// needs both a larger cache array and bytes appended to the table.
        /// </summary>
        public static string Text52() { return textCache[52] ?? Load(52, 840, 2); }

        /// <summary>
        /// The runtime runs this once, before the first access to any static member, so Load never
        /// sees the table in its stored form.
        /// </summary>
        static StringResources()
        {
            // The size must be one more than the highest accessor index; a higher index would
            // throw IndexOutOfRangeException on first use.
            textCache = new string[53];
            encodedBytes = new byte[] { 238, 202, 220, 204, 252, 206, 194, 202, 199, 243, 201, 194, 205, 194, 214, 245, 214, 206, 223, 208, 208, 219, 217, 208, 221, 220, 222, 210, 195, 196, 192, 218, 231, 238, 254, 236, 224, 251, 250, 236, 238, 246, 229, 209, 199, 213, 197, 200, 223, 207, 221, 203, 186, 183, 187, 190, 246, 246, 253, 254, 177, 190, 186, 246, 134, 130, 139, 130, 198, 198, 215, 189, 131, 145, 147, 132, 163, 159, 133, 134, 142, 175, 151, 170, 138, 141, 149, 147, 149, 160, 132, 144, 132, 131, 176, 148, 190, 174, 141, 167, 170, 139, 173, 185, 167, 128, 175, 175, 176, 162, 182, 177, 156, 169, 183, 180, 141, 186, 176, 184, 177, 167, 181, 181, 130, 190, 185, 176, 112, 68, 70, 76, 122, 64, 121, 121, 97, 98, 66, 82, 114, 72, 80, 68, 86, 118, 81, 87, 75, 75, 89, 78, 118, 82, 68, 84, 101, 82, 64, 103, 107, 101, 111, 108, 122, 125, 121, 104, 118, 119, 102, 96, 106, 116, 97, 34, 99, 98, 97, 96, 71, 70, 69, 68, 107, 106, 73, 72, 114, 115, 80, 81, 14, 47, 41, 73, 74, 71, 75, 78, 6, 6, 13, 14, 65, 78, 74, 1, 27, 15, 29, 11, 31, 17, 27, 24, 2, 26, 19, 26, 19, 5, 92, 14, 109, 63, 33, 36, 43, 31, 37, 46, 41, 38, 50, 102, 124, 103, 104, 98, 59, 55, 47, 56, 39, 44, 15, 53, 61, 36, 19, 48, 58, 50, 58, 49, 203, 217, 219, 142, 148, 143, 216, 223, 215, 198, 140, 134, 210, 206, 201, 192, 234, 210, 219, 210, 219, 205, 142, 137, 250, 220, 197, 195, 145, 141, 148, 153, 173, 248, 252, 232, 252, 251, 200, 236, 246, 230, 167, 187, 166, 160, 163, 169, 189, 254, 246, 253, 218, 254, 232, 248, 181, 169, 176, 182, 177, 187, 179, 247, 159, 159, 156, 134, 128, 172, 128, 140, 145, 144, 133, 146, 193, 221, 196, 194, 221, 215, 223, 152, 142, 143, 144, 132, 176, 134, 132, 133, 153, 153, 183, 153, 171, 184, 187, 172, 189, 232, 246, 237, 229, 167, 165, 167, 167, 178, 168, 177, 253, 247, 255, 186, 191, 177, 191, 184, 190, 144, 188, 176, 165, 164, 243, 239, 10, 12, 74, 70, 92, 75, 73, 95, 71, 71, 7, 13, 74, 72, 71, 68, 86, 94, 2, 25, 69, 89, 83, 79, 95, 82, 68, 11, 22, 16, 19, 72, 119, 39, 40, 111, 123, 97, 111, 121, 107, 108, 110, 41, 117, 115, 101, 119, 110, 55, 56, 124, 112, 123, 48, 61, 126, 114, 114, 116, 122, 62, 111, 118, 5, 5, 27, 6, 2, 10, 66, 1, 13, 4, 72, 70, 40, 2, 19, 69, 30, 26, 12, 28, 94, 13, 29, 19, 21, 22, 80, 2, 19, 27, 17, 22, 62, 46, 44, 115, 110, 104, 108, 102, 98, 48, 52, 32, 52, 51, 106, 35, 53, 41, 53, 56, 42, 119, 123, 122, 123, 115, 123, 113, 113, 119, 32, 58, 138, 140, 136, 130, 142, 202, 194, 201, 140, 197, 207, 211, 203, 198, 208, 141, 157, 156, 145, 153, 149, 159, 155, 157, 154, 195, 194, 212, 210, 210, 210, 220, 228, 238, 236, 169, 252, 238, 226, 234, 231, 185, 160, 166, 166, 172, 164, 233, 251, 249, 253, 245, 190, 180, 188, 186, 187, 180, 185, 170, 235, 190, 175, 177, 194, 204, 198, 141, 143, 155, 137, 159, 131, 141, 135, 132, 150, 142, 135, 142, 159, 137, 223, 208, 208, 158, 152, 153, 177, 159, 145, 130, 133, 223, 211, 134, 162, 170, 172, 166, 185, 232, 229, 246, 230, 235, 231, 226, 162, 162, 169, 170, 253, 242, 246, 182, 176, 247, 251, 188, 162, 163, 188, 168, 248, 179, 181, 161, 79, 89, 73, 71, 73, 74, 92, 68, 65, 72, 69, 83, 1, 11, 4, 67, 79, 85, 91, 77, 87, 80, 82, 29, 26, 86, 70, 84, 88, 67, 24, 21, 122, 98, 107, 98, 107, 125, 37, 118, 96, 108, 117, 111, 98, 41, 107, 107, 95, 109, 125, 119, 106, 55, 59, 121, 119, 126, 127, 54, 58, 55, 51, 122, 4, 8, 29, 26, 26, 0, 1, 8, 20, 6, 14, 21, 65, 75, 68, 30, 41, 15, 25, 11, 10, 59, 29, 9, 23, 73, 80, 1, 31, 20, 31, 16, 56, 101, 59, 61, 47, 61, 56, 9, 35, 55, 37, 111, 32, 40, 54, 40, 59, 47, 112, 126, 121, 118, 112, 125, 23, 61, 52, 21, 55, 35, 49, 111, 138, 219, 193, 202, 197, 202, 222, 131, 199, 205, 196, 229, 199, 211, 193, 139, 220, 212, 202, 212, 223, 203, 148, 154, 149, 154, 156, 204, 159, 140, 201, 156, 177, 208, 229, 230, 227, 234, 226, 249, 170, 164, 167, 173, 166, 160, 163, 172, 182, 187, 245, 246, 243, 250, 242, 233, 186, 180, 183, 184, 203, 229, 245, 251, 141, 142, 155, 211, 206, 148, 203, 215, 159, 207 };
            // The bytes are decoded in place, so the loop must run exactly once. XOR is its own
            // inverse, so a second pass would restore the stored form and every accessor would
            // then return wrong text.
            for (int i = 0; i < encodedBytes.Length; i++)
            {
                // The key depends on the byte's position. The cast to byte keeps only the low 8
                // bits, so at i = 300 the index contributes 300 & 255 = 44, which is XORed
                // together with 170.
                encodedBytes[i] = (byte)(encodedBytes[i] ^ i ^ 170);
            }
        }
    }
}
