// Stand-in for the trading platform's API: whether quantities are formatted in lots.
namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class FormatSettings
    {
        public bool DisplayQuantityInLots { get; set; }
    }
}
