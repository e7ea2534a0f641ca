// Stand-in for the trading platform's API: the handler of a crypto account's settings (the webhook action's set-up
// names its settings by this handler's member).
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class CryptocurrencyAccountSettingsHandler
    {
        public IList<SettingItem> AccountSettings { get; set; }
    }
}
