// Stand-in for the trading platform's API: how a table column colours its values (plain, up/down against the next line, or a heat map).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum ColouringModes
    {
        Plain,
        nextLine,
        HeatMap
    }
}
