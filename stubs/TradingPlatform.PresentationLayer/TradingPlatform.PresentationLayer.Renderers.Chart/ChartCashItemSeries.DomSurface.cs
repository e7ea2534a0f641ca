// Stand-in for the trading platform's API: a chart series made for a chart over a range: the indexes of its bars
// (kept once set, else all of them), its blocks of bars, its indexes counted again when its history grows, and the
// bar of a screen index.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCashItemSeries
    {
        private List<int> indexList;

        public ChartCashItemSeries(Chart chart, CashItem cashItem, DateTime from, DateTime to, ChartCashItemSeriesSettings settings, ChartHistoryRangeMode customRange)
            : this(cashItem)
        {
            this.Chart = chart;
            this.settings = settings ?? this.settings;
        }

        public ChartCashItemSeriesSettings settings = new ChartCashItemSeriesSettings();

        protected CashItem cashItem => this.CashItem;

        public bool UseRecalcIndicesSmart { get; set; } = true;

        protected virtual bool FastTimeConverting => false;

        public List<long> ZeroTimes { get; set; }

        protected List<ChartCashItemSeriesDataBlock> dataBlocks = new List<ChartCashItemSeriesDataBlock>();

        public List<int> FIndexList
        {
            get => this.indexList ?? Enumerable.Range(0, this.CashItem.Count).ToList();
            set => this.indexList = value;
        }

        public virtual void RecalculateIndices() => this.indexList = null;

        /// <summary>The history index (from the oldest) of the bar at a screen index, or -1 when it has none.</summary>
        public int GetIndex(int index, ChartCashItemSeriesGetIndexType type)
        {
            var indexes = this.FIndexList;
            return index >= 0 && index < indexes.Count ? indexes[index] : -1;
        }
    }
}
