// Stand-in for the trading platform's API: the core's connections.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public Connections Connections { get; } = new Connections();
    }
}
