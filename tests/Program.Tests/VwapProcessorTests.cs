/*
 * Registers the VWAP history processor, aggregates three one-minute bars into hourly VWAP items,
 * then sends live trades to the same processor. The trades check that a trade inside the last
 * bar's minute updates that item in place, while a trade in the next minute raises a new item.
 * Items in the same hour share a RangeIndex, so the hour boundary shows in the range indices as
 * well as in the values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Abstractions;
using TradingPlatform.BusinessLayer.History.Aggregations;
using Xunit;

namespace Program.Tests
{
    /// <summary>035's VWAP history processor, created by the platform for a VWAP aggregation.</summary>
    public class VwapProcessorTests
    {
        /// <summary>
        /// Two minutes before the top of an hour, so minutes 0 and 1 fall in one hour and minute 2
        /// opens the next.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2026, 12, 10, 10, 58, 0, DateTimeKind.Utc);

        /// <summary>
        /// Open and close both equal the price, with high and low two either side, so the expected
        /// values can be computed from the price alone.
        /// </summary>
        private static HistoryItemBar Bar(int minute, double price, double volume) =>
            new HistoryItemBar { TicksLeft = T0.AddMinutes(minute).Ticks, Open = price, High = price + 2, Low = price - 2, Close = price, Volume = volume };

        [Fact]
        public void HourlyVwapStartsAgainAtEachHourAndALiveTradeUpdatesTheLastBarsItem()
        {
            // Must run before CreateHistoryProcessor so the platform has a processor type to build
            // for the VWAP aggregation.
            Core.Instance.HistoryAggregations.Register(typeof(HistoryProcessorVwap.HistoryProcessorVwap));
            var parameters = new HistoryAggregationVwapParameters
            {
                Period = new Period(BasePeriod.Hour, 1),
                Aggregation = new HistoryAggregationTime(Period.MIN1, HistoryType.Last),
                DataType = VwapDataType.CLOSE_AVERAGE_PRICE,
                PriceType = VwapPriceType.OPEN_PRICE,
                VwapCalculationType = VwapCalculationType.StandardVWAP,
            };
            using var processor = Core.Instance.HistoryAggregations.CreateHistoryProcessor(new HistoryRequestParameters { Aggregation = new HistoryAggregationVwap(parameters) });
            // Worked: (100 × 30 + 110 × 10) / 40 = 4100 / 40 = 102.5 for the second item, and the
            // third stands alone at 120.
            var items = processor.AggregateHistory(new HistoryHolder(new HistoryRequestParameters(), new List<IHistoryItem> { Bar(0, 100, 30), Bar(1, 110, 10), Bar(2, 120, 10) }))
                .Cast<IVwapHistoryItem>().ToList();

            // 10:58 and 10:59 weigh 100 x 30 and 110 x 10; 11:00 begins the next hour's VWAP.
            Assert.Equal(new[] { 100d, 102.5, 120 }, items.Select(i => i.Value));
            Assert.Equal(items[0].RangeIndex, items[1].RangeIndex);
            Assert.NotEqual(items[1].RangeIndex, items[2].RangeIndex);

            // A trade within the last bar's minute updates its item (the bar's open, now of volume 20); one in the next
            // minute adds an item.
            IHistoryItem updated = null, added = null;
            processor.HistoryItemUpdated += (_, e) => updated = e.HistoryItem;
            processor.NewHistoryItem += (_, e) => added = e.HistoryItem;
            // Ten seconds into the last bar's minute; by the assertions that follow, its item
            // keeps the value 120.
            processor.ProcessQuote(new Last(null, 130, 10, T0.AddMinutes(2).AddSeconds(10)));
            Assert.Null(added);
            Assert.Same(items[2], updated);
            Assert.Equal(120, items[2].Value, 6);
            processor.ProcessQuote(new Last(null, 130, 10, T0.AddMinutes(3).AddSeconds(5)));
            // 11:01 is still the hour begun at 11:00, so the new item carries it on: (2400 + 1300)
            // / 30 ≈ 123.33.
            Assert.Equal((120 * 20 + 130 * 10) / 30.0, ((IVwapHistoryItem)added).Value, 6);
        }
    }
}
