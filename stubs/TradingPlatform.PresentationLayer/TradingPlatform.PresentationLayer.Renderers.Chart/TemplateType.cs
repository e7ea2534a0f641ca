// Stand-in for the trading platform's API: the kinds of settings template that the user saves defaults for.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum TemplateType
    {
        Indicator,
        LineTool,
    }
}
