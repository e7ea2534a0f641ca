// Stand-in for the trading platform's API: a browser window that the platform opens to show a page (e.g. a login page):
// it navigates, shows and closes, and tells of the pages it loaded and of its closing.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IBrowser
    {
        string BrowserTitle { get; set; }

        Size BrowerSize { get; set; }

        event BrowserEventHandler Navigated;

        event BrowserEventHandler Closed;

        void Navigate(string address);

        void Show();

        void Close();
    }
}
