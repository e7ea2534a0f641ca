// Stand-in for the trading platform's API: the business objects that a connection's vendor offers beside its symbols,
// accounts and orders.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionBusinessObjects
    {
        private readonly Connection connection;

        internal ConnectionBusinessObjects(Connection connection) => this.connection = connection;
    }
}
