/*
 * Carries the chart that a screen's controllers act on.
 */
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace ChartPanel.AdditionalScreens.FavoriteDrawingsScreen
{
    internal class ScreenContainer
    {
        public Chart Chart { get; set; }
    }
}
