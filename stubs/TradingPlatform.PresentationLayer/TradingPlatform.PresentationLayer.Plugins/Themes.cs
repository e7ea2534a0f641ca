// Stand-in for the trading platform's API: the UI themes and the one selected.
using System;
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Themes
    {
        private readonly List<ITheme> themes = new List<ITheme> { Theme.Dark };
        private ITheme selectedTheme = Theme.Dark;

        /// <summary>The theme that renderers draw with; selecting another one tells them (ThemeChanged).</summary>
        public ITheme SelectedTheme
        {
            get => this.selectedTheme;
            set
            {
                if (value == null || value == this.selectedTheme)
                    return;
                this.selectedTheme = value;
                this.ThemeChanged?.Invoke();
            }
        }

        public ITheme[] AvailableThemes
        {
            get
            {
                lock (this.themes)
                    return this.themes.ToArray();
            }
        }

        public event Action ThemeChanged;

        public void UpdateTheme(Theme theme) => this.SelectedTheme = theme;
    }
}
