// Stand-in for the trading platform's API: the stand-in window hides when it is closed, so its hiding is its closing:
// the HidingNative handlers are asked with the ClosingNative ones and may cancel it.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public event Action<NativeCancelEventArgs> HidingNative
        {
            add => this.ClosingNative += value;
            remove => this.ClosingNative -= value;
        }
    }
}
