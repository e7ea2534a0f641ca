// Stand-in for the trading platform's API: one line of an indicator.
namespace TradingPlatform.BusinessLayer
{
    public partial class LineSeries
    {
        public string Name { get; set; }
    }
}
