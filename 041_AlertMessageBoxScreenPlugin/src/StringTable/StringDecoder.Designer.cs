using System.Runtime.InteropServices;
using System.Text;

namespace StringTable
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class StringDecoder
    {
        internal static byte[] EncodedBytes;

        internal static string[] DecodedCache;

        private static string Decode(int index, int offset, int count)
        {
            string text = Encoding.UTF8.GetString(StringDecoder.EncodedBytes, offset, count);
            StringDecoder.DecodedCache[index] = text;
            return text;
        }

        static StringDecoder()
        {
            StringDecoder.DecodedCache = new string[13];
            StringDecoder.EncodedBytes = new byte[]
            {
                235,
                199,
                205,
                219,
                218,
                220,
                255,
                206,
                208,
                198,
                197,
                207,
                246,
                203,
                209,
                194,
                211,
                213,
                249,
                213,
                219,
                205,
                200,
                206,
                209,
                223,
                223,
                194,
                211,
                212,
                219,
                192,
                228,
                255,
                229,
                236,
                253,
                252,
                237,
                234,
                231,
                207,
                233,
                242,
                242,
                234,
                225,
                246,
                233,
                210,
                220,
                244,
                251,
                236,
                239,
                252,
                245,
                246,
                220,
                248,
                229,
                227,
                221,
                225,
                143,
                134,
                210,
                157,
                139,
                151,
                152,
                180,
                141,
                150,
                192,
                137,
                135,
                145,
                129,
                197,
                218,
                149,
                157,
                142,
                222,
                158,
                144,
                152,
                128,
                135,
                131,
                168,
                153,
                130,
                212,
                157,
                171,
                189,
                173,
                233,
                160,
                170,
                187,
                237,
                163,
                175,
                165,
                179,
                178,
                132,
                168,
                170,
                169,
                190,
                155,
                227,
                130,
                152,
                181,
                169,
                190,
                178,
                178,
                252,
                132,
                162,
                186,
                187,
                79,
                89,
                116,
                75,
                91,
                70,
                64,
                73,
                81,
                127,
                18,
                66,
                126,
                18,
                102,
                107,
                118,
                107,
                100,
                8,
                98,
                92,
                80,
                84,
                87,
                93,
                68,
                109,
                66,
                82,
                70,
                88,
                99,
                101,
                105,
                101,
                82,
                107,
                105,
                123,
                103,
                111,
                111,
                113,
                107,
                98,
                106,
                113,
                70,
                75,
                106,
                124,
                109,
                122,
                114,
                105,
                115,
                103,
                121,
                126,
                120,
                91,
                117,
                108,
                15,
                25,
                52,
                57,
                2,
                26,
                11,
                64,
                11,
                13,
                19,
                61,
                50,
                2,
                7,
                13,
                20,
                18,
                27,
                24,
                18,
                35,
                61,
                17,
                23,
                1,
                4,
                2,
                37,
                20,
                6,
                16,
                47,
                37,
                24,
                37,
                59,
                40,
                37,
                35,
                30,
                2,
                44,
                36,
                52,
                51,
                55,
                22,
                57,
                41,
                61,
                60,
                48,
                15,
                48,
                40,
                53,
                58,
                62,
                127,
                53,
                36
            };
            for (int i = 0; i < StringDecoder.EncodedBytes.Length; i++)
            {
                StringDecoder.EncodedBytes[i] = (byte)((int)StringDecoder.EncodedBytes[i] ^ i ^ 170);
            }
        }

        public static string PluginName()
        {
            return StringDecoder.DecodedCache[0] ?? StringDecoder.Decode(0, 0, 18);
        }

        public static string TitleKey()
        {
            return StringDecoder.DecodedCache[1] ?? StringDecoder.Decode(1, 18, 6);
        }

        public static string CloseButtonId()
        {
            return StringDecoder.DecodedCache[2] ?? StringDecoder.Decode(2, 24, 5);
        }

        public static string TotalMessagesLabelId()
        {
            return StringDecoder.DecodedCache[3] ?? StringDecoder.Decode(3, 29, 5);
        }

        public static string MessagesContainerId()
        {
            return StringDecoder.DecodedCache[4] ?? StringDecoder.Decode(4, 34, 11);
        }

        public static string MessageIdPrefix()
        {
            return StringDecoder.DecodedCache[5] ?? StringDecoder.Decode(5, 45, 6);
        }

        public static string AlertTemplateName()
        {
            return StringDecoder.DecodedCache[6] ?? StringDecoder.Decode(6, 51, 15);
        }

        public static string MessageSpanSelector()
        {
            return StringDecoder.DecodedCache[7] ?? StringDecoder.Decode(7, 66, 5);
        }

        public static string MessagesCountPrefix()
        {
            return StringDecoder.DecodedCache[8] ?? StringDecoder.Decode(8, 71, 9);
        }

        public static string MessagesCountSuffix()
        {
            return StringDecoder.DecodedCache[9] ?? StringDecoder.Decode(9, 80, 11);
        }

        public static string SingleMessageText()
        {
            return StringDecoder.DecodedCache[10] ?? StringDecoder.Decode(10, 91, 18);
        }

        public static string CloseText()
        {
            return StringDecoder.DecodedCache[11] ?? StringDecoder.Decode(11, 109, 5);
        }

        public static string CloseLocalizationKey()
        {
            return StringDecoder.DecodedCache[12] ?? StringDecoder.Decode(12, 114, 140);
        }
    }
}
