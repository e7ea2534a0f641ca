// Stand-in for the trading platform's API: a connection's news, handed to and from its vendor: its feed's settings, the
// news of a period, live news to the subscribers (while one is subscribed the vendor is) and an article's content.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connection
    {
        private readonly List<Action<NewsArticle>> newsSubscribers = new List<Action<NewsArticle>>();

        /// <summary>The settings of the connection's news feed (a new list from the vendor each time).</summary>
        public IList<SettingItem> NewsFeedSettings => this.Vendor?.GetNewsFeedSettings() ?? new List<SettingItem>();

        public void SubscribeNewsUpdates(SubscribeNewsRequestParameters parameters, Action<NewsArticle> callback)
        {
            lock (this.newsSubscribers)
                this.newsSubscribers.Add(callback);
            this.Vendor?.SubscribeNews(parameters);
        }

        public void UnsubscribeNewsUpdates(SubscribeNewsRequestParameters parameters, Action<NewsArticle> callback)
        {
            lock (this.newsSubscribers)
                this.newsSubscribers.Remove(callback);
            this.Vendor?.UnsubscribeNews(parameters);
        }

        public IList<NewsArticle> GetNews(GetNewsRequestParameters parameters) =>
            (this.Vendor?.GetNews(parameters) ?? new List<MessageNews>()).Select(m => new NewsArticle(this, m)).ToList();

        public string GetNewsArticleContent(GetNewsArticleContentRequestParameters parameters) => this.Vendor?.GetNewsArticleContent(parameters);

        /// <summary>A live article that the vendor pushed: each subscriber gets it.</summary>
        private void OnNews(MessageNews message)
        {
            Action<NewsArticle>[] subscribers;
            lock (this.newsSubscribers)
                subscribers = this.newsSubscribers.ToArray();
            var article = new NewsArticle(this, message);
            foreach (var subscriber in subscribers)
                subscriber(article);
        }
    }
}
