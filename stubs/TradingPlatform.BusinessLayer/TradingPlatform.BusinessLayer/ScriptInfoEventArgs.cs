// Stand-in for the trading platform's API: what a script change tells (the script's new version).
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class ScriptInfoEventArgs : EventArgs
    {
        public ScriptInfo ScriptInfo { get; set; }
    }
}
