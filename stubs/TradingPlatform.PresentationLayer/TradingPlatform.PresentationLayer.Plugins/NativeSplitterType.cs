// Stand-in for the trading platform's API: which way a splitter between a window's controls runs.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum NativeSplitterType
    {
        Vertical,
        Horizontal,
        CellAndCell = Vertical,
        RowAndRow = Horizontal,
    }
}
