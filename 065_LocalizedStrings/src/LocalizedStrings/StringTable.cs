/*
 * Holds the plugin's fixed strings as one encoded byte array and hands each out through a
 * parameterless accessor. The static constructor decodes the whole array in place once, before any
 * accessor can run. After that, each accessor returns its cached string or, on first use, calls
 * getOrLoadString to turn its byte slice into UTF-8 text and store it. Every accessor owns one
 * fixed slot in cachedStrings and one offset/length pair into encodedBytes, and each pair starts
 * where the previous one ends.
 */
namespace LocalizedStrings
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Contains constants used by plugin.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class StringTable
    {
        /// <summary>
        /// Holds decoded UTF-8 bytes once the static constructor has run. Accessors read slices
        /// from it by offset and length, so inserting, removing or resizing bytes shifts every
        /// later string and all following offsets must change with it.
        /// </summary>
        internal static byte[] encodedBytes;
        /// <summary>
        /// One slot per accessor, indexed 0 to 44. A null slot means the string has not been
        /// decoded yet.
        /// </summary>
        internal static string[] cachedStrings;

        /// <summary>
        /// The runtime runs this once, before the first access to any member, so no accessor can
        /// ever read undecoded bytes.
        /// </summary>
        static StringTable()
        {
            // The size must be at least the highest accessor index plus one (44 + 1 = 45). An
            // accessor with a larger index would throw IndexOutOfRangeException.
            cachedStrings = new string[45];
            encodedBytes = new byte[]
            {
                231, 206, 219, 218, 207, 200, 201, 239, 205, 219, 243, 194, 212, 194, 193, 203, 234, 215, 205, 222, 215, 209, 241, 216, 193, 192, 209, 214, 211, 151, 246, 218, 242, 222, 251, 236, 218, 253, 237, 227, 241, 243, 225, 243, 227, 233, 240, 199, 251, 248, 243, 254, 236, 240, 233, 243, 246, 213, 255, 227, 213, 248, 250, 243, 131, 153, 133, 136, 154, 134, 131, 131, 146, 130, 142, 132, 138, 147, 150, 132, 148, 136, 136, 155, 153, 245, 192, 159, 128, 205, 157, 148, 133, 132, 149, 146, 175, 136, 167, 167, 186, 174, 165, 163, 167, 177, 173, 164, 181, 180, 165, 162, 191, 182, 189, 170, 173, 190, 187, 184, 134, 182, 168, 165, 187, 178, 167, 166, 75, 76, 77, 125, 75, 87, 88, 23, 86, 70, 88, 85, 71, 67, 64, 76, 78, 82, 87, 87, 95, 83, 121, 79, 64, 92, 66, 84, 68, 69, 91, 71, 100, 100, 102, 108, 52, 123, 105, 117, 118, 101, 111, 110, 114, 98, 118, 108, 121, 116, 118, 105, 114, 126, 127, 120, 99, 102, 117, 98, 98, 126, 123, 123, 3, 5, 14, 6, 15, 3, 9, 31, 22, 39, 15, 15, 132, 231, 253, 17, 90, 8, 16, 22, 9, 95, 29, 26, 19, 26, 30, 50, 76, 43, 51, 28, 62, 39, 41, 43, 99, 29, 57, 35, 44, 38, 50, 29, 36, 50, 45, 41, 62, 40, 4, 107, 61, 7, 105, 31, 28, 31, 0, 13, 103, 11, 55, 57, 195, 206, 198, 221, 242, 219, 201, 223, 207, 202, 206, 192, 202, 251, 192, 192, 204, 222, 212, 214, 206, 210, 217, 211, 198, 239, 224, 195, 211, 196, 209, 219, 254, 234, 252, 224, 225, 225, 192, 236, 251, 230, 242, 221, 214, 235, 241, 226, 183, 242, 246, 234, 194, 203, 249, 254, 250, 253, 249, 242, 247, 251, 200, 216, 143, 152, 155, 136, 137, 138, 174, 130, 154, 176, 131, 147, 131, 130, 138, 181, 150, 142, 159, 144, 144, 163, 177, 152, 129, 128, 145, 150, 147, 181, 155, 141, 153, 168, 186, 172, 171, 161, 156, 161, 183, 164, 169, 175, 232, 164, 183, 167, 175, 175, 172, 182, 176, 172, 230, 191, 167, 167, 164, 190, 184, 164, 238, 172, 79, 88, 8, 75, 91, 91, 88, 66, 76, 65, 85, 85, 82, 72, 74, 86, 0, 85, 87, 25, 92, 74, 72, 73, 93, 93, 66, 88, 81, 95, 64, 87, 127, 127, 124, 102, 96, 124, 117, 104, 113, 97, 117, 117, 114, 104, 106, 74, 113, 121, 109, 109, 106, 112, 114, 110, 40, 106, 117, 98, 116, 98, 96, 97, 5, 5, 7, 7, 13, 3, 5, 14, 9, 21, 1, 13, 19, 2, 6, 16, 14, 15, 23, 23, 13, 69, 18, 18, 16, 6, 4, 5, 25, 25, 22, 0, 62, 63, 39, 39, 61, 117, 47, 44, 44, 32, 37, 45, 36, 50, 48, 49, 53, 53, 59, 56, 48, 60, 57, 49, 48, 38, 36, 37, 57, 57, 23, 52, 196, 200, 205, 197, 247, 202, 223, 195, 205, 193, 213, 213, 210, 200, 202, 235, 213, 217, 205, 205, 202, 208, 210, 206, 136, 220, 219, 211, 195, 195, 192, 218, 228, 231, 237, 239, 250, 252, 228, 226, 245, 205, 229, 249, 242, 211, 237, 232, 255, 232, 240, 246, 233, 209, 249, 229, 230, 199, 249, 252, 243, 173, 248, 244, 136, 142, 132, 134, 128, 130, 131, 152, 145, 134, 132, 142, 145, 137
            };

            // Decoding depends on position: a byte b stored at index 3 becomes b ^ 3 ^ 170.
            // Because XOR undoes itself, running the same loop over plain bytes produces the
            // stored form, so any new string must be encoded at its final position.
            for (int i = 0; i < encodedBytes.Length; i++)
            {
                // The cast is needed because XOR on a byte and an int yields an int. For indexes
                // above 255 the cast drops the higher bits, so only the low eight bits of i affect
                // the result.
                encodedBytes[i] = (byte)(encodedBytes[i] ^ i ^ 170);
            }
        }

        /// <summary>
        /// Decodes bytes [offset, offset + length) as UTF-8 and fills the slot. There is no
        /// locking, so two threads may both decode the same slot; they store equal strings and the
        /// last write stays. An offset and length that run past the array make GetString throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static string getOrLoadString(int index, int offset, int length)
        {
            string result = System.Text.Encoding.UTF8.GetString(encodedBytes, offset, length);
            cachedStrings[index] = result;
            return result;
        }

        /// <summary>
        /// Every accessor follows this pattern: ?? skips decoding once the slot is filled. Offsets
        /// chain, so 0 + 22 gives the next offset 22, and 22 + 11 gives 33.
        /// </summary>
        public static string NAME() => cachedStrings[0] ?? getOrLoadString(0, 0, 22);

        public static string TITLE_KEY() => cachedStrings[1] ?? getOrLoadString(1, 22, 11);

        public static string SHOW_IMAGE() => cachedStrings[2] ?? getOrLoadString(2, 33, 39);

        public static string MESSAGE_BOX_CONTAINER_ELEMENT_ID() => cachedStrings[3] ?? getOrLoadString(3, 72, 5);

        public static string MESSAGE_BOX_CONTAINER_CLASS_IMAGES() => cachedStrings[4] ?? getOrLoadString(4, 77, 8);

        public static string NEW_LINE() => cachedStrings[5] ?? getOrLoadString(5, 85, 1);

        public static string MESSAGE_BOX_TEMPLATE_NEW_LINE() => cachedStrings[6] ?? getOrLoadString(6, 86, 4);

        public static string MESSAGE_BOX_CONTENT_ID() => cachedStrings[7] ?? getOrLoadString(7, 90, 16);

        public static string MESSAGE_BOX_TEMPLATE_ID() => cachedStrings[8] ?? getOrLoadString(8, 106, 7);

        public static string MESSAGE_BOX_TEMPLATE_TEXT() => cachedStrings[9] ?? getOrLoadString(9, 113, 11);

        public static string MESSAGE_BOX_MESSAGE_ID() => cachedStrings[10] ?? getOrLoadString(10, 124, 16);

        public static string MESSAGE_BOX_ADDITIONAL_MESSAGE_PREFIX() => cachedStrings[11] ?? getOrLoadString(11, 140, 15);

        public static string MESSAGE_BOX_TEMPLATE_MESSAGE_ID() => cachedStrings[12] ?? getOrLoadString(12, 155, 5);

        public static string MESSAGE_BOX_CONTAINER_ROW() => cachedStrings[13] ?? getOrLoadString(13, 160, 4);

        public static string MESSAGE_BOX_TEXT_SUFFIX_ID() => cachedStrings[14] ?? getOrLoadString(14, 164, 5);

        public static string MESSAGE_BOX_BUTTONS_ID() => cachedStrings[15] ?? getOrLoadString(15, 169, 6);

        public static string MESSAGE_BOX_ICON_ID() => cachedStrings[16] ?? getOrLoadString(16, 175, 9);

        public static string MESSAGE_BOX_ICON_CLASS() => cachedStrings[17] ?? getOrLoadString(17, 184, 8);

        public static string MESSAGE_BOX_ICON_INFO() => cachedStrings[18] ?? getOrLoadString(18, 192, 4);

        public static string MESSAGE_BOX_ICON_QUESTION() => cachedStrings[19] ?? getOrLoadString(19, 196, 5);

        public static string MESSAGE_BOX_NEXT_TIME_LABEL_KEY() => cachedStrings[20] ?? getOrLoadString(20, 201, 18);

        /// <summary>
        /// The longest entry runs 148 bytes from 219 and ends at 367, where the next entry begins.
        /// Localize passes it as the default-text argument to loc._.
        /// </summary>
        public static string LOCALIZE_TO_DEFAULT() => cachedStrings[21] ?? getOrLoadString(21, 219, 148);

        public static string MESSAGE_BOX_TEXT_PREFIX_ID() => cachedStrings[22] ?? getOrLoadString(22, 367, 8);

        public static string ESCAPE_KEY_BUTTON_ID() => cachedStrings[23] ?? getOrLoadString(23, 375, 18);

        public static string ENTER_KEY_BUTTON_ID() => cachedStrings[24] ?? getOrLoadString(24, 393, 17);

        public static string MESSAGE_BOX_TEMPLATE_BUTTONS_ID() => cachedStrings[25] ?? getOrLoadString(25, 410, 5);

        public static string MESSAGE_BOX_TEMPLATE_BUTTONS() => cachedStrings[26] ?? getOrLoadString(26, 415, 7);

        public static string MESSAGE_BOX_SUCCESS_LABEL_ID() => cachedStrings[27] ?? getOrLoadString(27, 422, 9);

        public static string DEFAULT_MESSAGE_BOX_OK_BUTTON_LABEL() => cachedStrings[28] ?? getOrLoadString(28, 431, 2);

        public static string MESSAGE_BOX_SUCCESS_BUTTON_ID() => cachedStrings[29] ?? getOrLoadString(29, 433, 17);

        public static string ON_CLICK_EVENT() => cachedStrings[30] ?? getOrLoadString(30, 450, 7);

        public static string SHOW_BUSY_MARKER() => cachedStrings[31] ?? getOrLoadString(31, 457, 5);

        public static string MESSAGE_BOX_REFUSE_BUTTON_ID() => cachedStrings[32] ?? getOrLoadString(32, 462, 16);

        /// <summary>
        /// A zero length yields an empty string. The entry shares offset 478 with the next one
        /// without overlapping it, and the cached empty string is non-null, so later calls skip
        /// decoding.
        /// </summary>
        public static string MESSAGE_BOX_HIDE_VALUE() => cachedStrings[33] ?? getOrLoadString(33, 478, 0);

        public static string MESSAGE_BOX_CANCEL_BUTTON_ID() => cachedStrings[34] ?? getOrLoadString(34, 478, 20);

        public static string MESSAGE_BOX_CANCEL_LABEL_ID() => cachedStrings[35] ?? getOrLoadString(35, 498, 12);

        public static string DEFAULT_MESSAGE_BOX_CANCEL_BUTTON_LABEL() => cachedStrings[36] ?? getOrLoadString(36, 510, 6);

        public static string DEFAULT_MESSAGE_BOX_YES_BUTTON_LABEL() => cachedStrings[37] ?? getOrLoadString(37, 516, 3);

        public static string MESSAGE_BOX_REFUSE_LABEL_ID() => cachedStrings[38] ?? getOrLoadString(38, 519, 8);

        public static string DEFAULT_MESSAGE_BOX_NO_BUTTON_LABEL() => cachedStrings[39] ?? getOrLoadString(39, 527, 2);

        public static string MESSAGE_BOX_OK_BUTTON_ID() => cachedStrings[40] ?? getOrLoadString(40, 529, 16);

        public static string MESSAGE_BOX_CHECKBOX_TEMPLATE_ID() => cachedStrings[41] ?? getOrLoadString(41, 545, 4);

        public static string MESSAGE_BOX_CHECKBOX_TEMPLATE() => cachedStrings[42] ?? getOrLoadString(42, 549, 12);

        public static string MESSAGE_BOX_CONTAINER_NEXT_TIME_ID() => cachedStrings[43] ?? getOrLoadString(43, 561, 18);

        /// <summary>
        /// The last entry ends at 579 + 11 = 590, so encodedBytes must hold at least 590 bytes.
        /// </summary>
        public static string ON_CHANGE_EVENT() => cachedStrings[44] ?? getOrLoadString(44, 579, 11);
    }
}
