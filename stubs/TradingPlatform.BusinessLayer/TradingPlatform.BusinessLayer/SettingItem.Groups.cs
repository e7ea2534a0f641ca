// Stand-in for the trading platform's API: a setting item's logical group (a settings screen groups by it when no item
// has a visual group) and whether a settings screen shows the item at all.
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class SettingItem
    {
        public ISettingsGroup Group { get; set; }

        public bool IsVisualizationAllowed { get; set; } = true;
    }
}
