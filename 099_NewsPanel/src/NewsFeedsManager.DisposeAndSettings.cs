/*
 * Tears the manager down and saves its state as settings. Dispose stops connection observation,
 * detaches every handler CreateFeed attached, disposes each feed and empties the table. Settings
 * exposes one group per feed, keyed by connection id and visible only while the feed is allowed,
 * plus a hidden RequestRange item. The setter reads the same shape back.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Utils;

namespace NewsPanel
{
    internal sealed partial class NewsFeedsManager
    {
        public void Dispose()
        {
            connectionStateObserver?.Dispose();

            // Handlers are removed before feed.Dispose, so events a feed raises while shutting
            // down no longer reach the manager.
            foreach (var feed in feeds.Values)
            {
                feed.ReloadRequested -= OnFeedReloadRequested;
                feed.StatusChanged -= OnFeedStatusChanged;
                feed.NewsReceived -= OnFeedNewsReceived;
                feed.ErrorOccurred -= OnFeedError;
                feed.Fetching -= OnFeedFetching;

                feed.Dispose();
            }

            feeds.Clear();
        }

        public IList<SettingItem> Settings
        {
            get
            {
                List<SettingItem> settings = new List<SettingItem>();

                foreach (KeyValuePair<string, NewsFeed> pair in feeds)
                {
                    var feed = pair.Value;
                    // The group is named by the table key, the connection id, which lets the
                    // setter find the feed again; the visible text is the feed name.
                    var group = new SettingItemGroup(pair.Key, feed.Settings);
                    group.Text = feed.Name;

                    group.VisibilityMode = feed.Allowed ? VisibilityMode.Always : VisibilityMode.Never;

                    settings.Add(group);
                }

                // This hidden item, named RequestRange, carries the chosen period through save and
                // load.
                settings.Add(new SettingItemRangeSelector("RequestRange", RequestsRange) { VisibilityMode = VisibilityMode.Never });

                return settings;
            }
            set
            {
                foreach (var item in value)
                {
                    // Each item is applied in its own try block, so a failing item is logged and
                    // the remaining items are still restored.
                    try
                    {
                        if (item.Name == "RequestRange")
                        {
                            // A RequestRange whose value is not a DateTimeRange is ignored and the
                            // current range stays.
                            if (item.Value is DateTimeRange range)
                            {
                                RequestsRange = range;
                            }
                        }
                        else if (item is SettingItemGroup group && feeds.TryGetValue(item.Name, out var feed))
                        {
                            // Groups whose connection id is not in the table are skipped. A group
                            // value that is not a list assigns null.
                            feed.Settings = group.Value as IList<SettingItem>;
                        }
                    }
                    catch (Exception e)
                    {
                        Core.Instance.Loggers.Log(e);
                    }
                }
            }
        }
    }
}
