// Stand-in for the trading platform's API: how a settings screen collapses a group.
namespace TradingPlatform.BusinessLayer
{
    public enum SettingsGroupCollapseBehaviour
    {
        Expanded,
        Collapsed,
        AlwaysExpanded,
        GroupItemCollapse,
        ManuallyOnly,
    }
}
