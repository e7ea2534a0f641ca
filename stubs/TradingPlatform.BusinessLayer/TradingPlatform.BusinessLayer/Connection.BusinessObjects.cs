// Stand-in for the trading platform's API: the business objects that a connection's vendor offers.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connection
    {
        private ConnectionBusinessObjects businessObjects;

        public ConnectionBusinessObjects BusinessObjects => this.businessObjects ??= new ConnectionBusinessObjects(this);
    }
}
