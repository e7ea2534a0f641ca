// Stand-in for the trading platform's API: a tradable instrument.

namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public double TickSize { get; set; } = 0.01;

        public Connection Connection { get; set; }
    }
}
