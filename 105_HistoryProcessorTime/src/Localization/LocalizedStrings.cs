/*
 * Supplies the message and integrity-check strings from one byte array that the static constructor
 * transforms in place once. Each accessor decodes a fixed UTF-8 slice on its first call and caches
 * the result in textCache under its own index. The slices sit back to back: each offset is the
 * previous offset plus its length, ending at 273.
 */
namespace Localization
{
	using System;
	using System.Text;

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
	internal class LocalizedStrings
	{
		internal static System.Byte[] encodedBytes;
		/// <summary>
		/// Stores the decoded text before returning it. Because callers test the cache with ??,
		/// later calls skip decoding, and two threads racing only decode the same text twice.
		/// </summary>
		private static System.String Decode(System.Int32 index, System.Int32 offset, System.Int32 length)
		{
			System.String text = Encoding.UTF8.GetString(encodedBytes, offset, length);
			textCache[index] = text;
			return text;
		}
		/// <summary>
		/// Eleven slots, indexes 0 to 10, one for each accessor below.
		/// </summary>
		internal static System.String[] textCache = new System.String[11];
		public static System.String SignedFileName()
		{
			return textCache[0] ?? Decode(0, 0, 11);
		}
		public static System.String UnsupportedAggregationPrefix()
		{
			return textCache[1] ?? Decode(1, 11, 22);
		}
		public static System.String TickPeriodNotSupported()
		{
			return textCache[2] ?? Decode(2, 33, 62);
		}
		public static System.String HistoryHolderName()
		{
			return textCache[3] ?? Decode(3, 95, 13);
		}
		public static System.String HistoryName()
		{
			return textCache[4] ?? Decode(4, 108, 7);
		}
		public static System.String PeriodTooLargePrefix()
		{
			return textCache[5] ?? Decode(5, 115, 19);
		}
		public static System.String PeriodTooLargeSeparator()
		{
			return textCache[6] ?? Decode(6, 134, 11);
		}
		public static System.String UnknownAggregationPrefix()
		{
			return textCache[7] ?? Decode(7, 145, 36);
		}
		public static System.String MessageQuoteName()
		{
			return textCache[8] ?? Decode(8, 181, 12);
		}
		public static System.String SignedFileThumbprint()
		{
			// A 40-character slice, compared in SignatureGuard against upper-cased certificate
			// thumbprints.
			return textCache[9] ?? Decode(9, 193, 40);
		}
		public static System.String PublisherThumbprint()
		{
			return textCache[10] ?? Decode(10, 233, 40);
		}
		/// <summary>
		/// The static constructor runs before any accessor reads the array, so decoding always sees
		/// transformed bytes.
		/// </summary>
		static LocalizedStrings()
		{
			encodedBytes = new System.Byte[]{249, 223, 201, 219, 218, 202, 222, 131, 199, 219, 197, 232, 200, 209, 197, 201, 211, 223, 152, 216, 217, 216, 206, 216, 213, 210, 196, 216, 217, 217, 148, 152, 170, 194, 230, 234, 225, 253, 254, 232, 225, 247, 160, 241, 227, 245, 237, 234, 254, 181, 184, 205, 247, 242, 249, 189, 243, 244, 247, 227, 243, 240, 245, 225, 133, 153, 200, 138, 143, 129, 140, 153, 194, 130, 135, 134, 148, 130, 131, 132, 142, 158, 216, 141, 151, 156, 151, 221, 154, 154, 131, 133, 153, 133, 141, 157, 163, 184, 188, 166, 188, 182, 132, 162, 174, 167, 165, 179, 142, 174, 183, 177, 181, 169, 161, 154, 177, 170, 176, 185, 242, 189, 191, 165, 246, 182, 179, 167, 79, 76, 73, 93, 75, 15, 12, 79, 67, 81, 83, 1, 64, 85, 75, 72, 26, 114, 86, 79, 95, 83, 85, 89, 18, 64, 95, 68, 68, 84, 81, 21, 98, 98, 123, 125, 97, 125, 117, 45, 99, 100, 103, 115, 99, 96, 101, 113, 115, 116, 118, 35, 62, 114, 121, 110, 97, 114, 119, 116, 71, 98, 123, 97, 15, 94, 91, 88, 91, 92, 95, 47, 85, 90, 89, 86, 39, 95, 37, 84, 62, 58, 79, 76, 58, 73, 72, 68, 74, 70, 73, 73, 48, 69, 53, 48, 9, 125, 113, 13, 126, 121, 14, 15, 119, 118, 112, 113, 114, 115, 6, 112, 106, 106, 25, 110, 102, 110, 29, 30, 23, 18, 98, 16, 99, 100, 100, 97, 235, 237, 159, 153, 232, 151, 159, 154, 144, 149, 144, 227, 145, 144, 145, 228, 130};
			for (System.Int32 index = 0; index < encodedBytes.Length; index++)
			{
				// Each byte is XORed with its own position and with 170; for example, the byte at
				// index 1 becomes b ^ 1 ^ 170. Any change to the array must keep this
				// position-dependent step in mind.
				encodedBytes[index] = (System.Byte)(encodedBytes[index] ^ index ^ 170);
			}
		}
	}
}
