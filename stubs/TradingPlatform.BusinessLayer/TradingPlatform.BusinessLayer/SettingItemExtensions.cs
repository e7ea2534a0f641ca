// Stand-in for the trading platform's API: look-ups in a list of settings.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer
{
    public static partial class SettingItemExtensions
    {
        /// <summary>The value of the item with this name, as T (a selector gives its picked item's value); false when there is none.</summary>
        public static bool TryGetValue<T>(this IEnumerable<SettingItem> settings, string name, out T value)
        {
            object raw = settings.GetItemByName(name)?.Value;
            if (raw is SelectItem selectItem && !typeof(T).IsAssignableFrom(typeof(SelectItem)))
                raw = selectItem.Value;
            bool found = raw is T;
            value = found ? (T)raw : default;
            return found;
        }

        public static SettingItem GetItemByName(this IEnumerable<SettingItem> settings, string name)
            => settings?.FirstOrDefault(s => s.Name == name);

        /// <summary>Walks groups by name: ("Login", "User") is the item "User" inside the group "Login".</summary>
        public static SettingItem GetItemByPath(this IEnumerable<SettingItem> settings, params string[] path)
        {
            SettingItem item = null;
            foreach (string name in path)
            {
                item = settings.GetItemByName(name);
                settings = (item as SettingItemGroup)?.Items;
            }
            return item;
        }

        /// <summary>The value of the item at the path, as T (a selector gives its picked item's value); else the default.</summary>
        public static T GetValueOrDefault<T>(this IEnumerable<SettingItem> settings, T defaultValue, params string[] path)
        {
            object value = settings.GetItemByPath(path)?.Value;
            if (value is SelectItem selectItem && !typeof(T).IsAssignableFrom(typeof(SelectItem)))
                value = selectItem.Value;
            if (value is T typed)
                return typed;
            try
            {
                return value is IConvertible ? (T)Convert.ChangeType(value, typeof(T)) : defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
