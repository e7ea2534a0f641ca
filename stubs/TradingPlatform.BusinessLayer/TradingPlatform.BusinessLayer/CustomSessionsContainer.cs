// Stand-in for the trading platform's API: a custom sessions template (its name, time zone, sessions and holidays; its
// active sessions are the sessions it gives).
using System;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class CustomSessionsContainer : ISessionsContainer, IComparable
    {
        public CustomSessionsContainer(string name, TimeZone timeZone, CustomSession[] sessions, CustomHoliday[] holidays)
        {
            this.Id = Guid.NewGuid().ToString("N");
            this.Name = name;
            this.TimeZone = timeZone ?? Core.Instance.TimeUtils.SelectedTimeZone;
            this.Sessions = sessions ?? Array.Empty<CustomSession>();
            this.Holidays = holidays ?? Array.Empty<CustomHoliday>();
        }

        public string Id { get; internal set; }
        public string Name { get; }
        public TimeZone TimeZone { get; }
        public CustomSession[] Sessions { get; }
        public CustomHoliday[] Holidays { get; }
        public Session[] ActiveSessions => this.Sessions.Where(s => s.IsActive).ToArray<Session>();

        public override string ToString() => this.Name;

        public int CompareTo(object obj) => string.Compare(this.Name, (obj as CustomSessionsContainer)?.Name, StringComparison.Ordinal);
    }
}
