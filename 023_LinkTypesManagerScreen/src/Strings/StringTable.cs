/*
 * Serves a fixed set of 40 strings from a single byte array. The static constructor transforms
 * every byte once, before any accessor can run. After that, each accessor turns its own slice of
 * the array into a string with UTF-8, the first time it is called, and keeps the result in a cache
 * slot. Later calls return the cached string without decoding again.
 */
namespace Strings
{
    /// <summary>
    /// Every member is static. The runtime runs the static constructor before the first member is
    /// used, so the accessors always read bytes that have already been transformed.
    /// </summary>
    internal class StringTable
    {
        /// <summary>
        /// Holds the transformed bytes for all entries, one after another. Each entry's offset
        /// equals the previous entry's offset plus its length.
        /// </summary>
        internal static byte[] encodedData;
        /// <summary>
        /// Has one slot per accessor, 40 in all. A null slot means that entry has not been decoded
        /// yet.
        /// </summary>
        internal static string[] stringCache;

        /// <summary>
        /// Turns length bytes starting at offset into a string and stores it at index before
        /// returning it. The length counts bytes, not characters, so a multi-byte character makes
        /// the string shorter than length.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            string value = System.Text.Encoding.UTF8.GetString(encodedData, offset, length);
            stringCache[index] = value;
            return value;
        }

        /// <summary>
        /// Each accessor checks its own cache slot with ?? and calls Decode only when the slot is
        /// still null. This entry reads bytes 0 through 21.
        /// </summary>
        public static string Entry00() { return stringCache[0] ?? Decode(0, 0, 22); }
        /// <summary>
        /// Starts at 22, right where the 22-byte Entry00 ends, and reads 18 bytes up to offset 39.
        /// </summary>
        public static string Entry01() { return stringCache[1] ?? Decode(1, 22, 18); }
        public static string Entry02() { return stringCache[2] ?? Decode(2, 40, 5); }
        public static string Entry03() { return stringCache[3] ?? Decode(3, 45, 3); }
        public static string Entry04() { return stringCache[4] ?? Decode(4, 48, 4); }
        public static string Entry05() { return stringCache[5] ?? Decode(5, 52, 6); }
        public static string Entry06() { return stringCache[6] ?? Decode(6, 58, 5); }
        public static string Entry07() { return stringCache[7] ?? Decode(7, 63, 7); }
        /// <summary>
        /// Slot 8 covers bytes 70 to 73. The view controller uses it for the name text box binding.
        /// </summary>
        public static string NameTextBoxBindingPath() { return stringCache[8] ?? Decode(8, 70, 4); }
        public static string ButtonBindingPath() { return stringCache[9] ?? Decode(9, 74, 7); }
        public static string Entry10() { return stringCache[10] ?? Decode(10, 81, 10); }
        public static string Entry11() { return stringCache[11] ?? Decode(11, 91, 7); }
        public static string Entry12() { return stringCache[12] ?? Decode(12, 98, 9); }
        public static string Entry13() { return stringCache[13] ?? Decode(13, 107, 13); }
        public static string Entry14() { return stringCache[14] ?? Decode(14, 120, 13); }
        /// <summary>
        /// This is the largest span, 137 bytes from offset 133. The next entry starts at 133 + 137
        /// = 270.
        /// </summary>
        public static string Entry15() { return stringCache[15] ?? Decode(15, 133, 137); }
        public static string Entry16() { return stringCache[16] ?? Decode(16, 270, 4); }
        public static string Entry17() { return stringCache[17] ?? Decode(17, 274, 6); }
        public static string Entry18() { return stringCache[18] ?? Decode(18, 280, 5); }
        public static string Entry19() { return stringCache[19] ?? Decode(19, 285, 12); }
        public static string Entry20() { return stringCache[20] ?? Decode(20, 297, 9); }
        public static string Entry21() { return stringCache[21] ?? Decode(21, 306, 15); }
        public static string Entry22() { return stringCache[22] ?? Decode(22, 321, 14); }
        public static string Entry23() { return stringCache[23] ?? Decode(23, 335, 17); }
        public static string Entry24() { return stringCache[24] ?? Decode(24, 352, 11); }
        public static string Entry25() { return stringCache[25] ?? Decode(25, 363, 13); }
        public static string Entry26() { return stringCache[26] ?? Decode(26, 376, 20); }
        /// <summary>
        /// Another long span: 142 bytes from offset 396, so the next entry starts at 538.
        /// </summary>
        public static string Entry27() { return stringCache[27] ?? Decode(27, 396, 142); }
        public static string Entry28() { return stringCache[28] ?? Decode(28, 538, 16); }
        public static string Entry29() { return stringCache[29] ?? Decode(29, 554, 16); }
        public static string NamePropertyName() { return stringCache[30] ?? Decode(30, 570, 4); }
        /// <summary>
        /// The view controller uses this as its element id and adds the three suffixes below to
        /// build its children's ids.
        /// </summary>
        public static string LinkingColorElementId() { return stringCache[31] ?? Decode(31, 574, 11); }
        public static string LinkingColorViewName() { return stringCache[32] ?? Decode(32, 585, 14); }
        public static string NameTextBoxIdSuffix() { return stringCache[33] ?? Decode(33, 599, 5); }
        public static string ColorPickerIdSuffix() { return stringCache[34] ?? Decode(34, 604, 6); }
        public static string ButtonIdSuffix() { return stringCache[35] ?? Decode(35, 610, 7); }
        public static string NameSourcePath() { return stringCache[36] ?? Decode(36, 617, 4); }
        public static string ColorPickerBindingPath() { return stringCache[37] ?? Decode(37, 621, 5); }
        public static string ColorPropertyName() { return stringCache[38] ?? Decode(38, 626, 5); }
        /// <summary>
        /// This last entry uses slot 39, the top index of the 40-slot cache. It ends at offset 631
        /// + 13 = 644.
        /// </summary>
        public static string DeleteCommandPropertyName() { return stringCache[39] ?? Decode(39, 631, 13); }

        static StringTable()
        {
            // The cache size must match the number of accessors. An accessor whose index is past
            // the end would throw IndexOutOfRangeException.
            stringCache = new string[40];
            encodedData = new byte[] { 230, 194, 198, 194, 250, 214, 220, 200, 209, 238, 193, 207, 199, 192, 193, 215, 233, 216, 202, 220, 219, 209, 240, 212, 220, 216, 144, 197, 207, 199, 209, 198, 170, 230, 233, 231, 239, 232, 233, 255, 231, 241, 242, 238, 244, 230, 224, 225, 233, 250, 238, 252, 253, 254, 242, 254, 247, 255, 249, 229, 243, 250, 231, 227, 131, 152, 129, 139, 130, 138, 152, 136, 154, 151, 131, 142, 139, 138, 133, 139, 158, 154, 156, 157, 189, 144, 145, 144, 147, 157, 148, 148, 152, 150, 150, 153, 175, 175, 161, 186, 143, 163, 160, 162, 181, 166, 164, 162, 167, 169, 167, 160, 182, 152, 183, 180, 179, 190, 178, 185, 147, 183, 180, 241, 186, 190, 186, 190, 10, 95, 81, 89, 75, 108, 22, 113, 101, 74, 84, 77, 71, 69, 9, 119, 79, 85, 86, 92, 76, 99, 94, 72, 91, 95, 84, 66, 106, 5, 87, 109, 63, 73, 70, 69, 94, 83, 61, 81, 97, 111, 105, 100, 104, 115, 88, 113, 127, 105, 117, 112, 112, 126, 112, 65, 118, 118, 102, 116, 122, 120, 100, 120, 15, 5, 28, 53, 62, 29, 9, 30, 7, 13, 20, 0, 18, 14, 11, 11, 54, 26, 1, 28, 12, 35, 44, 17, 7, 20, 93, 24, 24, 4, 40, 38, 41, 57, 45, 44, 32, 60, 16, 1, 43, 45, 43, 21, 63, 55, 33, 54, 23, 58, 54, 56, 57, 58, 46, 14, 49, 33, 53, 52, 56, 11, 24, 60, 196, 192, 252, 208, 222, 202, 223, 251, 203, 198, 215, 143, 197, 212, 247, 196, 204, 222, 251, 216, 208, 220, 217, 209, 251, 199, 213, 220, 197, 244, 220, 212, 228, 236, 237, 250, 205, 224, 249, 227, 246, 198, 242, 243, 233, 245, 208, 224, 226, 239, 209, 234, 205, 254, 234, 244, 252, 244, 209, 253, 250, 248, 227, 240, 142, 170, 140, 141, 167, 155, 137, 128, 161, 140, 141, 140, 135, 137, 128, 161, 159, 151, 157, 141, 155, 182, 136, 152, 159, 176, 159, 156, 155, 150, 154, 145, 153, 170, 190, 172, 141, 160, 161, 160, 163, 173, 164, 130, 167, 169, 167, 160, 182, 152, 183, 180, 179, 190, 178, 185, 156, 178, 189, 180, 246, 180, 181, 187, 68, 68, 92, 9, 76, 74, 12, 72, 79, 83, 84, 88, 101, 29, 120, 98, 83, 79, 84, 88, 92, 18, 110, 72, 92, 93, 85, 67, 106, 85, 65, 92, 102, 111, 123, 85, 60, 108, 84, 56, 64, 77, 76, 81, 90, 54, 88, 102, 118, 114, 125, 119, 106, 67, 104, 120, 96, 126, 121, 127, 119, 123, 72, 113, 15, 29, 13, 5, 1, 31, 1, 8, 12, 23, 60, 49, 20, 2, 23, 0, 20, 15, 25, 13, 23, 16, 18, 49, 19, 10, 21, 3, 42, 39, 24, 0, 45, 102, 33, 39, 61, 19, 31, 46, 48, 38, 37, 47, 53, 27, 8, 44, 52, 48, 12, 32, 46, 58, 47, 16, 51, 61, 49, 54, 51, 37, 7, 54, 216, 206, 205, 199, 242, 227, 197, 195, 201, 247, 217, 209, 195, 212, 242, 204, 223, 204, 245, 214, 218, 218, 208, 147, 209, 192, 228, 200, 198, 210, 148, 194, 227, 255, 224, 169, 224, 238, 225, 232, 162, 164, 167, 161, 231, 235, 246, 224, 251, 255, 225, 185, 251, 231, 245, 238, 230, 224, 222, 240, 251, 242, 248, 252, 132, 128, 129, 135, 137, 187, 149, 157, 135, 151, 153, 145, 131, 148, 167, 138, 148, 143, 153, 144, 144, 154, 142, 199, 156, 146, 157, 148, 204, 148, 155, 153, 165, 185, 242, 173, 171, 163, 169, 185, 167, 173, 161, 172, 163, 164, 171, 169, 181, 169, 155, 182, 178, 176, 174, 153, 183, 191, 181, 165, 179, 148, 187, 184, 71, 74, 70, 77 };
            // The loop runs over the whole array once. Running it a second time would apply the
            // same XOR again and bring back the original bytes.
            for (int index = 0; index < encodedData.Length; index++)
            {
                // Each byte is XORed with its position in the whole array and with 170. Because
                // the position is global and not counted within an entry, moving an entry's bytes
                // to a different offset would change how they decode.
                encodedData[index] = (byte)(encodedData[index] ^ index ^ 170);
            }
        }
    }
}
