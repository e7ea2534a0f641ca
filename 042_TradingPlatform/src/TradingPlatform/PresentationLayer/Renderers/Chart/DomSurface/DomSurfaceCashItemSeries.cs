/*
 * Keeps a chart series whose index list maps each loaded history item to its own position,
 * rebuilding it in full or only extending it. After each pass it sets the left and right borders
 * from the first and last history items and replaces the data blocks with one block. The
 * FullRecalculateIndices flag forces the next pass to rebuild and is cleared when that pass
 * finishes.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    public class DomSurfaceCashItemSeries : ChartCashItemSeries
    {
        /// <summary>
        /// Stays set if an exception is swallowed before the end of RecalculateIndices, so the next
        /// pass rebuilds again.
        /// </summary>
        private bool _fullRecalculateIndices;

        public bool FullRecalculateIndices
        {
            get => _fullRecalculateIndices;
            set => _fullRecalculateIndices = value;
        }

        protected override bool FastTimeConverting => true;

        public DomSurfaceCashItemSeries(Chart chart, CashItem newCashItem, DateTime from, DateTime to, ChartCashItemSeriesSettings settings, ChartHistoryRangeMode customRange, bool loadVolumeData = true, object token = null, bool forceReload = false)
            : base(chart, newCashItem, from, to, settings, customRange)
        {
            UseRecalcIndicesSmart = false;
        }

        public override void RecalculateIndices()
        {
            try
            {
                // Empty history leaves the indices, borders and blocks as they were.
                if (cashItem.historicalData.Count == 0)
                    return;
                // A shrunken history also forces a rebuild: 5 indices with 3 items gives [0,1,2].
                if (FullRecalculateIndices || FIndexList.Count > cashItem.historicalData.Count)
                {
                    int[] array = new int[cashItem.historicalData.Count];
                    for (int i = 0; i < cashItem.historicalData.Count; i++)
                        array[i] = i;
                    FIndexList = new List<int>(array);
                }
                else if (FIndexList.Count < cashItem.historicalData.Count)
                {
                    // Only the missing positions are appended: 3 indices with 5 items adds 3 and
                    // 4.
                    for (int index = FIndexList.Count; index < cashItem.historicalData.Count; ++index)
                        FIndexList.Add(index);
                }
                if (ZeroTimes == null || ZeroTimes.Count == 0)
                {
                    ZeroTimes = new List<long>() { 0L };
                }
                LeftRelativeBorder = cashItem.historicalData[0, SeekOriginHistory.Begin].TicksLeft;
                RightRelativeBorder = cashItem.historicalData[0, SeekOriginHistory.End].TicksRight;
                // One block at index 0 starts at the left border.
                ChartCashItemSeriesDataBlock seriesDataBlock = new ChartCashItemSeriesDataBlock(0, LeftRelativeBorder);
                dataBlocks = new List<ChartCashItemSeriesDataBlock>() { seriesDataBlock };
                FullRecalculateIndices = false;
            }
            catch
            {
            }
        }
    }
}
