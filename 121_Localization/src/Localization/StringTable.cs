/*
 * Keeps the plugin's strings in one byte array and serves each one lazily. The static constructor
 * first restores the array in place with XOR. On its first call, an accessor decodes its own UTF-8
 * byte range and stores the result in its cache slot; later calls return that slot. The accessors
 * rely on the constructor having run, which the runtime ensures before any static member is used.
 */
using System.Text;

namespace Localization
{
	/// <summary>
	/// Таблица строк плагина
	/// </summary>
	internal class StringTable
	{
		/// <summary>
		/// The static constructor restores this array in place, and each accessor reads a fixed
		/// range of it. Changing any string means rewriting its bytes and shifting every later
		/// offset and length.
		/// </summary>
		internal static byte[] encodedData;
		/// <summary>
		/// Holds one slot per accessor, indexed 0 to 19; a null slot means that string has not been
		/// decoded yet.
		/// </summary>
		internal static string[] cache;

		/// <summary>
		/// Turns bytes offset through offset+length-1 into a string and stores it under index, so
		/// later calls to the same accessor skip decoding.
		/// </summary>
		private static string Decode(int index, int offset, int length)
		{
			string value = Encoding.UTF8.GetString(encodedData, offset, length);
			// The accessors check this slot with ?? before calling here, so this store is what
			// turns later calls into plain reads.
			cache[index] = value;
			return value;
		}

		/// <summary>
		/// The ranges are laid end to end: this one covers bytes 0 to 246, and each next accessor
		/// starts where the previous one ended, e.g. 247 + 14 = 261 for the accessor after
		/// ElementIdPlaceholder.
		/// </summary>
		public static string IndexScript() => cache[0] ?? Decode(0, 0, 247);

		public static string ElementIdPlaceholder() => cache[1] ?? Decode(1, 247, 14);

		public static string SelectSectionNamePostfix() => cache[2] ?? Decode(2, 261, 9);

		public static string ButtonRemoveNamePostfix() => cache[3] ?? Decode(3, 270, 7);

		public static string PluginName() => cache[4] ?? Decode(4, 277, 30);

		public static string Title() => cache[5] ?? Decode(5, 307, 16);

		public static string ButtonAdd() => cache[6] ?? Decode(6, 323, 10);

		public static string ButtonOk() => cache[7] ?? Decode(7, 333, 5);

		public static string ButtonCancel() => cache[8] ?? Decode(8, 338, 6);

		public static string DropDownTypes() => cache[9] ?? Decode(9, 344, 12);

		public static string Symbols() => cache[10] ?? Decode(10, 356, 7);

		public static string Types() => cache[11] ?? Decode(11, 363, 30);

		public static string SelectType() => cache[12] ?? Decode(12, 393, 28);

		public static string Callback() => cache[13] ?? Decode(13, 421, 8);

		public static string DataSourcesElement() => cache[14] ?? Decode(14, 429, 10);

		public static string PluginSymbolControllerName() => cache[15] ?? Decode(15, 439, 19);

		public static string PluginWindowMode() => cache[16] ?? Decode(16, 458, 20);

		public static string SelectMode() => cache[17] ?? Decode(17, 478, 13);

		public static string DataSourceElement() => cache[18] ?? Decode(18, 491, 11);

		/// <summary>
		/// This is the last and longest range, starting at 502 and 157 bytes long, so it ends at
		/// byte 658.
		/// </summary>
		public static string LocalizationSource() => cache[19] ?? Decode(19, 502, 157);

		/// <summary>
		/// Runs once, before the first use of any member, so the array is already restored when
		/// Decode reads it.
		/// </summary>
		static StringTable()
		{
			// The size must equal the highest accessor index plus one; an accessor using index 20
			// would throw IndexOutOfRangeException.
			cache = new string[20];
			encodedData = new byte[] { 204, 222, 198, 202, 218, 198, 195, 195, 130, 228, 197, 213, 239, 201, 192, 192, 194, 147, 145, 153, 197, 159, 202, 220, 192, 147, 213, 221, 211, 218, 148, 136, 170, 239, 231, 234, 251, 226, 233, 227, 246, 173, 231, 228, 242, 194, 232, 224, 247, 254, 246, 237, 220, 230, 213, 249, 186, 180, 228, 249, 255, 228, 186, 208, 134, 142, 133, 140, 128, 155, 165, 137, 197, 202, 219, 193, 143, 129, 196, 205, 159, 151, 157, 148, 222, 222, 193, 221, 156, 134, 156, 157, 223, 215, 143, 213, 188, 170, 186, 233, 160, 160, 168, 168, 177, 227, 253, 225, 135, 181, 182, 164, 163, 245, 168, 171, 177, 171, 179, 169, 171, 163, 181, 255, 165, 187, 189, 182, 79, 5, 75, 72, 66, 67, 4, 73, 77, 64, 85, 76, 67, 73, 80, 11, 93, 94, 76, 124, 82, 90, 81, 88, 92, 71, 114, 72, 127, 83, 28, 18, 99, 127, 109, 100, 125, 92, 111, 98, 114, 102, 39, 40, 40, 100, 108, 108, 118, 127, 106, 124, 112, 54, 39, 61, 96, 118, 100, 100, 100, 121, 52, 123, 5, 15, 13, 26, 64, 6, 2, 9, 7, 27, 47, 7, 78, 2, 8, 0, 23, 82, 67, 89, 3, 95, 25, 17, 1, 22, 80, 10, 86, 5, 17, 1, 63, 57, 38, 105, 99, 126, 119, 109, 63, 99, 61, 97, 1, 34, 48, 12, 52, 63, 61, 33, 118, 118, 103, 41, 58, 58, 35, 127, 19, 59, 49, 56, 207, 197, 220, 224, 202, 149, 207, 197, 199, 192, 203, 195, 201, 223, 158, 215, 223, 214, 215, 207, 219, 235, 213, 222, 217, 214, 194, 229, 215, 199, 209, 230, 239, 255, 252, 224, 224, 232, 255, 222, 225, 241, 229, 228, 232, 215, 232, 240, 253, 242, 246, 208, 234, 250, 241, 238, 178, 240, 229, 226, 226, 248, 249, 252, 144, 142, 154, 136, 138, 139, 191, 148, 143, 129, 143, 141, 149, 134, 148, 149, 150, 130, 155, 152, 144, 156, 153, 145, 159, 156, 148, 130, 165, 146, 152, 144, 169, 191, 167, 187, 157, 182, 161, 175, 173, 175, 179, 128, 176, 166, 173, 169, 187, 185, 180, 188, 141, 166, 177, 191, 189, 191, 153, 165, 179, 186, 151, 189, 75, 69, 79, 76, 122, 86, 92, 72, 81, 112, 69, 77, 67, 68, 80, 64, 94, 104, 65, 84, 92, 80, 80, 116, 70, 86, 93, 114, 94, 86, 90, 82, 111, 95, 113, 121, 107, 76, 77, 65, 78, 65, 65, 66, 77, 110, 112, 96, 119, 104, 75, 122, 113, 111, 121, 78, 107, 126, 114, 126, 122, 100, 88, 122, 5, 0, 29, 25, 62, 3, 25, 10, 11, 13, 55, 40, 40, 35, 43, 50, 37, 43, 55, 42, 55, 43, 53, 50, 60, 44, 36, 40, 38, 50, 39, 16, 38, 46, 43, 61, 39, 32, 34, 0, 45, 39, 37, 36, 42, 34, 41, 32, 52, 47, 17, 45, 59, 50, 31, 103, 14, 20, 57, 37, 58, 54, 54, 120, 248, 222, 198, 199, 203, 221, 240, 207, 215, 202, 204, 197, 213, 251, 150, 198, 226, 142, 250, 247, 242, 239, 224, 140, 238, 208, 220, 216, 211, 217, 192, 233, 254, 238, 250, 228, 231, 225, 237, 225, 222, 231, 229, 247, 227, 235, 235, 245, 247, 254, 246, 237, 194, 207, 238, 248, 225, 246, 254, 229, 247, 227, 253, 250, 132, 167, 137, 144, 139, 157, 176, 189, 142, 150, 135, 204, 143, 137, 151, 185, 169, 152, 138, 156, 155, 145, 143, 161, 166, 154, 147, 154, 147, 133, 135, 161, 171, 187, 173, 154, 171, 187, 184, 164, 172, 164, 179, 146, 165, 181, 161, 160, 180, 135, 140, 176, 189, 180, 185, 175, 134, 178, 160, 180, 133, 178, 160, 161, 67, 69, 79, 90, 125, 76, 94, 72, 71, 77, 112, 77, 83, 64, 77, 75, 20, 88, 75 };
			for (int i = 0; i < encodedData.Length; i++)
			{
				// XORs with both the position and a constant. Applying the same step again would
				// bring back the stored form, so this loop must run exactly once, which the static
				// constructor ensures.
				encodedData[i] = (byte)(encodedData[i] ^ i ^ 170);
			}
		}
	}
}
