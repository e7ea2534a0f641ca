// Stand-in for the trading platform's API: a Yes/No question with no title of its own.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Notifications
    {
        public void ShowConfirmation(string message, MessageBoxCallback okDelegate) => this.ShowConfirmation(message, okDelegate, null);
    }
}
