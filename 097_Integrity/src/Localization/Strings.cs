/*
 * Holds text used across the program as one byte array that the static constructor transforms in
 * place and that is then cut into strings on demand. Each accessor reads a fixed offset and length
 * as UTF-8 and caches the result by index, so each string is built at most once. The ten fragments
 * sit end to end: each begins where the previous one ends, running from offset 0 to 241.
 */
namespace Localization
{
    using System.Text;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class Strings
    {
        /// <summary>
        /// Holds the raw bytes until the static constructor rewrites every byte in place.
        /// </summary>
        internal static byte[] EncodedBytes;
        /// <summary>
        /// One cache slot per accessor; a null slot means that string has not been built yet.
        /// </summary>
        internal static string[] DecodedStrings = new string[10];

        static Strings()
        {
            // starting to decrypt
            EncodedBytes = new byte[] {
            249, 223, 201, 219, 218, 202, 222, 131, 199, 219, 197, 232, 200, 209, 197, 201, 211, 223, 152, 216, 217, 216, 206, 216, 213, 210, 196, 216,
            217, 217, 148, 152, 170, 227, 225, 250, 250, 224, 254, 244, 202, 236, 236, 229, 227, 245, 204, 236, 233, 239, 247, 235, 231, 201, 243, 241,
            231, 254, 245, 177, 247, 240, 243, 231, 143, 140, 137, 157, 129, 157, 204, 142, 131, 141, 128, 149, 198, 134, 131, 130, 136, 158, 159, 152,
            138, 154, 220, 159, 147, 129, 208, 153, 159, 132, 128, 154, 184, 178, 158, 166, 162, 186, 161, 168, 226, 162, 167, 166, 180, 162, 163, 164,
            174, 180, 170, 249, 189, 190, 178, 253, 179, 180, 183, 163, 179, 176, 181, 161, 79, 11, 71, 71, 66, 86, 12, 65, 67, 80, 84, 82,
            6, 79, 77, 86, 78, 84, 74, 64, 83, 90, 79, 78, 83, 84, 85, 96, 67, 88, 64, 80, 68, 62, 59, 56, 59, 60, 63, 79,
            53, 58, 57, 54, 71, 63, 69, 52, 94, 90, 47, 44, 90, 41, 40, 36, 42, 38, 41, 41, 80, 37, 85, 80, 41, 93, 81, 45,
            94, 89, 46, 47, 87, 86, 80, 81, 82, 83, 38, 80, 74, 74, 57, 78, 70, 78, 61, 62, 55, 50, 66, 48, 67, 68, 68, 65,
            11, 13, 127, 121, 8, 119, 127, 122, 112, 117, 112, 3, 113, 112, 113, 4, 98};

            for (var i = 0; i < EncodedBytes.Length; i++)
            {
                // Each byte is XORed with its own index and 0xAA, so the key changes with
                // position: index 0 uses 0xAA, index 1 uses 0xAB and index 2 uses 0xA8.
                EncodedBytes[i] = (byte) (EncodedBytes[i] ^ i ^ 0xaa);
            }
            // finished decrypting
        }

        /// <summary>
        /// Builds the string for one slot from its byte range, stores it in the cache and returns
        /// it; later calls for that slot skip this step.
        /// </summary>
        private static string GetFragment(int index, int offset, int length)
        {
            var result = Encoding.UTF8.GetString(EncodedBytes, offset, length);
            DecodedStrings[index] = result;
            return result;
        }

        public static string PrimaryFileName() => DecodedStrings[0] ?? GetFragment(0, 0, 11);

        public static string InvalidAggregationMessage() => DecodedStrings[1] ?? GetFragment(1, 11, 22);

        public static string HistoryHolderParameterName() => DecodedStrings[2] ?? GetFragment(2, 33, 13);

        public static string HistoryParameterName() => DecodedStrings[3] ?? GetFragment(3, 46, 7);

        public static string TickAggregationRequiredMessage() => DecodedStrings[4] ?? GetFragment(4, 53, 45);

        public static string LastHistoryTypeRequiredMessage() => DecodedStrings[5] ?? GetFragment(5, 98, 50);

        public static string MessageQuoteParameterName() => DecodedStrings[6] ?? GetFragment(6, 148, 12);

        /// <summary>
        /// A single-byte fragment used as the numeric format for the remaining volume in
        /// GetTimeToNextBar.
        /// </summary>
        public static string VolumeFormat() => DecodedStrings[7] ?? GetFragment(7, 160, 1);

        /// <summary>
        /// Forty-byte fragments compared against upper-cased certificate thumbprints in
        /// SignatureVerifier.
        /// </summary>
        public static string PrimaryThumbprint() => DecodedStrings[8] ?? GetFragment(8, 161, 40);

        public static string SecondaryThumbprint() => DecodedStrings[9] ?? GetFragment(9, 201, 40);
    }
}
