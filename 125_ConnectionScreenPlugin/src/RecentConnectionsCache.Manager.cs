using System;

namespace ConnectionScreenPlugin
{
    // What the screen calls on the recent connections cache under other names than the cache has them.
    internal partial class RecentConnectionsCache
    {
        private int users;

        /// <summary>Starts following the connections' states for one more user (again and again: once is enough).</summary>
        internal void Initialize() { users++; Subscribe(); }

        /// <summary>One user less: the last one stops following them and forgets the groups.</summary>
        internal void Release() { if (--users == 0) Reset(); }

        internal void AddGroupAddedHandler(Action<string> handler) => GroupAdded += handler;

        internal void RemoveGroupAddedHandler(Action<string> handler) => GroupAdded -= handler;

        internal void AddGroupUpdatedHandler(Action<string> handler) => GroupUpdated += handler;

        internal void RemoveGroupUpdatedHandler(Action<string> handler) => GroupUpdated -= handler;

        internal void AddGroupRemovedHandler(Action<string> handler) => GroupRemoved += handler;

        internal void RemoveGroupRemovedHandler(Action<string> handler) => GroupRemoved -= handler;
    }
}
