// Stand-in for the trading platform's API: the sign-in browser window that the licence and account login drive for an
// OAuth sign-in: they show it on the provider's page, hear of each page it navigates to, and close it.
using System;

namespace TradingPlatform.BusinessLayer.Licence
{
    public partial interface IOAuthBrowserControl
    {
        event Action BrowserClosed;

        event Action<string> Navigated;

        void ShowBrowser(string url, bool allowOpenNewWindow);

        void CloseBrowser();
    }
}
