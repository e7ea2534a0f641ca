/*
 * Stores 47 short UTF-8 strings packed one after another in a single masked byte array, and hands
 * each one out through its own accessor. The static constructor unmasks the whole array in place
 * once, before any accessor can run, and allocates an empty cache. Each accessor then checks its
 * slot in DecodedStrings and, on the first call only, has Decode turn its byte range into a string
 * and keep it. Later calls return the cached instance without touching the bytes again. The named
 * accessors supply the plugin names, parameter keys, event names, element ids and localization
 * keys used by the EventLogPanel classes.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace EncodedStrings
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal partial class StringResources
    {
        /// <summary>
        /// Despite its name, after the static constructor finishes this holds the unmasked UTF-8
        /// bytes. Each accessor reads the slice [ofs, ofs + cnt). The slices sit back to back: each
        /// offset is the previous offset plus its count. For example, Text0 covers bytes 0 to 8,
        /// Text1 starts at 9 and takes 29 bytes to end at 37, and Text2 starts at 38. The last
        /// slice ends at byte 1070.
        /// </summary>
        internal static byte[] EncodedBytes;
        /// <summary>
        /// Cache indexed by accessor number from 0 to 46. A null entry means that string has not
        /// been decoded yet, which is how each accessor decides whether to call Decode.
        /// </summary>
        internal static string[] DecodedStrings;

        /// <summary>
        /// The runtime runs a static constructor once, before the first member access, so no
        /// accessor can ever read still-masked bytes or a null cache array.
        /// </summary>
        static StringResources()
        {
            byte[] array = new byte[] {238, 202, 220, 204, 129, 251, 197, 192, 199, 231, 193, 213, 195, 136, 240, 204, 215, 222, 152, 206, 214, 218, 210, 157, 215, 197, 213, 223, 194, 151, 220, 212, 250, 251, 237, 231, 235, 235, 216, 244, 242, 230, 212, 233, 227, 167, 240, 252, 234, 254, 184, 246, 248, 191, 232, 245, 247, 179, 245, 231, 243, 249, 224, 208, 156, 142, 134, 157, 186, 135, 137, 205, 131, 128, 148, 136, 137, 137, 196, 138, 156, 219, 140, 145, 155, 223, 153, 139, 151, 157, 132, 188, 147, 132, 135, 148, 173, 174, 140, 172, 186, 174, 165, 161, 167, 167, 224, 168, 168, 161, 171, 183, 183, 186, 172, 176, 177, 177, 252, 178, 180, 243, 164, 185, 179, 247, 177, 163, 79, 69, 92, 106, 65, 65, 66, 72, 65, 87, 73, 78, 72, 7, 74, 68, 87, 94, 108, 81, 91, 31, 82, 92, 95, 86, 16, 94, 80, 23, 87, 90, 100, 101, 109, 106, 122, 102, 99, 99, 71, 117, 101, 111, 114, 75, 107, 98, 74, 122, 118, 124, 114, 90, 106, 120, 124, 103, 48, 125, 121, 112, 81, 99, 38, 3, 28, 29, 30, 28, 86, 66, 77, 11, 5, 13, 22, 73, 21, 16, 27, 21, 12, 22, 9, 26, 14, 83, 17, 28, 29, 94, 31, 25, 18, 26, 56, 38, 41, 61, 39, 32, 34, 44, 46, 110, 48, 32, 40, 34, 40, 54, 117, 62, 46, 60, 48, 43, 113, 49, 61, 52, 17, 29, 26, 24, 3, 10, 231, 234, 230, 252, 239, 227, 243, 238, 240, 230, 225, 245, 239, 232, 234, 230, 214, 222, 217, 203, 158, 203, 221, 223, 222, 214, 243, 139, 234, 240, 221, 193, 230, 234, 234, 164, 220, 250, 226, 227, 231, 241, 220, 227, 243, 238, 232, 225, 233, 199, 170, 250, 198, 170, 222, 211, 222, 195, 204, 160, 202, 244, 248, 252, 143, 133, 156, 181, 154, 138, 158, 128, 139, 141, 129, 141, 186, 131, 129, 147, 159, 151, 151, 137, 147, 154, 146, 137, 174, 163, 130, 148, 133, 146, 154, 129, 171, 191, 161, 166, 160, 131, 173, 180, 167, 177, 156, 145, 170, 178, 163, 232, 179, 181, 171, 133, 142, 190, 178, 184, 190, 160, 140, 148, 160, 178, 186, 161, 102, 68, 79, 121, 79, 65, 73, 65, 126, 102, 86, 68, 72, 83, 104, 74, 93, 107, 89, 87, 91, 83, 18, 94, 65, 112, 95, 65, 79, 99, 91, 90, 102, 105, 105, 123, 92, 106, 98, 105, 103, 113, 101, 115, 85, 98, 104, 96, 121, 111, 56, 107, 127, 113, 123, 120, 64, 124, 103, 98, 90, 126, 121, 124, 30, 57, 7, 30, 29, 79, 0, 4, 15, 10, 20, 40, 21, 34, 18, 0, 20, 15, 44, 11, 31, 27, 25, 46, 23, 31, 21, 18, 2, 18, 16, 60, 57, 14, 62, 44, 32, 59, 9, 53, 33, 38, 48, 53, 47, 40, 42, 22, 63, 55, 61, 58, 42, 58, 56, 20, 33, 22, 38, 52, 56, 35, 7, 44, 217, 223, 205, 196, 253, 202, 192, 200, 193, 215, 197, 197, 239, 212, 225, 211, 223, 213, 204, 245, 209, 222, 216, 212, 220, 212, 248, 216, 197, 195, 219, 199, 243, 216, 237, 229, 235, 236, 248, 232, 230, 214, 243, 228, 213, 243, 237, 230, 241, 242, 246, 254, 203, 236, 249, 189, 230, 242, 242, 253, 243, 183, 231, 225, 131, 136, 131, 128, 128, 136, 190, 140, 140, 132, 133, 165, 135, 147, 129, 183, 155, 149, 159, 156, 174, 150, 159, 150, 151, 129, 160, 157, 131, 144, 157, 155, 154, 132, 155, 128, 154, 134, 131, 131, 146, 130, 146, 128, 139, 130, 144, 128, 136, 143, 183, 189, 191, 166, 133, 184, 161, 167, 181, 163, 178, 182, 173, 153, 75, 88, 92, 9, 25, 15, 104, 76, 91, 80, 116, 73, 79, 84, 4, 104, 85, 85, 76, 81, 114, 94, 79, 73, 18, 126, 95, 95, 66, 95, 117, 89, 102, 43, 109, 127, 107, 97, 120, 126, 65, 57, 92, 70, 111, 115, 104, 100, 120, 54, 74, 108, 112, 113, 121, 111, 78, 113, 101, 120, 122, 115, 103, 73, 88, 8, 48, 92, 44, 33, 32, 61, 62, 82, 60, 2, 10, 14, 1, 11, 14, 39, 12, 28, 12, 18, 21, 19, 19, 31, 44, 21, 19, 1, 17, 25, 37, 59, 37, 44, 32, 59, 16, 29, 48, 38, 51, 36, 40, 51, 37, 49, 51, 52, 54, 21, 63, 38, 57, 47, 14, 3, 60, 36, 49, 122, 61, 59, 217, 247, 248, 200, 192, 202, 192, 222, 254, 230, 214, 196, 200, 211, 232, 202, 221, 235, 217, 215, 219, 211, 224, 248, 196, 214, 222, 197, 197, 241, 221, 217, 254, 238, 250, 203, 251, 251, 248, 226, 236, 213, 233, 228, 241, 196, 235, 235, 238, 233, 247, 245, 242, 250, 238, 179, 241, 224, 235, 161, 235, 184, 239, 164, 151, 203, 173, 159, 139, 129, 152, 205, 150, 154, 144, 132, 149, 164, 222, 185, 189, 146, 140, 149, 159, 157, 209, 175, 135, 157, 158, 148, 132, 171, 150, 128, 163, 167, 172, 186, 146, 253, 175, 149, 247, 129, 142, 141, 150, 155, 245, 153, 185, 183, 177, 188, 176, 171, 128, 169, 183, 161, 189, 184, 184, 182, 184, 137, 78, 78, 94, 76, 66, 64, 92, 64, 71, 77, 84, 125, 118, 85, 65, 86, 95, 85, 76, 88, 74, 86, 83, 83, 126, 82, 73, 84, 68, 107, 100, 89, 127, 108, 37, 96, 96, 124, 80, 93, 99, 109, 101, 109, 117, 91, 65, 115, 127, 117, 108, 85, 113, 120, 76, 124, 124, 118, 124, 77, 66, 120, 123, 121, 8, 10, 26, 47, 7, 3, 24, 8, 16, 33, 21, 21, 18, 8, 10, 44, 14, 30, 21, 87, 29, 12, 58, 20, 30, 7, 21, 3, 38, 24, 4, 0, 58, 27, 36, 60, 41, 38, 34, 2, 21, 13, 5, 19, 25, 23, 8, 16, 29, 18, 22, 9, 49, 47, 41, 45, 17, 63, 63, 34, 51, 36, 60, 58, 221, 244, 206, 198, 193, 219, 201, 223, 193, 194, 206, 194, 195, 203, 251, 195, 211, 215, 204, 220, 204, 224, 207, 216, 211, 193, 211, 217, 208, 222, 216, 193, 239, 249, 215, 250, 235, 238, 254, 238, 234, 220, 244, 228, 254, 243};
            // Each byte is XORed with its own position and the constant 170. Because XOR undoes
            // itself, running the same operation again would restore the stored values, so the
            // loop order does not matter. The position is cast to uint, but only its low 8 bits
            // survive the cast back to byte, so the mask repeats every 256 bytes. For example,
            // position 300 (0x12C) keeps 0x2C = 44, giving a mask of 44 ^ 170 = 134.
            for (int index = 0; index < array.Length; ++index)
                array[index] = (byte) ((uint) array[index] ^ (uint) index ^ 170U);

            // The array is published only after it has been fully unmasked in the local variable.
            StringResources.EncodedBytes = array;
            // The 47 slots start as null, so the first call to each accessor always decodes. The
            // size has to match the highest accessor index plus one.
            StringResources.DecodedStrings = new string[47];
        }

        /// <summary>
        /// Decodes cnt bytes from offset ofs as UTF-8, stores the result in slot index and returns
        /// it through the assignment expression. There is no locking, so concurrent first calls may
        /// each decode; the later store replaces the earlier one with a string of equal content.
        /// </summary>
        private static string Decode(int index, int ofs, int cnt) => StringResources.DecodedStrings[index] = Encoding.UTF8.GetString(StringResources.EncodedBytes, ofs, cnt);

        /// <summary>
        /// Every accessor follows this pattern: return the cached slot if it is set, otherwise
        /// decode a fixed (slot, offset, count) triple. Editing any offset or count shifts the text
        /// of this string and breaks the back-to-back layout for its neighbours.
        /// </summary>
        public static string Text0() => StringResources.DecodedStrings[0] ?? StringResources.Decode(0, 0, 9);

        public static string Text1() => StringResources.DecodedStrings[1] ?? StringResources.Decode(1, 9, 29);

        public static string Text2() => StringResources.DecodedStrings[2] ?? StringResources.Decode(2, 38, 4);

        public static string Text3() => StringResources.DecodedStrings[3] ?? StringResources.Decode(3, 42, 21);

        public static string Text4() => StringResources.DecodedStrings[4] ?? StringResources.Decode(4, 63, 5);

        public static string Text5() => StringResources.DecodedStrings[5] ?? StringResources.Decode(5, 68, 23);

        public static string Text6() => StringResources.DecodedStrings[6] ?? StringResources.Decode(6, 91, 7);

        public static string Text7() => StringResources.DecodedStrings[7] ?? StringResources.Decode(7, 98, 33);

        public static string Text8() => StringResources.DecodedStrings[8] ?? StringResources.Decode(8, 131, 15);

        public static string Text9() => StringResources.DecodedStrings[9] ?? StringResources.Decode(9, 146, 22);

        public static string Text10() => StringResources.DecodedStrings[10] ?? StringResources.Decode(10, 168, 13);

        public static string Text11() => StringResources.DecodedStrings[11] ?? StringResources.Decode(11, 181, 9);

        public static string Text12() => StringResources.DecodedStrings[12] ?? StringResources.Decode(12, 190, 3);

        public static string Text13() => StringResources.DecodedStrings[13] ?? StringResources.Decode(13, 193, 57);

        public static string Text14() => StringResources.DecodedStrings[14] ?? StringResources.Decode(14, 250, 21);

        public static string Text15() => StringResources.DecodedStrings[15] ?? StringResources.Decode(15, 271, 11);

        public static string Text16() => StringResources.DecodedStrings[16] ?? StringResources.Decode(16, 282, 127);

        public static string Text17() => StringResources.DecodedStrings[17] ?? StringResources.Decode(17, 409, 4);

        public static string Text18() => StringResources.DecodedStrings[18] ?? StringResources.Decode(18, 413, 15);

        public static string Text19() => StringResources.DecodedStrings[19] ?? StringResources.Decode(19, 428, 12);

        public static string Text20() => StringResources.DecodedStrings[20] ?? StringResources.Decode(20, 440, 9);

        public static string Text21() => StringResources.DecodedStrings[21] ?? StringResources.Decode(21, 449, 10);

        public static string Text22() => StringResources.DecodedStrings[22] ?? StringResources.Decode(22, 459, 20);

        public static string Text23() => StringResources.DecodedStrings[23] ?? StringResources.Decode(23, 479, 24);

        public static string Text24() => StringResources.DecodedStrings[24] ?? StringResources.Decode(24, 503, 21);

        public static string Text25() => StringResources.DecodedStrings[25] ?? StringResources.Decode(25, 524, 29);

        public static string Text26() => StringResources.DecodedStrings[26] ?? StringResources.Decode(26, 553, 11);

        public static string Text27() => StringResources.DecodedStrings[27] ?? StringResources.Decode(27, 564, 18);

        public static string Text28() => StringResources.DecodedStrings[28] ?? StringResources.Decode(28, 582, 5);

        public static string Text29() => StringResources.DecodedStrings[29] ?? StringResources.Decode(29, 587, 21);

        /// <summary>
        /// Parameter key under which FilterMenuToolbarButton passes the menu's screen position to
        /// the opened plugin.
        /// </summary>
        public static string PositionParameterKey() => StringResources.DecodedStrings[30] ?? StringResources.Decode(30, 608, 8);

        /// <summary>
        /// Parameter key that carries the TableStringFilterMenu object itself to the filter menu
        /// plugin.
        /// </summary>
        public static string FilterMenuParameterKey() => StringResources.DecodedStrings[31] ?? StringResources.Decode(31, 616, 9);

        public static string Text32() => StringResources.DecodedStrings[32] ?? StringResources.Decode(32, 625, 5);

        public static string Text33() => StringResources.DecodedStrings[33] ?? StringResources.Decode(33, 630, 9);

        public static string Text34() => StringResources.DecodedStrings[34] ?? StringResources.Decode(34, 639, 11);

        public static string Text35() => StringResources.DecodedStrings[35] ?? StringResources.Decode(35, 650, 10);

        public static string Text36() => StringResources.DecodedStrings[36] ?? StringResources.Decode(36, 660, 10);

        /// <summary>
        /// Localization key for the summary text shown when no items or all items are checked. Both
        /// filter buttons use it, each with its own context string.
        /// </summary>
        public static string AllItemsKey() => StringResources.DecodedStrings[37] ?? StringResources.Decode(37, 670, 10);

        /// <summary>
        /// Localization context passed to loc._ by FilterStatusButtonViewController, at 146 bytes.
        /// It keeps that button's texts apart from the toolbar button's texts.
        /// </summary>
        public static string FilterButtonLocalizationContext() => StringResources.DecodedStrings[38] ?? StringResources.Decode(38, 680, 146);

        /// <summary>
        /// Localization key whose translated text is used as a composite format, with the checked
        /// count and the total count as its two arguments.
        /// </summary>
        public static string CheckedCountFormatKey() => StringResources.DecodedStrings[39] ?? StringResources.Decode(39, 826, 19);

        /// <summary>
        /// Localization context used by FilterMenuToolbarButton for the same two keys.
        /// </summary>
        public static string ToolbarButtonLocalizationContext() => StringResources.DecodedStrings[40] ?? StringResources.Decode(40, 845, 137);

        /// <summary>
        /// Name of the plugin that ApplicationCommandOpenPlugin asks the application to open when
        /// the toolbar button is clicked.
        /// </summary>
        public static string FilterMenuPluginName() => StringResources.DecodedStrings[41] ?? StringResources.Decode(41, 982, 17);

        /// <summary>
        /// Parameter key for the plugin that owns the toolbar button.
        /// </summary>
        public static string OwnerPluginParameterKey() => StringResources.DecodedStrings[42] ?? StringResources.Decode(42, 999, 12);

        /// <summary>
        /// Event name that the toolbar button subscribes to on the opened menu plugin and later
        /// unsubscribes from. Both calls must use this same string.
        /// </summary>
        public static string FilterMenuEventName() => StringResources.DecodedStrings[43] ?? StringResources.Decode(43, 1011, 10);

        /// <summary>
        /// Element id of the HTML button that toggles the filter bar, bound by
        /// PluginFilterViewController.
        /// </summary>
        public static string ShowFilterButtonId() => StringResources.DecodedStrings[44] ?? StringResources.Decode(44, 1021, 11);

        /// <summary>
        /// Element id of the HTML button that clears the search text.
        /// </summary>
        public static string CancelFilterButtonId() => StringResources.DecodedStrings[45] ?? StringResources.Decode(45, 1032, 20);

        /// <summary>
        /// Element id of the HTML search text box; its slice is the last one and ends at byte 1070.
        /// </summary>
        public static string FilterInputId() => StringResources.DecodedStrings[46] ?? StringResources.Decode(46, 1052, 18);
    }
}
