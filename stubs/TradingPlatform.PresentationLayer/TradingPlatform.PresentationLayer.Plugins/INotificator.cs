// Stand-in for the trading platform's API: what shows the user the platform's questions before trading actions.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INotificator
    {
        void ShowConfirmation(string message, MessageBoxCallback okDelegate, string title);
    }
}
