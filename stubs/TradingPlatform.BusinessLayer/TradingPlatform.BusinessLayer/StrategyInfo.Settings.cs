// Stand-in for the trading platform's API: a strategy script's input parameters with their default values (those of
// a new instance of its class).
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class StrategyInfo
    {
        public IList<SettingItem> Settings => ((Strategy)Activator.CreateInstance(this.Type)).Settings;
    }
}
