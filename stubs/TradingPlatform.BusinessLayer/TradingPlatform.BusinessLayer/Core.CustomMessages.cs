// Stand-in for the trading platform's API: subscriptions to the vendors' custom messages by type number.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        private readonly List<(Action<CustomMessage> Handler, int[] Types)> customMessageSubscribers = new List<(Action<CustomMessage>, int[])>();

        public void SubscribeToCustomMessages(Action<CustomMessage> handler, int[] types)
        {
            lock (this.customMessageSubscribers)
                this.customMessageSubscribers.Add((handler, types ?? new int[0]));
        }

        public void UnsubscribeFromCustomMessages(Action<CustomMessage> handler)
        {
            lock (this.customMessageSubscribers)
                this.customMessageSubscribers.RemoveAll(s => s.Handler == handler);
        }

        /// <summary>Hands a custom message that a connection's vendor pushed to those subscribed to its type.</summary>
        internal void OnCustomMessage(Connection connection, CustomMessage message)
        {
            message.ConnectionId = connection.Id;
            (Action<CustomMessage> Handler, int[] Types)[] subscribers;
            lock (this.customMessageSubscribers)
                subscribers = this.customMessageSubscribers.Where(s => s.Types.Contains(message.Type)).ToArray();
            foreach (var subscriber in subscribers)
                subscriber.Handler(message);
        }
    }
}
