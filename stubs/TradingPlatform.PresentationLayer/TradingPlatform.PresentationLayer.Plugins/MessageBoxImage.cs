// Stand-in for the trading platform's API: the image of a message box.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum MessageBoxImage
    {
        None,
        Information,
        Warning,
        Question,
    }
}
