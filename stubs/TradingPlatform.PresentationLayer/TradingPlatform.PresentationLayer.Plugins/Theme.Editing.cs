// Stand-in for the trading platform's API: a theme's kind, its style sheets and its colours as an editable copy.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Theme : ITheme, IComparable
    {
        private static readonly PropertyInfo[] ColorProperties = typeof(Theme).GetProperties().Where(p => p.PropertyType == typeof(Color) && p.CanWrite).ToArray();

        public ThemeType Type { get; set; }

        public IList<string> Urls { get; set; } = new List<string>();

        public IThemeColorsContainer GetColorsContainer()
        {
            var container = new ThemeColorsContainer();
            foreach (var property in ColorProperties)
                container.Colors[property.Name] = (Color)property.GetValue(this);
            return container;
        }

        /// <summary>The platform's themes first, then the user's.</summary>
        public SettingItemSeparatorGroup GetSeparatorGroup() => new SettingItemSeparatorGroup(this.Type.ToString(), (int)this.Type);

        internal void Apply(ThemeParameters parameters)
        {
            this.Name = parameters.Name ?? this.Name;
            this.Urls = parameters.Urls ?? this.Urls;
            if (parameters.ColorsContainer is ThemeColorsContainer colors)
                foreach (var property in ColorProperties)
                    if (colors.Colors.TryGetValue(property.Name, out var color))
                        property.SetValue(this, color);
        }

        public int CompareTo(object obj) => string.CompareOrdinal(this.Name, (obj as ITheme)?.Name);
    }
}
