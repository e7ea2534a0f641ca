/*
 * Supplies the plugin's fixed texts and HTML element ids from one byte table. The static
 * constructor transforms the whole table in place once. Each accessor then decodes its own fixed
 * slice as UTF-8 and keeps the result in a per-string cache slot, so later calls return the stored
 * string.
 */
using System.Runtime.InteropServices;
using System.Text;
using TradingPlatform.BusinessLayer;

namespace Localization
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class Strings
    {
        /// <summary>
        /// The slices used by the accessors below run back to back with no gaps and together cover
        /// exactly the 100 bytes of this table.
        /// </summary>
        internal static byte[] EncodedBytes = {
              0xF9, 0xD2, 0xC5, 0xCB, 0xC1, 0xC3, 0xE0, 0xC4, 0xD1, 0xD7, 0xE3, 0xD3,
     0xC3, 0xC6, 0xD0, 0xCA, 0xC8, 0xEB, 0xD4, 0xCC, 0xD9, 0xD6, 0xD2, 0xEE, 0xD3,
     0xC5, 0xD5, 0x91, 0xD5, 0xC2, 0xC6, 0xC7, 0xEF, 0xE5, 0xFC, 0xA9, 0xE2, 0xE6,
     0xFF, 0xF9, 0xEC, 0xE6, 0xF7, 0xAC, 0xE8, 0xE6, 0xE9, 0xE0, 0xFB, 0xF7, 0xF4,
     0xB4, 0xF2, 0xF6, 0xEF, 0xE9, 0xE1, 0xE0, 0xF1, 0xE7, 0xF3, 0xF4, 0xF5, 0xFB,
     0x89, 0x8E, 0x84, 0x9A, 0x8F, 0x99, 0x89, 0xAC, 0x91, 0xAD, 0x85, 0x96, 0x94,
     0x82, 0x94, 0x89, 0x9B, 0x98, 0x9D, 0xA9, 0xBF, 0xAD, 0xBD, 0xB0, 0xB7, 0xA7,
     0xB5, 0xA3, 0xB8, 0x92, 0x83, 0xD5, 0xA6, 0xA2, 0xBB, 0xBD
          };


        /// <summary>
        /// Holds one slot per accessor, so it has ten entries. A null slot means that string has
        /// not been loaded yet.
        /// </summary>
        internal static string[] StringCache = new string[10];

        /// <summary>
        /// Runs once, before the first access to any member, so each accessor sees bytes that have
        /// already been transformed. Applying the loop a second time would restore the stored
        /// values.
        /// </summary>
        static Strings()
        {
            for (int i = 0; i < EncodedBytes.Length; i++)
            {
                // Each byte is XORed with its own index and with 170. For example, the byte at
                // index 3 is XORed with 3 ^ 170.
                EncodedBytes[i] = (byte)(EncodedBytes[i] ^ i ^ 170);
            }
        }

        /// <summary>
        /// Decodes len bytes starting at start and stores the result under number. A slice must end
        /// on a UTF-8 character boundary.
        /// </summary>
        private static string Load(int number, int start, int len)
        {
            var s = Encoding.UTF8.GetString(EncodedBytes, start, len);
            StringCache[number] = s;
            return s;
        }



        /// <summary>
        /// Each accessor uses `??` so Load runs only while its slot is null. For example,
        /// NamesDropDownId reads bytes 48 through 56, and the next slice begins at 57.
        /// </summary>
        public static string PluginName() => StringCache[0] ?? Load(0, 0, 23);
        public static string PluginTitle() => StringCache[1] ?? Load(1, 23, 17);
        public static string NameTextBoxId() => StringCache[2] ?? Load(2, 40, 8);
        public static string NamesDropDownId() => StringCache[3] ?? Load(3, 48, 9);
        public static string CreateButtonId() => StringCache[4] ?? Load(4, 57, 4);
        public static string CancelButtonId() => StringCache[5] ?? Load(5, 61, 6);
        public static string CreateRadioButtonId() => StringCache[6] ?? Load(6, 67, 9);
        public static string ReplaceRadioButtonId() => StringCache[7] ?? Load(7, 76, 7);
        public static string SymbolsParamKey() => StringCache[8] ?? Load(8, 83, 9);
        public static string DefaultListName() => StringCache[9] ?? Load(9, 92, 8);
    }
}
