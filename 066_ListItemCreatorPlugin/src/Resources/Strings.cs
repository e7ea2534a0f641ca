/*
 * Supplies the plugin's labels, parameter keys and messages from one byte table instead of
 * literals. The static constructor restores the table in place once, before any property is read,
 * by XOR-ing each byte with its position and 170. Each property then decodes its own slice as
 * UTF-8 on first use and keeps the result in cache.
 */
#pragma warning disable CS1591

using System.Text;

namespace Resources
{
    internal class Strings
    {
        /// <summary>
        /// Holds the restored bytes after the static constructor runs; every property reads its
        /// slice from here.
        /// </summary>
        internal static byte[] encodedData;
        /// <summary>
        /// Has one slot per property, indexed by the first Decode argument. A null slot means that
        /// string has not been decoded yet.
        /// </summary>
        internal static string[] cache;

        static Strings()
        {
            cache = new string[20];
            encodedData = new byte[] { 230, 194, 219, 221, 231, 219, 201, 192, 209, 224, 210, 196, 199, 211, 203, 215, 234, 215, 205, 222, 215, 209, 239, 220, 196, 214, 144, 210, 195, 197, 198, 208, 228, 255, 168, 229, 231, 252, 248, 227, 231, 244, 173, 239, 231, 234, 225, 228, 246, 247, 181, 245, 247, 236, 232, 238, 225, 242, 230, 244, 245, 246, 250, 246, 143, 135, 155, 136, 152, 138, 173, 158, 172, 134, 151, 147, 131, 151, 136, 132, 153, 158, 183, 151, 173, 158, 138, 152, 177, 159, 153, 146, 157, 184, 154, 167, 175, 187, 164, 168, 173, 170, 143, 161, 171, 160, 171, 160, 176, 166, 173, 169, 187, 185, 180, 188, 146, 182, 175, 169, 161, 182, 168, 178, 186, 162, 176, 176, 102, 66, 91, 93, 93, 66, 77, 85, 110, 74, 83, 85, 106, 78, 73, 76, 78, 95, 93, 95, 95, 74, 80, 73, 124, 82, 93, 84, 120, 82, 67, 21, 100, 106, 101, 108, 90, 70, 88, 65, 71, 79, 105, 114, 114, 78, 112, 96, 119, 88, 106, 124, 127, 107, 115, 111, 66, 127, 101, 118, 127, 121, 46, 53, 37, 5, 58, 12, 30, 3, 13, 14, 7, 32, 12, 8, 5, 12, 40, 12, 9, 15, 49, 13, 27, 18, 63, 15, 23, 18, 4, 30, 4, 39, 24, 0, 45, 34, 38, 115, 110, 0, 34, 30, 35, 53, 37, 2, 42, 46, 39, 46, 14, 51, 49, 42, 126, 49, 61, 48, 55, 115, 49, 61, 36, 50, 53, 49, 211, 139, 205, 209, 199, 220, 216, 238, 152, 255, 231, 200, 210, 203, 197, 199, 151, 233, 205, 215, 208, 218, 206, 225, 208, 198, 217, 221, 210, 196, 232, 135, 233, 211, 189, 203, 192, 195, 220, 209, 179, 223, 227, 237, 239, 226, 234, 241, 198, 239, 253, 235, 243, 246, 242, 252, 254, 207, 244, 244, 224, 242, 248, 250, 154, 134, 141, 135, 154, 179, 188, 159, 135, 144, 133, 143, 146, 134, 144, 140, 149, 149, 180, 152, 135, 154, 142, 161, 162, 159, 133, 150, 219, 158, 154, 134, 150, 159, 173, 170, 166, 161, 165, 174, 163, 175, 156, 141, 175, 180, 176, 140, 174, 190, 181, 170, 157, 173, 185, 188, 166, 188, 162, 129, 186, 162, 179, 188, 68, 119, 100, 64, 93, 91, 101, 89, 71, 78, 83, 98, 84, 66, 69, 81, 85, 73, 104, 85, 75, 88, 85, 83, 28, 80, 67 };
            for (int position = 0; position < encodedData.Length; position++)
            {
                // XOR-ing with the position gives each byte a different key. Applying the same
                // operation to the stored bytes reverses the encoding, so it must run exactly
                // once.
                encodedData[position] = (byte)(encodedData[position] ^ position ^ 170);
            }
        }

        /// <summary>
        /// Offset and length count bytes, not characters, so a slice holding multibyte UTF-8 text
        /// is longer in bytes than the resulting string.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            string value = Encoding.UTF8.GetString(encodedData, offset, length);
            cache[index] = value;
            return value;
        }

        /// <summary>
        /// Each offset equals the previous offset plus its length (0+22=22, 22+17=39, and so on),
        /// so the slices sit end to end without overlap. Changing one length means shifting every
        /// later offset and re-encoding the table.
        /// </summary>
        public static string PluginName => cache[0] ?? Decode(0, 0, 22);
        public static string PluginTitle => cache[1] ?? Decode(1, 22, 17);

        public static string listItemPluginNewListName => cache[2] ?? Decode(2, 39, 8);
        public static string listItemPluginExistingList => cache[3] ?? Decode(3, 47, 9);
        public static string ok => cache[4] ?? Decode(4, 56, 4);
        public static string cancel => cache[5] ?? Decode(5, 60, 6);
        public static string addToNewList => cache[6] ?? Decode(6, 66, 9);
        public static string listItemPluginAddToExistingList => cache[7] ?? Decode(7, 75, 7);
        public static string newListAlert => cache[8] ?? Decode(8, 82, 11);
        public static string existingListAlert => cache[9] ?? Decode(9, 93, 14);
        public static string listNames => cache[10] ?? Decode(10, 107, 14);
        public static string excludeNames => cache[11] ?? Decode(11, 121, 12);
        public static string maxAllowedItemsAmount => cache[12] ?? Decode(12, 133, 12);
        public static string entityPluginName => cache[13] ?? Decode(13, 145, 11);
        public static string listItemPluginDefaultName => cache[14] ?? Decode(14, 156, 8);
        public static string customTitle => cache[15] ?? Decode(15, 164, 5);
        public static string listItemPluginMessageBoxTitle => cache[16] ?? Decode(16, 169, 37);
        public static string listItemPluginNewlistOperationFailed => cache[17] ?? Decode(17, 206, 34);
        public static string listItemPlugiAlreadyExists => cache[18] ?? Decode(18, 240, 23);
        public static string localizationContext => cache[19] ?? Decode(19, 263, 148);
    }
}
