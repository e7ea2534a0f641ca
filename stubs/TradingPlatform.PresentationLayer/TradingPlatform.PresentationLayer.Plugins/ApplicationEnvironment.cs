// Stand-in for the trading platform's API: the machine the platform runs on: pages opened in the user's web browser (the
// stand-in keeps their addresses; it starts no browser).
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationEnvironment
    {
        private readonly List<string> openedUrls = new List<string>();

        public IReadOnlyList<string> OpenedUrls
        {
            get
            {
                lock (this.openedUrls)
                    return this.openedUrls.ToArray();
            }
        }

        public void OpenInExternalBrowser(string url)
        {
            lock (this.openedUrls)
                this.openedUrls.Add(url);
        }
    }
}
