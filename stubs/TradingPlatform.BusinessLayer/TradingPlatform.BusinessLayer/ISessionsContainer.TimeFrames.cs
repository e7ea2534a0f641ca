// Stand-in for the trading platform's API: the container's sessions as spans of time (UTC) from..to, day by day (a day
// with no sessions is one whole span).
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer
{
    public partial interface ISessionsContainer
    {
        IEnumerable<Interval<DateTime>> EnumerateSessionTimeFrames(DateTime from, DateTime to)
        {
            for (var day = from.Date; day <= to; day = day.AddDays(1))
            {
                var sessions = this.GetSessionsForDate(day);
                if (sessions == null || sessions.Length == 0)
                {
                    yield return new Interval<DateTime>(day, day.AddDays(1));
                    continue;
                }
                foreach (var session in sessions)
                {
                    var open = day + session.OpenTime;
                    var close = session.CloseTime > session.OpenTime ? day + session.CloseTime : day.AddDays(1) + session.CloseTime;
                    if (close > from && open < to)
                        yield return new Interval<DateTime>(open, close);
                }
            }
        }
    }
}
