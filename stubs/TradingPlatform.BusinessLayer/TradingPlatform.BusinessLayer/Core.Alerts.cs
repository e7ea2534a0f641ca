// Stand-in for the trading platform's API: the alerts that the platform raises, handed to whoever listens.
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public event Action<Alert> OnAlert;

        public void SendAlert(Alert alert) => this.OnAlert?.Invoke(alert);
    }
}
