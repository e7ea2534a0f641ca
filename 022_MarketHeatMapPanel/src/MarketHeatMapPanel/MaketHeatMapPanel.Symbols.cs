/*
 * Adds a symbol under its cache key unless that key is already present. In live mode it subscribes
 * the symbol, and in history mode a manual add queues a load that advances the progress tracker.
 * Adds restored from settings (manual false) load nothing here.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace MarketHeatMapPanel
{
	public partial class MaketHeatMapPanel
	{
		private void AddSymbol(Symbol symbol, bool manual = true)
		{
			if (!aSymbols.ContainsKey(symbol.GetCacheKey()))
			{
				var item = new RSymbol()
				{
					Symbol = symbol,
					Source = source,
					DataType = DataMode,
				};

				if (dataMode == EData.Live)
				{
					Subscribe(symbol);
				}
				else if (dataMode == EData.History)
				{
					if (manual)
					{
						actionProcessor.Push(() =>
						{
							item.LoadHistory(SelectedHistoryDate, cancelUpdate.Token);
							iterationProcessReport.Advance();
						});
					}
				}

				aSymbols[symbol.GetCacheKey()] = item;
				cellStorage.Add(item);
			}
		}
	}
}
