/*
 * Starts the manager with an empty feed table and with the first entry of AllowedRanges as the
 * request range. It registers an observer for the Connected, Disconnected and Fail states, with
 * this manager as the dependent that receives the callbacks.
 */
namespace NewsPanel
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Integration;
    using TradingPlatform.BusinessLayer.Utils;

    internal sealed partial class NewsFeedsManager : IConnectionStateDependent, IDisposable, ICustomizable
    {
        public NewsFeedsManager()
        {
            feeds = new ConcurrentDictionary<string, NewsFeed>();
            RequestsRange = AllowedRanges.First().Value;

            connectionStateObserver = new ConnectionStateObserver(this, ConnectionStateObserverPriority.Normal,
                new[] { ConnectionState.Connected, ConnectionState.Disconnected, ConnectionState.Fail });
        }
    }
}
