using System;
using System.Collections.Generic;
using System.Threading;
using TradingPlatform.BusinessLayer;

namespace NewsPanel
{
    /// <summary>
    /// The names under which the panel (its NewsFeedsAggregator) and the feeds pane (its NewsController) call the
    /// feeds manager.
    /// </summary>
    internal sealed partial class NewsFeedsManager
    {
        /// <summary>Raised with a feed's connection id each time that feed starts a load (its old news go).</summary>
        internal event Action<string> FeedFetching;

        internal event Action SettingsChanged
        {
            add => FeedsChanged += value;
            remove => FeedsChanged -= value;
        }

        /// <summary>Creates a feed for each connected connection that allows news.</summary>
        public void Initialize() => InitializeFeeds();

        /// <summary>Loads every allowed feed over the requests range.</summary>
        public void Load() => ReloadAllowedFeeds();

        /// <summary>A feed's loading status changed (it starts or ends loading).</summary>
        public void OnStartLoading(Action handler) => FeedStatusChanged += handler;
        public void RemoveOnStartLoad(Action handler) => FeedStatusChanged -= handler;

        /// <summary>A feed delivered news (a load's result, or a live article).</summary>
        public void OnEndLoading(Action<IEnumerable<NewsArticle>, CancellationToken> handler) => NewsReceived += handler;
        public void RemoveOnEndLoad(Action<IEnumerable<NewsArticle>, CancellationToken> handler) => NewsReceived -= handler;

        /// <summary>A connection's news are to go: its feed loads again, or loads nothing now (disabled, disconnected).</summary>
        public void OnConnectionRemoved(Action<string> handler) => FeedFetching += handler;
        public void RemoveOnConnectionRemoved(Action<string> handler) => FeedFetching -= handler;

        private void OnFeedFetching(string connectionId) => FeedFetching?.Invoke(connectionId);
    }
}
