// Stand-in for the trading platform's API: an order placing strategy that a module offers (its name, settings, and a
// text when it is outdated); the platform creates the strategy from it.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer.Modules.PlaceOrderStrategies
{
    public partial class OrderPlacingStrategyInfo
    {
        public OrderPlacingStrategyInfo(Type strategyType, string name)
        {
            this.StrategyType = strategyType;
            this.Name = name;
        }

        public Type StrategyType { get; }

        public string Name { get; }

        public string ObsoleteText { get; set; }

        public IList<SettingItem> Settings => ((OrderPlacingStrategy)Activator.CreateInstance(this.StrategyType)).Settings;
    }
}
