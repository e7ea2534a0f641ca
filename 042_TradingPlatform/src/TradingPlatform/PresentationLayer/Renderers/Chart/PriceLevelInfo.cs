namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// Per-price flags for one bar, reused across updates of that bar; the calculator resets each
    /// flag it sets on every pass.
    /// </summary>
    internal class PriceLevelInfo
    {
        // Level indices
        private int imbalanceBuyColoringLevelIndex;
        /// <summary>
        /// Gets or sets the index of the custom level for imbalance where buying exceeds selling.
        /// </summary>
        public int ImbalanceBuyColoringLevelIndex
        {
            get { return imbalanceBuyColoringLevelIndex; }
            set { imbalanceBuyColoringLevelIndex = value; }
        }

        private int imbalanceSellColoringLevelIndex;
        /// <summary>
        /// Gets or sets the index of the custom level for imbalance where selling exceeds buying.
        /// </summary>
        public int ImbalanceSellColoringLevelIndex
        {
            get { return imbalanceSellColoringLevelIndex; }
            set { imbalanceSellColoringLevelIndex = value; }
        }

        /// <summary>
        /// Determines colouring for specific level with imbalance where buying exceeds selling.
        /// </summary>
        public bool IsBuyImbalance;

        /// <summary>
        /// Determines colouring for specific level with imbalance where selling exceeds buying.
        /// </summary>
        public bool IsSellImbalance;

        /// <summary>
        /// Determines if the current price level is at the top of the price range.
        /// </summary>
        public bool IsTopLevel;

        /// <summary>
        /// Determines if the current price level is at the bottom of the price range.
        /// </summary>
        public bool IsBottomLevel;

        /// <summary>
        /// Determines if no buy volume has been traded at this price level.
        /// </summary>
        public bool NoBuyVolume;

        /// <summary>
        /// Determines if no sell volume has been traded at this price level.
        /// </summary>
        public bool NoSellVolume;

        private bool isCombinedPOC;
        /// <summary>
        /// Determines whether the current price level represents a combined Point of Control (POC).
        /// </summary>
        public bool IsCombinedPOC
        {
            get { return isCombinedPOC; }
            set { isCombinedPOC = value; }
        }

        /// <summary>
        /// True for the bar's lowest or highest traded price, the only levels whose no-buy and
        /// no-sell flags can be set.
        /// </summary>
        public bool IsTopBottomLevel => IsBottomLevel || IsTopLevel;
        /// <summary>
        /// True when both sides traded at the level; for top and bottom levels this marks an
        /// unfinished auction, while other levels always read true because their flags are cleared.
        /// </summary>
        public bool IsUnfinished => !NoBuyVolume && !NoSellVolume;
    }
}
