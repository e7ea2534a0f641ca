/*
 * Holds the plugin's identifiers and text in one byte array. The static constructor decodes it in
 * place once, and each accessor returns its cached string or slices, decodes and caches it.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Resources
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class StringTable
    {
        internal static byte[] EncodedData = new byte[]{
            228,196,220,192,200,198,207,204,214,202,207,207,246,203,209,194,211,213,249,245,233,
            254,229,238,237,245,229,253,250,232,230,240,218,196,216,220,194,206,216,200,236,236,
            244,232,224,238,231,228,238,242,247,247,193,253,253,238,247,252,254,242,250,254,247,
            254,156,138,132,156,139,130,137,158,145,130,135,132,185,147,139,149,151,158,139,138,
            159,152,153,162,144,156,132,133,153,154,135,129,171,191,189,186,145,166,175,162,172,
            160,172,174,181,162
        };
        internal static String[] CachedStrings = new String[9];

        /// <summary>
        /// Reads l bytes from offset p as UTF-8 and stores the string in slot i, so later calls
        /// skip decoding.
        /// </summary>
        static String LoadString(Int32 i, Int32 p, Int32 l)
        {
            String s = Encoding.UTF8.GetString(EncodedData, p, l); CachedStrings[i] = s; return s;
        }

        static StringTable()
        {
            for (Int32 i = 0; i < EncodedData.Length; i++)
            {
                // The key depends on each byte's index, so inserting bytes means re-encoding
                // everything after them.
                EncodedData[i] = (Byte)(EncodedData[i] ^ i ^ 0xAA);
            }
        }

        /// <summary>
        /// Each offset is the previous offset plus its length (ContainerId: 40 = 18 + 22), and the
        /// slices end at 110, the array's length.
        /// </summary>
        public static String PluginName() => CachedStrings[0] ?? LoadString(0, 0, 18);

        public static String CustomPropertyKey() => CachedStrings[1] ?? LoadString(1, 18, 22);

        public static String ContainerId() => CachedStrings[2] ?? LoadString(2, 40, 17);

        public static String ClickEvent() => CachedStrings[3] ?? LoadString(3, 57, 7);

        public static String HandlerKey() => CachedStrings[4] ?? LoadString(4, 64, 5);

        public static String TitleId() => CachedStrings[5] ?? LoadString(5, 69, 11);

        public static String TextId() => CachedStrings[6] ?? LoadString(6, 80, 14);

        public static String ImageId() => CachedStrings[7] ?? LoadString(7, 94, 11);

        public static String ShowStyle() => CachedStrings[8] ?? LoadString(8, 105, 5);
    }
}
