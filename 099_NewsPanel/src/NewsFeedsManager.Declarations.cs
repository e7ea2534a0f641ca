/*
 * Declares the manager's shared state: a thread-safe feed table keyed by connection id, the
 * connection observer, the selectable time ranges and the chosen request range. It also declares
 * the events through which feed activity reaches listeners.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace NewsPanel
{
    internal sealed partial class NewsFeedsManager
    {
        /// <summary>
        /// Keyed by connection id. Entries are added by CreateFeed and only leave, all at once,
        /// when Dispose clears the table.
        /// </summary>
        private readonly ConcurrentDictionary<string, NewsFeed> feeds;
        private readonly ConnectionStateObserver connectionStateObserver;

        /// <summary>
        /// The filter runs lazily on each enumeration, so it reflects the Allowed flags at the
        /// moment of iteration.
        /// </summary>
        public IEnumerable<NewsFeed> AllAllowedFeeds => feeds.Values.Where(feed => feed.Allowed);

        /// <summary>
        /// A new dictionary is built on every access, so each caller gets fresh DateTimeRange
        /// instances and changes to the returned dictionary are not kept.
        /// </summary>
        public Dictionary<string, DateTimeRange> AllowedRanges => new Dictionary<string, DateTimeRange>
        {
            { StringTable.OneHourRange(), new DateTimeRange(Period.HOUR1) },
            { StringTable.ThreeHoursRange(), new DateTimeRange(Period.HOUR3) },
            { StringTable.SixHoursRange(), new DateTimeRange(Period.HOUR6) },
            { StringTable.TwelveHoursRange(), new DateTimeRange(Period.HOUR12) },
            { StringTable.OneDayRange(), new DateTimeRange(Period.DAY1, DateTimeRangeType.ToNow) },
            { StringTable.OneWeekRange(), new DateTimeRange(Period.WEEK1) },
            { StringTable.OneMonthRange(), new DateTimeRange(Period.MONTH1) }
        };

        public DateTimeRange RequestsRange { get; set; }

        internal event Action FeedsChanged;
        internal event Action FeedStatusChanged;
        /// <summary>
        /// The token comes with each batch of articles from a feed and is passed through unchanged.
        /// </summary>
        internal event Action<IEnumerable<NewsArticle>, CancellationToken> NewsReceived;
        internal event Action<string> ErrorReceived;
    }
}
