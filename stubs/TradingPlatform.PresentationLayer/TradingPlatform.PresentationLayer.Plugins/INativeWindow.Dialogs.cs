// Stand-in for the trading platform's API: what dialogs use of their native window: staying on top, its closing (which
// a handler may cancel), its visibility, its page having loaded and posted work that reports whether it ran.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        bool TopMostNative { get; set; }

        bool CloseWindowBySecondClick { get; set; }

        /// <summary>Raised before the window closes; a handler may cancel it.</summary>
        event Action<NativeCancelEventArgs> ClosingNative;

        event Action ClosedNative;

        /// <summary>Raised once the window's page has loaded.</summary>
        event Action WindowLoadedNative;

        void InvokeAsync(Func<bool> action);
    }
}
