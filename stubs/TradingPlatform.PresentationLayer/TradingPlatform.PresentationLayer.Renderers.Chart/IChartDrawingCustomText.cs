// Stand-in for the trading platform's API: a drawing that carries a text of its own (a note, a label).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial interface IChartDrawingCustomText
    {
        string CustomText { get; }
    }
}
