/*
 * Base for pattern calculators. It holds the bar period, history depth and target period that the
 * platform edits through Settings, and gives subclasses helpers to fetch enough history and to
 * report progress. A subclass implements CalculateProbability for one symbol and token.
 * GetHistoryByDepth reads the token field, so that field must be set before it runs. Progress goes
 * out through ReportProgress, which raises OnProgressChanged only when the percent actually
 * changes.
 */
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;

namespace PriceActionPlugin
{
    public abstract class AbstractPattern : ICustomizable
    {
        /// <summary>
        /// Raised by ReportProgress with the new percent; listeners never receive the same value
        /// twice in a row.
        /// </summary>
        public event Action<int> OnProgressChanged;

        public Period period = Period.DAY1;
        public Period ProbabilityTarget = Period.WEEK1;
        /// <summary>
        /// Number of periods to look back; the settings editor enforces a minimum of zero.
        /// </summary>
        protected int HistoryDepth = 2000;

        private int _progress;
        public int Progress { get => _progress; private set => _progress = value; }

        protected Symbol instrument;
        protected CancellationToken token;

        public abstract PatternType PatternType { get; }
        

        public virtual IList<SettingItem> Settings
        {
            get
            {
                // The current period must be one of these seven values, or First below throws
                // InvalidOperationException when the settings are read.
                var periodSettings = new List<SelectItem>()
                {
                    new SelectItem(m.MIN1, Period.MIN1),
                    new SelectItem(m.MIN5, Period.MIN5),
                    new SelectItem(m.MIN15, Period.MIN15),
                    new SelectItem(m.MIN30, Period.MIN30),
                    new SelectItem(m.HOUR1, Period.HOUR1),
                    new SelectItem(m.HOUR4, Period.HOUR4),
                    new SelectItem(m.DAY1, Period.DAY1)
                };

                // ProbabilityTarget must likewise be one of these four values for the getter's
                // First call to succeed.
                var targetPeriodSettings = new List<SelectItem>()
                {
                    new SelectItem(m.HOUR1, Period.HOUR1),
                    new SelectItem(m.HOUR4, Period.HOUR4),
                    new SelectItem(m.DAY1, Period.DAY1),
                    new SelectItem(m.WEEK1, Period.WEEK1)
                };

                return new List<SettingItem>
                {
                    new SettingItemSelectorLocalized(m.period, periodSettings.First(x => (Period)x.Value == period), periodSettings)
                    {
                        Text = loc._(m.PeriodText, null, m.Period),
                        SortIndex = 10
                    },
                    new SettingItemInteger(m.historyDepth, HistoryDepth)
                    {
                        Text = loc._(m.HistoryDepth, null, m.Period),
                        SortIndex = 20,
                        Minimum = 0,
                    },
                    new SettingItemSelectorLocalized(m.target, targetPeriodSettings.First(x => (Period)x.Value == ProbabilityTarget), targetPeriodSettings)
                    {
                        Text = loc._(m.Target, null, m.Period),
                        SortIndex = 30
                    }
                };
            }
            set
            {
                // Only keys present in the incoming list are applied, so a partial list leaves the
                // other fields at their previous values.
                var settings = new SettingsHolder(value);
                if (settings.TryGetValue(m.period, out var periodValue))
                    period = (Period)((SelectItem)periodValue.Value).Value;
                if (settings.TryGetValue(m.historyDepth, out var depthValue))
                    HistoryDepth = (int)depthValue.Value;
                if (settings.TryGetValue(m.target, out var probabilityValue))
                    ProbabilityTarget = (Period)((SelectItem)probabilityValue.Value).Value;
            }
        }

        public AbstractPattern()
        {
        }

        public abstract Task<Patterns.PatternResult> CalculateProbability(Symbol instrument, CancellationToken token);

        protected static DateTime CalculateToDateByPeriod(DateTime fromDate, Period period, int historyDepth, PeriodCalculationVarints periodCalculationVarints)
        {
            // Example: an hour base with multiplier 4 and depth 10, subtracting, gives shift 4 ×
            // 10 × -1 = -40, so the result is fromDate.AddHours(-40).
            var directionMultiplier = periodCalculationVarints == PeriodCalculationVarints.Add ? 1 : -1;
            var shift = period.PeriodMultiplier * historyDepth * directionMultiplier;

            // Any base period other than day, minute or hour has no case here and throws
            // ArgumentException.
            return period.BasePeriod switch
            {
                BasePeriod.Day => fromDate.AddDays(shift),
                BasePeriod.Minute => fromDate.AddMinutes(shift),
                BasePeriod.Hour => fromDate.AddHours(shift),
                _ => throw new ArgumentException(m.CantRecalculate)
            };
        }

        protected HistoricalData GetHistoryByDepth(Symbol instrument, HistoryAggregation aggregation, Period period, int depth, DateTime from)
        {
            // Assigned before the loop so that the catch below still has a value to return if the
            // first ranged request throws.
            var history = instrument.GetHistory(aggregation, DateTime.MinValue, DateTime.MinValue);
            try
            {
                var requestDepth = depth;
                // Each pass fetches the time span that ends at from and reaches back requestDepth
                // periods, then doubles requestDepth. With depth 100 the spans cover 100, 200,
                // then 400 periods, and so on, until the loaded bar count reaches depth.
                do
                {
                    token.ThrowIfCancellationRequested();
                    var toDate = from;
                    var fromDate = CalculateToDateByPeriod(toDate, this.period, requestDepth, PeriodCalculationVarints.Substruct);

                    var parameters = new HistoryRequestParameters()
                    {
                        CancellationToken = token,
                        Aggregation = aggregation,
                        FromTime = fromDate,
                        ToTime = toDate
                    };
                    history = instrument.GetHistory(parameters);
                    requestDepth += requestDepth;
                    // On cancellation the partial result is returned instead of looping again.
                    if (token.IsCancellationRequested)
                        return history;
                }
                while (history.Count < depth);
            }
            catch (ArgumentOutOfRangeException e)
            {
                // Stepping a date past DateTime.MinValue throws ArgumentOutOfRangeException; it is
                // logged and the last history loaded is returned instead of being propagated.
                Core.Instance.Loggers.Log(e);
            }
            return history;
        }

        protected void ReportProgress(int percent)
        {
            // Skipping equal values stops listeners from redrawing for repeated percents.
            if (Progress != percent)
            {
                Progress = percent;
                OnProgressChanged?.Invoke(percent);
            }
        }

        protected enum PeriodCalculationVarints 
        {
            Add,
            Substruct
        }
    }
}
