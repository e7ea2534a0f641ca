// Stand-in for the trading platform's API: a browser window's event.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public delegate void BrowserEventHandler(IBrowser browser, BrowserEventArgs e);
}
