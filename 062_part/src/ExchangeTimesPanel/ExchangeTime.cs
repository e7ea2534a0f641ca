/*
 * Holds one exchange's session info along with begin and end times converted elsewhere, its
 * working time, checked state, creation type and status; ToString joins the info text, a value
 * from a.k.쒷 and the status.
 */
using System;
using TradingPlatform.BusinessLayer;

namespace ExchangeTimesPanel
{
    internal class ExchangeTime
    {
        public ExchangeTimeInfo Info { get; set; }

        public TimeSpan ConvertedBeginTime { get; set; }

        public TimeSpan ConvertedEndTime { get; set; }

        public TimeSpan WorkingTime { get; set; }

        public bool IsChecked { get; set; }

        public ExchangeTimeCreationType CreationType { get; set; }

        public ExchangeTimeStatus Status { get; set; }

        public override string ToString() => Info.ToString() + a.k.쒷() + Status.ToString();
    }
}
