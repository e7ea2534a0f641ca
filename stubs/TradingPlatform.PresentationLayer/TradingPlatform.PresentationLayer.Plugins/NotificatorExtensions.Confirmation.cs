// Stand-in for the trading platform's API: a Yes/No question in the platform's message box.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class NotificatorExtensions
    {
        public static void ShowConfirmation(this Notifications notifications, string message, MessageBoxCallback callback, string title) =>
            notifications.ShowMessageBox(new MessageBoxParameters { Message = message, Buttons = MessageBoxButton.YesNo, Callback = callback, Title = title });
    }
}
