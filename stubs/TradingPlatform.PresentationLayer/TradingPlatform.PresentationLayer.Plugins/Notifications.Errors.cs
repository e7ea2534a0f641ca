// Stand-in for the trading platform's API: the error notifications that the application shows; it keeps them in order.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Notifications
    {
        public List<(string Message, string Title)> Errors { get; } = new List<(string, string)>();

        public void ShowError(string message, string title = null)
        {
            lock (this.Errors)
                this.Errors.Add((message, title));
        }
    }
}
