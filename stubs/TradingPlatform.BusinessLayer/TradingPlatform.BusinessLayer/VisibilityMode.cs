// Stand-in for the trading platform's API: when a setting item is shown.
namespace TradingPlatform.BusinessLayer
{
    public enum VisibilityMode
    {
        Visible,
        AlwaysInvisible,
        Hidden,
        VisibleLocked,
        Default = Visible,
    }
}
