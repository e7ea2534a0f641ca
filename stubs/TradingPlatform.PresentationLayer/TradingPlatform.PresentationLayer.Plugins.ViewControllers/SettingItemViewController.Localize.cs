// Stand-in for the trading platform's API: a setting's editor localizes its texts by key.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SettingItemViewController
    {
        protected string Localize(string key) => loc._(key);
    }
}
