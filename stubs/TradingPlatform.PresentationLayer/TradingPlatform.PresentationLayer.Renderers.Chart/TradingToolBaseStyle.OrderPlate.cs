// Stand-in for the trading platform's API: what a trading tool's style gives its plate: the hover colours of the buy and
// sell plates and their text, the backdrop, the price label (shown or not, its colours), the price line (shown or not,
// its pen and line style) and when the stop-loss/take-profit previews show.
using System.Drawing;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class TradingToolBaseStyle
    {
        public ColorResource BuyPlateHoverStyle { get; } = new ColorResource();

        public ColorResource SellPlateHoverStyle { get; } = new ColorResource();

        public ColorResource BuyPlateTextHoverStyle { get; } = new ColorResource();

        public ColorResource SellPlateTextHoverStyle { get; } = new ColorResource();

        public ColorResource PlateBackgroundStyle { get; } = new ColorResource();

        public ColorResource PriceLabelBackgroundStyle { get; } = new ColorResource();

        public ColorResource PriceLabelTextStyle { get; } = new ColorResource();

        public bool ShowPriceLabel { get; set; } = true;

        public bool ShowPriceLine { get; set; } = true;

        public LineStyle PriceLineType { get; set; }

        public Pen PriceLinePen { get; } = new Pen(Color.Empty);

        public TradingToolBaseStyleElementVisibility SlTPVisibility { get; set; }

        /// <summary>The plate's colours of the selected theme.</summary>
        private void OnPlateThemeChanged(Plugins.ITheme theme)
        {
            this.BuyPlateHoverStyle.Color = Color.FromArgb(200, theme.BuyColor);
            this.SellPlateHoverStyle.Color = Color.FromArgb(200, theme.SellColor);
            this.BuyPlateTextHoverStyle.Color = this.SellPlateTextHoverStyle.Color = theme.ActiveTextColor;
            this.PlateBackgroundStyle.Color = theme.MiddleBackColor;
            this.PriceLabelBackgroundStyle.Color = theme.SecondaryBackColor;
            this.PriceLabelTextStyle.Color = theme.PrimaryTextColor;
            this.PriceLinePen.Color = theme.AccentColor;
        }
    }
}
