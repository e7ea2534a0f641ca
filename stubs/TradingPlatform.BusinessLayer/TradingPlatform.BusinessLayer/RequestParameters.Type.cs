// Stand-in for the trading platform's API: a request's kind, from its parameters' type.
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class RequestParameters
    {
        public RequestType Type => this switch
        {
            ModifyOrderRequestParameters => RequestType.ModifyOrder,
            PlaceOrderRequestParameters => RequestType.PlaceOrder,
            CancelOrderRequestParameters => RequestType.CancelOrder,
            ClosePositionRequestParameters => RequestType.ClosePosition,
            _ => RequestType.Custom,
        };
    }
}
