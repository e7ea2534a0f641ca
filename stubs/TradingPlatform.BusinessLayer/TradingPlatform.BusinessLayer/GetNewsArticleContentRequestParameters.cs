// Stand-in for the trading platform's API: a request for one news article's content (HTML).
namespace TradingPlatform.BusinessLayer
{
    public partial class GetNewsArticleContentRequestParameters : RequestParameters
    {
        public string ArticleId { get; set; }
    }
}
