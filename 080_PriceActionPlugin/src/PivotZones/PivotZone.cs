/*
 * Plain data for one pivot zone: a band from Bottom to Top, a Price level, and its From–To time
 * span.
 */
using System;

namespace PriceActionPlugin.PivotZones
{
    class PivotZone
    {
        public double Top { get; set; }
        public double Bottom { get; set; }
        public double Price { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }
}
