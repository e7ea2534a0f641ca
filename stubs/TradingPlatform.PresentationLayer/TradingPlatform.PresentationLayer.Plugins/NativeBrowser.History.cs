// Stand-in for the trading platform's API: a browser control's history: each address loaded is kept (what was ahead of
// the current one is dropped); back and forward load the address before or after it, refresh loads it again.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeBrowser
    {
        private readonly List<string> history = new List<string>();
        private int current = -1;

        public string Address => this.Url;

        public bool SupressHistoryForwarding { get; set; } = true;

        public bool ProcessLinkByExternalBrowser { get; set; }

        private void AddToHistory(string url)
        {
            if (this.current >= 0 && this.history[this.current] == url)
                return;
            this.history.RemoveRange(this.current + 1, this.history.Count - this.current - 1);
            this.history.Add(url);
            this.current = this.history.Count - 1;
        }

        public void GoBack()
        {
            if (this.current > 0)
                this.LoadHTML(this.history[--this.current]);
        }

        public void GoForward()
        {
            if (this.current < this.history.Count - 1)
                this.LoadHTML(this.history[++this.current]);
        }

        public void Refresh(bool ignoreCache)
        {
            if (this.Url != null)
                this.LoadHTML(this.Url);
        }
    }
}
