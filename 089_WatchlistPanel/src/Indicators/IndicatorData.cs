using System;

namespace WatchlistPanel.Indicators
{
    /// <summary>
    /// An indicator added to a watchlist, as the second-generation indicator classes and the indicator manager screen
    /// name it: the folder's IndicatorDescriptor (its info and short name), whose display change is its parameters' change.
    /// </summary>
    internal class IndicatorData : IndicatorDescriptor
    {
        public void AddParametersChangedHandler(Action handler) => this.ButtonDisplayChanged += handler;

        public void RemoveParametersChangedHandler(Action handler) => this.ButtonDisplayChanged -= handler;
    }
}
