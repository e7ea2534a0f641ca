/*
 * Scores a pivot-zone breakout pattern for one instrument by replaying history through a
 * configured PAZ indicator and an ATR indicator. CalculateProbability stores the instrument and
 * token, then runs CalculatePazAndProbability on a task. CalculateBreakout scans the latest window
 * for a bar that touches any zone and records the breakout time and age. Only if one is found does
 * CalculatePriceBreaks step through the history depth period by period, collecting Inside/Outside
 * outcomes from GetBreaks. The share of Inside outcomes becomes the probability; the pending zone
 * lists carry unresolved zones between GetBreaks calls and are reset at the start of each run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PriceActionPlugin.Patterns;
using TradingPlatform.BusinessLayer;

namespace PriceActionPlugin.PivotZones
{
    class PricePivotZonePattern : AbstractPattern
    {
        private TradingPlatform.BusinessLayer.Indicator pazIndicator;
        private TradingPlatform.BusinessLayer.Indicator atrIndicator;
        private const int AtrPeriod = 24;

        /// <summary>
        /// Read from the PAZ indicator's settings on every access and cast to int, so a value
        /// changed through Settings applies on the next run.
        /// </summary>
        private int PazZoneLength => (int)this.pazIndicator.Settings.GetItemByName(b.m.쓰()).Value;
        private int PazControlPoints => (int)this.pazIndicator.Settings.GetItemByName(b.m.쓸()).Value;
        private DateTime breakoutTime;
        private int patternAge;
        private int currentBarIndex;

        /// <summary>
        /// Setting the index reports progress as a percent of HistoryDepth; index 50 with depth 200
        /// reports 25. A HistoryDepth of zero makes the decimal division throw.
        /// </summary>
        private int CurrentBarIndex
        {
            get { return currentBarIndex; }
            set
            {
                currentBarIndex = value;
                ReportProgress((int)(((decimal)currentBarIndex / (decimal)HistoryDepth) * 100));
            }
        }

        public override PatternType PatternType => PatternType.PricePivotZone;

        /// <summary>
        /// The getter appends every PAZ indicator setting after the base settings, from sort index
        /// 40 in steps of 10, under one unnamed separator group with no value-changing behavior.
        /// The setter hands the whole combined list to both the base and the indicator.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = base.Settings;
                var separatorGroup = new SettingItemSeparatorGroup(string.Empty, 0);
                int sortIndex = 40;
                foreach (var item in pazIndicator.Settings)
                {
                    item.SortIndex = sortIndex;
                    item.SeparatorGroup = separatorGroup;
                    item.ValueChangingBehavior = SettingItemValueChangingBehavior.None;
                    settings.Add(item);
                    sortIndex += 10;
                }

                return settings;
            }
            set
            {
                base.Settings = value;
                this.pazIndicator.Settings = value;
            }
        }

        /// <summary>
        /// Zones the newest bar crossed whose ATR-band outcome is not yet decided. They persist
        /// across GetBreaks calls until resolved.
        /// </summary>
        private List<PivotZone> pendingBreaks = new List<PivotZone>();
        private List<PivotZone> pendingIntersections = new List<PivotZone>();

        public PricePivotZonePattern()
        {
            this.pazIndicator = CreatePazIndicator();
            this.atrIndicator = CreateAtr();
        }

        /// <summary>
        /// Resets progress before starting. The work runs through StartNew and can be cancelled
        /// through token, which is checked in the scan loops.
        /// </summary>
        public override Task<PatternResult> CalculateProbability(Symbol instrument, CancellationToken token)
        {
            base.instrument = instrument;
            base.token = token;
            CurrentBarIndex = 0;
            return Task.Factory.StartNew<PatternResult>(CalculatePaz);
        }

        /// <summary>
        /// Per-run state is reset first. data is the time PazZoneLength periods before now, and it
        /// ends the replay in CalculatePriceBreaks.
        /// </summary>
        public PatternResult CalculatePazAndProbability()
        {
            breakoutTime = default;
            patternAge = 0;
            pendingBreaks.Clear();
            pendingIntersections.Clear();

            var allBreakouts = new List<Pivot>();
            DateTime currentTime = Core.Instance.TimeUtils.DateTimeUtcNow;
            var data = CalculateToDateByPeriod(currentTime, period, PazZoneLength, PeriodCalculationVarints.Substruct);

            // With no breakout the probability is 0, and the result keeps a default DateTime and
            // age 0.
            if (CalculateBreakout(currentTime, out DateTime firstBarTime) == true)
            {
                breakoutTime = firstBarTime;
                allBreakouts.AddRange(CalculatePriceBreaks(currentTime, data));
            }

            int pazPower = CalculateProbabilityPercent(allBreakouts);

            // Sets progress to 100% whatever index the loops reached.
            CurrentBarIndex = base.HistoryDepth;

            return CreateResult(pazPower);
        }

        private PatternResult CreateResult(int probability)
        {
            return new PatternResult()
            {
                ActionType = ActionType.Breakout,
                Age = patternAge,
                ControlPoints = PazControlPoints,
                DateTime = breakoutTime,
                Instrument = this.instrument,
                PatternLength = this.PazZoneLength,
                Probability = probability,
                period = this.period,
                PatternType = this.PatternType
            };
        }

        /// <summary>
        /// Percent of outcomes that are Inside, truncated: 3 Inside out of 8 gives 37. An empty
        /// list gives 0 without dividing.
        /// </summary>
        private int CalculateProbabilityPercent(List<Pivot> allBreakouts)
        {
            var count = allBreakouts.Where(x => x == Pivot.Inside).Count();
            return (int)(count > 0 ? ((decimal)count / allBreakouts.Count) * 100 : 0.0m);
        }

        /// <summary>
        /// Moves a start time from HistoryDepth periods before CurrentTime up to endTime, one
        /// period at a time. For each step it calls GetBreaks with the time PazZoneLength periods
        /// later. Outcomes accumulate across steps, and pending zones carry over between them.
        /// </summary>
        private List<Pivot> CalculatePriceBreaks(DateTime CurrentTime, DateTime endTime)
        {
            var resultList = new List<Pivot>();
            var dataTime = CalculateToDateByPeriod(CurrentTime, period, HistoryDepth, PeriodCalculationVarints.Substruct);
            while (dataTime <= endTime)
            {
                token.ThrowIfCancellationRequested();

                var time = CalculateToDateByPeriod(dataTime, period, PazZoneLength, PeriodCalculationVarints.Add);

                resultList.AddRange(GetBreaks(time));

                dataTime = CalculateToDateByPeriod(dataTime, period, 1, PeriodCalculationVarints.Add);
                CurrentBarIndex++;
            }

            return resultList;
        }


        private TradingPlatform.BusinessLayer.Indicator CreatePazIndicator()
        {
            return Core.Instance.Indicators.CreateIndicator(b.m.쒶(), b.m.쒛(), b.m.쒛());
        }

        private TradingPlatform.BusinessLayer.Indicator CreateAtr()
        {
            // ATR over 24 bars with EMA smoothing, calculated by period.
            return Core.Instance.Indicators.BuiltIn.ATR(PricePivotZonePattern.AtrPeriod, MaMode.EMA, IndicatorCalculationType.ByPeriod);
        }

        /// <summary>
        /// A fresh indicator copies this instance's settings and is attached to the given history.
        /// Zones are then read back from its settings, not from a value series.
        /// </summary>
        private List<PivotZone> CalculateBreaks(HistoricalData calculationHistoricalData)
        {
            var pazIndicator = CreatePazIndicator();
            pazIndicator.Settings = this.pazIndicator.Settings;
            calculationHistoricalData.AddIndicator(pazIndicator);

            return CalculateBreaks(pazIndicator.Settings);
        }

        /// <summary>
        /// Each entry of one list-valued setting is itself a list of settings holding a zone's Top,
        /// Bottom, Price, From and To. The direct casts throw if any value has a different type.
        /// </summary>
        private List<PivotZone> CalculateBreaks(IList<SettingItem> settings)
        {
            var breaks = new List<PivotZone>();
            foreach (var pivot in (List<SettingItem>)settings.GetItemByName(b.m.쒕()).Value)
            {
                var values = (List<SettingItem>)pivot.Value;
                breaks.Add(new PivotZone()
                {
                    Top = (double)values.GetItemByName(b.m.쓙()).Value,
                    Bottom = (double)values.GetItemByName(b.m.쒔()).Value,
                    Price = (double)values.GetItemByName(b.m.쒾()).Value,
                    From = (DateTime)values.GetItemByName(b.m.쒃()).Value,
                    To = (DateTime)values.GetItemByName(b.m.쓅()).Value,
                });
            }

            return breaks;
        }

        private HistoricalData GetHistoricalData(DateTime time)
        {
            var aggregation = new HistoryAggregationTime(period, instrument.HistoryType);
            return GetHistoryByDepth(instrument, aggregation, period, PazZoneLength, time);
        }

        /// <summary>
        /// ATR bars use the coarser of the scan period and ProbabilityTarget. PazZoneLength of them
        /// are loaded up to time, and the value is read at the newest bar.
        /// </summary>
        private double calculateAtr(DateTime time)
        {
            var atrPeriod = CalculatePeriodByTargetProbability(ProbabilityTarget);
            var atrAggregation = new HistoryAggregationTime(atrPeriod, instrument.HistoryType);
            var historicalData = GetHistoryByDepth(instrument, atrAggregation, atrPeriod, PazZoneLength, time);
            var indicator = CreateAtr();
            indicator.Settings = this.atrIndicator.Settings;
            historicalData.AddIndicator(indicator);

            // Reads the ATR at the newest bar of the loaded history.
            return indicator.GetValue(0, 0, SeekOriginHistory.End);
        }

        /// <summary>
        /// Returns the coarser period, comparing BasePeriod first and then the multiplier; on a tie
        /// the scan period wins. With both in minutes, a scan multiplier of 5 against a target of
        /// 15 returns the target.
        /// </summary>
        private TradingPlatform.BusinessLayer.Period CalculatePeriodByTargetProbability(TradingPlatform.BusinessLayer.Period target)
        {
            var targetPeriod = target;
            var basePeriod = period;

            if (targetPeriod.BasePeriod > basePeriod.BasePeriod)
                return targetPeriod;

            if (targetPeriod.BasePeriod == basePeriod.BasePeriod && targetPeriod.PeriodMultiplier > basePeriod.PeriodMultiplier)
                return targetPeriod;

            return basePeriod;
        }

        /// <summary>
        /// A NaN ATR counts as no touch. Otherwise the low is tested against the intersection bands
        /// of all zones and the high against their range bands.
        /// </summary>
        private bool IsTouchedByRange(double atr, List<PivotZone> breaks, double high, double low)
        {
            if (double.IsNaN(atr))
                return false;

            var затухшийБрейк = PriceCheckHelper.HasIntersectionBreakout(low, breaks, atr);
            var неЗатухшийБрейк = PriceCheckHelper.HasRangeBreakout(high, breaks, atr);
            return затухшийБрейк || неЗатухшийБрейк;
        }

        /// <summary>
        /// Loads the PazZoneLength window up to time, reads the zones and the ATR, and keeps the
        /// last bar in the window that touches any zone, either directly or within an ATR band. The
        /// out value is the window's first bar time, and it is set even when no touch is found.
        /// </summary>
        private bool CalculateBreakout(DateTime time, out DateTime Цепочкапробоев)
        {
            var calculationHistoricalData = GetHistoricalData(time);
            token.ThrowIfCancellationRequested();

            Цепочкапробоев = calculationHistoricalData[0, SeekOriginHistory.Begin].TimeLeft;
            var breaks = CalculateBreaks(calculationHistoricalData);
            var atr = calculateAtr(time);

            HistoryItemBar current = null;
            var age = 0;
            for (var i = 0; i < calculationHistoricalData.Count && i < PazZoneLength; i++)
            {
                // Open is passed as high and Close as low to all zone tests here and in GetBreaks.
                HistoryItemBar re = (HistoryItemBar)calculationHistoricalData[i, SeekOriginHistory.Begin];
                var high = re.Open;
                var low = re.Close;
                bool isIntersectedByBar = PriceCheckHelper.IsTouchedByBar(high, low, breaks);
                var isTouchedByRange = IsTouchedByRange(atr, breaks, high, low);

                if (isIntersectedByBar || isTouchedByRange)
                {
                    current = re;
                    age = i;
                }

                CurrentBarIndex = i;
            }

            // Age counts bars from the touching bar to the end of the window: 30 bars with a touch
            // at index 25 give age 5.
            if (current != null)
                patternAge = calculationHistoricalData.Count - age;

            return current != null;
        }

        private HistoryItemBar GetLast(HistoricalData calculationHistoricalData)
        {
            // Newest bar, because indexing starts from the beginning of the history.
            return (HistoryItemBar)calculationHistoricalData[calculationHistoricalData.Count - 1, TradingPlatform.BusinessLayer.SeekOriginHistory.Begin];
        }

        /// <summary>
        /// Adds the zones the newest bar crosses to the pending lists. It then resolves pending
        /// zones whose ATR band the bar's price has left, returning one Inside or Outside for each
        /// resolved zone.
        /// </summary>
        private List<Pivot> GetBreaks(DateTime time)
        {
            var всеВозможныеПробои = new List<Pivot>();
            var breakCalculationData = GetHistoricalData(time);

            // An empty window yields no outcomes and leaves the pending lists unchanged.
            if (breakCalculationData.Count == 0)
                return всеВозможныеПробои;

            HistoryItemBar last = GetLast(breakCalculationData);
            double high = last.Open;
            double low = last.Close;

            var brakouts = CalculateBreaks(breakCalculationData);

            foreach (var pivotZone in brakouts)
            {
                if (PriceCheckHelper.IsBreakByBar(high, low, pivotZone))
                    pendingBreaks.Add(pivotZone);

                if (PriceCheckHelper.IsIntersectedByRange(high, low, pivotZone))
                    pendingIntersections.Add(pivotZone);
            }

            // ATR is loaded only when something is pending, so atr.Value below is read only inside
            // loops that have items.
            double? atr = null;


            if (pendingBreaks.Any() || pendingIntersections.Any())
                atr = calculateAtr(time);
            

            // Iterates over a copy because resolved zones are removed from the list inside the
            // loop.
            foreach (var pivotZone in pendingBreaks.ToList())
            {
                Pivot нетКасанияДиапазона = PriceCheckHelper.CheckTouchIntersectionBreakout(low, pivotZone, atr.Value);


                if (нетКасанияДиапазона != Pivot.Undefined)
                {
                    pendingBreaks.Remove(pivotZone);
                    всеВозможныеПробои.Add(нетКасанияДиапазона);
                }
            }

            foreach (var brake in pendingIntersections.ToList())
            {
                Pivot Касание = PriceCheckHelper.CheckTouchRangeBreakout(high, brake, atr.Value);

                if (Касание != Pivot.Undefined)
                {
                    всеВозможныеПробои.Add(Касание);
                    pendingIntersections.Remove(brake);
                }
            }


            return всеВозможныеПробои;
        }

        private PatternResult CalculatePaz()
        {
            return CalculatePazAndProbability();
        }
    }
}
