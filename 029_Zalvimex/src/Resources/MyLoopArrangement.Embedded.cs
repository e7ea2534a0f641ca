/*
 * Supplies the plugin's fixed strings from one byte array that the static constructor decodes in
 * place, each byte XORed with its own index and 0xAA. Each accessor returns its cached string, or
 * on first call decodes its byte range as UTF-8 through Decode, which stores the result in
 * stringCache at the accessor's slot. The ranges tile the array back to back from offset 0 up to
 * 550, so slot numbers, offsets and counts must be changed together.
 */
using System.Text;

namespace Resources
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    internal partial class StringTable {
        /// <summary>
        /// Holds encoded bytes until the static constructor rewrites them in place; after that it
        /// holds the UTF-8 bytes every Decode call reads.
        /// </summary>
        internal static byte[] encodedBytes;
        /// <summary>
        /// One slot per accessor, indexed 0 to 19; a null slot means that string has not been
        /// decoded yet, which the ?? in each accessor relies on.
        /// </summary>
        internal static string[] stringCache;
        /// <summary>
        /// index picks the cache slot, while offset and count give a byte range, not a character
        /// range; for example Decode(1, 9, 11) reads bytes 9 through 19 and caches the result in
        /// slot 1.
        /// </summary>
        private static string Decode(int index, int offset, int count) {
            string value = Encoding.UTF8.GetString(encodedBytes, offset, count);
            stringCache[index] = value;
            return value;
        }
        /// <summary>
        /// Each accessor's range starts where the previous one ends: slot 0 takes 9 bytes from
        /// offset 0, so slot 1 starts at 9.
        /// </summary>
        public static string AlertsContainerSettingKey() {
            return stringCache[0] ?? Decode(0, 0, 9);
        }
        public static string TimeInTradeSettingKey() {
            return stringCache[1] ?? Decode(1, 9, 11);
        }
        public static string Text2() {
            return stringCache[2] ?? Decode(2, 20, 22);
        }
        public static string Text3() {
            return stringCache[3] ?? Decode(3, 42, 105);
        }
        public static string Text4() {
            return stringCache[4] ?? Decode(4, 147, 88);
        }
        public static string Text5() {
            return stringCache[5] ?? Decode(5, 235, 1);
        }
        public static string Text6() {
            return stringCache[6] ?? Decode(6, 236, 8);
        }
        public static string Text7() {
            return stringCache[7] ?? Decode(7, 244, 1);
        }
        public static string PluginName() {
            return stringCache[8] ?? Decode(8, 245, 20);
        }
        public static string AlertMessagesParamKey() {
            return stringCache[9] ?? Decode(9, 265, 25);
        }
        public static string Text10() {
            return stringCache[10] ?? Decode(10, 290, 5);
        }
        public static string Text11() {
            return stringCache[11] ?? Decode(11, 295, 7);
        }
        public static string Text12() {
            return stringCache[12] ?? Decode(12, 302, 8);
        }
        public static string Text13() {
            return stringCache[13] ?? Decode(13, 310, 7);
        }
        public static string Text14() {
            return stringCache[14] ?? Decode(14, 317, 7);
        }
        public static string Text15() {
            return stringCache[15] ?? Decode(15, 324, 163);
        }
        public static string Text16() {
            return stringCache[16] ?? Decode(16, 487, 6);
        }
        public static string PluginTitleKey() {
            return stringCache[17] ?? Decode(17, 493, 20);
        }
        public static string BalloonViewName() {
            return stringCache[18] ?? Decode(18, 513, 16);
        }
        public static string Text19() {
            return stringCache[19] ?? Decode(19, 529, 21);
        }
        /// <summary>
        /// Runs once before any accessor is used, so Decode only ever reads bytes the loop below
        /// has already decoded.
        /// </summary>
        static StringTable()
        {
            // Twenty slots, one for each accessor index from 0 to 19.
            stringCache = new System.String[20];
            encodedBytes = new byte[]
{
218, 197, 196, 232, 194, 202, 222, 217, 209, 215, 201, 204, 195, 238, 202, 241, 200, 218, 220, 220, 231, 208, 201, 207, 146, 242, 220, 212, 196, 195, 148, 193, 235, 249, 239, 236, 250, 175, 227, 
235, 162, 167, 160, 233, 231, 244, 164, 231, 255, 254, 246, 185, 236, 250, 253, 254, 250, 246, 244, 177, 247, 249, 240, 181, 157, 130, 132, 133, 206, 129, 131, 154, 194, 129, 133, 193, 130, 142, 
151, 132, 152, 151, 157, 157, 208, 223, 172, 145, 151, 146, 131, 148, 214, 133, 145, 148, 169, 191, 161, 191, 175, 187, 169, 237, 187, 172, 181, 179, 230, 166, 168, 160, 168, 175, 248, 176, 184, 
255, 189, 253, 188, 182, 167, 241, 134, 248, 152, 245, 94, 74, 90, 78, 75, 91, 12, 68, 81, 3, 82, 68, 87, 82, 77, 87, 95, 95, 22, 110, 81, 74, 80, 89, 18, 74, 95, 68, 22, 91, 93, 94, 111, 43, 124, 
102, 46, 73, 96, 108, 118, 119, 101, 111, 38, 115, 108, 96, 58, 107, 119, 106, 119, 107, 117, 114, 124, 63, 48, 114, 119, 121, 119, 112, 6, 75, 28, 1, 11, 79, 3, 31, 6, 6, 18, 18, 70, 8, 22, 69, 22, 
30, 12, 89, 10, 23, 25, 93, 6, 1, 17, 21, 19, 87, 23, 26, 36, 63, 33, 39, 59, 42, 108, 43, 45, 49, 96, 126, 5, 40, 42, 49, 51, 53, 45, 60, 1, 16, 44, 41, 59, 62, 37, 34, 6, 27, 21, 57, 207, 217, 220, 
249, 194, 218, 203, 196, 204, 236, 208, 213, 207, 202, 209, 214, 234, 247, 249, 213, 219, 205, 200, 240, 215, 192, 195, 208, 209, 210, 253, 193, 239, 230, 178, 253, 235, 247, 248, 224, 231, 240, 243, 
224, 225, 226, 190, 227, 246, 250, 236, 237, 251, 241, 166, 254, 243, 253, 243, 244, 250, 209, 248, 244, 158, 159, 141, 135, 173, 213, 176, 170, 139, 151, 140, 128, 132, 202, 182, 144, 148, 149, 157, 
139, 162, 157, 137, 148, 158, 151, 131, 173, 196, 148, 172, 192, 136, 133, 132, 153, 146, 254, 144, 174, 174, 170, 165, 175, 178, 155, 176, 160, 168, 182, 177, 183, 191, 179, 128, 185, 183, 165, 181, 
189, 185, 167, 185, 176, 68, 95, 116, 121, 92, 74, 95, 72, 76, 87, 65, 85, 79, 72, 74, 105, 91, 66, 93, 75, 98, 111, 80, 72, 85, 30, 89, 95, 69, 107, 96, 80, 105, 99, 102, 96, 109, 110, 96, 81, 77, 
115, 116, 104, 107, 114, 119, 85, 86, 90, 116, 124, 108, 107, 79, 126, 96, 118, 117, 127, 74, 88, 100, 97, 3, 6, 29, 26, 62, 35, 45, 1, 7, 17, 20, 44, 3, 20, 23, 4, 29, 30, 49, 13, 27, 18, 42, 20, 23, 
4, 51, 30, 24, 3, 6, 26, 38, 39, 45, 59, 96, 44, 63, 14, 35, 45, 35, 36, 42, 8, 52, 49, 51, 54, 45, 42, 14, 19, 29, 49, 55, 33, 36, 2, 53, 37, 49, 48, 196, 198, 205, 218, 221, 206, 203, 200, 225, 
204, 206, 213, 199, 206, 202, 192, 200, 244, 200, 205, 215, 210, 201, 206, 226, 255, 241, 221, 211, 197, 192, 248, 235, 229, 233, 238, 235, 253
            };
            for (int i = 0; i < encodedBytes.Length; i++)
            {
                // The XOR yields an int that is cast back to byte, so only the low eight bits of i
                // count: at i = 300 the key is 300 & 0xFF = 44, then XORed with 0xAA. XOR undoes
                // itself, so this single pass turns the stored values into plain UTF-8.
                encodedBytes[i] = (byte)((byte)(encodedBytes[i] ^ i ^ 0xAA));
            }
        }
    }
}
