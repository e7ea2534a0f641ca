/*
 * Holds a byte table that the static constructor decodes once, in place. Each accessor passes a
 * slot index plus a fixed offset and length, and gets that slice back as UTF-8 text. The decoded
 * string is kept in one of six cache slots, so later calls to the same accessor skip decoding.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Security
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal class StringResources
	{
		internal static byte[] EncodedBytes;

		internal static string[] CachedStrings;

		static StringResources()
		{
			CachedStrings = new string[6];
			EncodedBytes = new byte[] { 249, 223, 201, 219, 218, 202, 222, 131, 199, 219, 197, 232, 200, 209, 197, 201, 211, 223, 152, 216, 217, 216, 206, 216, 213, 210, 196, 216, 217, 217, 148, 152, 170, 227, 225, 250, 250, 224, 254, 244, 202, 236, 236, 229, 227, 245, 204, 236, 233, 239, 247, 235, 231, 170, 175, 172, 167, 160, 163, 211, 161, 174, 173, 162, 171, 211, 169, 216, 170, 174, 219, 216, 166, 213, 212, 216, 222, 210, 221, 221, 188, 201, 185, 188, 189, 201, 197, 185, 194, 197, 178, 179, 195, 194, 196, 197, 254, 255, 138, 252, 254, 254, 141, 250, 250, 242, 129, 130, 131, 134, 246, 132, 239, 232, 232, 237, 159, 153, 235, 237, 148, 235, 227, 230, 228, 225, 228, 151, 29, 28, 29, 104, 22 };
			// Each byte is XORed with its own index and a constant, so the same value encodes
			// differently at different positions; every later read sees the decoded table.
			for (int i = 0; i < EncodedBytes.Length; i++)
				EncodedBytes[i] = (byte)(EncodedBytes[i] ^ i ^ 170);
		}

		static string Decode(int index, int offset, int length)
		{
			// Slices sit end to end: each accessor's offset is the previous accessor's offset plus
			// length, so changing one length shifts every slice after it.
			string h = Encoding.UTF8.GetString(EncodedBytes, offset, length);
			// The cache write is not locked, so two threads may decode the same slot at once; both
			// produce the same string.
			CachedStrings[index] = h;
			return h;
		}

		public static string FileName()
		{
			return CachedStrings[0] ?? Decode(0, 0, 11);
		}

		public static string AggregationError()
		{
			return CachedStrings[1] ?? Decode(1, 11, 22);
		}

		public static string HistoryHolderName()
		{
			return CachedStrings[2] ?? Decode(2, 33, 13);
		}

		public static string HistoryName()
		{
			return CachedStrings[3] ?? Decode(3, 46, 7);
		}

		public static string PrimaryThumbprint()
		{
			return CachedStrings[4] ?? Decode(4, 53, 40);
		}

		public static string SecondaryThumbprint()
		{
			return CachedStrings[5] ?? Decode(5, 93, 40);
		}
	}
}
