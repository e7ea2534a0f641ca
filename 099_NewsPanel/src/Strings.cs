/*
 * Exposes read-only static properties, each returning its identifier via nameof, so Headline reads
 * as "Headline". There is no state and no order of access.
 */
namespace NewsPanel
{
    /// <summary>The strings that the feed, its row and its pane name and that the folder lacks: each gives its own name.</summary>
    internal static class Strings
    {
        internal static string Enabled => nameof(Enabled);
        internal static string InvalidValueMessage => nameof(InvalidValueMessage);
        internal static string Time => nameof(Time);
        internal static string Feed => nameof(Feed);
        internal static string Category => nameof(Category);
        internal static string Symbols => nameof(Symbols);
        internal static string Headline => nameof(Headline);
        internal static string Load => nameof(Load);
        internal static string Semicolon => nameof(Semicolon);
        /// <summary>
        /// The members from FeedSettingsSlideId down also give the same text as their names, so
        /// HiddenClass yields "HiddenClass" and FeedArticlesId yields "FeedArticlesId".
        /// </summary>
        internal static string FeedSettingsSlideId => nameof(FeedSettingsSlideId);
        internal static string ConfigAddFeedId => nameof(ConfigAddFeedId);
        internal static string ConfigPluginName => nameof(ConfigPluginName);
        internal static string EmptyFeedListId => nameof(EmptyFeedListId);
        internal static string HiddenClass => nameof(HiddenClass);
        internal static string FeedArticlesId => nameof(FeedArticlesId);
    }
}
