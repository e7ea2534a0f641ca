/*
 * Supplies the plugin's strings from one masked byte table: the static constructor unmasks the
 * table in place once, and each accessor decodes its own slice as UTF-8 on its first call, then
 * returns the cached string. Slices sit back to back, each starting where the previous one ends,
 * and the last, 220 plus 13, ends at the table's final byte, 233.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Resources
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal class StringTable
	{
		/// <summary>
		/// Every accessor's offset and count index into this array, so inserting or removing bytes
		/// shifts every later slice.
		/// </summary>
		internal static byte[] EncodedData;

		/// <summary>
		/// Each slot stays null until its accessor first decodes. An accessor must pass the same
		/// index it reads, or it would either decode on every call or return another accessor's
		/// string.
		/// </summary>
		internal static string[] CachedStrings;

		/// <summary>
		/// Reads count bytes starting at offset as UTF-8 and stores the result at index, so the
		/// caller's null-coalescing check returns the cached value next time.
		/// </summary>
		private static string Decode(int index, int offset, int count)
		{
			string value = Encoding.UTF8.GetString(StringTable.EncodedData, offset, count);
			StringTable.CachedStrings[index] = value;
			return value;
		}

		public static string PluginName()
		{
			return StringTable.CachedStrings[0] ?? StringTable.Decode(0, 0, 21);
		}

		public static string SelectedDateParameter()
		{
			return StringTable.CachedStrings[1] ?? StringTable.Decode(1, 21, 9);
		}

		public static string ScriptPrefix()
		{
			return StringTable.CachedStrings[2] ?? StringTable.Decode(2, 30, 4);
		}

		public static string ControlName()
		{
			return StringTable.CachedStrings[3] ?? StringTable.Decode(3, 34, 10);
		}

		public static string SetDateScript()
		{
			return StringTable.CachedStrings[4] ?? StringTable.Decode(4, 44, 35);
		}

		public static string DateFormat()
		{
			return StringTable.CachedStrings[5] ?? StringTable.Decode(5, 79, 1);
		}

		public static string ScriptSuffix()
		{
			return StringTable.CachedStrings[6] ?? StringTable.Decode(6, 80, 3);
		}

		public static string RootElement()
		{
			return StringTable.CachedStrings[7] ?? StringTable.Decode(7, 83, 0);
		}

		public static string StartDateParameter()
		{
			return StringTable.CachedStrings[8] ?? StringTable.Decode(8, 83, 7);
		}

		public static string MinDateScript()
		{
			return StringTable.CachedStrings[9] ?? StringTable.Decode(9, 90, 45);
		}

		public static string EndDateParameter()
		{
			return StringTable.CachedStrings[10] ?? StringTable.Decode(10, 135, 7);
		}

		public static string MaxDateScript()
		{
			return StringTable.CachedStrings[11] ?? StringTable.Decode(11, 142, 45);
		}

		public static string SelectEventName()
		{
			return StringTable.CachedStrings[12] ?? StringTable.Decode(12, 187, 12);
		}

		public static string SelectEventToken()
		{
			return StringTable.CachedStrings[13] ?? StringTable.Decode(13, 199, 8);
		}

		public static string TargetTypeName()
		{
			return StringTable.CachedStrings[14] ?? StringTable.Decode(14, 207, 5);
		}

		public static string SelectedDateFormat()
		{
			return StringTable.CachedStrings[15] ?? StringTable.Decode(15, 212, 8);
		}

		public static string DateSetterParameter()
		{
			return StringTable.CachedStrings[16] ?? StringTable.Decode(16, 220, 13);
		}

		static StringTable()
		{
			// Seventeen slots cover indices 0 to 16, one for each accessor.
			StringTable.CachedStrings = new string[17];
			StringTable.EncodedData = new byte[]
			{
				238, 202, 220, 204, 254, 198, 207, 198, 199, 209, 240, 206, 214, 210, 212, 245, 214, 206, 223, 208,
				208, 239, 253, 239, 243, 254, 245, 229, 243, 229, 144, 157, 173, 168, 236, 232, 250, 234, 252, 228,
				225, 232, 229, 243, 161, 174, 170, 225, 251, 239, 253, 233, 247, 252, 247, 248, 224, 187, 183, 226,
				243, 227, 208, 244, 158, 142, 207, 197, 206, 129, 137, 154, 194, 167, 129, 149, 131, 207, 195, 170,
				221, 210, 209, 180, 151, 145, 184, 156, 134, 150, 215, 216, 216, 147, 149, 129, 175, 187, 161, 170,
				165, 170, 190, 229, 229, 172, 176, 181, 175, 168, 170, 226, 246, 251, 255, 180, 183, 177, 152, 188,
				166, 182, 247, 253, 246, 185, 177, 162, 10, 111, 73, 93, 75, 7, 11, 96, 67, 91, 100, 64,
				82, 66, 3, 12, 20, 95, 89, 77, 91, 79, 85, 94, 89, 86, 66, 25, 17, 88, 68, 65,
				99, 100, 102, 46, 34, 47, 43, 96, 99, 123, 68, 96, 114, 98, 35, 41, 58, 117, 125, 110,
				62, 91, 125, 105, 119, 59, 55, 98, 115, 123, 113, 118, 30, 14, 12, 45, 15, 27, 9, 2,
				12, 0, 8, 0, 8, 0, 1, 19, 27, 23, 13, 28, 51, 80, 24, 82, 11, 10, 9, 8,
				35, 39, 48, 52, 30, 14, 23, 8, 13, 27, 5, 2, 12
			};
			// Byte i is XORed with the key i XOR 170; for example, index 5 uses key 175. The key
			// depends only on the position and XOR undoes itself, so this loop must run exactly
			// once before any decode.
			for (int index = 0; index < StringTable.EncodedData.Length; index++)
			{
				StringTable.EncodedData[index] ^= (byte)(index ^ 170);
			}
		}
	}
}
