// Stand-in for the trading platform's API: a strategy script that the platform loaded.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class StrategyInfo : ScriptInfo
    {
        public StrategyInfo(Type type, ScriptCreationType creationType, params string[] folders)
            : base(type, creationType, folders)
        {
        }
    }
}
