// Stand-in for the trading platform's API: the plate of a trading object (an order) on the chart: its parts (collapse
// glyph, close glyph, price label, stop-loss and take-profit previews, OCO glyph, backdrop) laid out from its location,
// their hover, the mouse that it captures, its collapse (a press on its glyph), its price line, and its stop-loss or
// take-profit preview dragged to a price while it holds the mouse and handed on where it is released.
using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Tools.View.TradingTools.Controls
{
    public abstract class TradingObjectControl
    {
        protected readonly TradingToolBaseStyle tradingToolStyle;
        protected readonly BracketsTradingToolStyle bracketsTradingToolStyle;
        protected readonly TradingButtonController glyphController = new TradingButtonController();
        protected readonly TradingButtonController closeGlyphController = new TradingButtonController();
        protected readonly TradingButtonController ocoGlyphController = new TradingButtonController();
        protected readonly TradingTextRectangle priceController = new TradingTextRectangle(false);
        protected readonly TradingSlTpPreviewController slPreviewController;
        protected readonly TradingSlTpPreviewController tpPreviewController;
        protected readonly ShadowController shadowController = new ShadowController();
        protected readonly string invalidPriceText = nameof(invalidPriceText);
        private ChartWindow window;

        protected TradingObjectControl(TradingToolBaseStyle style, BracketsTradingToolStyle bracketsStyle)
        {
            this.tradingToolStyle = style;
            this.bracketsTradingToolStyle = bracketsStyle;
            this.slPreviewController = new TradingSlTpPreviewController(bracketsStyle.StopLoss, "SL");
            this.tpPreviewController = new TradingSlTpPreviewController(bracketsStyle.TakeProfit, "TP");
        }

        /// <summary>A stop-loss price was chosen with its preview (dragged and released on the right side of the line).</summary>
        public event Action<double> SlPriceSelected;

        /// <summary>A take-profit price was chosen with its preview.</summary>
        public event Action<double> TpPriceSelected;

        /// <summary>Its close glyph was pressed.</summary>
        public event Action CloseClicked;

        /// <summary>Where its plate starts (top left).</summary>
        public Point Location { get; set; }

        /// <summary>The screen row of its price line.</summary>
        public int LineY { get; set; }

        /// <summary>Its plate: from its glyph to its close glyph (the glyph alone when collapsed).</summary>
        public Rectangle Rectangle => this.IsCollapsed ? this.glyphController.Rectangle : Rectangle.Union(this.glyphController.Rectangle, this.closeGlyphController.Rectangle);

        public bool IsBuy { get; protected set; }

        public bool IsBodyHovered { get; protected set; }

        public bool IsHovered => this.IsBodyHovered || this.glyphController.IsHovered || this.closeGlyphController.IsHovered || this.ocoGlyphController.IsHovered || this.IsSlHovered || this.IsTpHovered;

        public bool IsSlHovered => this.slPreviewController.IsHovered;

        public bool IsTpHovered => this.tpPreviewController.IsHovered;

        public virtual bool IsCollapsed { get; set; }

        public virtual bool HighlightRequired { get; set; }

        public virtual bool AllowOCO { get; set; } = true;

        public bool IsMouseCaptured { get; protected set; }

        public bool IsSlCaptureMouse { get; protected set; }

        public bool IsTpCaptureMouse { get; protected set; }

        public bool IsOCOCaptureMouse { get; protected set; }

        public double CurrentSLPrice { get; protected set; }

        public double CurrentTPPrice { get; protected set; }

        /// <summary>The dragged stop loss or take profit is on the wrong side of the price line.</summary>
        public bool ErrorMode { get; protected set; }

        public bool DrawPriceLine { get; set; } = true;

        protected abstract string Glyph { get; }

        public abstract bool AlreadyHasSl { get; }

        public abstract bool AlreadyHasTp { get; }

        public abstract bool AllowSL { get; }

        public abstract bool AllowTP { get; }

        public abstract void SetDescription(List<string> description);

        public abstract bool CheckMouseDown(ChartMouseNativeEventArgs e);

        public abstract bool CheckIsMouseIn(Point point);

        public virtual void Initialize()
        {
            this.glyphController.Text = this.Glyph;
            this.priceController.Font = Resources.Fonts.UbuntuBold10;
        }

        /// <summary>A press on its glyph collapses or expands it; one on its close glyph is handed on.</summary>
        protected void SubscribeEvents()
        {
            this.glyphController.Click += () => this.IsCollapsed = !this.IsCollapsed;
            this.closeGlyphController.Click += () => this.CloseClicked?.Invoke();
        }

        /// <summary>Draws its price line from its plate to the window's side (and its highlight).</summary>
        public virtual void Draw(Graphics gr, ChartWindow window)
        {
            this.window = window;
            var rect = this.Rectangle;
            var pen = this.GetPriceLinePen();
            if (this.DrawPriceLine && this.tradingToolStyle.ShowPriceLine && pen != null)
            {
                gr.DrawLine(pen, window.ClientRectangle.Left, this.LineY, rect.Left, this.LineY);
                gr.DrawLine(pen, rect.Right, this.LineY, window.ClientRectangle.Right, this.LineY);
            }
            if (this.HighlightRequired && pen != null)
                gr.DrawRectangle(pen, ShadowController.GetShadowRect(rect));
        }

        public Pen GetPriceLinePen() => (this.IsBuy ? this.tradingToolStyle.BuyPlateStyle : this.tradingToolStyle.SellPlateStyle).Pen;

        public int GetLineYCoord() => this.LineY;

        /// <summary>The point is on the line (within its pen's width, at least 3 px) in the window, outside the plate.</summary>
        protected static bool CheckIsLineSelectedHelper(Point point, Rectangle plate, Rectangle client, int lineY, Pen pen, LineStyle lineType) =>
            client.Contains(point) && !plate.Contains(point) && Math.Abs(point.Y - lineY) <= Math.Max(3, (int)pen.Width);

        /// <summary>While its stop-loss or take-profit preview holds the mouse, the preview follows it to the price of its row.</summary>
        protected void ProcessSlTpMoving(int y)
        {
            if (this.window == null || !(this.IsSlCaptureMouse || this.IsTpCaptureMouse))
                return;
            var preview = this.IsSlCaptureMouse ? this.slPreviewController : this.tpPreviewController;
            preview.IsCollapsed = false;
            preview.Location = new Point(preview.Location.X, y - preview.Rectangle.Height / 2);
            double price = this.window.PointsConverter.GetDataY(y);
            double linePrice = this.window.PointsConverter.GetDataY(this.LineY);
            // A buy's stop loss is below its price and its take profit above (a sell's the other way round).
            bool below = price < linePrice;
            if (this.IsSlCaptureMouse)
                this.CurrentSLPrice = price;
            else
                this.CurrentTPPrice = price;
            this.ErrorMode = price == linePrice || below != (this.IsBuy == this.IsSlCaptureMouse);
        }

        /// <summary>The release hands on the price of a dragged preview (unless on the wrong side) and frees the mouse.</summary>
        public virtual void ProcessMouseUp()
        {
            if (this.IsSlCaptureMouse && !this.slPreviewController.IsCollapsed && !this.ErrorMode)
                this.SlPriceSelected?.Invoke(this.CurrentSLPrice);
            if (this.IsTpCaptureMouse && !this.tpPreviewController.IsCollapsed && !this.ErrorMode)
                this.TpPriceSelected?.Invoke(this.CurrentTPPrice);
            this.IsSlCaptureMouse = this.IsTpCaptureMouse = this.IsOCOCaptureMouse = false;
            this.slPreviewController.IsCollapsed = this.tpPreviewController.IsCollapsed = true;
            this.ErrorMode = false;
        }

        public virtual void OnThemeChanged()
        {
            this.glyphController.OnThemeChanged();
            this.closeGlyphController.OnThemeChanged();
            this.priceController.OnThemeChanged();
        }
    }
}
