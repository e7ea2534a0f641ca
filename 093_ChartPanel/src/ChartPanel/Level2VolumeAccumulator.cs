/*
 * Keeps a count beside buy and sell volume maps keyed by price.
 */
using System.Collections.Generic;

namespace ChartPanel
{
    internal class Level2VolumeAccumulator
    {
        public int Count;

        /// <summary>
        /// Keys are exact doubles, so prices that differ only slightly fall into separate entries.
        /// </summary>
        public Dictionary<double, double> BuyVolumes = new Dictionary<double, double>();

        public Dictionary<double, double> SellVolumes = new Dictionary<double, double>();
    }
}
