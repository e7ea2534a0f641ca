// Stand-in for the trading platform's API: whether a time (UTC ticks) falls in one of the template's active sessions.
using System;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class CustomSessionsContainer
    {
        public bool ContainsDate(long ticks) => this.ActiveSessions.Any(s => s.Contains(new DateTime(ticks).TimeOfDay));
    }
}
