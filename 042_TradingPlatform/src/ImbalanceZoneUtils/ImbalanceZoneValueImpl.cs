/*
 * Groups consecutive imbalance values into buy and sell zones. Update is called once per value, in
 * sequence, and keeps one open zone per side plus a count of how many values that zone's run has
 * covered. A run ends when its side's imbalance is missing or its coloring level changes;
 * ResetZones then clears the zone and its count together. A zone is added to Zones once, on the
 * call where its count equals the indicator's ImbalanceZonesCount. Later calls in the same run
 * still raise that zone's TopPrice, because the list holds the same object.
 */
namespace ImbalanceZoneUtils
{
    using System;
    using System.Collections.Generic;
    using Indicators;
    using TradingPlatform.BusinessLayer;

    internal class ImbalanceZoneValueImpl
    {
        private Indicators.ImbalanceZoneIndicator indicator;
        private List<ImbalanceZone> zones;
        /// <summary>
        /// The open buy zone and the number of updates it has spanned; ResetZones always clears
        /// both together so the count matches the zone.
        /// </summary>
        private ImbalanceZone currentBuyZone;
        private int buyZoneLength;
        private ImbalanceZone currentSellZone;
        private int sellZoneLength;

        public List<ImbalanceZone> Zones
        {
            get { return zones; }
            private set { zones = value; }
        }

        public ImbalanceZoneValueImpl(Indicators.ImbalanceZoneIndicator indicator)
        {
            this.indicator = indicator;
            Zones = new List<ImbalanceZone>();
        }

        public void Update(ImbalanceAggregatedValue aggregatedValue, double rightValue, long time)
        {
            // With no imbalance on either side, both runs end, so the next imbalance starts fresh
            // zones.
            if (!aggregatedValue.HasBuyImbalance && !aggregatedValue.HasSellImbalance)
            {
                this.ResetZones(true, true);
                return;
            }

            if (aggregatedValue.HasSellImbalance)
            {
                // A value with only a sell imbalance ends any buy run; if both sides are
                // imbalanced, both runs carry on.
                if (currentBuyZone != null && !aggregatedValue.HasBuyImbalance)
                    this.ResetZones(true, false);

                // A change in sell coloring level closes the run, so the zone created below takes
                // the new level.
                if (currentSellZone != null && currentSellZone.ImbalanceColoringIndex != aggregatedValue.ImbalanceSellColoringLevelIndex)
                    this.ResetZones(false, true);

                if (currentSellZone == null)
                {
                    // BottomPrice keeps the run's first value, while TopPrice below follows the
                    // latest one.
                    currentSellZone = new ImbalanceZone
                    {
                        Type = ImbalanceZoneType.Sell,
                        LeftTime = time,
                        BottomPrice = rightValue,
                        ImbalanceColoringIndex = aggregatedValue.ImbalanceSellColoringLevelIndex
                    };
                }

                currentSellZone.TopPrice = rightValue;
                sellZoneLength++;
            }

            if (aggregatedValue.HasBuyImbalance)
            {
                // This mirrors the sell branch: a value with only a buy imbalance ends the sell
                // run.
                if (currentSellZone != null && !aggregatedValue.HasSellImbalance)
                    this.ResetZones(false, true);

                if (currentBuyZone != null && currentBuyZone.ImbalanceColoringIndex != aggregatedValue.ImbalanceBuyColoringLevelIndex)
                    this.ResetZones(true, false);

                if (currentBuyZone == null)
                {
                    currentBuyZone = new ImbalanceZone
                    {
                        Type = ImbalanceZoneType.Buy,
                        LeftTime = time,
                        BottomPrice = rightValue,
                        ImbalanceColoringIndex = aggregatedValue.ImbalanceBuyColoringLevelIndex
                    };
                }

                currentBuyZone.TopPrice = rightValue;
                buyZoneLength++;
            }

            // Equality matches once per run. With ImbalanceZonesCount 3, the third consecutive buy
            // update adds the zone; the fourth (count 4) only moves its TopPrice.
            if (buyZoneLength == indicator.ImbalanceZonesCount)
            {
                currentBuyZone.TopPrice = rightValue;
                Zones.Add(currentBuyZone);
            }
            if (sellZoneLength == indicator.ImbalanceZonesCount)
            {
                currentSellZone.TopPrice = rightValue;
                Zones.Add(currentSellZone);
            }
        }

        private void ResetZones(bool buy, bool sell)
        {
            if (buy)
            {
                buyZoneLength = 0;
                currentBuyZone = null;
            }

            if (sell)
            {
                sellZoneLength = 0;
                currentSellZone = null;
            }
        }
    }
}
