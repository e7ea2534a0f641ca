using System;
using GlobalTimesPanel;

namespace Controllers
{
    /// <summary>
    /// The subscriptions that the panel makes to the clock views (the views themselves are made in ClocksPresenter.ClockViews.cs).
    /// </summary>
    internal partial class ClocksPresenter
    {
        internal void SubscribeViewAdded(Action<ClockView> handler) => ClockAdded += handler;

        internal void UnsubscribeViewAdded(Action<ClockView> handler) => ClockAdded -= handler;

        internal void SubscribeViewUpdated(Action<ClockView> handler) => ClockUpdated += handler;

        internal void UnsubscribeViewUpdated(Action<ClockView> handler) => ClockUpdated -= handler;

        internal void SubscribeViewRemoved(Action<string> handler) => ClockRemoved += handler;

        internal void UnsubscribeViewRemoved(Action<string> handler) => ClockRemoved -= handler;
    }
}
