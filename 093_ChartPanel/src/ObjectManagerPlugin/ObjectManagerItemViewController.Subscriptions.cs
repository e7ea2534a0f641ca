using System;

namespace ObjectManagerPlugin;

/// <summary>
/// The object manager's subscriptions to a row's buttons (named by the object manager, defined nowhere): each adds or
/// removes a handler of the row's events.
/// </summary>
internal partial class ObjectManagerItemViewController
{
    internal void SubscribeRemove(Action<object> handler) => this.Removed += handler;

    internal void UnsubscribeRemove(Action<object> handler) => this.Removed -= handler;

    internal void SubscribeSearch(Action<object> handler) => this.SearchRequested += handler;

    internal void UnsubscribeSearch(Action<object> handler) => this.SearchRequested -= handler;

    internal void SubscribeActiveState(Action<ObjectManagerItemViewController> handler) => this.ActiveToggleRequested += handler;

    internal void UnsubscribeActiveState(Action<ObjectManagerItemViewController> handler) => this.ActiveToggleRequested -= handler;
}
