// Stand-in for the trading platform's API: the pop-up notifications that the application shows (title, text, the kind of
// content, where, beside which window); it keeps them in order.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Notifications
    {
        public List<(string Title, string Text, string ContentName)> Popups { get; } = new List<(string, string, string)>();

        public void ShowNotification(string title, string text, string contentName, NativeWindowDefaultPositionType position, System.Drawing.Rectangle? relatedBounds = null)
        {
            lock (this.Popups)
                this.Popups.Add((title, text, contentName));
        }
    }
}
