/*
 * Holds message texts and expected thumbprints as one byte array that the static constructor
 * transforms in place when the type loads; each accessor decodes its UTF-8 slice on its first call
 * and caches it. The runtime finishes the static constructor before any accessor runs, so every
 * slice is read only after the transform.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Messages
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal class MessageStrings
	{
		/// <summary>
		/// All texts lie back to back here; the accessors' offsets index into the array after the
		/// constructor's pass.
		/// </summary>
		internal static byte[] encodedBytes;

		/// <summary>
		/// One slot per accessor index; null means the text has not been decoded yet.
		/// </summary>
		internal static string[] cachedStrings;

		/// <summary>
		/// Decodes length bytes from offset as UTF-8 and caches the result so later calls skip
		/// decoding.
		/// </summary>
		private static string Decode(int index, int offset, int length)
		{
			string str = Encoding.UTF8.GetString(encodedBytes, offset, length);
			cachedStrings[index] = str;
			return str;
		}

		public static string CoreLibraryFileName()
		{
			// Slices are contiguous: this one covers bytes 0 to 10, the next starts at 11, and the
			// last, 201 plus 40, ends at 241, the array length.
			return cachedStrings[0] ?? Decode(0, 0, 11);
		}

		public static string AggregationMismatchPrefix()
		{
			return cachedStrings[1] ?? Decode(1, 11, 22);
		}

		public static string SamePeriodPrefix()
		{
			return cachedStrings[2] ?? Decode(2, 33, 18);
		}

		public static string SamePeriodSuffix()
		{
			return cachedStrings[3] ?? Decode(3, 51, 29);
		}

		public static string HistoryHolderParamName()
		{
			return cachedStrings[4] ?? Decode(4, 80, 13);
		}

		public static string HistoryParamName()
		{
			return cachedStrings[5] ?? Decode(5, 93, 7);
		}

		public static string SourcePeriodPrefix()
		{
			return cachedStrings[6] ?? Decode(6, 100, 19);
		}

		public static string RequestedSeparator()
		{
			return cachedStrings[7] ?? Decode(7, 119, 6);
		}

		public static string UnsupportedAggregationPrefix()
		{
			return cachedStrings[8] ?? Decode(8, 125, 36);
		}

		public static string CoreThumbprint()
		{
			return cachedStrings[9] ?? Decode(9, 161, 40);
		}

		public static string PluginThumbprint()
		{
			return cachedStrings[10] ?? Decode(10, 201, 40);
		}

		static MessageStrings()
		{
			// Eleven slots, matching accessor indexes 0 through 10.
			cachedStrings = new string[11];
			encodedBytes = new byte[241]
			{
				249, 223, 201, 219, 218, 202, 222, 131, 199, 219,
				197, 232, 200, 209, 197, 201, 211, 223, 152, 216,
				217, 216, 206, 216, 213, 210, 196, 216, 217, 217,
				148, 152, 170, 194, 230, 234, 225, 253, 254, 232,
				225, 247, 160, 241, 227, 245, 237, 234, 254, 181,
				184, 185, 253, 254, 242, 253, 230, 179, 241, 246,
				241, 229, 241, 242, 139, 159, 141, 201, 154, 134,
				143, 134, 194, 139, 137, 146, 146, 136, 150, 156,
				146, 146, 139, 141, 145, 141, 133, 181, 157, 159,
				148, 148, 132, 191, 157, 134, 190, 164, 186, 176,
				141, 160, 185, 161, 166, 227, 174, 174, 178, 231,
				165, 162, 168, 190, 191, 184, 170, 186, 252, 253,
				180, 161, 191, 188, 246, 158, 186, 163, 75, 71,
				65, 77, 14, 92, 67, 88, 80, 64, 69, 1,
				78, 78, 87, 81, 85, 73, 65, 25, 95, 88,
				91, 79, 87, 84, 81, 69, 95, 88, 90, 15,
				42, 62, 59, 56, 59, 60, 63, 79, 53, 58,
				57, 54, 71, 63, 69, 52, 94, 90, 47, 44,
				90, 41, 40, 36, 42, 38, 41, 41, 80, 37,
				85, 80, 41, 93, 81, 45, 94, 89, 46, 47,
				87, 86, 80, 81, 82, 83, 38, 80, 74, 74,
				57, 78, 70, 78, 61, 62, 55, 50, 66, 48,
				67, 68, 68, 65, 11, 13, 127, 121, 8, 119,
				127, 122, 112, 117, 112, 3, 113, 112, 113, 4,
				98
			};
			// Each byte is XORed with its own index and with 0xAA, so index 0 is changed by 0xAA
			// alone and index 1 by both 1 and 0xAA.
			for (int i = 0; i < encodedBytes.Length; i++)
			{
				encodedBytes[i] = (byte)(encodedBytes[i] ^ i ^ 0xAA);
			}
		}
	}
}
