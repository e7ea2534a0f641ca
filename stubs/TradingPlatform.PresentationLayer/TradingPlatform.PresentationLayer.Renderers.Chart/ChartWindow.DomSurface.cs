// Stand-in for the trading platform's API: a chart window made on its price scales, the renderers that draw in it
// (bottom first), its zoom (a step shows a third fewer or more bars, down to a pixel a bar), the price range it shows
// (fitted to the highs and lows of its bars) and the width of its bars.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartWindow
    {
        public const double SCALE_LIMIT = double.MaxValue;

        private List<ChartBaseRenderer> renderers;

        public ChartWindow(ChartPriceScaleRenderer priceScaleRender, ChartPriceScaleRenderer leftPriceScaleRender)
            : this(priceScaleRender?.Chart)
        {
            this.PriceScaleRenderer = priceScaleRender;
        }

        public ChartPriceScaleRenderer PriceScaleRenderer { get; }

        public List<ChartBaseRenderer> Renderers => this.renderers ??= this.Chart == null ? new List<ChartBaseRenderer>() : new List<ChartBaseRenderer>
        {
            this.Chart.volumeBarsRenderer,
            this.Chart.mainPriceRenderer,
            this.Chart.SpreadRenderer,
            this.Chart.PriceLevelsRenderer,
            this.Chart.DayHighLowRenderer,
            this.Chart.VolumeAnalysisRenderersSet.LeftProfileRenderer,
            this.Chart.VolumeAnalysisRenderersSet.RightProfileRenderer,
            this.Chart.barSelectorRenderer,
            this.Chart.ToolsRenderer,
            this.Chart.TerceraChartTradingToolsRenderer,
        };

        public double i1 => this.Chart?.i1 ?? 0;

        public double FminFloatY { get => this.MinPrice; set => this.MinPrice = value; }

        public double FmaxFloatY { get => this.MaxPrice; set => this.MaxPrice = value; }

        public double FminYTotal { get; set; }

        public double FmaxYTotal { get; set; }

        public virtual bool CanZoomIn => this.im > 1;

        public virtual bool CanZoomOut => this.im < this.Width;

        public virtual void ZoomIn(bool mainStep) => this.im = Math.Max(1, Math.Floor(this.im * (mainStep ? 2.0 / 3 : 0.9)));

        public virtual void ZoomOut(bool mainStep) => this.im = Math.Min(this.Width, Math.Ceiling(this.im * (mainStep ? 1.5 : 1.1)));

        /// <summary>Bars of the given width in pixels (0: the width they have, kept at a pixel or more).</summary>
        public void CheckAndSetXScale(int xScale = 0) => this.im = Math.Max(1, this.Width / Math.Max(1, xScale > 0 ? xScale : Math.Max(1, this.XScale)));

        /// <summary>Fits the prices shown to the highs and lows of the bars shown.</summary>
        public virtual void AutoFit(bool reset = false)
        {
            var cashItem = this.Chart?.MainCashItemSeries?.CashItem;
            if (cashItem == null || cashItem.Count == 0)
                return;
            double max = double.MinValue, min = double.MaxValue;
            for (var i = (int)this.i1; i >= 0 && i > this.i1 - this.im && i < cashItem.Count; i--)
            {
                var item = cashItem[cashItem.Count - 1 - i];
                if (!double.IsNaN(item[PriceType.High]))
                    max = Math.Max(max, item[PriceType.High]);
                if (!double.IsNaN(item[PriceType.Low]))
                    min = Math.Min(min, item[PriceType.Low]);
            }
            if (max < min)
                return;
            this.FminYTotal = this.FminFloatY = min;
            this.FmaxYTotal = this.FmaxFloatY = max;
        }
    }
}
