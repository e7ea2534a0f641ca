/*
 * Supplies the panel's fixed text by decoding UTF-8 strings from one byte array on first use and
 * caching each result. The static constructor unmasks the whole array in place before any accessor
 * can run. Each accessor then reads its own fixed slice through Decode, which stores the string in
 * that accessor's cache slot so that later calls skip decoding.
 */
using System.Runtime.InteropServices;

namespace Resources
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class StringTable
    {
        /// <summary>
        /// Holds the unmasked bytes once the static constructor finishes. The slices sit back to
        /// back, each offset being the previous offset plus its length, as 22 + 18 = 40 for
        /// ShortName.
        /// </summary>
        internal static byte[] EncodedBytes;

        /// <summary>
        /// One slot per accessor, indexed 0 to 11. A null slot means that string has not been
        /// decoded yet.
        /// </summary>
        internal static string[] CachedStrings;

        /// <summary>
        /// The index must match the calling accessor's slot, or its null check never finds the
        /// cached value and it decodes again on every call.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            string value = System.Text.Encoding.UTF8.GetString(EncodedBytes, offset, length);
            CachedStrings[index] = value;
            return value;
        }

        public static string PluginName()
        {
            // Returns the cached value when present, otherwise decodes the 22 bytes at indices 0
            // to 21.
            return CachedStrings[0] ?? Decode(0, 0, 22);
        }

        public static string TitleKey()
        {
            return CachedStrings[1] ?? Decode(1, 22, 18);
        }

        public static string ShortName()
        {
            return CachedStrings[2] ?? Decode(2, 40, 2);
        }

        public static string CustomPropertyKey()
        {
            return CachedStrings[3] ?? Decode(3, 42, 21);
        }

        public static string SettingsContainerId()
        {
            return CachedStrings[4] ?? Decode(4, 63, 18);
        }

        public static string ConnectionsDropDownId()
        {
            return CachedStrings[5] ?? Decode(5, 81, 10);
        }

        public static string OperationsDropDownId()
        {
            return CachedStrings[6] ?? Decode(6, 91, 9);
        }

        public static string ExecuteButtonId()
        {
            return CachedStrings[7] ?? Decode(7, 100, 14);
        }

        public static string StateContainerId()
        {
            return CachedStrings[8] ?? Decode(8, 114, 22);
        }

        public static string NoConnectionsHtml()
        {
            return CachedStrings[9] ?? Decode(9, 136, 8);
        }

        public static string ConnectionsAvailableHtml()
        {
            return CachedStrings[10] ?? Decode(10, 144, 4);
        }

        public static string ConfirmationContext()
        {
            return CachedStrings[11] ?? Decode(11, 148, 145);
        }

        /// <summary>
        /// Runs once before any static member is used, so both arrays are ready before the first
        /// accessor call.
        /// </summary>
        static StringTable()
        {
            CachedStrings = new string[12];
            EncodedBytes = new byte[]
            {
                235, 200, 203, 198, 219, 193, 216, 226, 210, 198,
                210, 192, 210, 206, 203, 203, 201, 235, 217, 215,
                219, 211, 253, 222, 209, 220, 197, 223, 194, 151,
                219, 197, 239, 249, 233, 253, 231, 224, 226, 254,
                195, 204, 193, 205, 202, 200, 211, 218, 215, 218,
                214, 204, 223, 211, 195, 222, 192, 214, 209, 197,
                223, 216, 218, 230, 143, 159, 156, 128, 128, 136,
                159, 178, 129, 140, 142, 149, 135, 142, 138, 128,
                136, 152, 151, 151, 144, 154, 159, 137, 155, 156,
                158, 158, 134, 146, 134, 148, 190, 162, 167, 167,
                171, 183, 169, 174, 183, 183, 165, 158, 164, 178,
                176, 177, 181, 181, 182, 182, 129, 176, 172, 184,
                160, 178, 164, 184, 185, 185, 139, 180, 92, 74,
                65, 69, 79, 77, 64, 72, 76, 76, 84, 71,
                73, 82, 74, 65, 84, 84, 86, 92, 125, 5,
                96, 122, 91, 71, 92, 80, 84, 26, 102, 64,
                100, 101, 109, 123, 82, 109, 121, 100, 110, 103,
                115, 93, 52, 100, 92, 48, 88, 85, 84, 73,
                66, 46, 64, 126, 126, 122, 117, 127, 98, 75,
                96, 112, 24, 6, 1, 7, 15, 3, 48, 9,
                7, 21, 5, 13, 9, 23, 9, 0, 20, 15,
                36, 41, 12, 26, 15, 24, 28, 7, 17, 5,
                31, 24, 26, 57, 43, 50, 45, 59, 18, 31,
                32, 56, 37, 110, 41, 47, 53 ,27 ,20 ,36, 52 ,62 ,
                52 ,42 ,2 ,30 ,63 ,62 ,61 ,38 ,62 ,37 ,25 ,39 ,49 ,
                39 ,203 ,223 ,193 ,198 ,192 ,220 ,252 ,204 ,204 ,198,
                204 ,253 ,231 ,196 ,199 ,202 ,207 ,213 ,204 ,246 ,206,
                218 ,206 ,220 ,198 ,218 ,223 ,223 ,197 ,231 ,213 ,219,
                239 ,231 ,166 ,234 ,253
            };
            // This pass must be complete before Decode reads the array. A second pass would
            // restore the masked bytes.
            for (int index = 0; index < EncodedBytes.Length; index++)
            {
                // XOR with the int index, then the cast keeps only the low eight bits, so index
                // 256 masks the same as index 0.
                EncodedBytes[index] = (byte)(EncodedBytes[index] ^ index ^ 170);
            }
        }
    }
}
