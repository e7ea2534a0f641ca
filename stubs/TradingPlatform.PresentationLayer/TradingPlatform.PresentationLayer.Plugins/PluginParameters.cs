// Stand-in for the trading platform's API: the named parameters that a plug-in is opened with.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class PluginParameters : Dictionary<string, object>
    {
        public PluginParameters()
        {
        }

        public PluginParameters(string key, object value)
        {
            this[key] = value;
        }

        public new PluginParameters Add(string key, object value)
        {
            this[key] = value;
            return this;
        }

        public object GetParam(string key) => key != null && this.TryGetValue(key, out var value) ? value : null;

        public T GetValue<T>(string key) => this.GetParam(key) is T value ? value : default;

        public bool TryGetValue<T>(string key, out T value)
        {
            bool found = this.GetParam(key) is T;
            value = found ? (T)this.GetParam(key) : default;
            return found;
        }
    }
}
