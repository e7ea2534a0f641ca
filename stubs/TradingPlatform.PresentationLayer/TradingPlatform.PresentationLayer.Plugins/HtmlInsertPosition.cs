// Stand-in for the trading platform's API: where an HTML template is inserted.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum HtmlInsertPosition
    {
        AfterBegin,
        AfterEnd,
        AfterTitle,
        AppendToTarget,
        BeforeBegin,
        BeforeEnd,
        Content,
        Inner,
    }
}
