// Stand-in for the trading platform's API: the strategies the platform offers (those of the modules it loads).
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class StrategiesManager : ScriptsList<StrategyInfo>
    {
        protected override StrategyInfo Create(Type type, ScriptCreationType creationType, string[] folders) => new StrategyInfo(type, creationType, folders);
    }
}
