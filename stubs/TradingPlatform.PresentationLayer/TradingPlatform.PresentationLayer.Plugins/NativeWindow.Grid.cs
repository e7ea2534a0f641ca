// Stand-in for the trading platform's API: the window keeps the grid that its plug-in gives it and lays its controls out
// again (the stand-in gives every control the window's size).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public NativeGridDefinition Grid { get; private set; }

        public void ReinitializeGridStructure(NativeGridDefinition grid)
        {
            this.Grid = grid;
            // A plug-in that sets its grid while it initializes is laid out once the window opens.
            if (this.Plugin?.PluginState >= PluginState.Initialized)
                this.ArrangeControls();
        }
    }
}
