// Stand-in for the trading platform's API: hiding a window. The stand-in window is visible while open, so hiding it closes
// it (a cached window is only hidden), and the visibility change is reported.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public event Action<INativeWindow> VisibleChangedNative;

        public void Hide()
        {
            if (this.IsClosed || (this.IsCached && this.hidden))
                return;
            this.hidden = true;
            if (!this.IsCached)
                this.Close();
            this.VisibleChangedNative?.Invoke(this);
        }
    }
}
