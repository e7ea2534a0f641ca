// Stand-in for the trading platform's API: a Yes/No question before a trading action. The platform's setting of that
// name (when it is set to false) lets the action go without asking.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Notifications
    {
        public void ShowConfirmation(string message, MessageBoxCallback callback, string confirmationSettingName)
        {
            if (Application.Instance.Settings.GetSettingValue(confirmationSettingName) is false)
            {
                callback?.Invoke(MessageBoxResult.Yes);
                return;
            }
            this.ShowMessageBox(new MessageBoxParameters
            {
                Message = message,
                Buttons = MessageBoxButton.YesNo,
                Callback = callback,
            });
        }
    }
}
