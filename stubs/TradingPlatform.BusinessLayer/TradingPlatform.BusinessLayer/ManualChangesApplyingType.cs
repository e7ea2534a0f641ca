// Stand-in for the trading platform's API: what a settings screen does with edits still waiting to be applied before it
// runs a group's action.
namespace TradingPlatform.BusinessLayer
{
    public enum ManualChangesApplyingType
    {
        Apply,
        Cancel,
        Ask,
        Debounce,
        NoDebounce,
    }
}
