/*
 * Holds one price level with its volume data, identified by its price text, so equal prices give
 * equal ids.
 */
using System.Globalization;
using TradingPlatform.BusinessLayer;

namespace PriceStatisticPanel
{
    class PriceLevelItem : IUniqueID
    {
        private readonly double price;
        private readonly VolumeAnalysisItem volumeAnalysisItem;

        public double Price => price;
        public VolumeAnalysisItem VolumeAnalysisItem => volumeAnalysisItem;

        public PriceLevelItem(double price, VolumeAnalysisItem volumeAnalysisItem)
        {
            this.price = price;
            this.volumeAnalysisItem = volumeAnalysisItem;
        }

        /// <summary>
        /// Invariant culture keeps the locale's decimal separator out of the id: 1.5 gives "1.5",
        /// never "1,5".
        /// </summary>
        public string UniqueId => Price.ToString(CultureInfo.InvariantCulture);
    }
}
