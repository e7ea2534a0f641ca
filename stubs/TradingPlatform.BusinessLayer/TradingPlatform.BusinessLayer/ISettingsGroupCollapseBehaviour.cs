// Stand-in for the trading platform's API: a settings group that says how a settings screen collapses it.
namespace TradingPlatform.BusinessLayer
{
    public partial interface ISettingsGroupCollapseBehaviour
    {
        SettingsGroupCollapseBehaviour CollapseBehaviour { get; }
    }
}
