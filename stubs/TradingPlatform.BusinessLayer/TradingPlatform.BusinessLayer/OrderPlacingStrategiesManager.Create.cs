// Stand-in for the trading platform's API: a new order placing strategy of the kind that an info names.
using System;
using TradingPlatform.BusinessLayer.Modules.PlaceOrderStrategies;

namespace TradingPlatform.BusinessLayer
{
    public partial class OrderPlacingStrategiesManager
    {
        public OrderPlacingStrategy CreateStrategy(OrderPlacingStrategyInfo info) => (OrderPlacingStrategy)Activator.CreateInstance(info.StrategyType);
    }
}
