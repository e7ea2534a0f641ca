// Stand-in for the trading platform's API: a scalper control made of renderers (columns, header, strips): its data model,
// filled from the symbol's book on each timer tick (with the ladder's rows: their side of the book and what else each
// price is), the renderers laid out on a resize and drawn in their order, the theme and language handed on to them, and
// the mouse events handed on to them, with what a column asks after one (the mouse captured, the rows rebuilt, drawn
// again) and its cursor.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Model;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Model;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper
{
    public abstract partial class ScalperControlBase : IRenderer
    {
        private bool initialized;
        protected Level2ModelBase model;

        public List<ScalperRendererBase> Renderers { get; } = new List<ScalperRendererBase>();

        public ScalperGeneralSettings GeneralSettings { get; } = new ScalperGeneralSettings();

        /// <summary>Places the renderers in the control (here: the model's rows take the control's height).</summary>
        protected virtual void LayoutRenderers()
        {
            if (this.model != null)
                this.model.Height = this.Bounds.Height - this.TopMargin;
        }

        private void LayoutIfInitialized()
        {
            if (this.initialized)
                this.LayoutRenderers();
        }

        protected virtual void ProcessMouseMove(ScalperMouseNativeEventArgs e)
        {
            foreach (var renderer in this.Renderers.Where(r => r.Visible && r.UseMouseMove).ToList())
                renderer.ProcessMouseMove(e);
            if (this.RendererAt(e.Location) is ScalperIndicatorBase column)
                this.NativeControl.CursorNative = column.GetCursor(e.Location);
            this.AfterMouse(e);
        }

        protected virtual void ProcessMouseUp(ScalperMouseNativeEventArgs e)
        {
            foreach (var renderer in this.Renderers.ToList())
                renderer.ProcessMouseUp(e);
            this.NativeControl.ReleaseMouseCapture();
            this.RedrawBuffer();
        }

        /// <summary>The shown renderer under that point, or null.</summary>
        protected ScalperRendererBase RendererAt(Point location) => this.Renderers.FirstOrDefault(r => r.Visible && r.Rectangle.Contains(location));

        /// <summary>Does what a renderer asked after a mouse event.</summary>
        private void AfterMouse(ScalperMouseNativeEventArgs e)
        {
            if (e.NeedMouseCapture)
                this.NativeControl.CaptureMouse();
            if (e.NeedRecalculateItems)
                this.OnTimerTick();
            if (e.NeedRedraw)
                this.RedrawBuffer();
        }

        public override void OnThemeChanged()
        {
            base.OnThemeChanged();
            foreach (var renderer in this.Renderers.ToList())
                renderer.OnThemeChanged();
            this.RedrawBuffer();
        }

        /// <summary>The VWAP's price, marked on its row (NaN: none).</summary>
        protected virtual double VwapPrice => double.NaN;

        /// <summary>The model's rows for the ladder's rows: each row's side of the book and what else its price is.</summary>
        private List<ScalperDataItemBase> ItemsOf(Symbol symbol, List<ScalperRow> rows, DepthOfMarketAggregatedCollections book)
        {
            double bestBid = book.Bids.Length > 0 ? symbol.RoundPriceToTickSize(book.Bids[0].Price) : double.NaN;
            double bestAsk = book.Asks.Length > 0 ? symbol.RoundPriceToTickSize(book.Asks[0].Price) : double.NaN;
            var flags = new (double Price, ScalperDataItemAdditionalType Flag)[]
            {
                (bestBid, ScalperDataItemAdditionalType.BestBid),
                (bestAsk, ScalperDataItemAdditionalType.BestAsk),
                (this.model.CorrectLastPrice, ScalperDataItemAdditionalType.Last),
                (this.model.CurrentHigh, ScalperDataItemAdditionalType.High),
                (this.model.CurrentLow, ScalperDataItemAdditionalType.Low),
                (symbol.RoundPriceToTickSize(this.VwapPrice), ScalperDataItemAdditionalType.Vwap),
                (symbol.RoundPriceToTickSize(symbol.PrevSettlement), ScalperDataItemAdditionalType.PrevSettlementPrice),
            };
            return rows.Select(row => new ScalperDataItemBase
            {
                Price = row.Price,
                Type = row.Price >= bestAsk ? ScalperDataItemType.Ask : row.Price <= bestBid ? ScalperDataItemType.Bid : ScalperDataItemType.Spread,
                AdditionalType = flags.Where(f => f.Price == row.Price).Aggregate(ScalperDataItemAdditionalType.None, (all, f) => all | f.Flag),
            }).ToList();
        }

        protected virtual void ProcessMouseEnter(EventArgs e) => this.RedrawBuffer();

        private ScalperMouseNativeEventArgs ArgsOf(BusinessLayer.Native.NativeMouseEventArgs e) => new ScalperMouseNativeEventArgs(e, this.RowAt(e.Y)?.Price ?? double.NaN);
    }
}
