// Stand-in for the trading platform's API: the sessions used when a symbol has none of its own: one main session all day.
using System;

namespace TradingPlatform.BusinessLayer
{
    public static partial class DefaultSessionsContainer
    {
        public static SessionsContainer Instance { get; } = new SessionsContainer("Default", "Default",
            new[] { new Session { Name = "Main", Type = SessionType.Main, OpenTime = TimeSpan.Zero, CloseTime = TimeSpan.FromDays(1) } });
    }
}
