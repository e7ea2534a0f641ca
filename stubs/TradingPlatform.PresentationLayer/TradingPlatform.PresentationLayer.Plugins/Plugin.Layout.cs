// Stand-in for the trading platform's API: sizing a plug-in's window. The stand-in view does no layout, so its HTML
// content takes the plug-in's default size.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        protected void AutoSizeWindowToHTMLContent()
        {
            if (this.Window != null)
                this.Window.Size = this.DefaultSize;
        }
    }
}
