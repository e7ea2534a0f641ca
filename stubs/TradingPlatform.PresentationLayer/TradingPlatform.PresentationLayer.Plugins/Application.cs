// Stand-in for the trading platform's API: the platform's UI application (themes, the animation timer and the
// services that panels share). Its members live in partial files Application.<Area>.cs.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public static Application Instance { get; } = new Application();

        private Application()
        {
            // The platform's own plug-ins that this stand-in holds.
            this.RegisterPlugin(typeof(OrderEntry.OrderTablePlugin));
        }

        public Themes Themes { get; } = new Themes();

        /// <summary>Raised on each tick of the UI loop's animation timer.</summary>
        public event Action AnimationTimerTick;

        /// <summary>One tick of the animation timer: the UI loop (the stand-in window's run) calls it.</summary>
        public void OnAnimationTimerTick() => this.AnimationTimerTick?.Invoke();
    }
}
