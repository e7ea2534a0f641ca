// Stand-in for the trading platform's API: the indicators the platform offers: its built-in ones (the indicator
// classes of the business layer) and those of the modules it loads.
using System;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class IndicatorsManager : ScriptsList<IndicatorInfo>
    {
        public IndicatorsManager()
        {
            foreach (var type in typeof(Indicator).Assembly.GetTypes().Where(t => t.IsPublic && !t.IsAbstract && t.IsSubclassOf(typeof(Indicator))))
                this.Add(new IndicatorInfo(type, ScriptCreationType.SystemDefined));
        }

        protected override IndicatorInfo Create(Type type, ScriptCreationType creationType, string[] folders) => new IndicatorInfo(type, creationType, folders);
    }
}
