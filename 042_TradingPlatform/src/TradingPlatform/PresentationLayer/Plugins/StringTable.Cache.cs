namespace TradingPlatform.PresentationLayer.Plugins
{
	/// <summary>
	/// The repo lacks the table's byte data, so the cache is filled once with each entry's own getter name
	/// (GetString0 gives "GetString0"): keys stay distinct and stable, and no getter reads the missing data.
	/// </summary>
	internal partial class StringTable
	{
		private const int EntryCount = 339;

		static StringTable()
		{
			cache = new string[EntryCount];
			for (int i = 0; i < EntryCount; i++)
				cache[i] = nameof(GetString0).Substring(0, nameof(GetString0).Length - 1) + i;
		}
	}
}
