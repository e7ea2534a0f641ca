// Stand-in for the trading platform's API: what a plug-in reads back from its HTML view.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum HtmlGetValueAction
    {
        OuterHtml,
        Bounds,
    }
}
