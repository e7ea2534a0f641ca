// Stand-in for the trading platform's API: what an order entry reads of a request: the name of the setting that
// defines its quantity, and whether the request can be sent (its order type accepts it).
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderRequestParameters
    {
        public string QuantityDefinitionSettingName { get; set; }

        public bool IsValid() => this.OrderType?.ValidateOrderRequestParameters(this).State == ValidateState.Ok;
    }
}
