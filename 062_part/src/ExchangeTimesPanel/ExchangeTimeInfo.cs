/*
 * Describes one exchange session by group, name, begin and end times and time zone. All values are
 * fixed at construction, and two instances count as the same exchange when their group and name
 * match.
 */
using System;
using TradingPlatform.BusinessLayer;

namespace ExchangeTimesPanel
{
    internal class ExchangeTimeInfo
    {
        public string Group { get; private set; }

        public string Name { get; private set; }

        public TimeSpan BeginTime { get; private set; }

        public TimeSpan EndTime { get; private set; }

        public TradingPlatform.BusinessLayer.TimeZone TimeZone { get; private set; }

        public ExchangeTimeInfo(
          string @group,
          string name,
          TimeSpan beginTime,
          TimeSpan endTime,
          TradingPlatform.BusinessLayer.TimeZone timeZone)
        {
            Group = @group;
            Name = name;
            BeginTime = beginTime;
            EndTime = endTime;
            TimeZone = timeZone;
        }

        /// <summary>
        /// Without a time zone, the session times are taken as UTC.
        /// </summary>
        public ExchangeTimeInfo(string group, string name, TimeSpan beginTime, TimeSpan endTime)
          : this(group, name, beginTime, endTime, new TradingPlatform.BusinessLayer.TimeZone(TimeZoneType.UTC, TimeZoneInfo.Utc))
        {
        }

        /// <summary>
        /// Only Group and Name are compared, so two sessions with different times or zones still
        /// count as the same exchange; null gives false.
        /// </summary>
        public bool IsSameExchange(ExchangeTimeInfo other)
        {
            if (other == null)
                return false;
            return Group == other.Group && Name == other.Name;
        }

        public override string ToString() => Group + a.k.쒷() + Name;
    }
}
