// Stand-in for the trading platform's API: the connections of a synthetic symbol's legs.
namespace TradingPlatform.BusinessLayer
{
    public partial class Synthetic
    {
        public string[] LegsConnectionsIds => this.GetConnectionStateDependency().DependentConnectionsIds;
    }
}
