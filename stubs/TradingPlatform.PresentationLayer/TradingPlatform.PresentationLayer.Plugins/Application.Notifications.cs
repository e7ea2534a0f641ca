// Stand-in for the trading platform's API: the platform's message boxes, and the confirmations that the business layer asks for.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public Notifications Notifications { get; } = CreateNotifications();

        /// <summary>The platform's confirmations are Yes/No message boxes; Yes does what was asked.</summary>
        private static Notifications CreateNotifications()
        {
            var notifications = new Notifications();
            TradingPlatform.BusinessLayer.Core.Instance.ConfirmationRequested += (message, onConfirmed) => notifications.ShowMessageBox(new MessageBoxParameters
            {
                Message = message,
                Buttons = MessageBoxButton.YesNo,
                Callback = result =>
                {
                    if (result == MessageBoxResult.Yes)
                        onConfirmed();
                },
            });
            return notifications;
        }
    }
}
