// Stand-in for the trading platform's API: the pop-up notifications that the application shows (title, text, the kind of
// content, where); it keeps them in order.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Notifications
    {
        public List<(string Title, string Text, string ContentName)> Popups { get; } = new List<(string, string, string)>();

        public void ShowNotification(string title, string text, string contentName, NativeWindowDefaultPositionType position)
        {
            lock (this.Popups)
                this.Popups.Add((title, text, contentName));
        }
    }
}
