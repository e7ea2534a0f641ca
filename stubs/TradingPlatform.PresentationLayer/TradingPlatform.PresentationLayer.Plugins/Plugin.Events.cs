// Stand-in for the trading platform's API: the events that a plug-in raises to the platform (those named in its
// PluginInfo.SupportedEvents), e.g. for the panel that opened it.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        /// <summary>Raised with the plug-in, the event's name and its argument.</summary>
        public event Action<Plugin, string, object> EventRaised;

        protected void RizeEvent(string eventName, object argument = null) => this.EventRaised?.Invoke(this, eventName, argument);
    }
}
