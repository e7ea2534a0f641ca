// Stand-in for the trading platform's API: hiding a plug-in's window.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        void Hide();
    }
}
