// Stand-in for the trading platform's API: a window's closing, which a handler may cancel.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeCancelEventArgs
    {
        public NativeCancelEventArgs(PluginClosingContext context) => this.Context = context;

        public PluginClosingContext Context { get; }

        public bool Cancel { get; set; }
    }
}
