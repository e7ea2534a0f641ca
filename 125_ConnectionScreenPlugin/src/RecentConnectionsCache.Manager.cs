using System;

namespace ConnectionScreenPlugin
{
    // What the screen calls on the recent connections cache under other names than the cache has them.
    internal partial class RecentConnectionsCache
    {
        private int users;

        /// <summary>Starts following the connections' states (again and again: once is enough).</summary>
        internal void Initialize() => Subscribe();

        /// <summary>One screen more holds the cache: it follows the connections' states until the last screen lets go.</summary>
        internal void Hold() { users++; Subscribe(); }

        /// <summary>One screen less: the last one stops following them and forgets the groups.</summary>
        internal void Release() { if (--users == 0) Reset(); }

        internal void AddGroupAddedHandler(Action<string> handler) => GroupAdded += handler;

        internal void RemoveGroupAddedHandler(Action<string> handler) => GroupAdded -= handler;

        internal void AddGroupUpdatedHandler(Action<string> handler) => GroupUpdated += handler;

        internal void RemoveGroupUpdatedHandler(Action<string> handler) => GroupUpdated -= handler;

        internal void AddGroupRemovedHandler(Action<string> handler) => GroupRemoved += handler;

        internal void RemoveGroupRemovedHandler(Action<string> handler) => GroupRemoved -= handler;
    }
}
