/*
 * Supplies the plugin's UI and parameter strings from a byte table. The static constructor unmasks
 * the whole table in place once. Each accessor then reads its own UTF-8 slice, and Initialize
 * caches the result so each string is built only once.
 */
using System.Runtime.InteropServices;

namespace StringResources
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class StringTable
    {
        /// <summary>
        /// Slices are contiguous, at (0,11), (11,5), (16,14), (30,18) and (48,9), so together they
        /// cover all 57 bytes; changing one string means shifting the offsets that follow it.
        /// </summary>
        public static string oauth_plugin_name() => CachedStrings[0] ?? Initialize(0, 0, 11);
        public static string oauth_plugin_title() => CachedStrings[1] ?? Initialize(1, 11, 5);
        public static string browser_control_name() => CachedStrings[2] ?? Initialize(2, 16, 14);
        public static string param_allow_new_window_opening() => CachedStrings[3] ?? Initialize(3, 30, 18);
        public static string param_url() => CachedStrings[4] ?? Initialize(4, 48, 9);
        internal static byte[] EncodedBytes = {
           0xE5, 0xEA, 0xDD, 0xDD, 0xC6, 0xFF, 0xC0, 0xD8, 0xC5, 0xCA, 0xCE, 0xEE, 0xE7, 0xD2,
           0xD0, 0xCD, 0xD9, 0xD4, 0xD6, 0xCD, 0xDB, 0xD1, 0xC8, 0xFF, 0xC0, 0xDC, 0xC7, 0xC2,
           0xD3, 0xC5, 0xD5, 0xD9, 0xE6, 0xE4, 0xFF, 0xC6, 0xFE, 0xEA, 0xE2, 0xC3, 0xE7, 0xF4,
           0xD7, 0xE8, 0xE8, 0xE3, 0xEB, 0xF2, 0xCA, 0xDA, 0xCA, 0xD8, 0xD3, 0xDA, 0xC8, 0xD8,
           0xC0
           };
        internal static string[] CachedStrings = new string[5];

        /// <summary>
        /// Runs before any accessor, so every slice is read from unmasked bytes; each byte is XORed
        /// with its own position and 170.
        /// </summary>
        static StringTable()
        {
            for (int i = 0; i < EncodedBytes.Length; i++)
                EncodedBytes[i] = (byte)(EncodedBytes[i] ^ i ^ 170);
        }

        /// <summary>
        /// The id selects the cache slot, and index and length select the bytes; there is no lock,
        /// so concurrent first calls may each build the same string and store it.
        /// </summary>
        private static string Initialize(int id, int index, int length)
        {
            string result = System.Text.Encoding.UTF8.GetString(EncodedBytes, index, length);
            CachedStrings[id] = result;
            return result;
        }
    }
}
