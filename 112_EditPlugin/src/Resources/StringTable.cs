/*
 * Supplies the plugin's fixed text keys from a byte table that the static constructor unmasks in
 * place once. Each accessor returns its cached string or, on first use, decodes its own slice of
 * the bytes as UTF-8 and caches the result.
 */
namespace Resources
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    internal class StringTable
    {
        internal static byte[] EncodedData;
        internal static string[] CachedStrings;
        /// <summary>
        /// Decodes length bytes starting at offset and stores the string at index, so later calls
        /// skip decoding; two first calls racing may both decode, storing equal strings.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
          string value = System.Text.Encoding.UTF8.GetString(EncodedData, offset, length);
          CachedStrings[index] = value;
          return value;
        }
        /// <summary>
        /// Slices are contiguous: each offset is the previous offset plus its length, e.g. 0 + 10
        /// gives 10 for the title, and the last slice, 60 + 16, ends at the 76-byte table's end.
        /// </summary>
        public static string EditPluginName() {return CachedStrings[0] ?? Decode(0,0,10);}
        public static string EditPluginTitle() {return CachedStrings[1] ?? Decode(1,10,4);}
        public static string EditPluginChildId() {return CachedStrings[2] ?? Decode(2,14,5);}
        public static string EditPluginItemValueParam() {return CachedStrings[3] ?? Decode(3,19,9);}
        public static string EditPluginItemValueChangeActionParam() {return CachedStrings[4] ?? Decode(4,28,8);}
        public static string EditPluginCloseOnDoubleClick() {return CachedStrings[5] ?? Decode(5,36,24);}
        public static string EditPluginApplyOnEachInput() {return CachedStrings[6] ?? Decode(6,60,16);}
        static StringTable()
        {
            // Seven slots, one per accessor, each null until its first use.
            CachedStrings = new string[7];
            EncodedData = new byte[]{239, 207, 193, 221, 254, 195, 217, 202, 203, 205, 229, 197, 207, 211, 212, 196, 212, 222, 212, 233, 255, 237, 253, 240, 247, 231, 245, 227, 245, 246, 248, 249, 200, 202, 203, 194, 205, 227, 227, 254, 231, 212, 233, 239, 226, 232, 243, 199, 227, 200, 253, 250, 241, 241, 248, 222, 254, 250, 243, 250, 215, 231, 228, 249, 147, 164, 134, 172, 143, 140, 132, 164, 140, 147, 149, 149};
            // Each byte is XORed with its own index and a fixed value; this runs before any
            // accessor reads, since a static constructor completes before first member access.
            for(int index = 0;index < EncodedData.Length;index++){EncodedData[index] = (byte)(EncodedData[index] ^ index ^ 170);}
        }
    }
}
