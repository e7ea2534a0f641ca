/*
 * Holds five UI strings packed into one byte array. The static constructor restores the array in
 * place, and each accessor then decodes its fixed UTF-8 slice on first request and caches it for
 * later calls.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace PluginText
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal class StringTable
	{
		/// <summary>
		/// After the static constructor runs, this holds five back-to-back slices; each offset is
		/// the previous offset plus its length, e.g. 21+16=37, 37+7=44, 44+5=49, and 49+6 ends at
		/// 55.
		/// </summary>
		internal static byte[] EncodedBytes;

		internal static string[] CachedStrings;

		/// <summary>
		/// Stores the decoded slice in its slot so the ?? in each accessor skips decoding from then
		/// on.
		/// </summary>
		private static string GetString(int index, int offset, int length)
		{
			string result = Encoding.UTF8.GetString(EncodedBytes, offset, length);
			CachedStrings[index] = result;
			return result;
		}

		public static string PluginName()
		{
			return CachedStrings[0] ?? GetString(0, 0, 21);
		}

		public static string PluginTitle()
		{
			return CachedStrings[1] ?? GetString(1, 21, 16);
		}

		public static string DropDownId()
		{
			return CachedStrings[2] ?? GetString(2, 37, 7);
		}

		public static string UpdateButtonId()
		{
			return CachedStrings[3] ?? GetString(3, 44, 5);
		}

		public static string CloseButtonId()
		{
			return CachedStrings[4] ?? GetString(4, 49, 6);
		}

		static StringTable()
		{
			CachedStrings = new string[5];
			EncodedBytes = new byte[55]
			{
				252, 206, 218, 218, 199, 192, 194, 222, 239, 194,
				206, 192, 193, 194, 214, 245, 214, 206, 223, 208,
				208, 233, 217, 207, 193, 218, 223, 223, 197, 151,
				217, 212, 228, 234, 239, 236, 252, 249, 233, 255,
				241, 234, 239, 239, 231, 247, 244, 233, 227, 248,
				249, 247, 253, 250, 240
			};
			// XORs each byte with its own index and 0xAA; the type initializer finishes this
			// before any accessor can read the array.
			for (int i = 0; i < EncodedBytes.Length; i++)
			{
				EncodedBytes[i] = (byte)(EncodedBytes[i] ^ i ^ 0xAA);
			}
		}
	}
}
