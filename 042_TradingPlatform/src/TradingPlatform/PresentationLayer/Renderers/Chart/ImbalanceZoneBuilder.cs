using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// Builds a bar's imbalance zones from its levels, bottom up (missing from the repo; written from the zone calculator's
    /// calls and the indicator's zone builder, ImbalanceZoneUtils.ImbalanceZoneValueImpl): a run of levels with the same
    /// side's imbalance, at the same colouring level, becomes a zone once it is as long as the settings' zones count; a
    /// level without it ends the run.
    /// </summary>
    internal class ImbalanceZoneBuilder
    {
        private readonly ImbalancesClusterChart.ImbalancesClusterChartSettings settings;
        private ImbalanceZone currentBuyZone;
        private int buyZoneLength;
        private ImbalanceZone currentSellZone;
        private int sellZoneLength;

        public List<ImbalanceZone> Zones { get; } = new List<ImbalanceZone>();

        public ImbalanceZoneBuilder(ImbalancesClusterChart.ImbalancesClusterChartSettings settings)
        {
            this.settings = settings;
        }

        /// <summary>The next level up of the bar that starts at the time.</summary>
        public void AddLevel(PriceLevelInfo level, double price, long time)
        {
            if (!level.IsBuyImbalance && !level.IsSellImbalance)
            {
                this.Reset(true, true);
                return;
            }

            if (level.IsSellImbalance)
            {
                if (this.currentBuyZone != null && !level.IsBuyImbalance)
                    this.Reset(true, false);
                if (this.currentSellZone != null && this.currentSellZone.ImbalanceColoringIndex != level.ImbalanceSellColoringLevelIndex)
                    this.Reset(false, true);
                this.currentSellZone ??= new ImbalanceZone { Type = ImbalanceType.SellImbalance, LeftTime = time, BottomPrice = price, ImbalanceColoringIndex = level.ImbalanceSellColoringLevelIndex };
                this.currentSellZone.TopPrice = price;
                this.sellZoneLength++;
            }

            if (level.IsBuyImbalance)
            {
                if (this.currentSellZone != null && !level.IsSellImbalance)
                    this.Reset(false, true);
                if (this.currentBuyZone != null && this.currentBuyZone.ImbalanceColoringIndex != level.ImbalanceBuyColoringLevelIndex)
                    this.Reset(true, false);
                this.currentBuyZone ??= new ImbalanceZone { Type = ImbalanceType.BuyImbalance, LeftTime = time, BottomPrice = price, ImbalanceColoringIndex = level.ImbalanceBuyColoringLevelIndex };
                this.currentBuyZone.TopPrice = price;
                this.buyZoneLength++;
            }

            if (this.buyZoneLength == this.settings.ImbalanceZonesCount)
                this.Zones.Add(this.currentBuyZone);
            if (this.sellZoneLength == this.settings.ImbalanceZonesCount)
                this.Zones.Add(this.currentSellZone);
        }

        private void Reset(bool buy, bool sell)
        {
            if (buy)
            {
                this.buyZoneLength = 0;
                this.currentBuyZone = null;
            }

            if (sell)
            {
                this.sellZoneLength = 0;
                this.currentSellZone = null;
            }
        }
    }
}
