// Stand-in for the trading platform's API: the group a connection is listed under.
namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionInfo
    {
        public string Group { get; set; }
    }
}
