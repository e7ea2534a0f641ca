// Stand-in for the trading platform's API: a local order's change under the names the panels read it by.
namespace TradingPlatform.BusinessLayer.LocalOrders
{
    public partial class LocalOrderEventArgs
    {
        public LocalOrder LocalOrder => this.Order;

        public EntityLifecycle Lifecycle => this.Removed ? EntityLifecycle.Terminated : EntityLifecycle.Created;
    }
}
