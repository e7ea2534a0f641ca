// Stand-in for the trading platform's API: what a browser view reports of a page that it loaded.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWebBrowserEventArgs
    {
        public NativeWebBrowserEventArgs(string url) => this.Url = url;

        public string Url { get; }
    }
}
