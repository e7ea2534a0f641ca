// Stand-in for the trading platform's API: a Yes/No question with no title (always asked).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Notifications
    {
        public void ShowConfirmation(string message, MessageBoxCallback okDelegate) =>
            this.ShowMessageBox(new MessageBoxParameters { Message = message, Buttons = MessageBoxButton.YesNo, Callback = okDelegate });
    }
}
