// Stand-in for the trading platform's API: whether the browser view has the keyboard focus.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeBrowser
    {
        public bool FocusedNative => this.Focused;
    }
}
