/*
 * Supplies the plugin's fixed text values from one byte array. The static constructor transforms
 * the array in place once, before any accessor can read it. Each accessor then decodes its own
 * UTF-8 slice on first use and keeps the string in decodedCache, so later calls skip decoding.
 * Accessors own cache slots 0 to 8.
 */
using System.Text;

namespace Resources
{
    internal class StringResources
    {
        internal static byte[] encodedData;
        /// <summary>
        /// A slot holds null until its accessor first decodes it.
        /// </summary>
        internal static string[] decodedCache;

        /// <summary>
        /// Reads length bytes starting at offset, stores the string in slot index and returns it.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            string value = Encoding.UTF8.GetString(encodedData, offset, length);
            decodedCache[index] = value;
            return value;
        }

        public static string PluginName()
        {
            // The slices lie back to back: slot 0 covers bytes 0–24, so slot 1 starts at 0 + 25 =
            // 25 and slot 2 at 25 + 10 = 35.
            return decodedCache[0] ?? Decode(0, 0, 25);
        }

        public static string ClosedEventName()
        {
            return decodedCache[1] ?? Decode(1, 25, 10);
        }

        public static string UpdateFavoriteStateKey()
        {
            return decodedCache[2] ?? Decode(2, 35, 13);
        }

        public static string ConfirmationPrefix()
        {
            return decodedCache[3] ?? Decode(3, 48, 26);
        }

        public static string ConfirmationSuffix()
        {
            return decodedCache[4] ?? Decode(4, 74, 74);
        }

        public static string ConnectionsTemplate()
        {
            return decodedCache[5] ?? Decode(5, 148, 19);
        }

        public static string EmptyContent()
        {
            // A zero-length slice, so slot 7 starts at the same offset, 167.
            return decodedCache[6] ?? Decode(6, 167, 0);
        }

        public static string ConnectionPluginName()
        {
            return decodedCache[7] ?? Decode(7, 167, 22);
        }

        public static string ConnectionDataKey()
        {
            // The last slice ends at 189 + 9 = 198, which is the full length of the array.
            return decodedCache[8] ?? Decode(8, 189, 9);
        }

        static StringResources()
        {
            decodedCache = new string[9];
            encodedData = new byte[]
            {
                233, 196, 198, 199, 203, 204, 216, 196, 205, 205, 211, 242, 195, 203, 193, 198, 206, 212, 202, 233,
                210, 202, 219, 212, 220, 227, 223, 193, 195, 199, 247, 217, 229, 248, 237, 220, 222, 203, 205, 217,
                199, 220, 193, 194, 210, 206, 203, 203, 214, 244, 251, 248, 242, 191, 211, 239, 246, 246, 226, 226,
                182, 243, 241, 225, 143, 136, 156, 140, 138, 207, 138, 130, 144, 195, 206, 193, 178, 143, 129, 156,
                218, 140, 145, 149, 146, 223, 158, 152, 210, 131, 149, 131, 155, 150, 154, 144, 164, 191, 164, 176,
                238, 171, 169, 161, 167, 183, 165, 165, 232, 231, 128, 170, 250, 162, 183, 172, 254, 168, 189, 179,
                166, 243, 164, 190, 246, 180, 187, 187, 94, 66, 70, 92, 75, 15, 72, 68, 81, 64, 79, 79,
                72, 66, 71, 81, 83, 85, 95, 6, 88, 94, 74, 82, 64, 90, 68, 84, 69, 116, 91, 91,
                100, 110, 107, 125, 103, 96, 98, 78, 109, 109, 110, 100, 101, 115, 109, 106, 116, 72, 123, 107,
                123, 122, 114, 77, 126, 102, 119, 120, 120, 71, 85, 71, 43, 38, 45, 61, 43, 61
            };
            for (int i = 0; i < encodedData.Length; i++)
            {
                // Each byte is XORed with its own index and with 170. The int result is cast back
                // to a byte, which keeps the low eight bits.
                encodedData[i] = (byte)(encodedData[i] ^ i ^ 170);
            }
        }
    }
}
