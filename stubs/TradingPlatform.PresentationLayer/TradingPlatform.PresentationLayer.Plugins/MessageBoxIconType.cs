// Stand-in for the trading platform's API: the icon that a message box shows.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum MessageBoxIconType
    {
        None,
        Information,
        Warning,
        Question,
    }
}
