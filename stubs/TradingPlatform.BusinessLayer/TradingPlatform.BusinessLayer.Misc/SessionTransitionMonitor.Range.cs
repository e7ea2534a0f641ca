// Stand-in for the trading platform's API: a session monitor for a symbol's sessions over a range of time.
using System;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer.Misc
{
    public partial class SessionTransitionMonitor
    {
        public SessionTransitionMonitor()
        {
        }

        public SessionTransitionMonitor(Symbol symbol, Interval<DateTime> range, ISessionsContainer sessionsContainer)
        {
            this.Symbol = symbol;
            this.Range = range;
            this.SessionsContainer = sessionsContainer;
        }

        public Symbol Symbol { get; }

        public Interval<DateTime> Range { get; }

        public ISessionsContainer SessionsContainer { get; }
    }
}
