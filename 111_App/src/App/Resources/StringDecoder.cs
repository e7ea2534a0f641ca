/*
 * Holds a table of encoded UTF-8 bytes and hands out thirteen strings, each taken from a fixed
 * slice of that table. A static constructor transforms the whole table in place before any
 * accessor runs. Each accessor then returns its cached string, or on its first call decodes its
 * slice through Decode, which stores the result in that accessor's own DecodedCache slot. The
 * slices follow one another with no gaps: each offset is the previous offset plus its length,
 * ending at byte 208.
 */
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace App.Resources
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal class StringDecoder
	{
		/// <summary>
		/// The static constructor rewrites every byte, so these stored values are never read as
		/// text directly.
		/// </summary>
		internal static byte[] EncodedBytes = new byte[]
		{
			248,
			206,
			198,
			200,
			195,
			202,
			252,
			193,
			215,
			196,
			201,
			207,
			244,
			194,
			202,
			196,
			215,
			222,
			214,
			220,
			201,
			146,
			210,
			220,
			223,
			214,
			195,
			208,
			192,
			210,
			215,
			212,
			228,
			232,
			237,
			229,
			222,
			206,
			222,
			204,
			207,
			198,
			212,
			196,
			212,
			211,
			205,
			209,
			214,
			222,
			219,
			216,
			210,
			211,
			222,
			220,
			209,
			216,
			196,
			212,
			206,
			195,
			199,
			244,
			156,
			142,
			171,
			211,
			178,
			168,
			133,
			153,
			142,
			130,
			130,
			204,
			180,
			146,
			138,
			139,
			159,
			137,
			164,
			155,
			139,
			150,
			144,
			153,
			129,
			175,
			194,
			146,
			174,
			194,
			182,
			187,
			134,
			155,
			148,
			248,
			146,
			172,
			160,
			164,
			167,
			173,
			180,
			157,
			178,
			162,
			182,
			168,
			179,
			181,
			185,
			181,
			130,
			187,
			185,
			171,
			183,
			191,
			191,
			161,
			187,
			178,
			186,
			161,
			118,
			123,
			90,
			76,
			93,
			74,
			66,
			89,
			67,
			87,
			73,
			78,
			72,
			107,
			69,
			92,
			95,
			73,
			100,
			105,
			82,
			74,
			91,
			16,
			91,
			93,
			67,
			109,
			98,
			82,
			87,
			93,
			100,
			98,
			107,
			104,
			98,
			83,
			94,
			104,
			108,
			98,
			109,
			100,
			86,
			107,
			113,
			98,
			115,
			117,
			68,
			75,
			123,
			113,
			125,
			112,
			119,
			67,
			124,
			100,
			113,
			126,
			122,
			59,
			9,
			24,
			43,
			8,
			0,
			12,
			9,
			1,
			44,
			6,
			23,
			65,
			8,
			6,
			9,
			0
		};

		/// <summary>
		/// Holds one slot per accessor, indices 0 to 12; a null slot means that string has not been
		/// decoded yet.
		/// </summary>
		internal static string[] DecodedCache = new string[13];

		static StringDecoder()
		{
			for (int index = 0; index < EncodedBytes.Length; index++)
			{
				// Mixing in the position makes equal stored bytes decode differently at different
				// positions. Applying this XOR a second time would restore the stored values, so
				// it relies on the static constructor running only once.
				EncodedBytes[index] = (byte)(EncodedBytes[index] ^ index ^ 170);
			}
		}

		/// <summary>
		/// Length counts bytes, not characters, because a UTF-8 character can take several bytes.
		/// </summary>
		private static string Decode(int index, int offset, int length)
		{
			string value = Encoding.UTF8.GetString(EncodedBytes, offset, length);
			DecodedCache[index] = value;
			return value;
		}

		public static string PluginName()
		{
			// Takes bytes 0 to 11; the next slice starts at 12.
			return DecodedCache[0] ?? Decode(0, 0, 12);
		}

		public static string WindowTitle()
		{
			return DecodedCache[1] ?? Decode(1, 12, 6);
		}

		public static string NewNameTextBoxId()
		{
			return DecodedCache[2] ?? Decode(2, 18, 8);
		}

		public static string StartButtonId()
		{
			return DecodedCache[3] ?? Decode(3, 26, 4);
		}

		public static string CancelButtonId()
		{
			return DecodedCache[4] ?? Decode(4, 30, 6);
		}

		public static string RenamableKey()
		{
			return DecodedCache[5] ?? Decode(5, 36, 9);
		}

		public static string CustomTitleKey()
		{
			return DecodedCache[6] ?? Decode(6, 45, 5);
		}

		public static string OnStartKey()
		{
			return DecodedCache[7] ?? Decode(7, 50, 8);
		}

		public static string LabelKey()
		{
			return DecodedCache[8] ?? Decode(8, 58, 4);
		}

		public static string StartText()
		{
			return DecodedCache[9] ?? Decode(9, 62, 4);
		}

		public static string LocalizationScope()
		{
			// This is the longest slice, 128 bytes from offset 66. Several localization calls pass
			// it as their scope, so caching spares them repeated decoding.
			return DecodedCache[10] ?? Decode(10, 66, 128);
		}

		public static string CancelText()
		{
			return DecodedCache[11] ?? Decode(11, 194, 6);
		}

		public static string NewNameLabel()
		{
			// This is the last slice, bytes 200 to 207.
			return DecodedCache[12] ?? Decode(12, 200, 8);
		}
	}
}
