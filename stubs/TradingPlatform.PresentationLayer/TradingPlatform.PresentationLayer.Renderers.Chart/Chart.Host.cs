// Stand-in for the trading platform's API: the host's half of the chart (042's Chart.cs is the other): its model and
// controller, the renderers it asks for cursors and tooltips, and the main series, which it (re)loads from its symbol's
// history of its aggregation over its range whenever it refreshes.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Controller;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        private readonly List<ChartBaseRenderer> renderers = new List<ChartBaseRenderer>();

        public Chart()
        {
            this.Model = new ChartMvcModel { Aggregation = new HistoryAggregationTime(Period.MIN1) };
            this.Controller = new ChartMvcController(this.Model, () => this.RefreshChart());
        }

        public ChartMvcModel Model { get; }

        public ChartMvcController Controller { get; }

        public IList<SettingItem> Settings { get; set; } = new List<SettingItem>();

        public Symbol Instrument => this.Model.Symbol;

        public BusinessLayer.TimeZone CurrentTimeZone => Core.Instance.TimeUtils.SelectedTimeZone;

        public List<ChartIndicatorRenderer> IndicatorRenderers { get; } = new List<ChartIndicatorRenderer>();

        public ChartCashItemSeries MainCashItemSeries { get; protected set; }

        /// <summary>Loads the symbol's history again (a day back when the model has no range).</summary>
        public virtual void RefreshChart(bool reloadHistory = true)
        {
            if (this.Model.Symbol == null || this.Model.Aggregation == null || !reloadHistory && this.MainCashItemSeries != null)
                return;
            var from = this.Model.Range?.From ?? Core.Instance.TimeUtils.DateTimeUtcNow.AddDays(-1);
            var history = this.Model.Symbol.GetHistory(this.Model.Aggregation, from, this.Model.Range?.To ?? default);
            this.MainCashItemSeries?.CashItem.historicalData.Dispose();
            this.MainCashItemSeries = new ChartCashItemSeries(this.CreateCashItem(history)) { Chart = this };
            this.CallReplaceCacheItemSeries();
            this.TakeQuotes(this.Model.Symbol);
            this.UpdateTradingTools();
        }
    }
}
