/*
 * Holds nine strings in one byte array and hands each one out as a fixed slice. The static
 * constructor prepares the array once, before first use. Each accessor then returns its cached
 * string, or on its first call decodes its slice as UTF-8 and stores the result in CacheTable at
 * its own index.
 */
namespace StringTable
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    internal class StringLookup
    {
        /// <summary>
        /// Offset and length are byte counts into EncodedData, not character counts. The slices sit
        /// end to end: index 1 starts at 11, where index 0's 11 bytes end, and index 2 starts at 11
        /// + 22 = 33.
        /// </summary>
        private static string Load(int index, int offset, int length)
        {
            var result = System.Text.Encoding.UTF8.GetString(EncodedData, offset, length);
            // Concurrent first calls may each decode and store the slice. They write the same
            // text, so the race only costs repeated work.
            CacheTable[index] = result;
            return result;
        }

        internal static byte[] EncodedData;
        /// <summary>
        /// One slot per accessor, indexed 0 to 8, where null means not yet loaded.
        /// </summary>
        internal static string[] CacheTable = new string[9];

        public static string SignedFileName() => CacheTable[0] ?? Load(0, 0, 11);

        public static string UnsupportedAggregationMessage() => CacheTable[1] ?? Load(1, 11, 22);

        public static string ProcessorNotCreatedMessage() => CacheTable[2] ?? Load(2, 33, 31);

        public static string HistoryHolderParamName() => CacheTable[3] ?? Load(3, 64, 13);

        public static string HistoryParamName() => CacheTable[4] ?? Load(4, 77, 7);

        public static string NotTickAggregationMessage() => CacheTable[5] ?? Load(5, 84, 68);

        public static string NotLastHistoryTypeMessage() => CacheTable[6] ?? Load(6, 152, 67);

        public static string PrimaryThumbprint() => CacheTable[7] ?? Load(7, 219, 40);

        public static string SecondaryThumbprint() => CacheTable[8] ?? Load(8, 259, 40);

        static StringLookup()
        {
            var z = new byte[] { 249, 223, 201, 219, 218, 202, 222, 131, 199, 219, 197, 232, 200, 209, 197, 201, 211, 223, 152, 216, 217, 216, 206, 216, 213, 210, 196, 216, 217, 217, 148, 152, 170, 200, 231, 252, 226, 235, 172, 227, 237, 247, 160, 226, 244, 226, 229, 241, 255, 187, 250, 248, 237, 250, 188, 237, 224, 252, 243, 244, 229, 228, 251, 231, 130, 130, 155, 157, 129, 157, 149, 165, 141, 143, 132, 132, 148, 175, 141, 150, 142, 148, 138, 128, 191, 152, 155, 143, 151, 148, 145, 133, 147, 147, 212, 129, 163, 168, 163, 186, 238, 231, 128, 172, 177, 183, 233, 225, 167, 160, 163, 183, 191, 188, 185, 173, 177, 173, 252, 190, 179, 189, 240, 176, 177, 176, 166, 176, 77, 74, 92, 76, 14, 64, 66, 65, 91, 3, 17, 1, 82, 78, 71, 78, 26, 83, 81, 74, 74, 80, 78, 68, 115, 84, 87, 67, 83, 80, 85, 65, 111, 111, 40, 125, 103, 108, 103, 126, 34, 43, 76, 96, 117, 115, 45, 37, 123, 124, 127, 107, 123, 120, 125, 105, 125, 97, 48, 114, 119, 121, 52, 116, 13, 12, 26, 12, 9, 14, 24, 8, 66, 12, 14, 13, 31, 71, 8, 4, 9, 15, 11, 89, 22, 22, 15, 9, 29, 1, 9, 68, 69, 70, 65, 70, 121, 9, 127, 112, 119, 120, 13, 117, 3, 114, 4, 0, 113, 114, 0, 115, 110, 98, 96, 108, 103, 103, 26, 111, 19, 22, 19, 103, 111, 19, 100, 99, 232, 233, 157, 156, 158, 159, 152, 153, 224, 150, 144, 144, 231, 144, 156, 148, 251, 248, 253, 248, 140, 254, 137, 142, 130, 135, 241, 247, 129, 135, 242, 141, 185, 188, 186, 191, 190, 205, 187, 186, 183, 194, 184 };
            // Each byte is XORed in place with its own position and with 170 before the array is
            // published through EncodedData.
            for (int i = 0; i < z.Length; i++) z[i] = (byte)(z[i] ^ i ^ 170);
            EncodedData = z;
        }
    }
}
