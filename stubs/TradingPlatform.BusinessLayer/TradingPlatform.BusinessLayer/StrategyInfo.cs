// Stand-in for the trading platform's API: a strategy script that the platform can create strategies of.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class StrategyInfo : ScriptInfo
    {
        /// <summary>The strategy's class (the script's current version).</summary>
        public Type Type { get; set; }
    }
}
