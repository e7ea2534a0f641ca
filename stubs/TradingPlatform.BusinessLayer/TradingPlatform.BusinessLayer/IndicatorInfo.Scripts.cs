// Stand-in for the trading platform's API: an indicator is a script that the platform loaded.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class IndicatorInfo : ScriptInfo
    {
        public IndicatorInfo(Type type, ScriptCreationType creationType, params string[] folders)
            : base(type, creationType, folders)
        {
            this.ShortName = type.Name;
        }
    }
}
