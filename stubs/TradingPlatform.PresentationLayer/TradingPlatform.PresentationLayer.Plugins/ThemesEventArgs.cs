// Stand-in for the trading platform's API: the theme that was added or deleted.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ThemesEventArgs : EventArgs
    {
        public ThemesEventArgs(ITheme theme) => this.Theme = theme;

        public ITheme Theme { get; }
    }
}
