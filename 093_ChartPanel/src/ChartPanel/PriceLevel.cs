// Missing from 093 (written from its caller, SetPriceLevelsHotkey): a price level that a hotkey hands to the panel it
// runs on: its two prices, its line style and width.
namespace ChartPanel
{
    public class PriceLevel
    {
        public PriceLevel(double price1, double price2, PriceLevelStyle style, int width)
        {
            this.Price1 = price1;
            this.Price2 = price2;
            this.Style = style;
            this.Width = width;
        }

        public double Price1 { get; }

        public double Price2 { get; }

        public PriceLevelStyle Style { get; }

        public int Width { get; }
    }
}
