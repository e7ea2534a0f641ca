// Stand-in for the trading platform's API: the user's themes: added, updated, deleted, and temporary copies to edit.
using System;
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Themes
    {
        public event EventHandler<ThemesEventArgs> ThemeAdded;

        public event EventHandler<ThemesEventArgs> ThemeDeleted;

        public ITheme AddTheme(ThemeParameters parameters)
        {
            var theme = new Theme { Type = ThemeType.User };
            theme.Apply(new ThemeParameters(Theme.Dark));
            theme.Apply(parameters);
            lock (this.themes)
                this.themes.Add(theme);
            this.ThemeAdded?.Invoke(this, new ThemesEventArgs(theme));
            return theme;
        }

        /// <summary>A copy to edit that the list doesn't hold.</summary>
        public ITheme GetTemporaryTheme(ThemeParameters parameters)
        {
            var theme = new Theme { Type = ThemeType.Example };
            theme.Apply(new ThemeParameters(Theme.Dark));
            theme.Apply(parameters);
            return theme;
        }

        public void UpdateTheme(ITheme theme, ThemeParameters parameters)
        {
            if (theme is not Theme editable || editable.Type == ThemeType.Predefined)
                return;
            editable.Apply(parameters);
            if (theme == this.SelectedTheme)
                this.ThemeChanged?.Invoke();
        }

        /// <summary>Deletes a user's theme; when it was the selected one, the first theme left is selected.</summary>
        public void DeleteTheme(ITheme theme)
        {
            if (theme?.Type != ThemeType.User)
                return;
            lock (this.themes)
                if (!this.themes.Remove(theme))
                    return;
            if (theme == this.SelectedTheme)
                this.SelectedTheme = this.AvailableThemes[0];
            this.ThemeDeleted?.Invoke(this, new ThemesEventArgs(theme));
        }
    }
}
