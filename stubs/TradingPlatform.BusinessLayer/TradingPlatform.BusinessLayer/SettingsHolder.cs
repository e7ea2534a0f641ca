// Stand-in for the trading platform's API: a list of settings looked up by name (null for a name it lacks).
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingsHolder
    {
        private readonly Dictionary<string, SettingItem> items = new Dictionary<string, SettingItem>();

        public SettingsHolder(IEnumerable<SettingItem> settings)
        {
            foreach (var item in settings ?? Enumerable.Empty<SettingItem>())
                this.items[item.Name] = item;
        }

        public SettingItem this[string name]
        {
            get => name != null && this.items.TryGetValue(name, out var item) ? item : null;
            set => this.items[name] = value;
        }

        public IEnumerable<SettingItem> Values => this.items.Values;

        public bool TryGetValue(string name, out SettingItem item) => this.items.TryGetValue(name, out item);

        public void Add(SettingItem item) => this.items[item.Name] = item;

        public bool Remove(string name) => this.items.Remove(name);
    }
}
