/*
 * Holds the text the other files use: a file name, messages, an aggregation key and two
 * certificate thumbprints. They are stored as one byte array that is transformed in place when the
 * class is first used. Each accessor turns its own slice of the array into a UTF-8 string on its
 * first call and caches it, so later calls return the same string without decoding again.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Resources
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class StringTable
    {
        internal static byte[] EncodedBytes;
        internal static string[] CachedStrings;
        static StringTable()
        {
            // There are eleven cache slots, one per accessor, and each accessor uses a fixed
            // index. A null slot means that string has not been decoded yet.
            CachedStrings = new string[11];
            EncodedBytes = new byte[]
            {
                249,
                223,
                201,
                219,
                218,
                202,
                222,
                131,
                199,
                219,
                197,
                232,
                200,
                209,
                197,
                201,
                211,
                223,
                152,
                216,
                217,
                216,
                206,
                216,
                213,
                210,
                196,
                216,
                217,
                217,
                148,
                152,
                170,
                223,
                225,
                234,
                229,
                175,
                238,
                236,
                240,
                240,
                232,
                232,
                245,
                243,
                235,
                247,
                227,
                211,
                247,
                245,
                250,
                250,
                238,
                213,
                251,
                224,
                228,
                254,
                228,
                238,
                180,
                244,
                141,
                140,
                154,
                140,
                137,
                142,
                152,
                130,
                144,
                195,
                131,
                128,
                136,
                135,
                144,
                197,
                155,
                156,
                159,
                139,
                155,
                152,
                157,
                137,
                151,
                211,
                131,
                158,
                131,
                133,
                151,
                144,
                234,
                163,
                161,
                186,
                186,
                160,
                190,
                180,
                226,
                180,
                169,
                181,
                174,
                231,
                228,
                177,
                179,
                184,
                179,
                170,
                254,
                190,
                168,
                253,
                187,
                167,
                181,
                188,
                165,
                249,
                244,
                180,
                77,
                76,
                90,
                76,
                73,
                78,
                88,
                68,
                77,
                77,
                0,
                72,
                85,
                7,
                74,
                74,
                78,
                27,
                75,
                76,
                78,
                79,
                83,
                79,
                70,
                86,
                84,
                17,
                87,
                68,
                20,
                70,
                101,
                126,
                122,
                106,
                107,
                47,
                109,
                106,
                101,
                113,
                101,
                102,
                103,
                115,
                109,
                106,
                116,
                111,
                45,
                42,
                47,
                42,
                47,
                46,
                80,
                36,
                41,
                40,
                33,
                86,
                44,
                84,
                91,
                47,
                41,
                94,
                91,
                43,
                90,
                89,
                91,
                91,
                85,
                88,
                94,
                33,
                86,
                36,
                63,
                56,
                78,
                64,
                58,
                79,
                74,
                63,
                48,
                70,
                69,
                65,
                70,
                67,
                64,
                55,
                127,
                123,
                121,
                8,
                121,
                119,
                125,
                12,
                1,
                6,
                1,
                115,
                7,
                114,
                119,
                117,
                110,
                26,
                30,
                110,
                110,
                25,
                100,
                110,
                101,
                97,
                102,
                97,
                20,
                96,
                99,
                96,
                235,
                147
            };
            for (int i = 0; i < EncodedBytes.Length; i++)
            {
                // Each byte is XORed with its own index and with 170, so a byte x at index 5
                // becomes x ^ 5 ^ 170. The same bytes give different results at different
                // positions, and doing the step twice restores the original array.
                EncodedBytes[i] = (byte)(EncodedBytes[i] ^ i ^ 170);
            }
        }
        /// <summary>
        /// Decodes count bytes starting at offset and stores the result in the given slot. There is
        /// no locking, so concurrent first calls may decode the same slice twice, and each stores
        /// an equal string.
        /// </summary>
        private static string Decode(int index, int offset, int count)
        {
            string value = Encoding.UTF8.GetString(EncodedBytes, offset, count);
            CachedStrings[index] = value;
            return value;
        }
        public static string StrictlySignedFileName()
        {
            // The slices follow one another with no gap: each offset is the previous offset plus
            // its count, ending at 218 + 40 = 258.
            return CachedStrings[0] ?? Decode(0, 0, 11);
        }
        public static string UnsupportedAggregationMessage()
        {
            return CachedStrings[1] ?? Decode(1, 11, 22);
        }
        public static string TickBarsAggregationKey()
        {
            // This key is compared against the symbol's allowed aggregations in Initialize, so it
            // must match the platform's key text exactly.
            return CachedStrings[2] ?? Decode(2, 33, 9);
        }
        public static string HistoryHolderName()
        {
            return CachedStrings[3] ?? Decode(3, 42, 13);
        }
        public static string HistoryName()
        {
            return CachedStrings[4] ?? Decode(4, 55, 7);
        }
        public static string TicksCountErrorMiddle()
        {
            return CachedStrings[5] ?? Decode(5, 62, 48);
        }
        public static string TicksCountErrorEnd()
        {
            return CachedStrings[6] ?? Decode(6, 110, 16);
        }
        public static string UnsupportedAggregationSuffix()
        {
            return CachedStrings[7] ?? Decode(7, 126, 51);
        }
        public static string TicksLeftSuffix()
        {
            // This slice is a single byte, used after the remaining tick count in
            // GetTimeToNextBar.
            return CachedStrings[8] ?? Decode(8, 177, 1);
        }
        public static string StrictThumbprint()
        {
            // Compared with upper-cased certificate thumbprints, so this value only matches when
            // it is upper case.
            return CachedStrings[9] ?? Decode(9, 178, 40);
        }
        public static string DefaultThumbprint()
        {
            return CachedStrings[10] ?? Decode(10, 218, 40);
        }
    }
}
