/*
 * Supplies a lazily decoded UTF-8 string: the static constructor transforms the byte array in
 * place once, and the accessor decodes a byte range on its first call and caches the result for
 * reuse.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace App.Localization
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class TextLookup
    {
        internal static byte[] EncodedBytes;

        internal static string[] DecodedStrings;

        private static string Load(int index, int offset, int count)
        {
            string text = Encoding.UTF8.GetString(EncodedBytes, offset, count);
            DecodedStrings[index] = text;
            return text;
        }

        public static string PluginName()
        {
            // Decoding happens only while slot 0 is null; offset 0 with count 17 spans the whole
            // array.
            return DecodedStrings[0] ?? Load(0, 0, 17);
        }

        static TextLookup()
        {
            DecodedStrings = new string[1];
            EncodedBytes = new byte[17]
            {
                250, 199, 221, 206, 199, 193, 228, 194, 212, 198,
                210, 241, 202, 210, 195, 204, 212
            };
            for (int i = 0; i < EncodedBytes.Length; i++)
            {
                // The static constructor runs before any member is used, so Load always reads the
                // transformed bytes.
                EncodedBytes[i] = (byte)(EncodedBytes[i] ^ i ^ 0xAA);
            }
        }
    }
}
