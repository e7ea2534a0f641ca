// Stand-in for the trading platform's API: the local orders, and the user's confirmations that the platform asks for.
using System;
using TradingPlatform.BusinessLayer.LocalOrders;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public LocalOrdersManager LocalOrders { get; } = new LocalOrdersManager();

        /// <summary>Raised when the platform needs the user's yes (the message and what to do on yes); the UI answers it.</summary>
        public event Action<string, Action> ConfirmationRequested;

        internal void RequestConfirmation(string message, Action onConfirmed) => this.ConfirmationRequested?.Invoke(message, onConfirmed);
    }
}
