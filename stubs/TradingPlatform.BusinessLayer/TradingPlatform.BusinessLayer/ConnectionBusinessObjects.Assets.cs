// Stand-in for the trading platform's API: the assets of a connection, among its business objects.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionBusinessObjects
    {
        public IEnumerable<Asset> Assets => this.connection.Assets;
    }
}
