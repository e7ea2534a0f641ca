// Stand-in for the trading platform's API: how a settings group folds in a settings screen.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemVisualGroup
    {
        public SettingsGroupCollapseBehaviour CollapseBehaviour { get; set; }
    }
}
