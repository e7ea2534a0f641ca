// Stand-in for the trading platform's API: one of the user's messengers. The services themselves (Telegram, an e-mail
// account) are not here: the stand-in keeps each message that it was given to send, in order.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer.Media.Messengers
{
    public partial class Messenger
    {
        private readonly List<MessengerMessage> sent = new List<MessengerMessage>();

        public MessengerMessage[] SentMessages { get { lock (this.sent) return this.sent.ToArray(); } }

        public void SendMessage(MessengerMessage message)
        {
            lock (this.sent)
                this.sent.Add(message);
        }
    }
}
