// Stand-in for the trading platform's API: how the platform formats the values of settings it shows.
namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class FormatSettings
    {
        public string DateTimeFormat { get; set; }
    }
}
