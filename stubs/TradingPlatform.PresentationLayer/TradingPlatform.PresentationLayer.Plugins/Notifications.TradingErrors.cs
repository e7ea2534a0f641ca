// Stand-in for the trading platform's API: an error that a trading operation returned, shown as the other errors.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Notifications
    {
        public void ShowTradingError(string message) => this.ShowError(message);
    }
}
