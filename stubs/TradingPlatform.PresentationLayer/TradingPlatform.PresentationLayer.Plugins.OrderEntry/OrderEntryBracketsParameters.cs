// Stand-in for the trading platform's API: the brackets of an order entry model: the mode shown and the brackets kept
// for each mode.
namespace TradingPlatform.PresentationLayer.Plugins.OrderEntry
{
    public partial class OrderEntryBracketsParameters
    {
        public BracketsMode BracketsMode { get; set; }

        public BracketsSettings SingleBracketsSettings { get; set; }

        public BracketsSettings MultipleBracketsSettings { get; set; }
    }
}
