// Stand-in for the trading platform's API: follows the trading sessions that a stream of times passes (here: whole UTC days, always open).
using System;
namespace TradingPlatform.BusinessLayer.Misc
{
    public partial class SessionTransitionMonitor
    {
        private DateTime currentDay;

        public SessionStatus SessionStatus { get; private set; } = SessionStatus.Open;

        /// <summary>Moves to the session of the given time; true when that starts a new session.</summary>
        public bool TryTransitSession(DateTime time)
        {
            DateTime day = time.Date;
            if (day <= this.currentDay)
                return false;
            this.currentDay = day;
            this.SessionStatus = SessionStatus.Open;
            return true;
        }

        /// <summary>Start of the session holding the time; with no time, of the current session.</summary>
        public DateTime GetCurrentStartingPoint(DateTime time) =>
            DateTime.SpecifyKind(time == default ? this.currentDay : time.Date, DateTimeKind.Utc);
    }
}
