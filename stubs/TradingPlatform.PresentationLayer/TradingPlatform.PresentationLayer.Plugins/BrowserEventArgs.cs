// Stand-in for the trading platform's API: the address a browser window's event is about.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class BrowserEventArgs
    {
        public BrowserEventArgs(string url) => this.Url = url;

        public string Url { get; }
    }
}
