using System;

namespace ConnectionScreenPlugin
{
    // What the screen calls on the recent connections cache under other names than the cache has them.
    internal partial class RecentConnectionsCache
    {
        /// <summary>Starts following the connections' states (again and again: once is enough).</summary>
        internal void Initialize() => Subscribe();

        /// <summary>Stops following them and forgets the groups.</summary>
        internal void Release() => Reset();

        internal void AddGroupAddedHandler(Action<string> handler) => GroupAdded += handler;

        internal void RemoveGroupAddedHandler(Action<string> handler) => GroupAdded -= handler;

        internal void AddGroupUpdatedHandler(Action<string> handler) => GroupUpdated += handler;

        internal void RemoveGroupUpdatedHandler(Action<string> handler) => GroupUpdated -= handler;

        internal void AddGroupRemovedHandler(Action<string> handler) => GroupRemoved += handler;

        internal void RemoveGroupRemovedHandler(Action<string> handler) => GroupRemoved -= handler;
    }
}
