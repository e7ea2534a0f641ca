namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The label of one price level line as drawn: its place and bounds (which the overlap and hover checks use).
    /// </summary>
    public class PriceLevelLabelItem
    {
        public HighLowType Type;
        public PriceLevelItem PriceLevelItem;
        public int LeftBorder;
        public int RightBorder;
        public int Height;
        public string Text;
        public int Y;

        /// <summary>
        /// Gap in pixels between the line and the label.
        /// </summary>
        public int deltaY;

        public bool isShown;

        public PriceLevelLabelItem(HighLowType type, PriceLevelItem priceLevelItem, int leftBorder, int rightBorder, int height, string text, int y)
        {
            this.Type = type;
            this.PriceLevelItem = priceLevelItem;
            this.LeftBorder = leftBorder;
            this.RightBorder = rightBorder;
            this.Height = height;
            this.Text = text;
            this.Y = y;
        }

        /// <summary>
        /// The label's top, as it is drawn after its item's label position.
        /// </summary>
        public int GetYTop() => this.PriceLevelItem.LabelPosition switch
        {
            LabelVerticalPosition.Above => this.Y - this.Height - this.deltaY - this.PriceLevelItem.LineWidth / 2,
            LabelVerticalPosition.Below => this.Y + this.deltaY + this.PriceLevelItem.LineWidth / 2,
            _ => this.Y - this.Height / 2
        };

        public int GetYBottom() => this.GetYTop() + this.Height;
    }
}
