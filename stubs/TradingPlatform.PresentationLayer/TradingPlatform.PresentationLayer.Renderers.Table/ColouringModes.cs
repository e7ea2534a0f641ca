// Stand-in for the trading platform's API: how a table column colours its values (plain, or up/down against the next line).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum ColouringModes
    {
        Plain,
        nextLine
    }
}
