// Stand-in for the trading platform's API: the button that the user answered a message box with.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum MessageBoxResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No,
        Accepted,
        Declined,
    }
}
