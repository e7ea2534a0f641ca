// Stand-in for the trading platform's API: what a theme is made or updated with; what is left null stays as it was.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ThemeParameters
    {
        public ThemeParameters()
        {
        }

        public ThemeParameters(ITheme theme)
        {
            this.Name = theme.Name;
            this.ColorsContainer = theme.GetColorsContainer();
            this.Urls = theme.Urls;
        }

        public string Name { get; set; }
        public IThemeColorsContainer ColorsContainer { get; set; }
        public IList<string> Urls { get; set; }
    }
}
