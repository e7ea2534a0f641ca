// Stand-in for the trading platform's API: the button that the user answered a message box with (numbered as the
// platform numbers them: the modules compare raw values, e.g. 6 for Yes).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum MessageBoxResult
    {
        None,
        OK,
        Cancel,
        Yes = 6,
        No,
        Accepted,
        Declined,
        Ok = OK,
    }
}
