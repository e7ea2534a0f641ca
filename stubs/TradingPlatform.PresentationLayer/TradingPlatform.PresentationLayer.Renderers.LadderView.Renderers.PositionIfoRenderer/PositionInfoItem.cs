// Stand-in for the trading platform's API: one cell of the ladder's position strip: the label of its kind and the value
// that the strip's data gives for it, coloured by side (quantities) or by profit and loss; its visibility is a setting.
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.PositionIfoRenderer
{
    public class PositionInfoItem
    {
        private readonly PositionInfoDataObject dataObject;
        private string label;

        public PositionInfoItem(PositionInfoTypeEnum type, PositionInfoDataObject dataObject, int sortIndex, bool visible = false)
        {
            this.Type = type;
            this.dataObject = dataObject;
            this.SortIndex = sortIndex;
            this.Visible = visible;
            this.Localize();
        }

        public PositionInfoTypeEnum Type { get; }
        public int SortIndex { get; }
        public bool Visible { get; set; }
        public bool isHovered;
        public Rectangle DrawingRect { get; set; }
        public int Height => this.LabelFont.Height + this.ValueFont.Height + 4;
        public Font LabelFont { get; set; } = Resources.Fonts.Regular9F;
        public Font ValueFont { get; set; } = Resources.Fonts.Regular9F;
        public bool ShowLabel { get; set; } = true;
        public bool ShowUnit { get; set; } = true;
        public Color BuyTextColor { get; set; }
        public Color BuyBackgroundColor { get; set; }
        public Color SellTextColor { get; set; }
        public Color SellBackgroundColor { get; set; }
        public Color ProfitTextColor { get; set; }
        public Color ProfitBackgroundColor { get; set; }
        public Color LossTextColor { get; set; }
        public Color LossBackgroundColor { get; set; }
        private Color TextColor { get; set; }
        private Color BackgroundColor { get; set; }

        /// <summary>The cell's value and its unit, and its sign (to colour it).</summary>
        public (double Value, string Text) Value
        {
            get
            {
                var d = this.dataObject;
                var symbol = d.Symbol;
                string price(double p) => double.IsNaN(p) ? "-" : symbol?.FormatPrice(p) ?? p.ToString();
                string quantity(double q) => symbol?.FormatQuantity(q) ?? q.ToString();
                string unit(string u) => this.ShowUnit ? " " + u : string.Empty;
                return this.Type switch
                {
                    PositionInfoTypeEnum.AverageOpenPrice => (0, price(d.AverageOpenPrice)),
                    PositionInfoTypeEnum.BreakEven => (0, price(d.BreakEven)),
                    PositionInfoTypeEnum.LiquidationPrice => (0, price(d.LiquidationPrice)),
                    PositionInfoTypeEnum.NetQTY => (d.NetQuantity, quantity(d.NetQuantity)),
                    PositionInfoTypeEnum.LongShortQty => (d.NetQuantity, quantity(d.LongQuantity) + "/" + quantity(d.ShortQuantity)),
                    PositionInfoTypeEnum.LongQTY => (d.LongQuantity, quantity(d.LongQuantity)),
                    PositionInfoTypeEnum.ShortQTY => (-d.ShortQuantity, quantity(d.ShortQuantity)),
                    PositionInfoTypeEnum.PLByCurrency => (d.NetPnL, d.NetPnL.ToString("0.00") + unit(d.Symbol?.QuotingCurrency?.Name)),
                    PositionInfoTypeEnum.PLByCurrencyGross => (d.GrossPnL, d.GrossPnL.ToString("0.00") + unit(d.Symbol?.QuotingCurrency?.Name)),
                    PositionInfoTypeEnum.PLByCurrencyNet => (d.NetPnL, d.NetPnL.ToString("0.00") + unit(d.Symbol?.QuotingCurrency?.Name)),
                    PositionInfoTypeEnum.PLByTicks => (d.PnLTicks, d.PnLTicks.ToString("0.##") + unit(loc._("ticks"))),
                    PositionInfoTypeEnum.PLByPoints => (d.PnLPoints, price(d.PnLPoints) + unit(loc._("points"))),
                    _ => (0, string.Empty),
                };
            }
        }

        public void Draw(Graphics gr)
        {
            var (value, text) = this.Value;
            bool pnl = this.Type is PositionInfoTypeEnum.PLByCurrency or PositionInfoTypeEnum.PLByCurrencyGross or PositionInfoTypeEnum.PLByCurrencyNet
                or PositionInfoTypeEnum.PLByTicks or PositionInfoTypeEnum.PLByPoints;
            var (fore, back) = value == 0 ? (this.TextColor, this.BackgroundColor)
                : pnl ? (value > 0 ? (this.ProfitTextColor, this.ProfitBackgroundColor) : (this.LossTextColor, this.LossBackgroundColor))
                : value > 0 ? (this.BuyTextColor, this.BuyBackgroundColor) : (this.SellTextColor, this.SellBackgroundColor);
            using var backBrush = new SolidBrush(back);
            using var foreBrush = new SolidBrush(fore);
            gr.FillRectangle(backBrush, this.DrawingRect);
            int y = this.DrawingRect.Y + 1;
            if (this.ShowLabel)
            {
                gr.DrawString(this.label, this.LabelFont, foreBrush, this.DrawingRect.X + 2, y);
                y += this.LabelFont.Height;
            }
            gr.DrawString(text, this.ValueFont, foreBrush, this.DrawingRect.X + 2, y);
        }

        public bool ProcessMouseMove(NativeMouseEventArgs e) => this.Visible && this.DrawingRect.Contains(e.Location);

        public void ThemeChanged(bool applyToTable)
        {
            var theme = Application.Instance.Themes.SelectedTheme;
            this.TextColor = theme.PrimaryTextColor;
            this.BackgroundColor = theme.SecondaryBackColor;
            if (!applyToTable)
                return;
            this.BuyTextColor = this.SellTextColor = this.ProfitTextColor = this.LossTextColor = theme.PrimaryTextColor;
            this.BuyBackgroundColor = this.ProfitBackgroundColor = theme.BuyColor;
            this.SellBackgroundColor = this.LossBackgroundColor = theme.SellColor;
        }

        public void Localize() => this.label = loc._(this.Type.GetDescription());

        /// <summary>Whether the cell is shown, under its kind's name.</summary>
        public IList<SettingItem> Settings
        {
            get => new List<SettingItem> { new SettingItemBoolean(this.Type.ToString(), this.Visible) { Text = this.label, SortIndex = this.SortIndex } };
            set
            {
                if (value?.GetItemByName(this.Type.ToString()) is SettingItem item && item.Value is bool visible)
                    this.Visible = visible;
            }
        }
    }
}
