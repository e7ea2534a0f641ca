// Stand-in for the trading platform's API: cancelling an order on behalf of a named source.
namespace TradingPlatform.BusinessLayer
{
    public partial class Order
    {
        public TradingOperationResult Cancel(string sendingSource) =>
            Core.Instance.CancelOrder(new CancelOrderRequestParameters { Order = this, SendingSource = sendingSource });
    }
}
