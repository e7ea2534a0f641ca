// Stand-in for the trading platform's API: one alert that the user set on a table panel's rows (its conditions and
// actions are edited by the platform's alert screens).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class AlertData
    {
    }
}
