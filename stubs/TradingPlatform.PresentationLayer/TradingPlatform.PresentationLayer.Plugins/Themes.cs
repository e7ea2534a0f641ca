// Stand-in for the trading platform's API: the UI themes and the one selected.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Themes
    {
        public Theme SelectedTheme { get; private set; } = Theme.Dark;

        public Theme[] AvailableThemes { get; } = { Theme.Dark };

        public event Action ThemeChanged;

        public void UpdateTheme(Theme theme)
        {
            this.SelectedTheme = theme;
            this.ThemeChanged?.Invoke();
        }
    }
}
