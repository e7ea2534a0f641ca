// Stand-in for the trading platform's API: the news that a vendor offers (none by default): its feed's settings, the
// news of a period, live news (pushed as MessageNews while subscribed) and an article's content.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public abstract partial class Vendor
    {
        public virtual IList<SettingItem> GetNewsFeedSettings() => new List<SettingItem>();
        public virtual IList<MessageNews> GetNews(GetNewsRequestParameters parameters) => new List<MessageNews>();
        public virtual void SubscribeNews(SubscribeNewsRequestParameters parameters) { }
        public virtual void UnsubscribeNews(SubscribeNewsRequestParameters parameters) { }
        public virtual string GetNewsArticleContent(GetNewsArticleContentRequestParameters parameters) => null;
    }
}
