// Stand-in for the trading platform's API: when a setting item is shown.
namespace TradingPlatform.BusinessLayer
{
    public enum VisibilityMode
    {
        Visible,
        AlwaysInvisible,
        Hidden,
        Invisible,
        HiddenInTable,
        OnlyExpand,
        VisibleLocked,
        HiddenFromUser = Hidden,
    }
}
