// Stand-in for the trading platform's API: the grid of a window's native controls.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        void ReinitializeGridStructure(NativeGridDefinition grid);
    }
}
