// Stand-in for the trading platform's API: one trading session of a day (UTC open and close times).
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial interface ISession
    {
        string Name { get; }
        SessionType Type { get; }
        TimeSpan OpenTime { get; }
        TimeSpan CloseTime { get; }
        bool IsPrimary { get; }
    }
}
