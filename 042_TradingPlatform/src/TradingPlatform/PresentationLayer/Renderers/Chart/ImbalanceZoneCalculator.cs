using System;
using System.Collections.Generic;
using System.Linq;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// Keeps one volume cache per bar, keyed by the bar's left time in ticks, and moves imbalance
    /// zones from the bar being built into a capped history that is extended until price trades
    /// back into them.
    /// </summary>
    internal class ImbalanceZoneCalculator
    {
        private readonly ImbalancesClusterChart.ImbalancesClusterChartSettings settings;
        /// <summary>
        /// A bar is treated as new only when its left time is absent here, so two bars sharing a
        /// left time would share one cache.
        /// </summary>
        public Dictionary<long, BarVolumeCache> BarCaches;
        private List<ImbalanceZone> historyZones;

        /// <summary>
        /// Retrieves the history of trading zones.
        /// </summary>
        public List<ImbalanceZone> HistoryZones
        {
            get { return historyZones; }
            private set { historyZones = value; }
        }

        private List<ImbalanceZone> realTimeZones;

        /// <summary>
        /// Retrieves the real-time trading zones.
        /// </summary>
        public List<ImbalanceZone> RealTimeZones
        {
            get { return realTimeZones; }
            private set { realTimeZones = value; }
        }

        private bool isFullUpdated;

        /// <summary>
        /// Retrieves a boolean value indicating if the full update has been processed.
        /// </summary>
        public bool IsFullUpdated
        {
            get { return isFullUpdated; }
            private set { isFullUpdated = value; }
        }

        private int lastUpdatedBarIndex;

        /// <summary>
        /// Retrieves the index of the last updated bar.
        /// </summary>
        public int LastUpdatedBarIndex
        {
            get { return lastUpdatedBarIndex; }
            private set { lastUpdatedBarIndex = value; }
        }
        private readonly object syncRoot = new();
        /// <summary>
        /// Cap on the history list; the oldest zones are dropped first once it is exceeded.
        /// </summary>
        private const int MaxHistoryZones = 1_000;

        public ImbalanceZoneCalculator(ImbalancesClusterChart.ImbalancesClusterChartSettings settings)
        {
            this.settings = settings;
            HistoryZones = new List<ImbalanceZone>();
            RealTimeZones = new List<ImbalanceZone>();
            BarCaches = new Dictionary<long, BarVolumeCache>();
        }

        public void Update(IHistoryItem item, IHistoryItem previousItem, int barIndex, bool mergeRealTimeZones = false)
        {
            // Bars without volume analysis data leave every cache, zone and the last updated index
            // untouched.
            if (item?.VolumeAnalysisData == null) return;

            try
            {
                LastUpdatedBarIndex = barIndex;

                lock (syncRoot)
                {
                    bool isNewBar = false;

                    // A missing cache means this left time has not been seen, which marks the
                    // start of a new bar.
                    if (!BarCaches.TryGetValue(item.TicksLeft, out BarVolumeCache barCache))
                    {
                        BarCaches[item.TicksLeft] = barCache = new BarVolumeCache();
                        isNewBar = true;
                    }

                    double ratioHigh = 0, ratioLow = 0;

                    // Zones of the bar just finished are moved into history before this bar's
                    // zones replace them; while the same bar keeps updating, its zones are rebuilt
                    // instead of being added again.
                    if (mergeRealTimeZones || isNewBar)
                    {
                        int zoneIndex = 0;
                        foreach (ImbalanceZone zone in RealTimeZones)
                        {
                            HistoryZones.Add(zone);

                            // Trims only on every 1000th added zone so a long merge does not shift
                            // the list each time; the final trim after the loop enforces the cap
                            // exactly.
                            if (zoneIndex % MaxHistoryZones == 0 && HistoryZones.Count > MaxHistoryZones)
                                HistoryZones.RemoveRange(0, HistoryZones.Count - MaxHistoryZones);

                            zoneIndex++;
                        }

                        if (HistoryZones.Count > MaxHistoryZones)
                            HistoryZones.RemoveRange(0, HistoryZones.Count - MaxHistoryZones);
                    }

                    ImbalanceZoneBuilder zoneBuilder = new(settings);
                    var sortedPriceLevels = item.VolumeAnalysisData!.PriceLevels.Keys.ToList();
                    // Adjacent pairs below must run from the lowest price to the highest, because
                    // bottom and top flags depend on the first and last index.
                    sortedPriceLevels.Sort(); // Sort prices in ascending order

                    // Stops one short of the end because each step pairs a level with the one
                    // above it; a bar with a single price level produces no pairs, ratios or
                    // zones.
                    for (int levelIndex = 0; levelIndex < sortedPriceLevels.Count - 1; levelIndex++)
                    {
                        double lowerPrice = sortedPriceLevels[levelIndex];
                        double upperPrice = sortedPriceLevels[levelIndex + 1];

                        VolumeAnalysisItem? lowerItem = item.VolumeAnalysisData.PriceLevels[lowerPrice];
                        VolumeAnalysisItem? upperItem = item.VolumeAnalysisData.PriceLevels[upperPrice];

                        double lowerSellVolume = lowerItem.SellVolume;
                        double upperBuyVolume = upperItem.BuyVolume;

                        if (!barCache.PriceLevelCache.TryGetValue(lowerPrice, out PriceLevelInfo lowerLevel))
                            barCache.PriceLevelCache[lowerPrice] = lowerLevel = new PriceLevelInfo();

                        if (!barCache.PriceLevelCache.TryGetValue(upperPrice, out PriceLevelInfo upperLevel))
                            barCache.PriceLevelCache[upperPrice] = upperLevel = new PriceLevelInfo();

                        // Flags are reassigned on every pass because the cache persists across
                        // updates and the bar's extremes can move as it grows.
                        lowerLevel.IsBottomLevel = levelIndex == 0; // Bottom level
                        lowerLevel.IsTopLevel = false; // Top level
                        upperLevel.IsTopLevel = levelIndex + 1 == sortedPriceLevels.Count - 1;
                        upperLevel.IsBottomLevel = false;

                        if (lowerLevel.IsTopBottomLevel)
                        {
                            double lowerBuyVolume = lowerItem.BuyVolume;
                            lowerLevel.NoBuyVolume = lowerBuyVolume == 0;
                            lowerLevel.NoSellVolume = lowerSellVolume == 0;

                            double lowerSell = lowerItem.SellVolume;
                            double upperSell = upperItem.SellVolume;
                            if (lowerSell != 0)
                                ratioLow = Math.Round(upperSell / lowerSell, 2);
                        }
                        else
                        {
                            lowerLevel.NoBuyVolume = false;
                            lowerLevel.NoSellVolume = false;
                        }

                        if (upperLevel.IsTopBottomLevel)
                        {
                            double upperSellVolume = upperItem.SellVolume;
                            upperLevel.NoBuyVolume = upperBuyVolume == 0;
                            upperLevel.NoSellVolume = upperSellVolume == 0;

                            double lowerBuy = lowerItem.BuyVolume;
                            double upperBuy = upperItem.BuyVolume;
                            if (upperBuy != 0)
                                ratioHigh = Math.Round(lowerBuy / upperBuy, 2);
                        }
                        else
                        {
                            upperLevel.NoBuyVolume = false;
                            upperLevel.NoSellVolume = false;
                        }

                        // Imbalance coloring
                        if ((upperBuyVolume < settings.FilteredValue && lowerSellVolume < settings.FilteredValue) ||
                            (settings.SkipZeroValues && (upperBuyVolume == 0 || lowerSellVolume == 0)))
                        {
                            lowerLevel.IsSellImbalance = false;
                            upperLevel.IsBuyImbalance = false;
                        }
                        else
                        {
                            // Levels are checked in list order and the first one that matches
                            // wins, so at most one side of a pair is marked.
                            for (int coloringIndex = 0; coloringIndex < settings.SortedImbalanceLevels.Count; coloringIndex++)
                            {
                                ClusterCustomColoringLevel? coloringLevel = settings.SortedImbalanceLevels[coloringIndex];
                                // A zero on the other side counts as an imbalance at any level.
                                // Example: sell 300 against buy 100 gives 3, which matches a level
                                // of 3 or lower.
                                if (coloringLevel.IsChecked && lowerSellVolume != 0 && (upperBuyVolume == 0 || lowerSellVolume / upperBuyVolume >= coloringLevel.Value))
                                {
                                    lowerLevel.ImbalanceSellColoringLevelIndex = coloringIndex;
                                    lowerLevel.IsSellImbalance = true;
                                    upperLevel.IsBuyImbalance = false;
                                    break;
                                }

                                if (coloringLevel.IsChecked && upperBuyVolume != 0 && (lowerSellVolume == 0 || upperBuyVolume / lowerSellVolume >= coloringLevel.Value))
                                {
                                    upperLevel.ImbalanceBuyColoringLevelIndex = coloringIndex;
                                    lowerLevel.IsSellImbalance = false;
                                    upperLevel.IsBuyImbalance = true;
                                    break;
                                }

                                // Reached only when this level did not match, so a later matching
                                // level overwrites these cleared values.
                                lowerLevel.IsSellImbalance = false;
                                lowerLevel.ImbalanceSellColoringLevelIndex = -1;
                                upperLevel.IsBuyImbalance = false;
                                upperLevel.ImbalanceBuyColoringLevelIndex = -1;
                            }
                        }

                        // Each lower level is passed once; the top level is never a lower level,
                        // so it is passed separately to avoid skipping it.
                        zoneBuilder.AddLevel(lowerLevel, lowerPrice, item.TicksLeft);
                        if (upperLevel.IsTopLevel)
                            zoneBuilder.AddLevel(upperLevel, upperPrice, item.TicksLeft);
                    }

                    barCache.RatioHigh = ratioHigh;
                    barCache.RatioLow = ratioLow;

                    if (previousItem?.VolumeAnalysisData != null)
                    {
                        barCache.DeltaChange = item.VolumeAnalysisData.Total.Delta - previousItem.VolumeAnalysisData.Total.Delta;
                    }

                    double high; double low; double openPrice; double closePrice;

                    // The chosen range decides when price counts as trading through a history
                    // zone.
                    switch (settings.IntersectionType)
                    {
                        case ImbalancesClusterChart.Common.IntersectionType.Rectangle: // Whole bar range including wicks
                            // Low and high are treated as open and close so the whole bar range,
                            // wicks included, is tested against zones.
                            low = openPrice = item[PriceType.Low];
                            high = closePrice = item[PriceType.High];
                            break;
                        default: // Bar body between open and close
                            openPrice = item[PriceType.Open];
                            closePrice = item[PriceType.Close];
                            low = item[PriceType.Low];
                            high = item[PriceType.High];
                            break;
                    }


                    bool openAboveClose = openPrice > closePrice;
                    bool closeAboveOpen = closePrice > openPrice;
                    bool equal = closePrice == openPrice;

                    foreach (ImbalanceZone zone in HistoryZones)
                    {
                        if (zone.IsFinished)
                            continue;

                        // A zone whose end was pinned to an earlier bar is closed for good when a
                        // later bar arrives.
                        if (zone.RightTime != long.MaxValue && zone.RightTime < item.TicksLeft)
                        {
                            zone.IsFinished = true;
                            continue;
                        }

                        // A zone stays open, with its end at the maximum, while it lies fully
                        // outside the tested range; any overlap pins its end to this bar.
                        if ((openAboveClose && (zone.BottomPrice > openPrice || zone.TopPrice < closePrice)) ||
                            (closeAboveOpen && (zone.BottomPrice > closePrice || zone.TopPrice < openPrice)) ||
                            (equal && (zone.BottomPrice > closePrice || zone.TopPrice < closePrice)))
                        {
                            zone.RightTime = long.MaxValue;
                        }
                        else
                        {
                            zone.RightTime = item.TicksLeft;
                        }
                    }

                    // Process Real-Time Zones (only one bar)
                    if (zoneBuilder.Zones.Count > 0)
                    {
                        // Replaces the list object itself, so references to the old real-time list
                        // taken before this call do not see the new zones.
                        RealTimeZones = zoneBuilder.Zones;
                    }
                    else
                    {
                        RealTimeZones.Clear();
                    }

                    sortedPriceLevels.Clear();

                    if (previousItem is not null)
                    {
                        double previousHigh = previousItem[PriceType.High];
                        double previousLow = previousItem[PriceType.Low];

                        if (previousHigh < high)
                        {
                            // Extends the run only while the counter is still 1, so repeated
                            // updates of the same bar do not keep adding to it.
                            if (barCache.HighTrendCount == 1 && BarCaches.TryGetValue(previousItem.TicksLeft, out var prevCacheHigh))
                                barCache.HighTrendCount = prevCacheHigh.HighTrendCount + 1;
                        }
                        else if (barCache.HighTrendCount != 1)
                        {
                            barCache.HighTrendCount = 1;
                        }

                        if (previousLow > low)
                        {
                            if (barCache.LowTrendCount == 1 && BarCaches.TryGetValue(previousItem.TicksLeft, out var prevCacheLow))
                                barCache.LowTrendCount = prevCacheLow.LowTrendCount + 1;
                        }
                        else if (barCache.LowTrendCount != 1)
                        {
                            barCache.LowTrendCount = 1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, leaving this bar's cache partly updated.
                Core.Instance.Loggers.Log(ex, g.pe.쒇쓎());
            }
        }

        /// <summary>
        /// Rebuilds zones from the first bar; existing bar caches are kept and reused because this
        /// method does not clear them.
        /// </summary>
        public void Update(HistoricalData history)
        {
            IsFullUpdated = false;

            HistoryZones?.Clear();
            RealTimeZones?.Clear();

            IHistoryItem? previousItem = null;

            for (int barIndex = 0; barIndex < history.Count; barIndex++)
            {
                IHistoryItem? item = history[barIndex, SeekOriginHistory.Begin];
                // Merging on every bar moves the previous bar's zones into history even when its
                // cache already existed.
                this.Update(item, previousItem, barIndex, true);
                previousItem = item;
            }

            IsFullUpdated = true;
        }

        internal void Clear()
        {

            // History and real-time zones are only cleared when at least one bar cache exists.
            if (BarCaches.Count > 0)
            {
                foreach (BarVolumeCache barCache in BarCaches.Values)
                {
                    barCache?.PriceLevelCache?.Clear();
                }

                BarCaches.Clear();
                HistoryZones?.Clear();
                RealTimeZones?.Clear();
            }
        }
    }
}
