/*
 * Exposes current and previous comparable values, a change event and a Refresh call, and is
 * disposable.
 */
using System;

namespace TradingPlatform.PresentationLayer.Internal
{
    internal interface IValueTracker : IDisposable
    {
        IComparable PreviousValue { get; }

        IComparable Value { get; }

        event EventHandler ValueChanged;

        void Refresh();
    }
}
