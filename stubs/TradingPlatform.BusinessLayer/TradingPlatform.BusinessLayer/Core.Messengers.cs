// Stand-in for the trading platform's API: the core's messengers.
using TradingPlatform.BusinessLayer.Media.Messengers;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public Messengers Messengers { get; } = new Messengers();
    }
}
