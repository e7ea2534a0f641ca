/*
 * Pairs indicator information with a display short name and raises ButtonDisplayChanged whenever
 * that name actually changes; ToString gives the indicator name, or null when there is no
 * information.
 */
namespace WatchlistPanel
{
    using System;
    using TradingPlatform.BusinessLayer;

    /// <summary>
    /// Describes an indicator associated with a watchlist column.
    /// </summary>
    internal class IndicatorDescriptor
    {
        public IndicatorInfo Information;

        public event Action ButtonDisplayChanged;

        private string shortName;

        public string ShortName
        {
            get => shortName;
            set
            {
                // Equal names return early, so no event fires.
                if (shortName == value)
                    return;

                shortName = value;
                ButtonDisplayChanged?.Invoke();
            }
        }

        public override string ToString() => Information?.Name;
    }
}
