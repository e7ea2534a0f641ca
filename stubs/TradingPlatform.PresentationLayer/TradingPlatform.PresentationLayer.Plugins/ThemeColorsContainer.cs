// Stand-in for the trading platform's API: a copy of a theme's colours, one colour setting each; two are equal when
// all their colours are.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ThemeColorsContainer : IThemeColorsContainer
    {
        internal readonly SortedDictionary<string, Color> Colors = new SortedDictionary<string, Color>();

        public IList<SettingItem> Settings
        {
            get => this.Colors.Select((c, i) => (SettingItem)new SettingItemColor(c.Key, c.Value, i)).ToList();
            set
            {
                foreach (var item in value ?? new List<SettingItem>())
                    if (this.Colors.ContainsKey(item.Name) && item.Value is Color color)
                        this.Colors[item.Name] = color;
            }
        }

        public override bool Equals(object obj) => obj is ThemeColorsContainer other && this.Colors.SequenceEqual(other.Colors);

        public override int GetHashCode() => this.Colors.Count;
    }
}
