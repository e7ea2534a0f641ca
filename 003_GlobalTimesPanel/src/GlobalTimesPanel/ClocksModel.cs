/*
 * Gives the panel a second set of method names over the clock store. Each method forwards to one
 * store operation with its argument unchanged and returns that operation's result. The subscribe
 * and unsubscribe pairs attach and detach handlers on the store's added, updated and removed
 * events.
 */
using System;

namespace GlobalTimesPanel
{
    /// <summary>
    /// The panel's clock store under the names the panel calls (the older form is the part in ClocksModel.Clocks.cs).
    /// </summary>
    internal partial class ClocksModel
    {
        internal void SaveClock(Clock clock) => AddClock(clock);

        internal Clock LoadClock(string id) => FindClock(id);

        internal Clock CopyClock(string id) => GetClockCopy(id);

        internal void DeleteClock(string id) => RemoveClock(id);

        internal void DeleteClocks() => Clear();

        /// <summary>
        /// The two SetFormat overloads are picked by argument type: a ClockStyleType goes to
        /// SetClockStyle and a TimeFormat goes to SetTimeFormat.
        /// </summary>
        internal void SetFormat(ClockStyleType clockStyle) => SetClockStyle(clockStyle);

        internal void SetFormat(TimeFormat timeFormat) => SetTimeFormat(timeFormat);

        internal void UpdateClocks() => UpdateTime();

        internal void SubscribeClockAdded(Action<Clock> handler) => ClockAdded += handler;

        internal void UnsubscribeClockAdded(Action<Clock> handler) => ClockAdded -= handler;

        internal void SubscribeClockUpdated(Action<Clock> handler) => ClockUpdated += handler;

        internal void UnsubscribeClockUpdated(Action<Clock> handler) => ClockUpdated -= handler;

        internal void SubscribeClockRemoved(Action<string> handler) => ClockRemoved += handler;

        internal void UnsubscribeClockRemoved(Action<string> handler) => ClockRemoved -= handler;
    }
}
