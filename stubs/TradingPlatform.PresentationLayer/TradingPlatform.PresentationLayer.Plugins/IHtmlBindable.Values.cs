// Stand-in for the trading platform's API: reading a value back from an HTML view (an element's bounds, or what a
// script run on the page gives).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IHtmlBindable
    {
        HtmlGetValueResponse GetHtmlValue(string target, HtmlGetValueAction action, string argument = null);
    }
}
