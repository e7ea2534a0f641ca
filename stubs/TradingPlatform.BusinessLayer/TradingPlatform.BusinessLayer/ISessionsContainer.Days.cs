// Stand-in for the trading platform's API: a sessions container's sessions of a day (the same each day here) and its
// holidays (none are kept here).
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial interface ISessionsContainer
    {
        ISession[] GetSessionsForDate(DateTime dateUtc) => this.ActiveSessions;

        IEnumerable<DateTime> Holidays => null;
    }
}
