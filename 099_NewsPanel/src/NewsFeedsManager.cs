/*
 * Decides which connections get a news feed and keeps the feeds in step with connection state.
 * InitializeFeeds creates a feed, without loading it, for each connected connection whose news
 * rule is not NotAllowed. The observer then calls OnConnectionStateChanged, which hides a feed
 * when its connection leaves Connected. On reconnect it checks the rule again and either creates
 * and loads a new feed or marks the existing one allowed.
 */
using System;
using TradingPlatform.BusinessLayer;

namespace NewsPanel
{
    internal sealed partial class NewsFeedsManager : IConnectionStateDependent, IDisposable, ICustomizable
    {
        public void InitializeFeeds()
        {
            foreach (var connection in Core.Instance.Connections.Connected)
            {
                // Any status other than NotAllowed counts as permission.
                if (Core.Instance.RulesManager.IsAllowed(StringTable.NewsRuleName(), connection.Id).Status !=
                    TradingOperationStatus.NotAllowed)
                {
                    CreateFeed(connection);
                }
            }
        }

        public ConnectionDependency GetConnectionStateDependency()
        {
            return ConnectionDependency.TotalDependency;
        }

        public void OnConnectionStateChanged(Connection connection, ConnectionStateChangedEventArgs e)
        {
            try
            {
                if (e.NewState != ConnectionState.Connected)
                {
                    // If server is no longer connected
                    if (feeds.TryGetValue(connection.Id, out var value))
                    {
                        // The feed stays in the table and is only marked not allowed, so its
                        // settings group remains, hidden.
                        value.Allowed = false;
                        FeedsChanged?.Invoke();
                    }
                }
                else
                {
                    // As long as server is connected, so we need to check access again
                    var rule = Core.Instance.RulesManager.IsAllowed(StringTable.NewsRuleName(), connection.Id);
                    // When the rule denies access, an existing feed keeps its current Allowed
                    // value and no event fires.
                    if (rule.Status != TradingOperationStatus.NotAllowed)
                    {
                        if (!feeds.TryGetValue(connection.Id, out var feed))
                        {
                            feed = CreateFeed(connection);
                            // Only a newly created feed is loaded here; an existing feed that
                            // becomes allowed again is not reloaded.
                            feed.Load(RequestsRange);
                        }
                        else
                        {
                            feed.Allowed = true;
                        }

                        FeedsChanged?.Invoke();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed so a failing rule check does not escape the
                // observer's callback.
                Core.Instance.Loggers.Log(ex);
            }
        }
    }
}
