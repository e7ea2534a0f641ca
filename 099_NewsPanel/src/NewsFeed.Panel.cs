using TradingPlatform.BusinessLayer.Utils;

namespace NewsPanel;

/// <summary>
/// The names under which the feeds manager and the feed's view controller call a feed (the folder's
/// FeedController, renamed to the panel's NewsFeed).
/// </summary>
internal sealed partial class NewsFeed
{
    /// <summary>The feed's name: the second argument of its constructor (the manager gives the connection's name).</summary>
    public string Name => _id;

    internal event Action<string> ErrorOccurred;

    public event Action<FeedLoadingStaus> StatusChanged
    {
        add => StatusUpdate += value;
        remove => StatusUpdate -= value;
    }

    internal event Action<IEnumerable<TradingPlatform.BusinessLayer.NewsArticle>, CancellationToken> NewsReceived
    {
        add => NewsAdded += value;
        remove => NewsAdded -= value;
    }

    /// <summary>Raised when the feed's flags or settings change, so that its owner loads it again.</summary>
    internal event Action<NewsFeed> ReloadRequested
    {
        add => FeedUpdate += value;
        remove => FeedUpdate -= value;
    }

    public void Load(DateTimeRange range) => LoadNews(range);
}
