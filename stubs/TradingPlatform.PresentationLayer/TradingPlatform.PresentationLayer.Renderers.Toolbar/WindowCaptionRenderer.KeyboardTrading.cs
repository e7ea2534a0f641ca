// Stand-in for the trading platform's API: the caption of a plug-in's window shows whether keyboard trading is on; it is
// drawn again when marked dirty, and is laid out in the window's grid.
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class WindowCaptionRenderer
    {
        public bool IsKeyboardTrading { get; set; }

        public bool IsDirty { get; private set; }

        public Plugins.NativeLayout Layout { get; } = new Plugins.NativeLayout();

        public void BGisDirty() => this.IsDirty = true;
    }
}
