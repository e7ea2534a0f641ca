// Stand-in for the trading platform's API: receives the user's answer to a message box.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public delegate void MessageBoxCallback(MessageBoxResult result);
}
