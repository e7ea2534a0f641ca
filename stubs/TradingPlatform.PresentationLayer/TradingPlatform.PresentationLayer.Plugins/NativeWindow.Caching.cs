// Stand-in for the trading platform's API: a window whose plug-in asks to be cached (CachingBehavior.Enabled, or kept
// until the terminal closes) is kept by the platform: hiding it, or the plug-in's closing it, only hides it, and showing
// it again shows the same plug-in.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public bool IsCached => this.Info?.WindowParameters?.CachingBehavior is CachingBehavior.Enabled or CachingBehavior.CURRENT_VERSION_AND_SAVED_STATE_ON_TERMINAL_CLOSING;
    }
}
