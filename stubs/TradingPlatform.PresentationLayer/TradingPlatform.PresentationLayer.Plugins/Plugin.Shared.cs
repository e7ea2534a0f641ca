// Stand-in for the trading platform's API: the values a plug-in shares with the others by name.
using System.Collections.Concurrent;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        private readonly ConcurrentDictionary<string, object> sharedProperties = new ConcurrentDictionary<string, object>();

        public object GetSharedPropertyValue(string name) => name != null && this.sharedProperties.TryGetValue(name, out var value) ? value : null;

        protected void SetSharedPropertyValue(string name, object value) => this.sharedProperties[name] = value;
    }
}
