// Stand-in for the trading platform's API: the ladder's side of its data model: the rows that the scalper control shows
// (built by the control on each tick), the day's high and low, the last trade's price and size, the sizes traded per
// price since the last reset, the row under a height, the control's auto-centering, and scrolling the rows.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Model;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Model
{
    public partial class Level2ModelBase
    {
        /// <summary>The ladder's rows, highest price first.</summary>
        public List<ScalperDataItemBase> Items { get; set; } = new List<ScalperDataItemBase>();

        /// <summary>Called with the new symbol when the model takes another one.</summary>
        public Action<Symbol> IsSymbolChanged { get; set; }

        /// <summary>Called with the rows to scroll by (positive: the rows move down, to higher prices).</summary>
        public Action<int> Scrolled { get; set; }

        public double CurrentHigh => this.Symbol == null ? double.NaN : this.Symbol.RoundPriceToTickSize(this.Symbol.High);

        public double CurrentLow => this.Symbol == null ? double.NaN : this.Symbol.RoundPriceToTickSize(this.Symbol.Low);

        /// <summary>The last trade's price on the rows' price steps.</summary>
        public double CorrectLastPrice => this.Symbol == null ? double.NaN : this.Symbol.RoundPriceToTickSize(this.Symbol.Last);

        /// <summary>The last trade's size.</summary>
        public double CurrentSize => this.Symbol?.LastSize ?? double.NaN;

        public RecentCumulativeLevelsCache RecentCumulativeLevelsCache { get; } = new RecentCumulativeLevelsCache();

        public bool CalculateHighLowBySession { get; set; }

        public ChartHistoryType HighLowBySessionHistoryType { get; set; }

        public AutoCenteringMode AutoCenteringMode { get; set; }

        public bool PauseScrollAnimation { get; set; }

        /// <summary>The index of the row at that height, the rows starting at the top given.</summary>
        public int PixelToIndex(int top, int y) => this.Tick_HeightPixel <= 0 ? 0 : (int)Math.Floor((y - top) / (double)this.Tick_HeightPixel);

        /// <summary>The price of the row at that height, or NaN outside the rows.</summary>
        public double PixelToPrice(int top, int y)
        {
            int index = this.PixelToIndex(top, y);
            var items = this.Items;
            return index >= 0 && index < items.Count ? items[index].Price : double.NaN;
        }

        public void ShiftDown(int rows) => this.Scrolled?.Invoke(rows);

        public void ShiftUp(int rows) => this.Scrolled?.Invoke(-rows);
    }
}
