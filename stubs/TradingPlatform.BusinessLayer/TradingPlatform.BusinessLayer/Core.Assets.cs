// Stand-in for the trading platform's API: the assets of the connected connections.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public IEnumerable<Asset> Assets => this.Connections.Connected.SelectMany(c => c.Assets);
    }
}
