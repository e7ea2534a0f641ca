/*
 * Keeps a bounded list of recently used connection groups, ordered by the time each one was last
 * recorded. Once Subscribe has run, connection state changes to Connecting or Reconnecting add the
 * connection's group on a worker task. AddGroup moves a known group to the newest position and
 * evicts the oldest group when a new one pushes the count past ConnectionLimit. Every access to
 * the dictionary goes through syncRoot, and GetNextTime keeps the keys strictly increasing. The
 * Settings property writes the groups out as indexed string settings and reads them back in the
 * same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using StringTables;
using TradingPlatform.BusinessLayer;
namespace ConnectionScreenPlugin
{
    internal partial class RecentConnectionsCache : ICustomizable
    {
        /// <summary>
        /// Keyed by recording time; the keys only increase, so the first entry is always the oldest
        /// group.
        /// </summary>
        private readonly SortedDictionary<DateTime, string> recentGroups;
        private readonly object syncRoot = new();
        private bool isSubscribed;
        /// <summary>
        /// Key given to the most recent insertion; GetNextTime uses it so that no two entries share
        /// a key.
        /// </summary>
        private DateTime lastTime;


        private int connectionLimit;
        /// <summary>
        /// When true, a known group is moved to the newest position each time its connection starts
        /// connecting; when false, only unknown groups are added.
        /// </summary>
        private bool allowUpdateTimePosition;
        private static RecentConnectionsCache instance;
        public string[] Cache { get { lock (syncRoot) return recentGroups.Values.ToArray(); } }
        public bool HasItems { get { lock (syncRoot) return recentGroups.Count > 0; } }
        public int ConnectionLimit { get => connectionLimit; private set => connectionLimit = value; }
        public bool AllowUpdateTimePosition { get => allowUpdateTimePosition; set => allowUpdateTimePosition = value; }
        public event Action<string> GroupAdded;

        public event Action<string> GroupUpdated;

        public event Action<string> GroupRemoved;

        public static RecentConnectionsCache Instance => instance ?? (instance = new RecentConnectionsCache());
        public RecentConnectionsCache()
        {
            recentGroups = new SortedDictionary<DateTime, string>();
            ConnectionLimit = 10;
            AllowUpdateTimePosition = false;
        }
        internal void Subscribe()
        {
            if (!isSubscribed)
            {
                Core.Instance.Connections.ConnectionStateChanged += OnConnectionStateChanged;
                isSubscribed = true;
            }
        }
        internal void AddGroup(string group)
        {
            lock (syncRoot)
            {
                // A group found already in the cache has all its entries removed and is re-added,
                // which moves it to the end rather than creating a duplicate.
                var groupFound = recentGroups.ContainsValue(group);
                if (groupFound)
                    RemoveGroupEntries(group);
                lastTime = GetNextTime();


                recentGroups[lastTime] = group;
                // Eviction applies only to new groups, because re-adding a known group leaves the
                // count unchanged. For example, with a limit of 10, an eleventh new group removes
                // the oldest entry and raises GroupRemoved for it.
                if (!groupFound)
                    if (recentGroups.Count > ConnectionLimit)
                    {
                        var item = recentGroups.First();
                        recentGroups.Remove(item.Key);
                        GroupRemoved?.InvokeSafely(item.Value);
                    }

                // The events are raised while the lock is still held.
                if (groupFound)
                    GroupUpdated?.InvokeSafely(group);
                else
                    GroupAdded?.InvokeSafely(group);
            }
        }
        internal void RemoveGroup(string group)
        {
            lock (syncRoot)
            {
                if (RemoveGroupEntries(group))
                    GroupRemoved?.InvokeSafely(group);
            }
        }
        internal void Reset()
        {
            if (isSubscribed)
            {
                Core.Instance.Connections.ConnectionStateChanged -= OnConnectionStateChanged;
                isSubscribed = false;
            }
            lock (syncRoot)
                recentGroups?.Clear();
        }
        private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            if (e.NewState != ConnectionState.Connecting && e.NewState != ConnectionState.Reconnecting)
                return;
            if (!(sender is Connection connection))
                return;
            // The group comes from the ConnectionInfo whose ConnectionId matches the sender's Id;
            // nothing happens if no such info exists.
            var connectionInfo = Core.Instance.Connections.ConnectionsInfo.FirstOrDefault(info => info.ConnectionId.Equals(connection.Id));
            if (connectionInfo != null)
            {
                bool groupKnown;
                lock (syncRoot)
                    groupKnown = recentGroups.ContainsValue(connectionInfo.Group);
                if (AllowUpdateTimePosition || !groupKnown)
                {
                    // AddGroup runs on a worker thread and takes the lock itself, like the other
                    // accesses to the cache.
                    Task.Factory.StartNew(() => AddGroup(connectionInfo.Group));
                }
            }
        }
        private bool RemoveGroupEntries(string group)
        {
            bool result = false;
            // The loop runs over a snapshot, so removing entries during it is allowed; the result
            // reports whether a matching entry was removed.
            foreach (var item in recentGroups.ToList())
                if (item.Value.Equals(group))
                    result = recentGroups.Remove(item.Key);
            return result;
        }
        private DateTime GetNextTime()
        {
            // Takes the current UTC time when it is later than the last key; otherwise it adds one
            // tick. For example, two calls within the same clock tick get keys one tick apart.
            var result = lastTime;
            if (result < Core.Instance.TimeUtils.DateTimeUtcNow)
                result = Core.Instance.TimeUtils.DateTimeUtcNow;
            else if (result == Core.Instance.TimeUtils.DateTimeUtcNow)
                result = Core.Instance.TimeUtils.DateTimeUtcNow.AddTicks(1);
            else
                result = result.AddTicks(1);
            return result;
        }
        public IList<SettingItem> Settings
        {
            get
            {
                var settings = new List<SettingItem>();
                int counter = 0;
                lock (syncRoot)
                    foreach (var group in recentGroups.Values)
                        settings.Add(new SettingItemString($"{StringTable.쒊()}{counter++}", group, 0));
                return settings;
            }
            set
            {
                lock (syncRoot)
                    foreach (var setting in value)
                        if (setting.Name.Contains(StringTable.쒊()))
                        {
                            lastTime = GetNextTime();
                            // A saved group is restored only if some current ConnectionInfo still
                            // has that group. Entries already in the cache are kept, not cleared.
                            if (Core.Instance.Connections.ConnectionsInfo.FirstOrDefault(connectionInfo => connectionInfo.Group.Equals(setting.Value.ToString())) != null)
                                recentGroups.Add(lastTime, setting.Value.ToString());
                        }
            }
        }
    }
}
