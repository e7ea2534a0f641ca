// Stand-in for the trading platform's API: the assets of a connection.
namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionBusinessObjects
    {
        public Asset[] Assets => this.connection.Assets;
    }
}
