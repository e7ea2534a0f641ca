// Stand-in for the trading platform's API: the user's synthetic symbols (none until the user makes one).
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public List<Synthetic> Synthetics { get; } = new List<Synthetic>();
    }
}
