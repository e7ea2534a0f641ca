/*
 * Holds a fixed set of UI strings as one byte array and hands each out through its own accessor.
 * The static constructor runs once, before any member is used, and turns the stored bytes into
 * UTF-8 text in place. Each accessor reads one fixed slice of that array. The first call builds
 * the string and stores it in the shared cache slot for that accessor, and later calls return the
 * stored instance.
 */
namespace ResourceStrings {
  using System.Runtime.InteropServices;
  
  [StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
  internal class StringTable {
      internal static byte[] EncodedData;
      /// <summary>
      /// One slot per accessor, indexed 0 to 11. A null slot means that string has not been built
      /// yet.
      /// </summary>
      internal static string[] Cache;

      static StringTable () {
          Cache = new string[12];
          EncodedData = new byte[] { 229, 255, 248, 249, 194, 218, 203, 196, 204, 230, 206, 213, 195, 213, 132, 234, 238, 235, 214, 220, 201, 146, 210, 220, 223, 214, 195, 208, 192, 210, 215, 212, 228, 232, 237, 229, 222, 206, 222, 204, 207, 198, 212, 196, 212, 211, 205, 209, 214, 222, 204, 220, 198, 203, 211, 246, 209, 169, 204, 214, 255, 227, 248, 244, 136, 198, 186, 156, 128, 129, 137, 159, 190, 129, 149, 136, 138, 131, 151, 185, 200, 152, 160, 204, 188, 177, 176, 173, 174, 194, 172, 146, 154, 158, 145, 155, 190, 151, 188, 172, 188, 162, 165, 163, 163, 175, 156, 165, 163, 177, 161, 169, 181, 171, 181, 188, 176, 171, 128, 141, 160, 182, 163, 180, 184, 163, 181, 161, 67, 68, 70, 101, 79, 86, 73, 95, 126, 115, 76, 84, 65, 10, 77, 75, 73, 103, 108, 92, 93, 87, 82, 84, 81, 82, 92, 109, 121, 99, 100, 101, 102, 126, 111, 96, 96, 83, 67, 89, 82, 83, 108, 116, 97, 110, 106, 43, 121, 104, 91, 120, 112, 124, 121, 113, 92, 118, 103, 49, 120, 118, 121, 112 };
          // Each byte is XORed with its own index and with 170, so the result depends on position.
          // The array is changed in place, and every slice read in Decode relies on this pass
          // having run first.
          for (int position = 0; position < EncodedData.Length; position++)
              EncodedData[position] = (byte)(EncodedData[position] ^ position ^ 170);
      }

      /// <summary>
      /// Builds the string from bytes offset to offset+length-1 and stores it in Cache[index] as
      /// the expression's value. That is how the `??` in each accessor caches it.
      /// </summary>
      private static string Decode (int index, int offset, int length) => Cache[index] = System.Text.Encoding.UTF8.GetString (EncodedData, offset, length);
      /// <summary>
      /// Slices follow one another without gaps. Here bytes 0–8 give this string and the next
      /// accessor starts at 9.
      /// </summary>
      public static string PluginName () => Cache[0] ?? Decode (0, 0, 9);
      public static string PluginTitle () => Cache[1] ?? Decode (1, 9, 9);
      public static string RenameBoxId () => Cache[2] ?? Decode (2, 18, 8);
      public static string SubmitButtonId () => Cache[3] ?? Decode (3, 26, 4);
      public static string CancelButtonId () => Cache[4] ?? Decode (4, 30, 6);
      public static string OtpHolderParam () => Cache[5] ?? Decode (5, 36, 9);
      public static string TitleParam () => Cache[6] ?? Decode (6, 45, 5);
      public static string RenameKeyParam () => Cache[7] ?? Decode (7, 50, 4);
      public static string SubmitText () => Cache[8] ?? Decode (8, 54, 2);
      /// <summary>
      /// This is the longest slice, 122 bytes. The label and button translations in the plugin use
      /// it as their shared context.
      /// </summary>
      public static string LocalizationContext () => Cache[9] ?? Decode (9, 56, 122);
      public static string CancelText () => Cache[10] ?? Decode (10, 178, 6);
      public static string DefaultHeaderKey () => Cache[11] ?? Decode (11, 184, 8);
  }
}
