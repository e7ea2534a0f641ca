// Stand-in for the trading platform's API: a position's id that is unique across connections.
namespace TradingPlatform.BusinessLayer
{
    public partial class Position
    {
        public string UniqueId => this.ConnectionId + "_" + this.Id;
    }
}
