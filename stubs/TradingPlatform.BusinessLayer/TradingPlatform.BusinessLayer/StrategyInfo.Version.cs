// Stand-in for the trading platform's API: the version of a strategy script (its assembly's).
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class StrategyInfo
    {
        public Version Version => this.Type.Assembly.GetName().Version;
    }
}
