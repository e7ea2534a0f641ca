// Stand-in for the trading platform's API: the plain messages that the application shows; it keeps them in order.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Notifications
    {
        public List<string> Messages { get; } = new List<string>();

        public void ShowMessage(string message)
        {
            lock (this.Messages)
                this.Messages.Add(message);
        }
    }
}
