/*
 * Supplies fixed strings from one byte array. The static constructor restores the bytes by XORing
 * each one with its index and 0xAA. Each accessor decodes its UTF-8 slice on its first call and
 * caches the result in its own slot.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace PluginStrings
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal class StringTable
	{
		/// <summary>
		/// The slices sit end to end: each offset is the previous offset plus its length (0+23=23,
		/// 23+8=31, and so on up to 74+4=78).
		/// </summary>
		internal static byte[] encodedData;

		/// <summary>
		/// There is one slot per accessor, seven in all, and null means the slot is not yet
		/// decoded.
		/// </summary>
		internal static string[] decodedCache = new string[7];

		private static string Decode(int index, int offset, int length)
		{
			string text = Encoding.UTF8.GetString(encodedData, offset, length);
			// The assignment both caches and returns the text. Without locking, two first calls at
			// once may each decode and store equal strings.
			return decodedCache[index] = text;
		}

		public static string ConfirmationPopupPluginTitle()
		{
			return decodedCache[0] ?? Decode(0, 0, 23);
		}

		public static string YesClick()
		{
			return decodedCache[1] ?? Decode(1, 23, 8);
		}

		public static string SendConfirmationPopup()
		{
			return decodedCache[2] ?? Decode(2, 31, 14);
		}

		public static string MessageToPlugin()
		{
			return decodedCache[3] ?? Decode(3, 45, 7);
		}

		public static string SendConfirmationPopupTitle()
		{
			return decodedCache[4] ?? Decode(4, 52, 5);
		}

		public static string PopupHtmlDiv()
		{
			return decodedCache[5] ?? Decode(5, 57, 17);
		}

		public static string Message()
		{
			return decodedCache[6] ?? Decode(6, 74, 4);
		}

		static StringTable()
		{
			encodedData = new byte[78]
			{
				233, 196, 198, 207, 199, 221, 193, 204, 214, 202,
				207, 207, 246, 200, 212, 208, 202, 235, 212, 204,
				217, 214, 210, 254, 243, 255, 252, 243, 247, 244,
				255, 214, 229, 229, 238, 224, 252, 226, 211, 239,
				247, 247, 244, 238, 232, 232, 234, 230, 246, 242,
				251, 242, 232, 254, 240, 232, 247, 240, 255, 255,
				240, 254, 230, 248, 139, 159, 129, 134, 128, 176,
				152, 136, 154, 151, 180, 164, 190, 179
			};
			for (int i = 0; i < encodedData.Length; i++)
			{
				// XOR is its own inverse, so this pass must run exactly once. The static
				// constructor ensures that before any accessor reads the array.
				encodedData[i] = (byte)(encodedData[i] ^ i ^ 0xAA);
			}
		}
	}
}
