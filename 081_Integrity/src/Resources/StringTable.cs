/*
 * Holds this library's messages, a file name and certificate thumbprints as an encoded byte array.
 * The static constructor decodes the whole array in place once. Each accessor returns its cached
 * string, or on first call decodes its own slice as UTF-8 through Decode and caches it. The slices
 * run back to back (0–11, 11–33, 33–46, 46–53, 53–96, 96–136, 136–176), exactly covering the 176
 * bytes.
 */
using System.Runtime.InteropServices;

namespace Resources
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class StringTable
    {
        /// <summary>
        /// Holds decoded bytes once the static constructor has finished.
        /// </summary>
        internal static byte[] EncodedBytes;
        /// <summary>
        /// Seven slots, one per accessor, each null until first requested.
        /// </summary>
        internal static string[] CachedStrings;

        static StringTable()
        {
            CachedStrings = new string[7];
            EncodedBytes = new byte[176]
            {
              249, 223, (byte) 201, 219, (byte) 218, 202, 222, (byte) 131, 199, 219, (byte) 197, (byte) 232,
              200, (byte) 209, (byte) 197, 201, 211, 223, (byte) 152, (byte) 216, (byte) 217, (byte) 216, (byte) 206, (byte) 216, (byte) 213, (byte) 210, (byte) 196, (byte) 216, (byte) 217,
              (byte) 217, (byte) 148, (byte) 152, (byte) 170, (byte) 227, (byte) 225, (byte) 250, (byte) 250,
              (byte) 224, (byte) 254, (byte) 244, (byte) 202, (byte) 236, (byte) 236, (byte) 229, (byte) 227, (byte) 245, (byte) 204, (byte) 236, (byte) 233, (byte) 239, (byte) 247,
              (byte) 235, (byte) 231, (byte) 203, (byte) 245, (byte) 254, (byte) 249, (byte) 179, (byte) 241,
              (byte) 246, (byte) 241, (byte) 229, (byte) 241, (byte) 242, (byte) 139, (byte) 159,
              135, 155, 206, 140, 141, 131, 130, 151, 192, 128, 129, 128, 150, 128, 157, 154,
              140, 156, 222, 157, 157, 143, 210, 155, 153, 130, 130, 152, 134, 140, (byte) 255, (byte) 248,
              (byte) 249, (byte) 252, (byte) 253, (byte) 252, (byte) 142, (byte) 250, (byte) 251, (byte) 250, (byte) 247, (byte) 128, (byte) 254, (byte) 134, (byte) 245, (byte) 129,
              155, (byte) 236, (byte) 237, 157, (byte) 232, (byte) 235, (byte) 229, (byte) 229, (byte) 231, (byte) 234,
              (byte) 232, 151, (byte) 228, 150, 145, 150, (byte) 28, (byte) 18, 108, 25, (byte) 24,
              (byte) 109, (byte) 110, (byte) 24, (byte) 23, (byte) 19, (byte) 16, (byte) 21, (byte) 18, (byte) 101, (byte) 17, (byte) 21, (byte) 11, 122, 15,
              1, 15, 126, (byte) 127, (byte) 120, (byte) 115, 1, 113, 4, 5, 7, 0, 116,
              (byte) 76, 60, 56, 79, 54, 60, 59, (byte) 63, (byte) 52, (byte) 51, 66, (byte) 54, (byte) 49, 50, 69, 61
            };
            // Each byte is XORed with its own index and 0xaa. XOR undoes itself, so applying it
            // once turns the stored values into plain bytes.
            for (int index = 0; index < EncodedBytes.Length; ++index)
                EncodedBytes[index] = (byte)((uint)EncodedBytes[index] ^ (uint)index ^ 0xaa);
        }

        /// <summary>
        /// Stores without locking, so concurrent first calls may each decode the slice and store an
        /// equal string.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            string str = global::System.Text.Encoding.UTF8.GetString(EncodedBytes, offset, length);
            CachedStrings[index] = str;
            return str;
        }

        public static string PlatformFileName() => CachedStrings[0] ?? Decode(0, 0, 11);

        public static string UnsupportedAggregationPrefix() => CachedStrings[1] ?? Decode(1, 11, 22);

        public static string HistoryHolderName() => CachedStrings[2] ?? Decode(2, 33, 13);

        public static string HistoryName() => CachedStrings[3] ?? Decode(3, 46, 7);

        public static string WrongAggregationMessage() => CachedStrings[4] ?? Decode(4, 53, 43);

        /// <summary>
        /// Forty bytes, the length of a hexadecimal SHA-1 thumbprint, compared against upper-cased
        /// certificate thumbprints.
        /// </summary>
        public static string PlatformThumbprint() => CachedStrings[5] ?? Decode(5, 96, 40);

        public static string PublisherThumbprint() => CachedStrings[6] ?? Decode(6, 136, 40);
    }
}
