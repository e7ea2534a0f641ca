/*
 * Holds thirteen strings as one UTF-8 byte array that is unscrambled in place when the class is
 * first used, then turns slices of it into strings on demand. The static constructor XORs every
 * byte with its own position and with 170, so the getters only ever read the restored bytes. Each
 * getter first checks its slot in the string cache and, when the slot is still null, calls Decode
 * with a fixed offset and length, which fills the slot so later calls skip the conversion.
 */
namespace TextResources
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    internal class StringTable
    {
        static StringTable()
        {
            // One cache slot per getter, index 0 through 12; all start null, which is how the
            // getters tell that a string has not been built yet.
            DecodedStrings = new string[13];

            EncodedBytes = new byte[]
            {
                232, 202, 203, 194, 218, 202, 223, 217, 240, 198, 211, 212, 202, 211, 242, 192, 212, 223, 215, 203,
                250, 222, 200, 220, 246, 218, 194, 212, 213, 195, 219, 199, 243, 219, 233, 253, 230, 203, 237, 249,
                227, 163, 228, 232, 244, 226, 231, 241, 245, 233, 225, 185, 247, 236, 188, 248, 255, 227, 228, 232,
                210, 246, 224, 244, 202, 143, 135, 140, 157, 207, 130, 130, 150, 195, 133, 153, 143, 148, 144, 150,
                148, 154, 136, 138, 150, 144, 136, 211, 138, 158, 156, 162, 152, 150, 132, 134, 162, 164, 188, 233,
                170, 160, 169, 190, 226, 173, 175, 181, 230, 162, 188, 172, 169, 175, 173, 170, 187, 173, 241, 169,
                160, 178, 180, 180, 165, 249, 176, 183, 126, 89, 73, 77, 75, 92, 12, 94, 86, 76, 82, 64,
                65, 66, 4, 65, 85, 94, 75, 25, 80, 80, 72, 29, 87, 75, 89, 66, 66, 88, 70, 81,
                111, 121, 123, 36, 102, 102, 127, 121, 109, 113, 121, 47, 98, 101, 75, 119, 126, 126, 106, 106,
                62, 119, 117, 110, 102, 124, 98, 104, 54, 100, 96, 122, 24, 10, 15, 12, 78, 11, 3, 8,
                17, 67, 14, 14, 18, 71, 1, 29, 19, 8, 12, 49, 23, 12, 8, 18, 0, 10, 35, 30,
                3, 5, 23, 16, 2, 34, 59, 61, 33, 61, 53, 109, 49, 55, 47, 51, 39, 32, 33, 101,
                50, 58, 46, 60, 126, 49, 51, 41, 114, 53, 63, 36, 56, 51
            };

            // Runs once before any getter, since the runtime calls the static constructor first;
            // the key changes with each byte's index, so the bytes must keep this order for the
            // slices to come out right.
            for (int position = 0; position < EncodedBytes.Length; position++)
                EncodedBytes[position] = (byte)(EncodedBytes[position] ^ position ^ 170);
        }

        public static string GetString0() => DecodedStrings[0] ??
            Decode(0, 0, 20);

        /// <summary>
        /// Slices sit back to back: GetString0 takes bytes 0 to 19, so this one starts at 20, its
        /// 17 bytes end at 36, and the next starts at 37.
        /// </summary>
        public static string GetString1() => DecodedStrings[1] ??
            Decode(1, 20, 17);

        public static string GetString2() => DecodedStrings[2] ??
            Decode(2, 37, 23);

        public static string GetString3() => DecodedStrings[3] ??
            Decode(3, 60, 19);

        public static string GetString4() => DecodedStrings[4] ??
            Decode(4, 79, 12);

        public static string GetString5() => DecodedStrings[5] ??
            Decode(5, 91, 23);

        public static string GetString6() => DecodedStrings[6] ??
            Decode(6, 114, 14);

        public static string GetString7() => DecodedStrings[7] ??
            Decode(7, 128, 29);

        public static string GetString8() => DecodedStrings[8] ??
            Decode(8, 157, 17);

        public static string GetString9() => DecodedStrings[9] ??
            Decode(9, 174, 37);

        public static string GetString10() => DecodedStrings[10] ??
            Decode(10, 211, 13);

        public static string GetString11() => DecodedStrings[11] ??
            Decode(11, 224, 30);

        /// <summary>
        /// The array holds 254 bytes, so offset 254 with length 0 reads nothing, starting just past
        /// the last byte.
        /// </summary>
        public static string GetString12() => DecodedStrings[12] ??
            Decode(12, 254, 0);


        private static string Decode(int index, int offset, int length)
        {
            // Offset and length count bytes, not characters, so a multibyte character makes the
            // string shorter than its slice.
            string value = System.Text.Encoding.UTF8.GetString(EncodedBytes, offset, length);

            DecodedStrings[index] = value;

            return value;
        }

        internal static byte[] EncodedBytes;

        internal static string[] DecodedStrings;
    }
}
