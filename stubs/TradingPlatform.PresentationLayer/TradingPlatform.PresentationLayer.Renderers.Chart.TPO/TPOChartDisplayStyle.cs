// Stand-in for the trading platform's API: how the TPO chart draws a profile: by volume or by letters (time), and the quick settings' arrow/line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public enum TPOChartDisplayStyle
    {
        OnlyVolunes,
        OnlyTPO,
        Arrow,
        Line,
    }
}
