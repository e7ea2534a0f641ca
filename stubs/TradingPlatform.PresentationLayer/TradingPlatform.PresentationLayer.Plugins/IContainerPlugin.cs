// Stand-in for the trading platform's API: a window that holds other panels (the one of them the user works in).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IContainerPlugin
    {
        IPlugin ActivePlugin { get; }
    }
}
