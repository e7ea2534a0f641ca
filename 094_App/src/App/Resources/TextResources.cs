/*
 * Keeps 67 strings in one masked UTF-8 byte table and returns each through its own accessor. The
 * static constructor unmasks the whole table in place once, before any accessor can run. Each
 * TextN accessor then returns its cached string, or calls Decode with a fixed cache slot, byte
 * offset and byte length. Decode turns that byte slice into a string and stores it in the shared
 * cache, so later calls skip decoding. The slices sit end to end: each accessor's offset equals
 * the previous offset plus the previous length, and the last slice ends at byte 1216.
 */
namespace App.Resources
{
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
    internal partial class TextResources
    {
        /// <summary>
        /// Holds the masked bytes as written in the initializer until the static constructor's loop
        /// rewrites every element in place; from then on it holds plain UTF-8 that Decode slices by
        /// offset and length. Because the loop has no guard and runs only inside the static
        /// constructor, the table is unmasked exactly once per application domain.
        /// </summary>
        internal static byte[] encodedData;
        /// <summary>
        /// One slot per accessor, Text0 through Text66, so its length of 67 must grow together with
        /// any new accessor. A null slot means that string has not been decoded yet, and Decode
        /// fills the slot on the first call.
        /// </summary>
        internal static string[] cache;

        /// <summary>
        /// The runtime runs this once, before the first access to any static member, so every
        /// accessor and Decode only ever see the unmasked table.
        /// </summary>
        static TextResources()
        {
            // The cache is created before the table is filled, but nothing reads it until the
            // constructor has finished.
            cache = new string[67];
            encodedData = new byte[] { 249, 223, 201, 219, 218, 202, 222, 131, 199, 219, 197, 228, 208, 194, 202, 209, 227, 222, 203, 251, 203, 198, 156, 205, 199, 199, 144, 211, 223, 211, 237, 208, 249, 171, 217, 231, 250, 204, 249, 255, 240, 230, 238, 245, 166, 247, 235, 246, 243, 239, 241, 246, 240, 191, 237, 233, 235, 179, 242, 232, 182, 231, 225, 225, 179, 142, 155, 201, 169, 157, 131, 158, 145, 195, 176, 206, 170, 164, 145, 151, 136, 158, 150, 141, 222, 143, 147, 142, 155, 135, 153, 158, 152, 215, 164, 155, 166, 235, 170, 176, 238, 191, 185, 185, 155, 166, 179, 225, 128, 162, 161, 156, 191, 168, 248, 151, 187, 171, 252, 141, 253, 159, 137, 180, 165, 247, 183, 185, 69, 88, 77, 106, 66, 64, 95, 72, 2, 66, 76, 77, 6, 87, 75, 86, 83, 79, 81, 86, 80, 76, 114, 82, 112, 70, 73, 17, 85, 86, 88, 89, 42, 106, 123, 98, 64, 96, 44, 92, 108, 119, 67, 116, 116, 117, 97, 107, 110, 59, 104, 118, 109, 118, 104, 116, 125, 125, 48, 96, 98, 110, 52, 119, 19, 75, 11, 8, 2, 3, 34, 2, 66, 36, 18, 14, 21, 20, 68, 53, 85, 55, 59, 12, 12, 13, 25, 19, 6, 83, 0, 30, 5, 30, 0, 28, 37, 37, 104, 25, 32, 35, 108, 47, 59, 99, 35, 32, 42, 43, 10, 42, 122, 29, 61, 60, 16, 48, 124, 19, 55, 39, 112, 1, 121, 27, 26, 58, 138, 200, 196, 198, 221, 202, 251, 196, 206, 207, 128, 129, 213, 194, 208, 209, 214, 222, 152, 216, 220, 208, 202, 216, 146, 140, 254, 158, 247, 244, 142, 233, 205, 226, 252, 229, 239, 237, 161, 223, 247, 237, 238, 228, 244, 219, 230, 240, 243, 247, 252, 234, 194, 173, 255, 197, 167, 209, 222, 221, 198, 203, 165, 201, 137, 135, 129, 140, 128, 155, 176, 153, 135, 145, 141, 136, 136, 134, 136, 185, 158, 158, 142, 156, 146, 144, 140, 144, 151, 157, 132, 173, 166, 133, 145, 134, 175, 165, 188, 168, 186, 166, 163, 163, 142, 162, 185, 164, 180, 155, 148, 169, 175, 188, 245, 176, 176, 172, 128, 141, 179, 189, 181, 189, 165, 139, 145, 163, 79, 69, 92, 125, 92, 78, 72, 68, 76, 68, 112, 64, 72, 66, 72, 121, 127, 77, 93, 87, 74, 107, 78, 92, 86, 90, 94, 86, 98, 86, 86, 89, 111, 66, 124, 108, 99, 33, 111, 126, 91, 102, 115, 33, 38, 68, 104, 106, 105, 126, 86, 118, 62, 42, 47, 44, 39, 32, 35, 83, 33, 46, 45, 34, 43, 83, 41, 88, 42, 46, 91, 88, 38, 85, 84, 88, 94, 82, 93, 93, 60, 73, 57, 60, 61, 73, 69, 57, 66, 69, 50, 51, 67, 66, 68, 69, 126, 127, 10, 124, 126, 126, 13, 122, 122, 114, 1, 2, 3, 6, 118, 4, 111, 104, 104, 109, 31, 25, 107, 109, 20, 107, 99, 102, 100, 97, 100, 23, 157, 156, 157, 232, 150, 234, 218, 200, 204, 215, 244, 211, 199, 195, 205, 203, 221, 235, 217, 215, 219, 211, 249, 203, 215, 221, 196, 145, 194, 197, 213, 209, 227, 229, 239, 204, 248, 219, 205, 193, 206, 204, 215, 222, 203, 198, 202, 208, 219, 215, 199, 218, 204, 218, 221, 201, 219, 220, 222, 197, 247, 245, 248, 240, 133, 153, 140, 140, 156, 190, 153, 140, 140, 151, 137, 149, 159, 182, 145, 132, 148, 143, 145, 141, 135, 223, 212, 145, 157, 135, 131, 216, 181, 205, 168, 178, 163, 191, 164, 168, 172, 226, 158, 184, 172, 173, 165, 179, 154, 165, 177, 172, 182, 191, 171, 133, 236, 188, 132, 232, 144, 157, 156, 129, 138, 230, 136, 182, 70, 66, 77, 71, 90, 115, 88, 72, 80, 78, 73, 79, 71, 75, 120, 65, 95, 77, 93, 85, 81, 79, 81, 88, 92, 71, 108, 97, 68, 82, 71, 80, 100, 127, 105, 125, 103, 96, 98, 65, 99, 122, 101, 115, 90, 87, 104, 112, 125, 54, 113, 119, 109, 67, 76, 124, 124, 118, 124, 98, 74, 82, 98, 112, 4, 31, 60, 27, 15, 11, 5, 3, 5, 51, 1, 15, 3, 11, 56, 32, 12, 30, 22, 13, 42, 13, 29, 25, 27, 29, 23, 33, 23, 25, 17, 25, 100, 40, 59, 15, 33, 61, 33, 44, 54, 55, 37, 37, 16, 38, 40, 48, 63, 11, 42, 54, 40, 54, 56, 56, 32, 0, 25, 29, 51, 33, 49, 57, 155, 233, 201, 219, 253, 202, 216, 217, 203, 205, 199, 210, 234, 194, 210, 192, 214, 138, 200, 216, 208, 218, 208, 235, 219, 192, 217, 211, 218, 210, 192, 218, 229, 231, 202, 232, 252, 221, 233, 227, 230, 230, 242, 228, 244, 243, 229, 231, 246, 254, 206, 240, 251, 232, 223, 242, 254, 230, 253, 255, 229, 219, 241, 227, 143, 135, 217, 201, 140, 142, 158, 188, 172, 183, 167, 147, 137, 148, 151, 197, 170, 212, 180, 191, 155, 154, 178, 152, 134, 211, 160, 222, 186, 166, 154, 129, 136, 162, 166, 168, 188, 182, 236, 162, 178, 183, 169, 174, 168, 180, 228, 169, 181, 186, 188, 176, 176, 184, 242, 243, 252, 159, 191, 176, 178, 190, 186, 178, 10, 88, 77, 91, 71, 74, 95, 3, 12, 13, 115, 68, 71, 85, 71, 77, 26, 88, 77, 75, 76, 90, 82, 73, 18, 81, 89, 95, 87, 69, 77, 21, 101, 123, 124, 96, 97, 97, 127, 45, 113, 102, 114, 104, 99, 41, 42, 43, 86, 116, 121, 125, 119, 113, 123, 61, 97, 103, 98, 120, 125, 114, 103, 53, 12, 4, 26, 73, 64, 65, 66, 61, 16, 12, 3, 4, 21, 20, 68, 22, 14, 9, 17, 18, 27, 12, 92, 27, 29, 1, 80, 32, 3, 22, 26, 1, 35, 63, 49, 105, 39, 60, 108, 33, 39, 48, 51, 97, 50, 47, 37, 43, 122, 22, 49, 55, 18, 48, 40, 12, 39, 50, 62, 37, 63, 35, 45, 117, 195, 216, 136, 206, 220, 202, 205, 217, 199, 209, 128, 213, 206, 198, 202, 133, 247, 218, 192, 245, 209, 203, 237, 200, 211, 221, 196, 216, 194, 206, 148, 221, 235, 248, 168, 238, 252, 234, 237, 249, 231, 241, 160, 241, 244, 226, 231, 236, 233, 242, 247, 247, 190, 235, 244, 252, 252, 179, 228, 249, 243, 183, 228, 250, 153, 152, 129, 139, 130, 138, 204, 161, 141, 151, 179, 149, 131, 151, 196, 205, 211, 191, 145, 138, 142, 147, 157, 132, 163, 134, 145, 159, 130, 158, 128, 140, 131, 165, 132, 166, 186, 188, 143, 162, 172, 165, 169, 179, 171, 136, 182, 161, 191, 169, 136, 181, 191, 188, 185, 176, 183, 189, 164, 144, 164, 178, 244, 172, 69, 94, 8, 90, 91, 93, 73, 13, 85, 66, 78, 85, 6, 83, 75, 5, 89, 87, 87, 74, 91, 31, 93, 81, 94, 19, 64, 94, 69, 94, 64, 92, 101, 101, 123, 41, 104, 96, 126, 45, 65, 108, 110, 103, 111, 117, 105, 74, 104, 127, 125, 107, 93, 126, 114, 126, 119, 127, 124, 112, 98, 126, 123, 123 };
            // Each byte is XORed with its own position XORed with 170, so the mask changes from
            // byte to byte and the same plain byte gives different stored bytes at different
            // positions.
            for (global::System.Int32 index = 0; index < encodedData.Length; index++)
            {
                // The XOR is computed as an int, and the cast back to byte keeps only the low 8
                // bits in the default unchecked context. The mask is therefore (index mod 256) XOR
                // 170. For example, index 1 gives 1 ^ 170 = 171, and index 300 gives 300 ^ 170 =
                // 390, which truncates to 134, the same as 44 ^ 170. Applying the same XOR a
                // second time would restore the stored bytes, so this loop must not run twice.
                encodedData[index] = (global::System.Byte) (encodedData[index] ^ (index ^ 170));
            }
        }

        /// <summary>
        /// Decodes length bytes starting at offset as UTF-8, writes the result into cache[index]
        /// and returns it. The caller supplies all three values, and only the TextN accessors call
        /// it. The index must match the slot that the accessor reads, or the cache would return one
        /// string under another accessor's name.
        /// </summary>
        private static global::System.String Decode(global::System.Int32 index, global::System.Int32 offset, global::System.Int32 length)
        {
            // The length counts bytes, not characters, so a slice holding multi-byte UTF-8
            // sequences gives a shorter string. A slice edge that splits a sequence would decode
            // to replacement characters. An offset or length outside the table throws
            // ArgumentOutOfRangeException before anything is cached.
            global::System.String @string = global::System.Text.Encoding.UTF8.GetString(encodedData, offset, length);
            // The slot is written without a lock. Two threads calling the same accessor for the
            // first time may both decode and both write, but they produce equal strings, so either
            // write leaves the same value.
            cache[index] = @string;
            return @string;
        }

        /// <summary>
        /// The first slice starts at byte 0 and covers 11 bytes. It is decoded only on the first
        /// call and read from cache[0] after that.
        /// </summary>
        public static global::System.String Text0()
        {
            return cache[0] ?? Decode(0, 0, 11);
        }

        public static global::System.String Text1()
        {
            // The offset is 11 because Text0 used bytes 0 to 10, so this slice is bytes 11 to 15.
            return cache[1] ?? Decode(1, 11, 5);
        }

        public static global::System.String Text2()
        {
            // Bytes 16 to 18, since 11 + 5 = 16.
            return cache[2] ?? Decode(2, 16, 3);
        }

        public static global::System.String Text3()
        {
            return cache[3] ?? Decode(3, 19, 11);
        }

        public static global::System.String Text4()
        {
            return cache[4] ?? Decode(4, 30, 7);
        }

        public static global::System.String Text5()
        {
            return cache[5] ?? Decode(5, 37, 27);
        }

        public static global::System.String Text6()
        {
            return cache[6] ?? Decode(6, 64, 13);
        }

        public static global::System.String Text7()
        {
            return cache[7] ?? Decode(7, 77, 27);
        }

        public static global::System.String Text8()
        {
            return cache[8] ?? Decode(8, 104, 7);
        }

        public static global::System.String Text9()
        {
            return cache[9] ?? Decode(9, 111, 11);
        }

        public static global::System.String Text10()
        {
            return cache[10] ?? Decode(10, 122, 9);
        }

        public static global::System.String Text11()
        {
            // Bytes 131 to 149. The next accessor starts at 150 because 131 + 19 = 150.
            return cache[11] ?? Decode(11, 131, 19);
        }

        public static global::System.String Text12()
        {
            return cache[12] ?? Decode(12, 150, 2);
        }

        public static global::System.String Text13()
        {
            return cache[13] ?? Decode(13, 152, 12);
        }

        public static global::System.String Text14()
        {
            return cache[14] ?? Decode(14, 164, 6);
        }

        public static global::System.String Text15()
        {
            return cache[15] ?? Decode(15, 170, 28);
        }

        public static global::System.String Text16()
        {
            return cache[16] ?? Decode(16, 198, 12);
        }

        public static global::System.String Text17()
        {
            return cache[17] ?? Decode(17, 210, 28);
        }

        public static global::System.String Text18()
        {
            return cache[18] ?? Decode(18, 238, 6);
        }

        public static global::System.String Text19()
        {
            return cache[19] ?? Decode(19, 244, 10);
        }

        public static global::System.String Text20()
        {
            return cache[20] ?? Decode(20, 254, 8);
        }

        public static global::System.String Text21()
        {
            return cache[21] ?? Decode(21, 262, 5);
        }

        public static global::System.String Text22()
        {
            return cache[22] ?? Decode(22, 267, 14);
        }

        public static global::System.String Text23()
        {
            // A one-byte slice at 281 gives a single-character string only if that byte is below
            // 128, because a lone byte of 128 or more is not complete UTF-8.
            return cache[23] ?? Decode(23, 281, 1);
        }

        public static global::System.String Text24()
        {
            return cache[24] ?? Decode(24, 282, 3);
        }

        public static global::System.String Text25()
        {
            // This is the longest slice, bytes 285 to 423, which is why Text26 starts at 424.
            return cache[25] ?? Decode(25, 285, 139);
        }

        public static global::System.String Text26()
        {
            return cache[26] ?? Decode(26, 424, 4);
        }

        public static global::System.String Text27()
        {
            // Another one-byte slice, at 428, directly after Text26's four bytes at 424 to 427.
            return cache[27] ?? Decode(27, 428, 1);
        }

        public static global::System.String Text28()
        {
            return cache[28] ?? Decode(28, 429, 5);
        }

        public static global::System.String Text29()
        {
            return cache[29] ?? Decode(29, 434, 3);
        }

        public static global::System.String Text30()
        {
            // Bytes 437 to 476. Text31 has the same length of 40 and begins right after, at 477.
            return cache[30] ?? Decode(30, 437, 40);
        }

        public static global::System.String Text31()
        {
            return cache[31] ?? Decode(31, 477, 40);
        }

        public static global::System.String Text32()
        {
            return cache[32] ?? Decode(32, 517, 17);
        }

        public static global::System.String Text33()
        {
            return cache[33] ?? Decode(33, 534, 13);
        }

        public static global::System.String Text34()
        {
            return cache[34] ?? Decode(34, 547, 3);
        }

        public static global::System.String Text35()
        {
            return cache[35] ?? Decode(35, 550, 21);
        }

        public static global::System.String Text36()
        {
            return cache[36] ?? Decode(36, 571, 5);
        }

        public static global::System.String Text37()
        {
            return cache[37] ?? Decode(37, 576, 13);
        }

        public static global::System.String Text38()
        {
            return cache[38] ?? Decode(38, 589, 15);
        }

        public static global::System.String Text39()
        {
            // The second-longest slice, bytes 604 to 738. Text40 starts at 739 = 604 + 135.
            return cache[39] ?? Decode(39, 604, 135);
        }

        public static global::System.String Text40()
        {
            return cache[40] ?? Decode(40, 739, 24);
        }

        public static global::System.String Text41()
        {
            return cache[41] ?? Decode(41, 763, 17);
        }

        public static global::System.String Text42()
        {
            return cache[42] ?? Decode(42, 780, 18);
        }

        public static global::System.String Text43()
        {
            return cache[43] ?? Decode(43, 798, 15);
        }

        public static global::System.String Text44()
        {
            return cache[44] ?? Decode(44, 813, 5);
        }

        public static global::System.String Text45()
        {
            // Bytes 818 to 821. Both neighbors are contiguous: Text44 ends at 817, and Text46
            // starts at 822.
            return cache[45] ?? Decode(45, 818, 4);
        }

        public static global::System.String Text46()
        {
            return cache[46] ?? Decode(46, 822, 7);
        }

        public static global::System.String Text47()
        {
            return cache[47] ?? Decode(47, 829, 10);
        }

        public static global::System.String Text48()
        {
            return cache[48] ?? Decode(48, 839, 3);
        }

        public static global::System.String Text49()
        {
            return cache[49] ?? Decode(49, 842, 9);
        }

        public static global::System.String Text50()
        {
            return cache[50] ?? Decode(50, 851, 3);
        }

        public static global::System.String Text51()
        {
            return cache[51] ?? Decode(51, 854, 7);
        }

        public static global::System.String Text52()
        {
            return cache[52] ?? Decode(52, 861, 3);
        }

        public static global::System.String Text53()
        {
            // Bytes 864 to 888. Text54 starts at 889 = 864 + 25.
            return cache[53] ?? Decode(53, 864, 25);
        }

        public static global::System.String Text54()
        {
            return cache[54] ?? Decode(54, 889, 17);
        }

        public static global::System.String Text55()
        {
            return cache[55] ?? Decode(55, 906, 38);
        }

        public static global::System.String Text56()
        {
            return cache[56] ?? Decode(56, 944, 20);
        }

        public static global::System.String Text57()
        {
            return cache[57] ?? Decode(57, 964, 3);
        }

        public static global::System.String Text58()
        {
            return cache[58] ?? Decode(58, 967, 20);
        }

        public static global::System.String Text59()
        {
            return cache[59] ?? Decode(59, 987, 28);
        }

        public static global::System.String Text60()
        {
            return cache[60] ?? Decode(60, 1015, 31);
        }

        public static global::System.String Text61()
        {
            // A 58-byte slice, bytes 1046 to 1103, directly followed by Text62's single byte at
            // 1104.
            return cache[61] ?? Decode(61, 1046, 58);
        }

        public static global::System.String Text62()
        {
            // This one-byte slice at 1104 sits between the 58-byte slice of Text61 and the 21-byte
            // slice of Text63 starting at 1105.
            return cache[62] ?? Decode(62, 1104, 1);
        }

        public static global::System.String Text63()
        {
            return cache[63] ?? Decode(63, 1105, 21);
        }

        public static global::System.String Text64()
        {
            return cache[64] ?? Decode(64, 1126, 21);
        }

        public static global::System.String Text65()
        {
            // Bytes 1147 to 1191. The offset 1147 comes from Text64's offset 1126 plus its length
            // 21.
            return cache[65] ?? Decode(65, 1147, 45);
        }

        public static global::System.String Text66()
        {
            // The last slice, bytes 1192 to 1215. A new string appended to the table would start
            // at offset 1216 and need cache slot 67, which means enlarging the cache array.
            return cache[66] ?? Decode(66, 1192, 24);
        }
    }
}
