// Stand-in for the trading platform's API: the width of a column of the window's grid (0 without a grid or column).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public double GetColumnWidthByIndex(int index) =>
            this.Grid?.Columns != null && index >= 0 && index < this.Grid.Columns.Count ? this.Grid.Columns[index].Size : 0;
    }
}
