/*
 * Wraps a Symbol and exposes change, change percentage, volume and close price, taken either from
 * the symbol's live values or from daily history depending on DataType, which starts as Live. In
 * History mode the values stay 0 until LoadHistory fills HistoricalData and sets CurrentDayIndex
 * to the bar, counted from the newest, that falls on the requested date. The change getters then
 * compare that bar's close with the bar one step older. IsLoading is true while LoadHistory runs.
 */
using System;
using System.Threading;
using TradingPlatform.BusinessLayer;
using a;

namespace MarketHeatMapPanel
{
    class RSymbol
    {
        public Symbol Symbol
        {
            get;
            set;
        }

        public HistoricalData HistoricalData
        {
            get;
            set;
        }

        public bool IsLoading
        {
            get;
            private set;
        }

        /// <summary>
        /// At least two bars are required because the change getters read the date's bar and the
        /// bar before it.
        /// </summary>
        public bool HasHistoricalData => HistoricalData != null && HistoricalData.Count > 1;

        /// <summary>
        /// Offset of the requested date's bar from the newest bar; LoadHistory sets only 0 or 1.
        /// </summary>
        int CurrentDayIndex
        {
            get;
            set;
        }

        public double ChangePercentage
        {
            get
            {
                if (DataType == EData.Live)
                    return Symbol.ChangePercentage;
                else if (
                    DataType == EData.History &&
                    HasHistoricalData)
                {
                    // With SeekOriginHistory.End, index 0 is the newest bar, so CurrentDayIndex +
                    // 1 is the previous day's bar. For example, a close of 110 after a previous
                    // close of 100 gives (110 - 100) * 100 / 100 = 10.
                    var siblicRecord = HistoricalData[CurrentDayIndex + 1, SeekOriginHistory.End];
                    return (HistoricalData[CurrentDayIndex, SeekOriginHistory.End][PriceType.Close] - siblicRecord[PriceType.Close]) * 100 / siblicRecord[PriceType.Close];
                }
                else
                    return 0;
            }
        }

        public double Change
        {
            get
            {
                if (DataType == EData.Live)
                    return Symbol.Change;
                else

                if (
                    DataType == EData.History &&
                    HasHistoricalData)
                {
                    var siblicRecord = HistoricalData[CurrentDayIndex + 1, SeekOriginHistory.End];
                    return HistoricalData[CurrentDayIndex, SeekOriginHistory.End][PriceType.Close] - siblicRecord[PriceType.Close];
                }
                else
                    return 0;
            }
        }

        public double Volume
        {
            get
            {
                if (DataType == EData.Live)
                    return Symbol.Volume;
                else if (
                    DataType == EData.History && HasHistoricalData)
                {
                    // This is the volume of the date's own bar, not a difference from the day
                    // before.
                    return HistoricalData[CurrentDayIndex, SeekOriginHistory.End][PriceType.Volume];
                }
                else
                    return 0;
            }
        }

        public double HistoryClosePrice
        {
            get
            {
                if (DataType == EData.History && HasHistoricalData)
                {
                    var controlRecord = HistoricalData[CurrentDayIndex, SeekOriginHistory.End];
                    return controlRecord[PriceType.Close];
                }
                else
                    return 0;
            }
        }

        public ISource Source
        {
            get;
            set;
        }

        public EData DataType
        {
            get;
            set;
        } = EData.Live;

        /// <summary>
        /// HistoricalData is detached before the old data is disposed, so getters that run during
        /// the reload see null and return 0 rather than reading disposed data.
        /// </summary>
        internal void LoadHistory(DateTime date, CancellationToken token)
        {
            IsLoading = true;

            var unloadingData = HistoricalData;
            HistoricalData = null;

            unloadingData?.Dispose();

            // Starting five days back leaves room for an earlier bar when the days just before the
            // date have none; a Monday date reaches back to the previous Wednesday. The window
            // ends at 23:59 on the date.
            var start = date.Date.AddDays(-5);
            var end = date.Date.AddHours(23).AddMinutes(59);

            var historyParameters = new HistoryRequestParameters
            {
                CancellationToken = token,
                FromTime = start,
                ToTime = end,
                Aggregation = new HistoryAggregationTime(Period.DAY1, Symbol.HistoryType)
            };

            var historicalData = Symbol.GetHistory(historyParameters);

            // On cancellation, or when neither of the two newest bars falls on the date,
            // HistoricalData stays null and the history getters return 0.
            if (!token.IsCancellationRequested)
            {
                if (historicalData.Count > 0 && IsSameDay(date, historicalData[0, SeekOriginHistory.End]))
                {
                    CurrentDayIndex = 0;
                    HistoricalData = historicalData;
                }
                else if (historicalData.Count > 2 && IsSameDay(date, historicalData[1, SeekOriginHistory.End]))
                {
                    CurrentDayIndex = 1;
                    HistoricalData = historicalData;
                }
            }

            IsLoading = false;
        }

        static bool IsSameDay(DateTime controlDate, IHistoryItem historyItem)
        {
            // The midpoint between the bar's left tick and one day after its left time is the
            // middle of the daily bar, taken as UTC. A bar starting at 22:00 on the 3rd has its
            // midpoint at 10:00 on the 4th, so it matches a date of the 4th.
            var itemDate = new DateTime((historyItem.TicksLeft + historyItem.TimeLeft.AddDays(1).Ticks) / 2, DateTimeKind.Utc);
            return itemDate.Year == controlDate.Year && itemDate.Month == controlDate.Month && itemDate.Day == controlDate.Day;
        }


    }
}
