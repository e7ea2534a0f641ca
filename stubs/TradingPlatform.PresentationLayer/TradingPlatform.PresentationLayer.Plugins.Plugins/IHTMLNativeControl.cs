// Stand-in for the trading platform's API: a native control that shows HTML (a window's browser view).
namespace TradingPlatform.PresentationLayer.Plugins.Plugins
{
    public partial interface IHTMLNativeControl : IHtmlBindable
    {
    }
}
