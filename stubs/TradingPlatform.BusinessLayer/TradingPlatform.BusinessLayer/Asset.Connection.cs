// Stand-in for the trading platform's API: the connection that serves an asset, and the asset's code (its name here: the
// vendors' asset messages give no other).
namespace TradingPlatform.BusinessLayer
{
    public partial class Asset
    {
        public string ConnectionId { get; internal set; }

        public string IsoCode => this.Name;
    }
}
