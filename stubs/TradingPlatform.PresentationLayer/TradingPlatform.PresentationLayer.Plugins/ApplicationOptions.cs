// Stand-in for the trading platform's API: the options that an opened plug-in is handed (its settings).
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationOptions
    {
        public IList<SettingItem> Settings { get; set; }
    }
}
