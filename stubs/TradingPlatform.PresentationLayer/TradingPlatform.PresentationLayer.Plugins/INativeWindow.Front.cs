// Stand-in for the trading platform's API: bringing a window in front of the others.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        void BringToFront();
    }
}
