// Stand-in for the trading platform's API: a browser control that a plug-in embeds in its window.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        IHTMLNativeControl CreateHTMLControl(string id);
    }
}
