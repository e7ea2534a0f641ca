// Stand-in for the trading platform's API: a plug-in asks its window to lay its controls out again.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public void UpdateLayout()
        {
            if (this.Window is NativeWindow window)
                window.ArrangeControls();
            else
                this.OnLayoutUpdated();
        }
    }
}
