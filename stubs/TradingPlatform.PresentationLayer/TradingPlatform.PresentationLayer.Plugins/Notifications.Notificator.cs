// Stand-in for the trading platform's API: the platform's notifications are what asks the user before trading actions.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Notifications : INotificator
    {
    }
}
