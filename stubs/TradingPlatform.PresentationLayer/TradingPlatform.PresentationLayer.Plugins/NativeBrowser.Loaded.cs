// Stand-in for the trading platform's API: the page of a browser view. A window's own view loads its page on the UI
// loop once the plug-in is initialized; a browser control that a plug-in embeds loads the address it is given (the
// stand-in fetches nothing: the page's load is reported, and its cookies are kept for the page's address).
using System;
using System.Net;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeBrowser
    {
        public event Action<NativeWebBrowserEventArgs> BrowserLoaded;

        /// <summary>The control's id in its window (empty for the window's own view).</summary>
        public string Id { get; init; } = string.Empty;

        public string Url { get; private set; }

        public NativeLayout Layout { get; } = new NativeLayout();

        public bool AllowOpenNewWindow { get; set; }

        public bool Focused { get; private set; }

        public bool IsDisposed { get; private set; }

        /// <summary>The cookies that the pages set, by address.</summary>
        public CookieContainer Cookies { get; } = new CookieContainer();

        public void LoadHTML(string url)
        {
            this.AddToHistory(url);
            this.Url = url;
            this.RaiseLoaded();
        }

        public void RaiseLoaded() => this.BrowserLoaded?.Invoke(new NativeWebBrowserEventArgs(this.Url));

        public void DeleteCookies(string url, string name)
        {
            foreach (Cookie cookie in this.Cookies.GetCookies(new Uri(url)))
                if (string.IsNullOrEmpty(name) || cookie.Name == name)
                    cookie.Expired = true;
        }

        public void Focus() => this.Focused = true;

        public void Dispose() => this.IsDisposed = true;
    }
}
