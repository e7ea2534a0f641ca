// Stand-in for the trading platform's API: the chart helpers that the time scale's settings use: whether a theme change
// resets the user's layout colours (the platform's option, on unless turned off: a renderer made
// anew takes the theme's colours, as 042's spread renderer's constructor needs for its brushes), and the line options (colour, width, style, shown) of
// the chart's lines.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public static partial class Utils
    {
        public static bool ResetLayouts { get; set; } = true;

        public class LineOptions : TradingPlatform.BusinessLayer.LineOptions
        {
        }
    }
}
