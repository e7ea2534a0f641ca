// Stand-in for the trading platform's API: the TPO chart's POC kinds (the hotkey's standard/3D toggle and the quick settings' list).
namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public enum TPOChartPOCType
    {
        Standard,
        Standard3D,
        POC,
        POCUp,
        POCDown,
        ThreePointPOC,
    }
}
