/*
 * Defines the two column directions and a table of strings kept as masked UTF-8 bytes, each
 * decoded on first request and then served from a cache.
 */
namespace PointsAndFigures
{
  /// <summary>
  /// Only Up and Down exist; the processor stores a nullable Direction so that null can mean no
  /// direction yet, as Up is also the default value of this type.
  /// </summary>
  internal enum Direction
  {
    Up = 0,
    Down = 1,
  }
}
namespace TextResources
{
  using System.Text;
  using System.Runtime.InteropServices;


  [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
  internal partial class TextTable
  {
    /// <summary>
    /// Masked bytes are unmasked in place by the static constructor, so accessors read plain UTF-8
    /// from it.
    /// </summary>
    internal static byte[] EncodedData;
    /// <summary>
    /// One slot per accessor, 24 in all, indexed by the number each accessor uses; a null slot
    /// means that string has not been decoded yet.
    /// </summary>
    internal static string[] Cache;

    /// <summary>
    /// Each accessor decodes a fixed byte range of EncodedData on its first call and stores the
    /// string in its slot; later calls return the stored string. Two threads calling at once may
    /// both decode, each writing an equal string. Here the range is 11 bytes from offset 0.
    /// </summary>
    public static string Text0() => (TextTable.Cache[0] ?? (TextTable.Cache[0] = Encoding.UTF8.GetString(TextTable.EncodedData, 0, 11)));

    /// <summary>
    /// Ranges are contiguous: each starts where the previous one ends, so this one begins at 11,
    /// right after the first 11 bytes.
    /// </summary>
    public static string Text1() => (TextTable.Cache[1] ?? (TextTable.Cache[1] = Encoding.UTF8.GetString(TextTable.EncodedData, 11, 8)));

    public static string Text2() => (TextTable.Cache[2] ?? (TextTable.Cache[2] = Encoding.UTF8.GetString(TextTable.EncodedData, 19, 3)));

    public static string Text3() => (TextTable.Cache[3] ?? (TextTable.Cache[3] = Encoding.UTF8.GetString(TextTable.EncodedData, 22, 12)));

    public static string Text4() => (TextTable.Cache[4] ?? (TextTable.Cache[4] = Encoding.UTF8.GetString(TextTable.EncodedData, 34, 15)));

    public static string Text5() => (TextTable.Cache[5] ?? (TextTable.Cache[5] = Encoding.UTF8.GetString(TextTable.EncodedData, 49, 10)));

    public static string Text6() => (TextTable.Cache[6] ?? (TextTable.Cache[6] = Encoding.UTF8.GetString(TextTable.EncodedData, 59, 11)));

    public static string Text7() => (TextTable.Cache[7] ?? (TextTable.Cache[7] = Encoding.UTF8.GetString(TextTable.EncodedData, 70, 21)));

    public static string Text8() => (TextTable.Cache[8] ?? (TextTable.Cache[8] = Encoding.UTF8.GetString(TextTable.EncodedData, 91, 10)));

    public static string Text9() => (TextTable.Cache[9] ?? (TextTable.Cache[9] = Encoding.UTF8.GetString(TextTable.EncodedData, 101, 17)));

    public static string Text10() => (TextTable.Cache[10] ?? (TextTable.Cache[10] = Encoding.UTF8.GetString(TextTable.EncodedData, 118, 16)));

    /// <summary>
    /// Named accessors use the same scheme as the numbered ones; lengths are byte counts, so a
    /// string with multi-byte characters has fewer characters than its length.
    /// </summary>
    public static string AggregationCreationError() => (TextTable.Cache[11] ?? (TextTable.Cache[11] = Encoding.UTF8.GetString(TextTable.EncodedData, 134, 47)));

    /// <summary>
    /// Used as the parameter names for the null checks in AggregateHistory.
    /// </summary>
    public static string HistoryHolderParameter() => (TextTable.Cache[12] ?? (TextTable.Cache[12] = Encoding.UTF8.GetString(TextTable.EncodedData, 181, 13)));

    public static string HistoryParameter() => (TextTable.Cache[13] ?? (TextTable.Cache[13] = Encoding.UTF8.GetString(TextTable.EncodedData, 194, 7)));

    /// <summary>
    /// DirectionKey, DownLabel and UpLabel are written onto columns through SetData by the
    /// processor; AnnulledKey marks a column rewritten by a one-box reversal.
    /// </summary>
    public static string DirectionKey() => (TextTable.Cache[14] ?? (TextTable.Cache[14] = Encoding.UTF8.GetString(TextTable.EncodedData, 201, 5)));

    public static string DownLabel() => (TextTable.Cache[15] ?? (TextTable.Cache[15] = Encoding.UTF8.GetString(TextTable.EncodedData, 206, 4)));

    public static string UpLabel() => (TextTable.Cache[16] ?? (TextTable.Cache[16] = Encoding.UTF8.GetString(TextTable.EncodedData, 210, 2)));

    public static string AnnulledKey() => (TextTable.Cache[17] ?? (TextTable.Cache[17] = Encoding.UTF8.GetString(TextTable.EncodedData, 212, 11)));

    public static string Text18() => (TextTable.Cache[18] ?? (TextTable.Cache[18] = Encoding.UTF8.GetString(TextTable.EncodedData, 223, 40)));

    public static string Text19() => (TextTable.Cache[19] ?? (TextTable.Cache[19] = Encoding.UTF8.GetString(TextTable.EncodedData, 263, 40)));

    public static string Text20() => (TextTable.Cache[20] ?? (TextTable.Cache[20] = Encoding.UTF8.GetString(TextTable.EncodedData, 303, 7)));

    public static string Text21() => (TextTable.Cache[21] ?? (TextTable.Cache[21] = Encoding.UTF8.GetString(TextTable.EncodedData, 310, 2)));

    public static string Text22() => (TextTable.Cache[22] ?? (TextTable.Cache[22] = Encoding.UTF8.GetString(TextTable.EncodedData, 312, 7)));

    /// <summary>
    /// The last range, 8 bytes from offset 319, ends at 327, the full length of the array.
    /// </summary>
    public static string Text23() => (TextTable.Cache[23] ?? (TextTable.Cache[23] = Encoding.UTF8.GetString(TextTable.EncodedData, 319, 8)));

    /// <summary>
    /// Runs once before any accessor, filling the byte array and the cache before either is read.
    /// </summary>
    static TextTable()
    {
      byte[] numArray = new byte[327]
      {
        (byte) 249,
        (byte) 223,
        (byte) 201,
        (byte) 219,
        (byte) 218,
        (byte) 202,
        (byte) 222,
        (byte) 131,
        (byte) 199,
        (byte) 219,
        (byte) 197,
        (byte) 229,
        (byte) 199,
        (byte) 211,
        (byte) 197,
        (byte) 236,
        (byte) 206,
        (byte) 222,
        (byte) 213,
        (byte) 153,
        (byte) 197,
        (byte) 159,
        (byte) 232,
        (byte) 212,
        (byte) 209,
        (byte) 216,
        (byte) 195,
        (byte) 253,
        (byte) 211,
        (byte) 209,
        (byte) 192,
        (byte) 149,
        (byte) 183,
        (byte) 171,
        (byte) 164,
        (byte) 169,
        (byte) 218,
        (byte) 230,
        (byte) 239,
        (byte) 230,
        (byte) 241,
        (byte) 209,
        (byte) 233,
        (byte) 230,
        (byte) 238,
        (byte) 243,
        (byte) 164,
        (byte) 184,
        (byte) 186,
        (byte) 183,
        (byte) 184,
        (byte) 201,
        (byte) 236,
        (byte) 246,
        (byte) 255,
        (byte) 248,
        (byte) 178,
        (byte) 174,
        (byte) 176,
        (byte) 189,
        (byte) 182,
        (byte) 193,
        (byte) 251,
        (byte) 249,
        (byte) 159,
        (byte) 134,
        (byte) 141,
        (byte) 201,
        (byte) 211,
        (byte) 207,
        (byte) 192,
        (byte) 205,
        (byte) 179,
        (byte) 150,
        (byte) 143,
        (byte) 149,
        (byte) 131,
        (byte) 166,
        (byte) 151,
        (byte) 150,
        (byte) 159,
        (byte) 143,
        (byte) 174,
        (byte) 150,
        (byte) 146,
        (byte) 138,
        (byte) 145,
        (byte) 152,
        (byte) 210,
        (byte) 206,
        (byte) 208,
        (byte) 221,
        (byte) 214,
        (byte) 163,
        (byte) 157,
        (byte) 150,
        (byte) 161,
        (byte) 184,
        (byte) 232,
        (byte) 244,
        (byte) 238,
        (byte) 227,
        (byte) 236,
        (byte) 130,
        (byte) 178,
        (byte) 166,
        (byte) 174,
        (byte) 136,
        (byte) 168,
        (byte) 179,
        (byte) 161,
        (byte) 183,
        (byte) 191,
        (byte) 168,
        (byte) 172,
        (byte) 249,
        (byte) 227,
        (byte) 255,
        (byte) 240,
        (byte) 253,
        (byte) 148,
        (byte) 166,
        (byte) 190,
        (byte) 181,
        (byte) 191,
        (byte) 185,
        (byte) 179,
        (byte) 135,
        (byte) 75,
        (byte) 95,
        (byte) 77,
        (byte) 9,
        (byte) 19,
        (byte) 15,
        (byte) 111,
        (byte) 76,
        (byte) 76,
        (byte) 67,
        (byte) 84,
        (byte) 1,
        (byte) 69,
        (byte) 85,
        (byte) 65,
        (byte) 68,
        (byte) 78,
        (byte) 94,
        (byte) 24,
        (byte) 91,
        (byte) 95,
        (byte) 76,
        (byte) 89,
        (byte) 29,
        (byte) 90,
        (byte) 90,
        (byte) 67,
        (byte) 69,
        (byte) 89,
        (byte) 69,
        (byte) 77,
        (byte) 21,
        (byte) 122,
        (byte) 121,
        (byte) 103,
        (byte) 106,
        (byte) 107,
        (byte) 124,
        (byte) 127,
        (byte) 98,
        (byte) 112,
        (byte) 35,
        (byte) 102,
        (byte) 110,
        (byte) 116,
        (byte) 39,
        (byte) 116,
        (byte) 96,
        (byte) 104,
        (byte) 114,
        (byte) 119,
        (byte) 125,
        (byte) 62,
        (byte) 119,
        (byte) 117,
        (byte) 110,
        (byte) 102,
        (byte) 124,
        (byte) 98,
        (byte) 104,
        (byte) 94,
        (byte) 120,
        (byte) 120,
        (byte) 113,
        (byte) 15,
        (byte) 25,
        (byte) 32,
        (byte) 0,
        (byte) 29,
        (byte) 27,
        (byte) 3,
        (byte) 31,
        (byte) 27,
        (byte) 23,
        (byte) 18,
        (byte) 4,
        (byte) 8,
        (byte) 3,
        (byte) 0,
        (byte) 10,
        (byte) 13,
        (byte) 21,
        (byte) 13,
        (byte) 9,
        (byte) 49,
        (byte) 17,
        (byte) 25,
        (byte) 46,
        (byte) 6,
        (byte) 22,
        (byte) 0,
        (byte) 51,
        (byte) 23,
        (byte) 20,
        (byte) 31,
        (byte) 64,
        (byte) 121,
        (byte) 122,
        (byte) 125,
        (byte) 122,
        (byte) 125,
        (byte) 13,
        (byte) 123,
        (byte) 116,
        (byte) 123,
        (byte) 116,
        (byte) 1,
        (byte) 121,
        (byte) 7,
        (byte) 118,
        (byte) 0,
        (byte) 4,
        (byte) 109,
        (byte) 110,
        (byte) 28,
        (byte) 111,
        (byte) 106,
        (byte) 102,
        (byte) 100,
        (byte) 104,
        (byte) 107,
        (byte) 107,
        (byte) 22,
        (byte) 99,
        (byte) 23,
        (byte) 18,
        (byte) 23,
        (byte) 99,
        (byte) 147,
        (byte) 239,
        (byte) 152,
        (byte) 159,
        (byte) 236,
        (byte) 237,
        (byte) 153,
        (byte) 152,
        (byte) 146,
        (byte) 147,
        (byte) 148,
        (byte) 149,
        (byte) 228,
        (byte) 146,
        (byte) 148,
        (byte) 148,
        (byte) 251,
        (byte) 140,
        (byte) 128,
        (byte) 136,
        (byte) 255,
        (byte) 252,
        (byte) 249,
        (byte) 252,
        (byte) 128,
        (byte) 242,
        (byte) 133,
        (byte) 130,
        (byte) 134,
        (byte) 131,
        (byte) 245,
        (byte) 243,
        (byte) 189,
        (byte) 187,
        (byte) 206,
        (byte) 177,
        (byte) 189,
        (byte) 184,
        (byte) 190,
        (byte) 187,
        (byte) 178,
        (byte) 193,
        (byte) 183,
        (byte) 182,
        (byte) 179,
        (byte) 198,
        (byte) 188,
        (byte) 199,
        (byte) 251,
        (byte) 233,
        (byte) 220,
        (byte) 248,
        (byte) 234,
        (byte) 254,
        (byte) 176,
        (byte) 189,
        (byte) 218,
        (byte) 250,
        (byte) 247,
        (byte) 249,
        (byte) 182,
        (byte) 170,
        (byte) 180,
        (byte) 185,
        (byte) 202,
        (byte) 167,
        (byte) 135,
        (byte) 158,
        (byte) 206,
        (byte) 210,
        (byte) 204
      };
      // Bytes stay masked until the loop below has run over the whole array.
      TextTable.EncodedData = numArray;
      // Size matches the 24 accessors, counting the named ones among Text0 to Text23.
      TextTable.Cache = new string[24];
      // Each byte is XORed with its own index and with 170; XOR with the same values is its own
      // inverse, and the index term makes equal plain bytes at different positions differ in
      // storage.
      for (int index = 0; index < TextTable.EncodedData.Length; ++index)
		 TextTable.EncodedData[index] = (byte) ((uint) TextTable.EncodedData[index] ^ (uint) index ^ 170U);
    }
  }
}
