// Stand-in for the trading platform's API: a handler subscribed to one of the plug-in's named events gets each one that
// the plug-in raises (RizeEvent) under that name.
using System;
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        private readonly Dictionary<(string, PluginEventHandler), Action<Plugin, string, object>> eventSubscriptions = new();

        public void SubscribeEvent(string eventName, PluginEventHandler handler)
        {
            Action<Plugin, string, object> relay = (plugin, name, argument) =>
            {
                if (name == eventName)
                    handler(plugin, argument as object[] ?? new[] { argument });
            };
            lock (this.eventSubscriptions)
                this.eventSubscriptions[(eventName, handler)] = relay;
            this.EventRaised += relay;
        }

        public void UnSubscribeEvent(string eventName, PluginEventHandler handler)
        {
            Action<Plugin, string, object> relay;
            lock (this.eventSubscriptions)
                if (!this.eventSubscriptions.Remove((eventName, handler), out relay))
                    return;
            this.EventRaised -= relay;
        }
    }
}
