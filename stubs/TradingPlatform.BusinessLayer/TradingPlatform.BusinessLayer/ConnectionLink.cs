// Stand-in for the trading platform's API: a link that a connection's description offers (text and address).
namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionLink
    {
        public string Text { get; set; }
        public string URL { get; set; }
    }
}
