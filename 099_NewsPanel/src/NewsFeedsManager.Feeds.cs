/*
 * Creates feeds for connections and relays their events outward. CreateFeed attaches the manager's
 * handlers and stores the feed under its connection id. Reload requests are answered by loading
 * with the current RequestsRange, and status, news and errors are raised again as the manager's
 * own events.
 */
namespace NewsPanel
{
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Threading;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Integration;
    using TradingPlatform.BusinessLayer.Utils;

    internal sealed partial class NewsFeedsManager
    {
        internal void ReloadAllowedFeeds()
        {
            // Only feeds still marked allowed are loaded, each with the same current range.
            foreach (var feed in AllAllowedFeeds)
            {
                feed.Load(RequestsRange);
            }
        }

        private NewsFeed CreateFeed(Connection connection)
        {
            var feed = new NewsFeed(connection.Id, connection.Name);
            feed.ReloadRequested += OnFeedReloadRequested;
            feed.StatusChanged += OnFeedStatusChanged;
            feed.NewsReceived += OnFeedNewsReceived;
            feed.ErrorOccurred += OnFeedError;
            feed.Fetching += OnFeedFetching;

            // Indexer assignment replaces any feed already stored under this id instead of
            // throwing.
            feeds[connection.Id] = feed;

            return feed;
        }

        private void OnFeedReloadRequested(NewsFeed feed) => feed.Load(RequestsRange);
        /// <summary>
        /// The status value is dropped; listeners only learn that some feed's status changed.
        /// </summary>
        private void OnFeedStatusChanged(FeedLoadingStaus status) => FeedStatusChanged?.Invoke();
        private void OnFeedNewsReceived(IEnumerable<NewsArticle> news, CancellationToken token) => NewsReceived?.Invoke(news, token);
        private void OnFeedError(string error) => ErrorReceived?.Invoke(error);
    }
}
