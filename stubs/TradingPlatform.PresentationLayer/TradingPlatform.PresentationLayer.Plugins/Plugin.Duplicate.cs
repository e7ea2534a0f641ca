// Stand-in for the trading platform's API: what a plug-in hands the copy of itself that the platform opens when the
// user duplicates it (nothing unless the plug-in says).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public virtual object GetDuplicateParameters() => null;
    }
}
