/*
 * Groups level-2 items under one time value.
 */
using System.Collections.Generic;
using System.Linq;

namespace ChartPanel
{
    internal class Level2Snapshot
    {
        public long Time;

        public List<Level2ChartItem> Items = new List<Level2ChartItem>();

        /// <summary>
        /// First and last prices are the minimum and maximum only while Items stays sorted
        /// ascending; an empty list gives MaxValue and MinValue.
        /// </summary>
        public double Min => Items.FirstOrDefault()?.Price ?? double.MaxValue;

        public double Max => Items.LastOrDefault()?.Price ?? double.MinValue;
    }
}
