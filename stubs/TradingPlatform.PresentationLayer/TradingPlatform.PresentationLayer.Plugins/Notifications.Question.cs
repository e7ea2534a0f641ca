// Stand-in for the trading platform's API: a Yes/No question with no title; the callback gets the answer.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Notifications
    {
        public void ShowConfirmation(string message, MessageBoxCallback callback) =>
            this.ShowMessageBox(new MessageBoxParameters { Message = message, Buttons = MessageBoxButton.YesNo, Callback = callback });
    }
}
