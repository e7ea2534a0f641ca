// Stand-in for the trading platform's API: whether a time falls in one of the container's active sessions (any time
// does when it has none).
using System;
using System.Linq;
namespace TradingPlatform.BusinessLayer
{
    public partial interface ISessionsContainer
    {
        bool ContainsDate(long ticks) => this.ActiveSessions == null || this.ActiveSessions.Length == 0 ||
            this.ActiveSessions.Any(s => s.Contains(new DateTime(ticks).TimeOfDay));
    }
}
