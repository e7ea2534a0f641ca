/*
 * Holds the plugin's strings as one byte array that is transformed once in the static constructor
 * and then read out in pieces on demand. Each accessor names a fixed cache slot, byte offset and
 * byte length. Its first call decodes those bytes as UTF-8 and stores the result in the slot, and
 * later calls return the stored string. The ranges follow one another without gaps from offset 0
 * to 472, and the 19 slots match the 19 accessors, so slots and ranges must be changed together.
 */
using System.Runtime.InteropServices;

namespace Resources;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
class StringTable
{
	#region Static Variables
	/// <summary>
	/// Holds the transformed bytes once the static constructor finishes; accessor offsets index
	/// into this array.
	/// </summary>
	internal static byte[] encryptedData;
	#endregion Static Variables

	#region Cache
	/// <summary>
	/// Stays null at an index until that accessor first runs.
	/// </summary>
	internal static string[] decodedCache;
	#endregion Cache

	#region Static Methods
	static StringTable()
	{
		// Must hold the highest accessor index plus one (18 + 1 = 19), or Decode throws when
		// storing.
		decodedCache = new string[19];
		encryptedData = new byte[] { 235, 219, 216, 197, 199, 204, 205, 217, 203, 204, 206, 237, 201, 196, 207, 192, 222, 235, 212, 204, 217, 214, 210, 252, 194, 195, 220, 216, 213, 214, 192, 220, 229, 229, 168, 229, 225, 236, 231, 232, 230, 247, 229, 249, 242, 197, 235, 253, 239, 245, 244, 246, 253, 244, 249, 229, 251, 231, 223, 255, 195, 249, 248, 250, 137, 128, 160, 136, 128, 139, 128, 136, 144, 179, 161, 179, 167, 170, 161, 177, 191, 169, 143, 144, 144, 155, 147, 138, 173, 135, 153, 133, 154, 146, 171, 129, 175, 179, 188, 136, 190, 191, 160, 164, 161, 162, 180, 168, 169, 169, 228, 172, 169, 251, 180, 182, 189, 180, 185, 185, 145, 233, 140, 150, 191, 163, 184, 180, 72, 6, 122, 92, 64, 65, 73, 95, 126, 65, 85, 72, 74, 67, 87, 121, 8, 88, 96, 12, 124, 113, 112, 109, 110, 2, 108, 82, 90, 94, 81, 91, 126, 87, 124, 108, 124, 98, 101, 99, 99, 111, 92, 101, 99, 113, 97, 105, 117, 107, 117, 124, 112, 107, 64, 77, 96, 118, 99, 116, 120, 99, 117, 97, 3, 4, 6, 37, 15, 22, 9, 31, 62, 51, 12, 20, 1, 74, 13, 11, 9, 39, 44, 28, 29, 23, 18, 20, 17, 18, 28, 45, 55, 7, 4, 25, 35, 40, 41, 61, 39, 32, 34, 1, 45, 32, 43, 36, 34, 23, 40, 48, 61, 50, 54, 5, 31, 47, 44, 49, 59, 48, 49, 37, 63, 56, 58, 25, 197, 200, 195, 204, 202, 255, 192, 216, 197, 202, 206, 143, 197, 212, 193, 203, 206, 222, 202, 230, 206, 214, 210, 135, 222, 210, 210, 212, 218, 242, 218, 193, 239, 249, 168, 217, 199, 193, 182, 250, 227, 241, 238, 232, 232, 224, 190, 233, 251, 249, 253, 245, 206, 243, 253, 233, 244, 252, 226, 252, 182, 224, 245, 230, 202, 135, 135, 138, 133, 138, 136, 205, 134, 150, 133, 193, 146, 136, 196, 140, 148, 154, 155, 141, 151, 137, 149, 137, 139, 221, 208, 161, 154, 146, 149, 134, 175, 235, 173, 167, 186, 170, 190, 237, 182, 171, 165, 225, 181, 162, 167, 176, 168, 178, 172, 160, 254, 143, 149, 147, 242, 176, 191, 181, 179, 247, 160, 186, 10, 72, 71, 71, 90, 70, 66, 88, 71, 3, 89, 78, 83, 85, 4, 82, 85, 73, 83, 23, 107, 81, 80, 82, 81, 88, 117, 73, 95, 67, 20, 69, 102, 106, 124, 111, 97, 125, 97, 72, 108, 119, 101, 115, 38, 87, 77, 75, 58, 109, 121, 117, 107, 122, 93, 109, 98, 127, 121, 114, 119, 99, 125, 122, 4, 39, 7, 10, 5, 63, 37, 35, 50, 42, 46, 65, 15, 20, 68, 12, 20, 24, 23, 11, 12, 26, 31, 9 };
		// Each byte is XORed with its own position and 170; for example, a 0 at position 2 becomes
		// 0 ^ 2 ^ 170 = 168. The static constructor runs once per type, so the bytes are not
		// transformed twice.
		for (int i = 0; i < encryptedData.Length; i++) { encryptedData[i] = (byte)(encryptedData[i] ^ i ^ 170); }
	}

	/// <summary>
	/// The length counts bytes, not characters, because the range is decoded as UTF-8. A range
	/// running past the array end makes GetString throw before anything is cached.
	/// </summary>
	private static string Decode(int index, int offset, int length)
	{
		string s = System.Text.Encoding.UTF8.GetString(encryptedData, offset, length);
		decodedCache[index] = s;
		return s;
	}
	#endregion Static Methods

	#region Accessors
	/// <summary>
	/// The ?? returns a cached string without decoding; for example, TitleKey first decodes the 18
	/// bytes at offsets 23–40 into slot 1, and later calls return that slot.
	/// </summary>
	public static string PluginName() => decodedCache[0] ?? Decode(0, 0, 23);

	public static string TitleKey() => decodedCache[1] ?? Decode(1, 23, 18);

	public static string TextBoxId() => decodedCache[2] ?? Decode(2, 41, 7);

	public static string UnlockButtonId() => decodedCache[3] ?? Decode(3, 48, 6);

	public static string ExitButtonId() => decodedCache[4] ?? Decode(4, 54, 4);

	public static string UnlockCallbackKey() => decodedCache[5] ?? Decode(5, 58, 15);

	public static string TextParamKey() => decodedCache[6] ?? Decode(6, 73, 9);

	public static string HeaderSelector() => decodedCache[7] ?? Decode(7, 82, 17);

	public static string HeaderText() => decodedCache[8] ?? Decode(8, 99, 21);

	public static string LocalizationContext() => decodedCache[9] ?? Decode(9, 120, 150);

	public static string SubheaderSelector() => decodedCache[10] ?? Decode(10, 270, 15);

	public static string SubheaderText() => decodedCache[11] ?? Decode(11, 285, 10);

	public static string DescriptionSelector() => decodedCache[12] ?? Decode(12, 295, 13);

	public static string DescriptionText() => decodedCache[13] ?? Decode(13, 308, 96);

	public static string UnlockText() => decodedCache[14] ?? Decode(14, 404, 6);

	public static string ExitText() => decodedCache[15] ?? Decode(15, 410, 13);

	public static string EmptyPasswordMessage() => decodedCache[16] ?? Decode(16, 423, 15);

	public static string PasswordSettingKey() => decodedCache[17] ?? Decode(17, 438, 18);

	/// <summary>
	/// The last range ends at 456 + 16 = 472. A new string needs its bytes appended at that offset,
	/// a new slot index and a larger cache array.
	/// </summary>
	public static string WrongPasswordMessage() => decodedCache[18] ?? Decode(18, 456, 16);
	#endregion Accessors
}
