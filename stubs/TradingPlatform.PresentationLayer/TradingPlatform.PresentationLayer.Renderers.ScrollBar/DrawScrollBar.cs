// Stand-in for the trading platform's API: draws a scroll bar's track and thumb in the theme's colours.
using System.Drawing;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.ScrollBar
{
    public static partial class DrawScrollBar
    {
        public enum ScrollState
        {
            Normal,
            Hover,
            Pressed,
        }

        public static void DrawScrollBackground(Graphics graphics, Rectangle rectangle, int transparency)
        {
            using var brush = new SolidBrush(Color.FromArgb(transparency, Application.Instance.Themes.SelectedTheme.MiddleBackColor));
            graphics.FillRectangle(brush, rectangle);
        }

        public static void DrawVerticalScroll(Graphics graphics, Rectangle rectangle, ScrollState state, int transparency)
        {
            var theme = Application.Instance.Themes.SelectedTheme;
            using var brush = new SolidBrush(Color.FromArgb(transparency, state == ScrollState.Normal ? theme.SecondaryTextColor : theme.PrimaryTextColor));
            graphics.FillRectangle(brush, rectangle);
        }
    }
}
