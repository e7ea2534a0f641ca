using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// Represents a cache for price level data and tracks various metrics related to price movements over time.
    /// This class maintains information about imbalance ratios, delta changes, and trend counts at both high and low price levels.
    /// </summary>
    internal class BarVolumeCache
    {
        /// <summary>
        /// Starting value for both trend counters; a bar whose high or low did not extend past the
        /// previous bar's is reset to this value, so 1 means no run in progress.
        /// </summary>
        internal const int DefaultTrendCount = 1;

        /// <summary>
        /// Gets the cache of price level data.
        /// This dictionary stores detailed information about specific price levels to enable efficient lookups and updates.
        /// </summary>
        public Dictionary<double, PriceLevelInfo> PriceLevelCache { get; private set; }

        /// <summary>
        /// Stays 0 when the bar's lowest level has no sell volume, because the ratio is only
        /// computed when its divisor is nonzero.
        /// </summary>
        private double ratioLow;

        /// <summary>
        /// Gets the ratio of volumes at the low price level.
        /// Measures the imbalance between buying and selling at the low price point.
        /// </summary>
        public double RatioLow
        {
            get { return ratioLow; }
            internal set { ratioLow = value; }
        }

        /// <summary>
        /// Stays 0 when the bar's highest level has no buy volume, for the same divide-by-zero
        /// reason as the low ratio.
        /// </summary>
        private double ratioHigh;

        /// <summary>
        /// Gets the ratio of volumes at the high price level.
        /// Measures the imbalance between buying and selling at the high price point.
        /// </summary>
        public double RatioHigh
        {
            get { return ratioHigh; }
            internal set { ratioHigh = value; }
        }

        /// <summary>
        /// Only updated when the previous bar has volume analysis data; otherwise the value from an
        /// earlier update of this bar is kept.
        /// </summary>
        private double deltaChange;

        /// <summary>
        /// Gets the change in delta compared to the previous bar.
        /// Delta represents the difference between buying and selling volumes.
        /// </summary>
        public double DeltaChange
        {
            get { return deltaChange; }
            internal set { deltaChange = value; }
        }

        private int highTrendCount;

        /// <summary>
        /// Gets or sets the count of bars where price made higher highs.
        /// A value greater than 1 indicates a continuous upward trend.
        /// </summary>
        public int HighTrendCount { get => highTrendCount; set => highTrendCount = value; }

        private int lowTrendCount;

        /// <summary>
        /// Gets or sets the count of bars where price made lower lows.
        /// A value greater than 1 indicates a continuous downward trend.
        /// </summary>
        public int LowTrendCount { get => lowTrendCount; set => lowTrendCount = value; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BarVolumeCache"/> class with default values.
        /// </summary>
        public BarVolumeCache()
        {
            // Keyed by price so that repeated updates of the same bar reuse and overwrite each
            // level's flags instead of creating new ones.
            PriceLevelCache = new Dictionary<double, PriceLevelInfo>();
            // Initialize counters to 1 (minimum valid trend count)
            HighTrendCount = 1;
            // The calculator extends a run only while the counter is still 1, so a fresh cache
            // must start at 1 for the first comparison to take effect.
            LowTrendCount = 1;
        }
    }
}
