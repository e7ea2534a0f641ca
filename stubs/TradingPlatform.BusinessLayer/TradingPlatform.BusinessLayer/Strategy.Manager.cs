// Stand-in for the trading platform's API: a strategy as the strategies manager keeps it: its id, instance name,
// whether its script has a newer version, and its input parameters as settings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class Strategy
    {
        public string Id { get; internal set; } = Guid.NewGuid().ToString("N");
        public string InstanceName { get; set; }
        public bool NewVersionAvailable { get; internal set; }

        public event Action<Strategy> SettingsChanged;

        /// <summary>Its input parameters (fields and properties marked [InputParameter]), by name, as items of their kind.</summary>
        public IList<SettingItem> Settings
        {
            get => this.Inputs().Select(m => (SettingItem)(m.Value switch
            {
                Symbol symbol => new SettingItemSymbol(m.Name, symbol),
                Account account => new SettingItemAccount(m.Name, account),
                int number => new SettingItemInteger(m.Name, number),
                double number => new SettingItemDouble(m.Name, number),
                bool flag => new SettingItemBoolean(m.Name, flag),
                string text => new SettingItemString(m.Name, text),
                var value => new SettingItemObject(m.Name, value),
            })).ToList();
            set
            {
                foreach (var (name, _, set) in this.Inputs())
                {
                    var item = value?.FirstOrDefault(i => i.Name == name);
                    if (item != null)
                        set(item.Value);
                }
                this.SettingsChanged?.Invoke(this);
            }
        }

        private IEnumerable<(string Name, object Value, Action<object> Set)> Inputs()
        {
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            foreach (var member in this.GetType().GetMembers(all).Where(m => m.GetCustomAttribute<InputParameterAttribute>() != null))
            {
                if (member is FieldInfo field)
                    yield return (field.Name, field.GetValue(this), v => field.SetValue(this, v));
                else if (member is PropertyInfo property && property.CanWrite)
                    yield return (property.Name, property.GetValue(this), v => property.SetValue(this, v));
            }
        }
    }
}
