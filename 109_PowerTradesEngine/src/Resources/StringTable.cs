/*
 * Holds five strings used elsewhere, going by their accessors and callers: a file name, two error
 * messages and two certificate thumbprints. They are kept as one byte array that the static
 * constructor transforms in place, XOR-ing each byte with its index and 0xAA. Each accessor reads
 * a fixed slice of the transformed bytes as UTF-8 on its first call and caches the string in its
 * own slot, so later calls return the cached instance. The slices are contiguous: slot 0 covers
 * bytes 0 to 10, slot 1 bytes 11 to 61, slot 2 bytes 62 to 117, slot 3 bytes 118 to 157 and slot 4
 * bytes 158 to 197.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Resources
{
	/// <summary>
	/// The class has no instance fields, so this layout attribute has nothing to arrange.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal class StringTable
	{
		/// <summary>
		/// Filled and transformed once in the static constructor; GetString reads slices of it from
		/// then on, so any later change would make fresh reads disagree with strings already
		/// cached.
		/// </summary>
		internal static byte[] EncodedBytes;
		/// <summary>
		/// One slot per accessor, each null until its first read.
		/// </summary>
		internal static string[] CachedStrings;

		/// <summary>
		/// Offset and length count bytes, not characters, so each slice must cover whole UTF-8
		/// sequences to read back intact.
		/// </summary>
		private static string GetString(int slot, int offset, int length)
		{
			string str = Encoding.UTF8.GetString(EncodedBytes, offset, length);
			// Concurrent first calls may each build the string; the last write wins, and all the
			// writes hold equal text.
			CachedStrings[slot] = str;
			return str;
		}

		static StringTable()
		{
			// Five slots, one for each accessor, indexed 0 to 4.
			int n = 0x0005;
			CachedStrings = new string[n];
			// The array must hold at least 198 bytes, because the last slice starts at 158 and
			// runs for 40.
			EncodedBytes = new byte[]{
				249                                      ,
				223                                      ,
				201                                      ,
				219                                      ,
				218                                      ,
				202                                      ,
				222                                      ,
				131                                      ,
				199                                      ,
				219                                      ,
				197                                      ,
				241                                      ,
				201                                      ,
				208                                      ,
				193                                      ,
				215                                      ,
				154                                      ,
				239                                      ,
				202                                      ,
				216                                      ,
				218                                      ,
				218                                      ,
				207                                      ,
				157                                      ,
				211                                      ,
				212                                      ,
				215                                      ,
				195                                      ,
				211                                      ,
				208                                      ,
				213                                      ,
				193                                      ,
				229                                      ,
				249                                      ,
				168                                      ,
				234                                      ,
				239                                      ,
				225                                      ,
				236                                      ,
				249                                      ,
				162                                      ,
				226                                      ,
				231                                      ,
				230                                      ,
				244                                      ,
				226                                      ,
				227                                      ,
				228                                      ,
				238                                      ,
				254                                      ,
				184                                      ,
				251                                      ,
				255                                      ,
				237                                      ,
				188                                      ,
				245                                      ,
				251                                      ,
				224                                      ,
				228                                      ,
				254                                      ,
				228                                      ,
				238                                      ,
				196                                      ,
				250                                      ,
				157                                      ,
				142                                      ,
				154                                      ,
				201                                      ,
				186                                      ,
				157                                      ,
				141                                      ,
				137                                      ,
				135                                      ,
				144                                      ,
				192                                      ,
				128                                      ,
				129                                      ,
				128                                      ,
				150                                      ,
				128                                      ,
				157                                      ,
				154                                      ,
				140                                      ,
				150                                      ,
				140                                      ,
				223                                      ,
				159                                      ,
				156                                      ,
				156                                      ,
				211                                      ,
				145                                      ,
				150                                      ,
				145                                      ,
				133                                      ,
				145                                      ,
				146                                      ,
				171                                      ,
				191                                      ,
				173                                      ,
				233                                      ,
				161                                      ,
				161                                      ,
				160                                      ,
				180                                      ,
				226                                      ,
				175                                      ,
				161                                      ,
				178                                      ,
				178                                      ,
				180                                      ,
				228                                      ,
				173                                      ,
				179                                      ,
				168                                      ,
				172                                      ,
				182                                      ,
				172                                      ,
				166                                      ,
				233                                      ,
				238                                      ,
				227                                      ,
				230                                      ,
				227                                      ,
				226                                      ,
				148                                      ,
				224                                      ,
				237                                      ,
				236                                      ,
				29                                      ,
				106                                      ,
				16                                      ,
				104                                      ,
				31                                      ,
				107                                      ,
				109                                      ,
				26                                      ,
				23                                      ,
				103                                      ,
				22                                      ,
				21                                      ,
				31                                      ,
				31                                      ,
				17                                      ,
				28                                      ,
				2                                      ,
				125                                      ,
				10                                      ,
				120                                      ,
				123                                      ,
				124                                      ,
				10                                      ,
				4                                      ,
				118                                      ,
				3                                      ,
				6                                      ,
				115                                      ,
				116                                      ,
				2                                      ,
				1                                      ,
				5                                      ,
				58                                      ,
				63                                      ,
				60                                      ,
				75                                      ,
				59                                      ,
				63                                      ,
				61                                      ,
				76                                      ,
				53                                      ,
				59                                      ,
				49                                      ,
				64                                      ,
				69                                      ,
				66                                      ,
				69                                      ,
				55                                      ,
				91                                      ,
				46                                      ,
				43                                      ,
				41                                      ,
				42                                      ,
				94                                      ,
				90                                      ,
				42                                      ,
				34                                      ,
				85                                      ,
				40                                      ,
				34                                      ,
				33                                      ,
				37                                      ,
				34                                      ,
				37                                      ,
				40                                      ,
				92                                      ,
				95                                      ,
				92                                      ,
				47                                      ,
				87                                      ,
			};

			// The transform runs once, because a static constructor runs once per type.
			int num = 0x0000;
			while ((num < EncodedBytes.Length))
			{
				// The key depends on position: index 0 uses 0xAA, index 5 uses 5 ^ 0xAA = 0xAF,
				// and index 0xAA uses 0. From index 256 the cast to byte would repeat the keys,
				// but the table ends before then.
				EncodedBytes[num] = (byte)(EncodedBytes[num] ^ num ^ 0xAA);
				num++;
			}
		}

		public static string SignedFileName()
		{
			// The ?? means GetString runs only while the slot is null; slice at offset 0, length
			// 11.
			return CachedStrings[0x0000] ?? StringTable.GetString(0x0000, 0x0000, 0x000B);
		}

		public static string AggregationTypeError()
		{
			// Offset 11, length 51, ending at byte 61, right after slot 0.
			return CachedStrings[0x0001] ?? StringTable.GetString(0x0001, 0x000B, 0x0033);
		}

		public static string HistoryTypeError()
		{
			// Offset 62, length 56, ending at byte 117.
			return CachedStrings[0x0002] ?? StringTable.GetString(0x0002, 0x003E, 0x0038);
		}

		public static string PrimaryThumbprint()
		{
			// Offset 118, length 40, ending at byte 157; the result is compared with an
			// upper-cased thumbprint.
			return CachedStrings[0x0003] ?? StringTable.GetString(0x0003, 0x0076, 0x0028);
		}

		public static string SecondaryThumbprint()
		{
			// Offset 158, length 40, ending at byte 197, the last byte the slices use.
			return CachedStrings[0x0004] ?? StringTable.GetString(0x0004, 0x009E, 0x0028);
		}
	}
}
