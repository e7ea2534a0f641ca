/*
 * Holds the text constants used elsewhere as one byte array that the static constructor transforms
 * in place, and serves each constant through its own accessor method. Every accessor names a fixed
 * slot, byte offset and byte length. On its first call it decodes that range as UTF-8 through
 * GET_new_VARS_VAR and stores the result in CachedStrings; later calls return the stored string.
 * The ranges sit end to end, each offset being the previous offset plus the previous length, so
 * changing one length means shifting every later offset.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace Resources
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class StringTable
    {
        /// <summary>
        /// Holds the transformed bytes of all constants. Once the static constructor has run, the
        /// array holds the bytes the accessors read; applying the same XOR again would turn them
        /// back into the stored form.
        /// </summary>
        internal static byte[] EncodedData = { 0xcc, 0xc4, 0xda, 0xc4, 0xc7, 0xdb, 0xc9, 0xc0, 0xfd, 0xd0, 0xc1, 0xd7, 0xc3, 0xe6, 0xd7, 0xeb, 0xdf, 0xcc, 0xde, 0xd8, 0xd2, 0xcc, 0xd9, 0xdb, 0xdd, 0xc1, 0xdd, 0xd8, 0xc2, 0xd2,
		    0xd9, 0xea, 0xf8, 0xee, 0xf8, 0xe5, 0xef, 0xec, 0xe9, 0xeb, 0xed, 0xf1, 0xed, 0xe8, 0xf2, 0xe2, 0xe9, 0xda, 0xfb, 0xf7, 0xf4, 0xb4, 0xf2, 0xf6,
		    0xef, 0xe9, 0xe1, 0xf5, 0xff, 0xe3, 0xfb, 0xfe, 0xe0, 0xf0, 0x87, 0xb4, 0x9b, 0x8c, 0x9e, 0x8e, 0x9e, 0x8c, 0x96, 0x8c, 0x92, 0x95, 0x94, 0x92,
		    0x81, 0xb7, 0x9f, 0x95, 0x99, 0x94, 0x9b, 0xab, 0x99, 0x90, 0x82, 0x9f, 0x91, 0x85, 0x93, 0xa7, 0x98, 0x80, 0xad, 0xa2, 0xa6, 0x9b, 0xab, 0xa1,
		    0xad, 0xa0, 0xa7, 0xad, 0xa5, 0xb6, 0xeb, 0xa9, 0xa5, 0xa8, 0xbf, 0x95, 0xbd, 0xae, 0xfe, 0xb1, 0xbd, 0xb0, 0xb7, 0xbd, 0xb5, 0xa6, 0xfb, 0xa4,
		    0xbc, 0xba, 0x58, 0x5f, 0x46, 0x48, 0x43, 0x4a, 0x7f, 0x45, 0x4d, 0x51, 0x54, 0x1b, 0x65, 0x1d, 0x78, 0x62, 0x53, 0x4f, 0x54, 0x58, 0x5c, 0x12,
		    0x6e, 0x48, 0x5c, 0x5d, 0x55, 0x43, 0x6a, 0x55, 0x41, 0x5c, 0x66, 0x6f, 0x7b, 0x55, 0x3c, 0x6c, 0x54, 0x38, 0x40, 0x4d, 0x4c, 0x51, 0x5a, 0x36,
		    0x58, 0x66, 0x76, 0x72, 0x7d, 0x77, 0x6a, 0x43, 0x68, 0x78, 0x60, 0x7e, 0x79, 0x7f, 0x77, 0x7b, 0x48, 0x71, 0x0f, 0x1d, 0x0d, 0x05, 0x01, 0x1f,
		    0x01, 0x08, 0x0c, 0x17, 0x3c, 0x31, 0x14, 0x02, 0x17, 0x00, 0x14, 0x0f, 0x19, 0x0d, 0x17, 0x10, 0x12, 0x31, 0x13, 0x0a, 0x15, 0x03, 0x2a, 0x27,
		    0x18, 0x00, 0x2d, 0x66, 0x21, 0x27, 0x3d, 0x13, 0x18, 0x28, 0x21, 0x2b, 0x2e, 0x28, 0x25, 0x26, 0x28, 0x19, 0x08, 0x3e, 0x36, 0x38, 0x33, 0x3a,
		    0x08, 0x38, 0x3f, 0x23, 0x3c, 0x30, 0x22, 0x32, 0x04, 0x39, 0xdf, 0xcc, 0xc1, 0xc7, 0xf2, 0xfd, 0xc9, 0xc3, 0xc3, 0xce, 0xc5, 0xf5, 0xc3, 0xca,
		    0xd4, 0xc9, 0xdb, 0xcf, 0xdd, 0xe9, 0xd2, 0xca, 0xdb, 0xd4, 0xdc, 0x9d, 0xd3, 0xc2, 0xc5, 0xd6, 0xc2, 0xd0, 0xe9, 0xea, 0xe6, 0xea, 0xeb, 0xe3,
		    0xff, 0xec, 0xf4, 0xe6, 0xc1, 0xf2, 0xc8, 0xe2, 0xf3, 0xe4, 0xf6, 0xf7, 0xb5, 0xf5, 0xf7, 0xec, 0xe8, 0xee, 0xe0, 0xf6, 0xe0, 0xfd, 0xf7, 0xf4,
		    0xf1, 0xc5, 0xab, 0xb9, 0xa9, 0xa4, 0xab, 0xbb, 0xa9, 0xbf, 0xd1, 0xb3, 0xa1, 0xb3, 0xa7, 0xaa, 0xa1, 0xb1, 0xbf, 0xa9, 0xa8, 0xb8, 0xac, 0xbe,
		    0xb1, 0xb8, 0xa6, 0xb6, 0xa2, 0xc3, 0xa2, 0xbe, 0xa0, 0xb9, 0x8f, 0x88, 0x89, 0x85, 0x82, 0x8d, 0x8d, 0x8e, 0x89, 0x97, 0x85, 0x99, 0x92, 0x97,
		    0x85, 0x97, 0x9b, 0x96, 0x9d, 0x8d, 0x9b, 0x8d, 0x8f, 0x82, 0x9e, 0x9a, 0x83, 0x85 };

        /// <summary>
        /// One slot per accessor, indexed 0 to 24. A slot stays null until its accessor is first
        /// called, which is what the ?? check in each accessor relies on.
        /// </summary>
        internal static string[] CachedStrings = new string[25];

        /// <summary>
        /// Runs once, before the first access to any member of the class, so every accessor reads
        /// the transformed bytes.
        /// </summary>
        static StringTable()
        {
            for (int i = 0; i < EncodedData.Length; i++)
            {
                // Each byte is XORed with its own index and with 0xaa, and the int result is cast
                // back to byte, so only the low eight bits of the index count. For example, the
                // byte at index 300 (0x12C) is XORed with 0x2C and 0xaa.
                EncodedData[i] = (byte)(EncodedData[i] ^ i ^ 0xaa);
            }
        }

        private static string GET_new_VARS_VAR(int index, int dataOffset, int dataLength)
        {
            // dataLength counts bytes, not characters, so a constant containing multi-byte UTF-8
            // characters yields fewer chars than its length. A range reaching past the array makes
            // GetString throw ArgumentOutOfRangeException.
            string res = Encoding.UTF8.GetString(EncodedData, dataOffset, dataLength);
            // Storing the result means later calls through the same accessor return the slot's
            // string without decoding again.
            CachedStrings[index] = res;
            return res;
        }

        public static string RadioNewBlockId()
        {
            // Returns the cached string when present; otherwise it decodes bytes 0 to 17 into slot
            // 0. The next accessor starts at 18, which is this offset plus this length.
            return CachedStrings[0] ?? GET_new_VARS_VAR(0, 0, 18);
        }

        public static string HideValue()
        {
            return CachedStrings[1] ?? GET_new_VARS_VAR(1, 18, 5);
        }

        public static string RadioReplaceBlockId()
        {
            return CachedStrings[2] ?? GET_new_VARS_VAR(2, 23, 16);
        }

        public static string ListsBlockId()
        {
            return CachedStrings[3] ?? GET_new_VARS_VAR(3, 39, 18);
        }

        public static string SeparatorBlockId()
        {
            return CachedStrings[4] ?? GET_new_VARS_VAR(4, 57, 18);
        }

        public static string ShowValue()
        {
            return CachedStrings[5] ?? GET_new_VARS_VAR(5, 75, 4);
        }

        public static string PluginName()
        {
            return CachedStrings[6] ?? GET_new_VARS_VAR(6, 79, 20);
        }

        public static string PluginTitle()
        {
            return CachedStrings[7] ?? GET_new_VARS_VAR(7, 99, 6);
        }

        public static string NameControlId()
        {
            return CachedStrings[8] ?? GET_new_VARS_VAR(8, 105, 8);
        }

        public static string NameLabel()
        {
            return CachedStrings[9] ?? GET_new_VARS_VAR(9, 113, 8);
        }

        public static string TemplateNameControlId()
        {
            return CachedStrings[10] ?? GET_new_VARS_VAR(10, 121, 13);
        }

        public static string TemplateLabelKey()
        {
            return CachedStrings[11] ?? GET_new_VARS_VAR(11, 134, 6);
        }

        public static string TemplateLabelDefault()
        {
            // The longest range: 144 bytes starting at 140, ending just before offset 284, where
            // OkButtonId begins.
            return CachedStrings[12] ?? GET_new_VARS_VAR(12, 140, 144);
        }

        public static string OkButtonId()
        {
            return CachedStrings[13] ?? GET_new_VARS_VAR(13, 284, 4);
        }

        public static string CancelButtonId()
        {
            return CachedStrings[14] ?? GET_new_VARS_VAR(14, 288, 6);
        }

        public static string ReplaceRadioId()
        {
            return CachedStrings[15] ?? GET_new_VARS_VAR(15, 294, 9);
        }

        public static string TemplateListId()
        {
            return CachedStrings[16] ?? GET_new_VARS_VAR(16, 303, 9);
        }

        public static string SaveAsRadioId()
        {
            return CachedStrings[17] ?? GET_new_VARS_VAR(17, 312, 7);
        }

        public static string ParamWithTemplate()
        {
            return CachedStrings[18] ?? GET_new_VARS_VAR(18, 319, 10);
        }

        public static string ParamRenamable()
        {
            return CachedStrings[19] ?? GET_new_VARS_VAR(19, 329, 9);
        }

        public static string ParamTemplate()
        {
            return CachedStrings[20] ?? GET_new_VARS_VAR(20, 338, 10);
        }

        public static string ParamTitle()
        {
            return CachedStrings[21] ?? GET_new_VARS_VAR(21, 348, 5);
        }

        public static string ParamCallback()
        {
            return CachedStrings[22] ?? GET_new_VARS_VAR(22, 353, 8);
        }

        public static string ParamNameLabel()
        {
            return CachedStrings[23] ?? GET_new_VARS_VAR(23, 361, 4);
        }

        public static string ParamLists()
        {
            // The last range, 15 bytes from 365, covers bytes 365 to 379; slot 24 is the highest
            // index CachedStrings can hold.
            return CachedStrings[24] ?? GET_new_VARS_VAR(24, 365, 15);
        }
    }
}
