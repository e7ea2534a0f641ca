// Stand-in for the trading platform's API: a request that only the connection's vendor knows (e.g. linking orders OCO).
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public void SendCustomRequest(string connectionId, RequestParameters parameters) => this.Connections[connectionId]?.SendCustomRequest(parameters);
    }
}
