// Stand-in for the trading platform's API: the grid that a window's controls are laid out in, as its plug-in set it.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public NativeGridDefinition GetGridStructure() => this.Grid;
    }
}
