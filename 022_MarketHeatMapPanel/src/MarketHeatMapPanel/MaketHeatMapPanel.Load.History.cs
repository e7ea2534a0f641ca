/*
 * Reloads historical data for the tracked symbols on the buffered action processor, reports
 * progress and refreshes the cells at the end; each call first cancels any earlier load through
 * RefreshSession.
 */
using System;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;

namespace MarketHeatMapPanel
{
	public partial class MaketHeatMapPanel
	{
		private void LoadSymbolsHistory(bool reloadAll = true)
		{
			RefreshSession();

			actionProcessor.Push(() => // To avoid too many requests at the same time
			{
				iterationProcessReport.Begin(aSymbols.Values.Count, LoadDataDescription);

				var token = cancelUpdate.Token;
				foreach (var symbol in aSymbols.Values)
				{
					if (token.IsCancellationRequested)
						return;

					// With reloadAll false, only symbols that have no historical data yet are
					// loaded.
					if (reloadAll || symbol.HistoricalData is null)
						symbol.LoadHistory(SelectedHistoryDate, token);

					iterationProcessReport.Advance();
				}

				iterationProcessReport.Reset();
				cellStorage.Update();
			});
		}

		private void RefreshSession()
		{
			// Cancel current data
			cancelUpdate?.Cancel();
			// A new source is needed because a cancelled one stays cancelled; the old token stops
			// loops still running.
			cancelUpdate = new CancellationTokenSource();
		}
	}
}
