// Stand-in for the trading platform's API: a native control that shows HTML (a window's browser view, or a browser
// control that a plug-in embeds in its window to show a web page).
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IHTMLNativeControl : IHtmlBindable, IDisposable
    {
        /// <summary>Raised when a page has loaded, with its address.</summary>
        event Action<NativeWebBrowserEventArgs> BrowserLoaded;

        NativeLayout Layout { get; }

        bool AllowOpenNewWindow { get; set; }

        void LoadHTML(string url);

        /// <summary>Deletes the cookies kept for the address: the one of that name, or all when the name is empty.</summary>
        void DeleteCookies(string url, string name);

        void Focus();
    }
}
