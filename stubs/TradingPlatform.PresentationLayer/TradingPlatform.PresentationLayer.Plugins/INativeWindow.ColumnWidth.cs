// Stand-in for the trading platform's API: the width of a column of the window's grid, and a rendering control created
// under a numeric id.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        double GetColumnWidthByIndex(int index);

        IRenderingNativeControl CreateRenderingControl(ulong id) => this.CreateRenderingControl(id.ToString());
    }
}
