/*
 * Appends a provider's history items to a delimited text file, one line per bar, last-trade or
 * tick item. The header is chosen once at construction from the item type and is written only when
 * the file did not exist before a save. Each SaveHistory call opens the file in append mode, so
 * repeated calls add rows under a single header.
 */
using System;
using System.Globalization;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace HistoryExporterPlugin;
internal sealed class HistoryFileReceiver(string filePath, Type itemType) : IHistoryDataReceiver
{
	private readonly string filePath = filePath;

	/// <summary>
	/// Matches on exact type equality, so a subclass of a listed type falls to the default arm. An
	/// unsupported type therefore throws at construction, before any file is touched.
	/// </summary>
	private readonly string header = itemType switch
	{
		Type t when t == typeof(HistoryItemBar) => Resources.ResourceKeys.BarHeader(),
		Type t when t == typeof(HistoryItemLast) => Resources.ResourceKeys.LastHeader(),
		Type t when t == typeof(HistoryItemTick) => Resources.ResourceKeys.TickHeader(),
		_ => throw new Exception(Resources.ResourceKeys.UnsupportedTypePrefix() + itemType)
	};

	public void SaveHistory(HistoryHolder historyFromProvider)
	{
		// For a bare file name this is empty, so no directory is created and the file lands in the
		// working directory.
		string directoryName = Path.GetDirectoryName(filePath);
		if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
		{
			Directory.CreateDirectory(directoryName);
		}
		// Checked before opening because FileMode.Append creates the file. Checking afterwards
		// would always find it and never write the header.
		bool isNewFile = !File.Exists(filePath);
		using (FileStream fileStream = new FileStream(filePath, FileMode.Append, FileAccess.Write))
		{
			using (StreamWriter streamWriter = new StreamWriter(fileStream))
			{
				if (isNewFile)
				{
					streamWriter.WriteLine(header);
				}
				string separator = Resources.ResourceKeys.Separator();
				foreach (IHistoryItem item in historyFromProvider.History)
				{
					// Field order must match the header chosen for the same type. An unknown item
					// throws mid-loop, and rows already written in this call still reach the file
					// when the writer is disposed.
					string text = item switch
					{
						HistoryItemBar historyItemBar => historyItemBar.Close.ToString(CultureInfo.InvariantCulture) + separator
							+ historyItemBar.High.ToString(CultureInfo.InvariantCulture) + separator
							+ historyItemBar.Low.ToString(CultureInfo.InvariantCulture) + separator
							+ historyItemBar.Median.ToString(CultureInfo.InvariantCulture) + separator
							+ historyItemBar.Open.ToString(CultureInfo.InvariantCulture) + separator
							+ ((HistoryItem)historyItemBar).TimeLeft.ToString(Resources.ResourceKeys.TimeLeftFormat(), CultureInfo.InvariantCulture) + separator
							+ historyItemBar.TimeRight.ToString(Resources.ResourceKeys.TimeRightFormat()) + separator
							+ historyItemBar.Typical.ToString(CultureInfo.InvariantCulture) + separator
							+ historyItemBar.Volume.ToString(CultureInfo.InvariantCulture) + separator
							+ historyItemBar.QuoteAssetVolume.ToString(CultureInfo.InvariantCulture) + separator
							+ historyItemBar.Weighted.ToString(CultureInfo.InvariantCulture),
						HistoryItemLast historyItemLast => historyItemLast.AggressorFlag.ToString() + separator
							+ historyItemLast.Price.ToString(CultureInfo.InvariantCulture) + separator
							+ historyItemLast.Volume.ToString(CultureInfo.InvariantCulture) + separator
							+ ((HistoryItem)historyItemLast).TimeLeft.ToString(Resources.ResourceKeys.TimeLeftFormat(), CultureInfo.InvariantCulture),
						HistoryItemTick historyItemTick => historyItemTick.Ask.ToString(CultureInfo.InvariantCulture) + separator
							+ historyItemTick.AskSize.ToString(CultureInfo.InvariantCulture) + separator
							+ historyItemTick.Bid.ToString(CultureInfo.InvariantCulture) + separator
							+ historyItemTick.BidSize.ToString(CultureInfo.InvariantCulture) + separator
							+ ((HistoryItem)historyItemTick).TimeLeft.ToString(Resources.ResourceKeys.TimeLeftFormat(), CultureInfo.InvariantCulture),
						_ => throw new ArgumentException(Resources.ResourceKeys.UnknownHistoryItem())
					};
					streamWriter.WriteLine(text);
				}
				streamWriter.Flush();
				fileStream.Flush();
			}
		}
	}
}
