// Stand-in for the trading platform's API: the browser view that a plug-in shows its page in (its window's own, unless
// the plug-in embeds another), and the plug-in's call when its window closes (before the plug-in is disposed).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        protected virtual IHTMLNativeControl GetActiveBrowser() => this.Window?.Browser;

        protected internal virtual void OnWindowClose()
        {
        }
    }
}
