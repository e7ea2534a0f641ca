// Stand-in for the trading platform's API: a column of the market depth control: one side of the book (bids or asks),
// a row per level, best first, each cell's text given by the column's kind; its share of the control's width, and its
// right edge dragged with the mouse to resize it (told by ShowResizer).
using System;
using System.Drawing;
using Platform.Renderers.LadderView.Model;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Resizer;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Row;
using TradingPlatform.PresentationLayer.Renderers.Scalper;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Model;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Controls.ContainerControls.MarketDepthContainerControl
{
    public abstract class MarketDepthColumnBase : ScalperRendererBase
    {
        private const int EdgeWidth = 3;
        private bool resizing;

        protected MarketDepthColumnBase(ScalperGeneralSettings settings, MDDataModel model, ScalperDataItemType side)
        {
            this.Settings = settings;
            this.Model = model;
            this.Side = side;
        }

        protected ScalperGeneralSettings Settings { get; }
        protected MDDataModel Model { get; }
        public ScalperDataItemType Side { get; }
        public int ColumnIndex { get; set; }
        public double RelativeWidth { get; set; }
        public bool IsFixedWidth { get; set; }
        public virtual bool IsSeparator => false;

        /// <summary>The column's name in the header.</summary>
        public string Title { get; protected set; }

        /// <summary>Sizes shown abbreviated (K, M).</summary>
        public bool IsRounded { get; set; }

        public StringFormat TotalAlignment { get; set; } = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap };

        /// <summary>The new width asked for while the column's right edge is dragged.</summary>
        public event Action<MarketDepthResizeEventArgs> ShowResizer;

        /// <summary>The cell's text of that level.</summary>
        protected abstract string CellText(MarketDepthLevel level);

        /// <summary>The text of the cell in that row (the level of that index on the column's side), or null past the levels.</summary>
        public string TextAt(int row)
        {
            var levels = this.Model.Levels(this.Side == ScalperDataItemType.Bid);
            return row >= 0 && row < levels.Count ? this.CellText(levels[row]) ?? string.Empty : null;
        }

        /// <summary>What the column sums up in the depth's bottom ruler (none by default).</summary>
        public virtual string TotalText => null;

        /// <summary>Whether that x is on the column's right edge.</summary>
        public bool X(int x) => this.Visible && Math.Abs(x - this.Rectangle.Right) <= EdgeWidth;

        public override void Draw(Graphics gr)
        {
            var levels = this.Model.Levels(this.Side == ScalperDataItemType.Bid);
            int height = this.Model.Tick_HeightPixel;
            var format = new StringFormat { LineAlignment = StringAlignment.Center, Alignment = this.Side == ScalperDataItemType.Bid ? StringAlignment.Far : StringAlignment.Near, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap };
            for (int i = 0; i < levels.Count && i < this.Model.RowsCount; i++)
            {
                var row = new Rectangle(this.Rectangle.X, this.Rectangle.Y + i * height, this.Rectangle.Width, height);
                var (back, fore) = this.Model.RowColors(i);
                using var backBrush = new SolidBrush(back);
                using var foreBrush = new SolidBrush(fore);
                gr.FillRectangle(backBrush, row);
                gr.DrawString(this.CellText(levels[i]), this.Settings.Font, foreBrush, row, format);
            }
        }

        protected string FormatSize(double size) => !this.IsRounded ? this.Model.Symbol?.FormatQuantity(size) ?? size.ToString()
            : size >= 1e6 ? (size / 1e6).ToString("0.##") + "M" : size >= 1e3 ? (size / 1e3).ToString("0.##") + "K" : size.ToString("0.##");

        public override bool ProcessMouseDown(ScalperMouseNativeEventArgs e) => this.resizing = this.X(e.X);

        public override bool ProcessMouseMove(ScalperMouseNativeEventArgs e)
        {
            if (!this.resizing)
                return false;
            this.ShowResizer?.Invoke(new MarketDepthResizeEventArgs(this, e.X - this.Rectangle.X));
            return true;
        }

        public override bool ProcessMouseUp(ScalperMouseNativeEventArgs e)
        {
            bool was = this.resizing;
            this.resizing = false;
            return was;
        }
    }
}
