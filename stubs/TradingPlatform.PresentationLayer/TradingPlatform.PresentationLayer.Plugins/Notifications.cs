// Stand-in for the trading platform's API: the message boxes that plug-ins show. Each stays open (listed in MessageBoxes)
// until the user answers it; the answer goes to the box's callback.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Notifications
    {
        private readonly List<MessageBoxParameters> messageBoxes = new List<MessageBoxParameters>();

        public IReadOnlyList<MessageBoxParameters> MessageBoxes
        {
            get
            {
                lock (this.messageBoxes)
                    return this.messageBoxes.ToList();
            }
        }

        public void ShowMessageBox(MessageBoxParameters parameters, string marker = null)
        {
            lock (this.messageBoxes)
                this.messageBoxes.Add(parameters);
        }

        /// <summary>The user's answer to an open message box: it closes and its callback gets the answer.</summary>
        public void Answer(MessageBoxParameters parameters, MessageBoxResult result)
        {
            lock (this.messageBoxes)
                if (!this.messageBoxes.Remove(parameters))
                    return;
            parameters.Callback?.Invoke(result);
        }
    }
}
