/*
 * Holds 86 strings packed end to end in one UTF-8 byte array and returns each through its own
 * accessor, decoding it on first use and caching the result. The static constructor allocates the
 * cache and rewrites every byte of the array in place, XOR-ing it with its own index and 170,
 * before any accessor can read it. Each accessor TextN checks cache slot N and, when that slot is
 * null, calls Decode with N and that string's byte offset and byte length. Decode turns the slice
 * into a string, stores it in slot N and returns it, so later calls return the cached instance
 * without reading the bytes again.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Localization
{
    /// <summary>
    /// LayoutKind.Auto only lets the runtime order instance fields, and every field here is static,
    /// so the attribute arranges no instance data.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    class StringTable
    {
        /// <summary>
        /// Holds the bytes of all strings back to back, and the accessors' offsets index into it.
        /// The static constructor rewrites it in place. It is internal and writable, so code
        /// elsewhere in the assembly that replaces or edits it changes what any accessor returns if
        /// its slot has not been filled yet.
        /// </summary>
        internal static byte[] EncodedBytes;
        /// <summary>
        /// Cache with one slot per accessor, where the slot index equals the accessor's number. A
        /// null slot means that string has not been decoded yet. The constructor sizes it to 86,
        /// which matches Text0 through Text85; a larger index would throw IndexOutOfRangeException.
        /// </summary>
        internal static string[] CachedStrings;

        /// <summary>
        /// Decodes one slice and remembers it. Encoding.UTF8.GetString throws
        /// ArgumentOutOfRangeException when offset plus length runs past the end of the array.
        /// There is no locking, so two threads can both find a slot null and both decode it. Each
        /// then writes an equal string, the last write stays, and the two callers may hold distinct
        /// but equal instances.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            // The length is counted in bytes, not characters, so a 3-byte slice can produce one to
            // three characters depending on its content. Invalid UTF-8 sequences come out as the
            // replacement character U+FFFD rather than throwing.
            string value = Encoding.UTF8.GetString(EncodedBytes, offset, length);
            // The result is stored before it is returned, so the next call to the same accessor
            // takes the left side of its ?? and skips the decode.
            CachedStrings[index] = value;
            return value;
        }

        /// <summary>
        /// The ?? operator calls Decode only while the slot is null. Each offset equals the
        /// previous offset plus the previous length: Text0 covers bytes 0 and 1, so Text1 starts at
        /// 0 + 2 = 2. Changing one length therefore shifts every offset after it.
        /// </summary>
        public static string Text0() { return CachedStrings[0] ?? Decode(0, 0, 2); }
        public static string Text1() { return CachedStrings[1] ?? Decode(1, 2, 1); }
        /// <summary>
        /// Offset 3 is Text1's offset 2 plus its length 1, and this slice covers bytes 3 to 21, so
        /// Text3 starts at 22.
        /// </summary>
        public static string Text2() { return CachedStrings[2] ?? Decode(2, 3, 19); }
        public static string Text3() { return CachedStrings[3] ?? Decode(3, 22, 13); }
        public static string Text4() { return CachedStrings[4] ?? Decode(4, 35, 61); }
        public static string Text5() { return CachedStrings[5] ?? Decode(5, 96, 22); }
        public static string Text6() { return CachedStrings[6] ?? Decode(6, 118, 15); }
        public static string Text7() { return CachedStrings[7] ?? Decode(7, 133, 13); }
        public static string Text8() { return CachedStrings[8] ?? Decode(8, 146, 4); }
        public static string Text9() { return CachedStrings[9] ?? Decode(9, 150, 17); }
        public static string Text10() { return CachedStrings[10] ?? Decode(10, 167, 7); }
        public static string Text11() { return CachedStrings[11] ?? Decode(11, 174, 5); }
        public static string Text12() { return CachedStrings[12] ?? Decode(12, 179, 20); }
        public static string Text13() { return CachedStrings[13] ?? Decode(13, 199, 18); }
        public static string Text14() { return CachedStrings[14] ?? Decode(14, 217, 21); }
        public static string Text15() { return CachedStrings[15] ?? Decode(15, 238, 12); }
        public static string Text16() { return CachedStrings[16] ?? Decode(16, 250, 16); }
        public static string Text17() { return CachedStrings[17] ?? Decode(17, 266, 12); }
        public static string Text18() { return CachedStrings[18] ?? Decode(18, 278, 13); }
        public static string Text19() { return CachedStrings[19] ?? Decode(19, 291, 8); }
        public static string Text20() { return CachedStrings[20] ?? Decode(20, 299, 13); }
        public static string Text21() { return CachedStrings[21] ?? Decode(21, 312, 13); }
        public static string Text22() { return CachedStrings[22] ?? Decode(22, 325, 10); }
        public static string Text23() { return CachedStrings[23] ?? Decode(23, 335, 19); }
        public static string Text24() { return CachedStrings[24] ?? Decode(24, 354, 6); }
        public static string Text25() { return CachedStrings[25] ?? Decode(25, 360, 12); }
        public static string Text26() { return CachedStrings[26] ?? Decode(26, 372, 5); }
        /// <summary>
        /// This slice starts at 372 + 5 = 377, from Text26, and spans 140 bytes, so Text28 begins
        /// at 517.
        /// </summary>
        public static string Text27() { return CachedStrings[27] ?? Decode(27, 377, 140); }
        public static string Text28() { return CachedStrings[28] ?? Decode(28, 517, 6); }
        public static string Text29() { return CachedStrings[29] ?? Decode(29, 523, 12); }
        public static string Text30() { return CachedStrings[30] ?? Decode(30, 535, 16); }
        public static string Text31() { return CachedStrings[31] ?? Decode(31, 551, 23); }
        public static string Text32() { return CachedStrings[32] ?? Decode(32, 574, 10); }
        public static string Text33() { return CachedStrings[33] ?? Decode(33, 584, 18); }
        public static string Text34() { return CachedStrings[34] ?? Decode(34, 602, 16); }
        public static string Text35() { return CachedStrings[35] ?? Decode(35, 618, 9); }
        public static string Text36() { return CachedStrings[36] ?? Decode(36, 627, 14); }
        public static string Text37() { return CachedStrings[37] ?? Decode(37, 641, 6); }
        public static string Text38() { return CachedStrings[38] ?? Decode(38, 647, 21); }
        public static string Text39() { return CachedStrings[39] ?? Decode(39, 668, 10); }
        public static string Text40() { return CachedStrings[40] ?? Decode(40, 678, 7); }
        public static string Text41() { return CachedStrings[41] ?? Decode(41, 685, 7); }
        public static string Text42() { return CachedStrings[42] ?? Decode(42, 692, 17); }
        public static string Text43() { return CachedStrings[43] ?? Decode(43, 709, 21); }
        public static string Text44() { return CachedStrings[44] ?? Decode(44, 730, 18); }
        public static string Text45() { return CachedStrings[45] ?? Decode(45, 748, 22); }
        public static string Text46() { return CachedStrings[46] ?? Decode(46, 770, 16); }
        /// <summary>
        /// Text47 to Text59 are thirteen 3-byte slices in a row. Their offsets rise by 3 each, from
        /// 786 up to 822.
        /// </summary>
        public static string Text47() { return CachedStrings[47] ?? Decode(47, 786, 3); }
        public static string Text48() { return CachedStrings[48] ?? Decode(48, 789, 3); }
        public static string Text49() { return CachedStrings[49] ?? Decode(49, 792, 3); }
        public static string Text50() { return CachedStrings[50] ?? Decode(50, 795, 3); }
        public static string Text51() { return CachedStrings[51] ?? Decode(51, 798, 3); }
        public static string Text52() { return CachedStrings[52] ?? Decode(52, 801, 3); }
        public static string Text53() { return CachedStrings[53] ?? Decode(53, 804, 3); }
        public static string Text54() { return CachedStrings[54] ?? Decode(54, 807, 3); }
        public static string Text55() { return CachedStrings[55] ?? Decode(55, 810, 3); }
        public static string Text56() { return CachedStrings[56] ?? Decode(56, 813, 3); }
        public static string Text57() { return CachedStrings[57] ?? Decode(57, 816, 3); }
        public static string Text58() { return CachedStrings[58] ?? Decode(58, 819, 3); }
        public static string Text59() { return CachedStrings[59] ?? Decode(59, 822, 3); }
        /// <summary>
        /// 825 is Text59's offset 822 plus its 3 bytes, which closes the run of 3-byte slices.
        /// </summary>
        public static string Text60() { return CachedStrings[60] ?? Decode(60, 825, 20); }
        public static string Text61() { return CachedStrings[61] ?? Decode(61, 845, 4); }
        public static string Text62() { return CachedStrings[62] ?? Decode(62, 849, 7); }
        public static string Text63() { return CachedStrings[63] ?? Decode(63, 856, 6); }
        public static string Text64() { return CachedStrings[64] ?? Decode(64, 862, 26); }
        public static string Text65() { return CachedStrings[65] ?? Decode(65, 888, 12); }
        public static string Text66() { return CachedStrings[66] ?? Decode(66, 900, 21); }
        public static string Text67() { return CachedStrings[67] ?? Decode(67, 921, 5); }
        public static string Text68() { return CachedStrings[68] ?? Decode(68, 926, 11); }
        public static string Text69() { return CachedStrings[69] ?? Decode(69, 937, 10); }
        public static string Text70() { return CachedStrings[70] ?? Decode(70, 947, 19); }
        /// <summary>
        /// 966 is Text70's offset 947 plus its length 19. This is the longest slice, at 174 bytes,
        /// ending just before 1140.
        /// </summary>
        public static string Text71() { return CachedStrings[71] ?? Decode(71, 966, 174); }
        public static string Text72() { return CachedStrings[72] ?? Decode(72, 1140, 15); }
        public static string Text73() { return CachedStrings[73] ?? Decode(73, 1155, 8); }
        public static string Text74() { return CachedStrings[74] ?? Decode(74, 1163, 17); }
        /// <summary>
        /// 1180 is Text74's offset 1163 plus its length 17. The slice spans 172 bytes, so Text76
        /// starts at 1352.
        /// </summary>
        public static string Text75() { return CachedStrings[75] ?? Decode(75, 1180, 172); }
        public static string Text76() { return CachedStrings[76] ?? Decode(76, 1352, 13); }
        public static string Text77() { return CachedStrings[77] ?? Decode(77, 1365, 4); }
        public static string Text78() { return CachedStrings[78] ?? Decode(78, 1369, 13); }
        /// <summary>
        /// 1382 is Text78's offset 1369 plus its length 13. The slice spans 178 bytes, so Text80
        /// starts at 1560.
        /// </summary>
        public static string Text79() { return CachedStrings[79] ?? Decode(79, 1382, 178); }
        public static string Text80() { return CachedStrings[80] ?? Decode(80, 1560, 9); }
        public static string Text81() { return CachedStrings[81] ?? Decode(81, 1569, 26); }
        public static string Text82() { return CachedStrings[82] ?? Decode(82, 1595, 25); }
        public static string Text83() { return CachedStrings[83] ?? Decode(83, 1620, 10); }
        public static string Text84() { return CachedStrings[84] ?? Decode(84, 1630, 23); }
        /// <summary>
        /// This last slice covers bytes 1653 to 1668. The array must therefore hold at least 1669
        /// bytes, or this accessor throws when it decodes.
        /// </summary>
        public static string Text85() { return CachedStrings[85] ?? Decode(85, 1653, 16); }

        /// <summary>
        /// The runtime runs a static constructor once, under its own lock, before the first access
        /// to any static member. The first call to any TextN therefore finds the cache allocated
        /// and the bytes rewritten before Decode reads them. If this constructor throws, every
        /// later use of the class throws TypeInitializationException.
        /// </summary>
        static StringTable()
        {
            // All 86 slots start null, so each string is decoded the first time its accessor is
            // called.
            CachedStrings = new string[86];
            EncodedBytes = new byte[]{138,131,129,250,215,194,206,194,206,208,236,206,201,204,209,213,234,215,205,222,215,209,239,196,223,209,223,221,150,219,219,218,225,254,248,225,250,251,252,254,184,172,175,233,227,235,244,171,235,238,249,247,234,240,235,248,224,189,243,254,251,184,243,240,158,159,129,135,137,194,159,153,131,145,148,132,130,200,141,139,137,143,138,140,147,154,146,137,129,222,156,158,153,156,129,133,131,184,155,176,163,173,163,161,134,166,180,160,175,171,183,147,179,168,177,187,178,186,154,188,164,188,162,184,162,178,135,172,71,73,71,69,93,125,73,78,71,77,84,114,95,74,70,74,86,72,76,75,91,90,79,88,83,65,83,89,105,94,90,69,127,127,87,125,107,119,120,98,108,106,110,113,115,115,114,100,118,110,125,122,113,113,114,120,113,103,121,126,120,100,75,102,15,7,13,10,26,0,30,8,26,0,8,0,8,0,1,22,37,8,29,21,27,28,8,18,0,0,9,28,20,24,24,42,62,50,56,44,61,16,63,40,46,38,35,53,41,53,39,42,54,55,57,41,45,58,3,60,62,63,53,41,38,54,58,49,245,206,208,202,198,206,194,202,199,208,197,217,214,198,202,193,229,207,193,201,219,204,207,196,223,209,223,221,242,210,192,212,227,231,251,202,207,195,192,207,195,192,203,210,227,230,246,230,242,201,253,232,235,250,239,233,193,246,252,244,245,227,253,250,132,166,135,141,139,169,133,129,150,145,129,149,143,136,138,164,158,159,176,144,141,139,147,143,155,144,145,162,143,154,150,154,166,184,155,144,131,141,131,129,181,170,174,165,169,176,155,177,179,175,180,188,157,179,179,174,183,144,234,141,145,190,160,185,75,73,5,123,91,65,66,72,80,127,66,84,79,75,64,86,102,9,91,97,11,125,114,113,98,111,1,109,85,91,93,80,100,127,84,125,107,125,97,100,108,98,108,93,98,98,114,96,118,116,104,116,123,113,104,65,66,97,117,98,115,121,96,116,30,2,7,7,34,14,21,8,16,63,48,13,19,0,73,12,20,8,36,42,29,13,25,24,28,0,44,34,15,26,22,26,38,56,4,38,33,36,57,61,18,47,53,38,47,41,24,22,35,54,58,54,50,44,16,50,61,56,37,33,6,59,33,50,195,197,134,202,221,252,201,204,208,192,200,226,201,203,200,196,202,200,221,153,223,211,208,248,202,195,209,223,210,151,220,208,235,239,168,231,225,235,233,200,250,243,225,239,226,167,226,236,232,232,236,185,253,247,245,241,246,179,254,254,242,242,199,236,132,159,128,140,154,134,143,158,170,138,147,149,137,149,141,134,155,151,216,138,135,146,158,146,158,128,182,144,128,152,134,156,190,174,232,186,183,162,174,162,174,176,134,160,176,168,182,172,174,190,171,139,187,188,185,179,166,243,163,168,187,181,187,185,89,121,77,74,75,65,88,99,77,3,83,88,75,69,75,73,73,27,76,86,30,91,85,78,66,95,81,72,122,88,85,81,99,101,111,39,32,33,64,98,99,103,105,111,97,84,125,104,120,116,116,57,62,104,117,105,122,124,101,101,54,114,108,118,2,10,6,14,11,61,9,0,13,21,5,65,0,21,11,8,90,29,25,15,17,13,21,9,23,0,34,20,27,24,2,16,106,45,58,38,35,111,62,40,33,38,46,53,20,34,41,42,44,62,120,56,50,51,124,59,32,60,61,113,36,50,55,48,196,223,233,205,202,143,216,194,130,197,193,215,201,213,205,209,223,200,86,29,40,81,24,39,92,23,43,95,19,16,90,17,19,101,44,30,96,42,37,99,39,3,110,36,44,105,33,31,116,62,40,119,59,42,114,56,43,245,249,253,226,242,230,202,136,158,156,157,129,129,159,178,146,130,142,132,138,137,139,139,159,143,151,150,146,157,157,143,150,156,133,147,154,146,167,140,167,169,167,165,138,170,184,172,171,175,179,132,171,165,161,161,190,190,188,137,191,177,185,177,157,132,158,148,132,136,132,153,127,108,97,103,104,78,69,65,2,87,79,1,71,84,87,76,93,85,24,118,123,31,72,82,18,67,81,95,83,91,67,92,126,99,91,96,106,106,110,108,112,64,111,111,104,98,103,113,115,116,118,90,113,113,114,120,113,103,121,126,120,100,52,110,90,22,71,18,95,18,47,87,62,36,9,21,10,6,6,72,40,14,22,23,27,13,32,31,7,26,28,21,5,43,70,22,18,126,10,7,2,31,16,124,30,32,44,40,35,41,48,25,46,62,42,52,55,49,61,49,14,55,53,39,51,59,59,37,199,206,198,221,242,255,222,200,209,198,206,213,199,211,205,202,212,247,217,192,219,205,224,237,222,198,215,156,223,217,199,233,217,232,250,236,235,225,255,209,209,250,237,227,233,235,247,201,245,244,243,236,238,207,240,232,245,250,254,205,192,254,241,226,169,132,134,157,156,128,128,129,135,145,147,189,160,142,136,145,159,137,187,150,144,145,153,158,134,154,159,159,133,181,129,129,190,164,166,159,167,170,187,142,173,173,180,179,169,171,168,160,168,245,187,170,159,179,176,253,145,188,190,191,179,180,160,188,69,69,91,108,86,76,68,76,76,68,69,100,94,68,76,68,84,92,93,74,30,68,12,64,29,72,1,76,117,13,104,114,99,127,100,104,108,34,94,120,108,109,101,115,90,101,113,108,118,127,107,69,44,124,68,40,80,93,92,65,74,38,72,118,6,2,13,7,26,51,24,8,16,14,9,15,7,11,56,1,31,13,29,21,17,15,17,24,28,7,44,33,4,18,7,16,36,63,41,61,39,32,34,1,35,58,37,51,26,23,40,48,61,118,49,55,45,3,15,62,32,54,53,63,37,11,7,44,199,201,199,197,221,227,195,194,201,214,208,241,202,210,195,204,212,231,238,208,219,200,255,210,220,199,194,222,218,219,209,199,249,215,206,224,226,251,233,255,199,251,227,233,231,233,227,224,233,217,237,237,234,240,242,203,251,246,231,210,249,249,224,231,133,135,132,140,156,193,143,158,163,143,140,193,163,159,135,141,155,149,159,156,141,171,133,141,151,167,137,129,147,132,212,142,250,182,231,178,255,178,143,247,158,132,169,181,170,166,166,232,136,174,182,183,187,173,128,191,167,186,188,181,165,139,230,182,114,30,106,103,98,127,112,28,126,64,76,72,67,73,80,121,78,94,74,84,87,81,93,81,110,87,85,71,83,91,91,69,103,110,102,125,82,95,126,104,113,102,110,117,103,115,109,106,116,87,121,96,123,109,64,77,126,102,119,60,127,121,103,73,57,8,26,12,11,1,31,49,49,26,13,3,9,11,23,41,21,20,19,12,14,47,16,8,21,26,30,45,32,30,17,2,9,36,38,61,60,32,32,33,39,49,51,29,0,46,40,49,63,41,17,55,45,43,46,40,63,54,62,37,2,46,36,48,217,233,221,221,218,192,194,251,203,198,215,226,201,201,208,215,213,215,212,220,204,145,223,206,243,223,220,145,226,206,196,208,249,205,253,253,251,253,233,254,209,250,237,227,233,235,247,201,245,244,243,236,238,207,240,232,245,250,254,222,230,227,253,250,132,184,145,132,140,128,128,158,174,140,143,138,147,151,180,137,143,156,145,151,176,144,220,142,139,158,146,158,154,132,186,154,234,184,177,164,172,160,160,190,226,165,175,180,168,163,228,164,174,251,163,233,163,156,189,177,183,189,180,176,164,247,167,165,88,78,73,77,93};
            // The loop visits every byte once, from index 0 to the last, with no dependence on the
            // slice boundaries. A change to the offsets or lengths does not require any change
            // here.
            for (int i = 0; i < EncodedBytes.Length; i++)
            {
                // i is an int, and the cast keeps only the low 8 bits, so only i mod 256 matters
                // and index 256 is treated like index 0. For example, a byte holding 0 at index 1
                // becomes 0 ^ 1 ^ 170 = 171. XOR undoes itself, so running this loop a second time
                // would restore the stored values, which is why it must run exactly once.
                EncodedBytes[i] = (byte)(EncodedBytes[i] ^ i ^ 170);
            }
        }
    }
}
