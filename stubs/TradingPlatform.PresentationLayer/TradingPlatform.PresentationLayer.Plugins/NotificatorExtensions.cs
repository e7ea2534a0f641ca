// Stand-in for the trading platform's API: the notification helpers called as static methods (the same pop-up as
// Notifications.ShowNotification).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class NotificatorExtensions
    {
        public static void ShowNotification(this Notifications notifications, string title, string text, string contentName, NativeWindowDefaultPositionType position, Rectangle? relatedBounds = null) =>
            notifications.ShowNotification(title, text, contentName, position, relatedBounds);
    }
}
