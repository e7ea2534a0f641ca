/*
 * Holds eight strings packed into one byte array, which the static constructor transforms in place
 * before any accessor can read it. Each accessor has a fixed index, offset and length and decodes
 * its UTF-8 slice on first use, then caches the string by index. The slices lie end to end:
 * 0+11=11, 11+22=33, 33+38=71, 71+31=102, 102+13=115, 115+7=122, 122+40=162 and 162+40=202. Moving
 * or resizing one slice means shifting every later offset.
 */
namespace Strings
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    internal class StringTable
    {
        /// <summary>
        /// Packed bytes, rewritten in place by the static constructor before first use.
        /// </summary>
        internal static byte[] EncodedBytes;
        /// <summary>
        /// One cache slot per accessor, where null means not yet decoded.
        /// </summary>
        internal static string[] CachedStrings;

        /// <summary>
        /// Reads count bytes at offset as UTF-8 and stores the result in the cache; concurrent
        /// first calls may decode twice, but they store the same value.
        /// </summary>
        private static string Decode(int index, int offset, int count)
        {
            string value = System.Text.Encoding.UTF8.GetString(EncodedBytes, offset, count);
            CachedStrings[index] = value;
            return value;
        }

        public static string ProtectedFileName()
        {
            // Returns the cached value if present, otherwise decodes bytes 0 through 10.
            return CachedStrings[0] ?? Decode(0, 0, 11);
        }

        public static string UnsupportedAggregationMessage()
        {
            return CachedStrings[1] ?? Decode(1, 11, 22);
        }

        public static string NegativeLimitMessage()
        {
            return CachedStrings[2] ?? Decode(2, 33, 38);
        }

        public static string CreateFailedMessage()
        {
            return CachedStrings[3] ?? Decode(3, 71, 31);
        }

        public static string HistoryHolderName()
        {
            return CachedStrings[4] ?? Decode(4, 102, 13);
        }

        public static string HistoryName()
        {
            return CachedStrings[5] ?? Decode(5, 115, 7);
        }

        public static string PrimaryThumbprint()
        {
            return CachedStrings[6] ?? Decode(6, 122, 40);
        }

        public static string SecondaryThumbprint()
        {
            return CachedStrings[7] ?? Decode(7, 162, 40);
        }

        static StringTable()
        {
            // Eight slots, matching the indices 0 to 7 used by the accessors.
            CachedStrings = new string[8];
            EncodedBytes = new byte[] { 249, 223, 201, 219, 218, 202, 222, 131, 199, 219, 197, 232, 200, 209, 197, 201, 211, 223, 152, 216, 217, 216, 206, 216, 213, 210, 196, 216, 217, 217, 148, 152, 170, 219, 250, 224, 237, 234, 192, 232, 244, 230, 236, 242, 202, 238, 233, 236, 238, 187, 251, 246, 235, 243, 248, 189, 252, 252, 228, 177, 244, 242, 180, 251, 143, 140, 137, 157, 135, 153, 137, 174, 141, 150, 140, 133, 198, 137, 139, 145, 218, 152, 138, 156, 159, 139, 153, 221, 144, 146, 131, 148, 214, 135, 134, 154, 169, 174, 187, 186, 161, 189, 164, 164, 177, 183, 175, 179, 191, 143, 171, 169, 190, 190, 170, 145, 183, 172, 168, 178, 160, 170, 229, 226, 231, 226, 231, 230, 104, 28, 17, 16, 25, 110, 20, 108, 19, 103, 97, 22, 19, 99, 18, 17, 3, 3, 13, 0, 6, 121, 14, 124, 119, 112, 6, 8, 114, 7, 2, 119, 72, 62, 61, 57, 62, 59, 56, 79, 55, 51, 49, 64, 49, 63, 53, 68, 89, 94, 89, 43, 95, 42, 47, 45, 38, 82, 86, 38, 38, 81, 44, 38, 93, 89, 94, 89, 44, 88, 91, 88, 35, 91 };

            // Each byte is XORed with its own index and then with 170, so the result depends on
            // position. The byte cast keeps only the low eight bits, so for indices above 255 only
            // the low bits of the index matter.
            for (int i = 0; i < EncodedBytes.Length; i++)
            {
                EncodedBytes[i] = (byte)((EncodedBytes[i] ^ i) ^ 170);
            }
        }
    }
}
