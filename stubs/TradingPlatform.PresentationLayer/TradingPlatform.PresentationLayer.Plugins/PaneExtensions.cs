// Stand-in for the trading platform's API: the name under which a settings pane is opened (its own name).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class PaneExtensions
    {
        public static string GetFullName(this Pane pane) => pane.ToString();
    }
}
