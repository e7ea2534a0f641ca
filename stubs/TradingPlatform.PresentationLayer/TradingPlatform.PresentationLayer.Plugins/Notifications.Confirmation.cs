// Stand-in for the trading platform's API: a Yes/No question before a trading action, under its title. The platform's
// setting of the title's name (when it is set to false) lets the action go without asking.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Notifications
    {
        public void ShowConfirmation(string message, MessageBoxCallback okDelegate, string title)
        {
            if (Application.Instance.Settings.GetSettingValue(title) is false)
            {
                okDelegate?.Invoke(MessageBoxResult.Yes);
                return;
            }
            this.ShowMessageBox(new MessageBoxParameters
            {
                Message = message,
                Buttons = MessageBoxButton.YesNo,
                Callback = okDelegate,
            });
        }
    }
}
