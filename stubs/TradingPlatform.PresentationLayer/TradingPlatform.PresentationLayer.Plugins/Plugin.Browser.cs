// Stand-in for the trading platform's API: the browser view that a plug-in shows its page in (its window's own, unless
// the plug-in embeds another), and closing its window (the window calls it when it closes, before disposing the plug-in).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        protected virtual IHTMLNativeControl GetActiveBrowser() => this.Window?.Browser;

        /// <summary>Closes the plug-in's window (the window calls it when it closes; overrides clean up, then call it).</summary>
        protected internal virtual void OnWindowClose() => this.Window?.Close();
    }
}
