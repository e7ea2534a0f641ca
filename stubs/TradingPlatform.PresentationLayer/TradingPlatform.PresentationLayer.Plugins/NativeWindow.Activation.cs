// Stand-in for the trading platform's API: a window losing the focus (the user's click outside it).
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public event Action<INativeWindow> DeactivatedNative;

        public void Deactivate() => this.DeactivatedNative?.Invoke(this);
    }
}
