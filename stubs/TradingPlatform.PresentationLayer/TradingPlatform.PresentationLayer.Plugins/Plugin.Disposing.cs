// Stand-in for the trading platform's API: raised when a plug-in is about to be disposed (its window closes).
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public event Action<Plugin> BeforeDispose;

        internal void OnBeforeDispose() => this.BeforeDispose?.Invoke(this);
    }
}
