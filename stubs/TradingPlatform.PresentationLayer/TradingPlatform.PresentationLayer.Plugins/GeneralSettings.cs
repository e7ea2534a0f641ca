// Stand-in for the trading platform's API: the application's general settings, by key, as the platform loaded them.
using System.Collections.Concurrent;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class GeneralSettings
    {
        private readonly ConcurrentDictionary<string, object> values = new ConcurrentDictionary<string, object>();

        public object GetSettingValue(string key) => key != null && this.values.TryGetValue(key, out var value) ? value : null;

        public void SetSettingValue(string key, object value) => this.values[key] = value;
    }
}
