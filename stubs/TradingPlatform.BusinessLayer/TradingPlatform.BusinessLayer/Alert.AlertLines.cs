// Stand-in for the trading platform's API: the value (a price, a time) at which an alert fired.
namespace TradingPlatform.BusinessLayer
{
    public partial class Alert
    {
        public string Value { get; set; }
    }
}
