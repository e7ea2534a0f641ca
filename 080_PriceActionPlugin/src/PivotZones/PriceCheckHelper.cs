/*
 * Pure price tests that compare a bar's high and low, or a single price, against pivot zones. The
 * bar tests return booleans from strict comparisons with a zone's Price, Top and Bottom. The Check
 * methods widen the zone Price by an ATR value into a band and classify a price as Inside, Outside
 * or Undefined. The list overloads report whether any zone passes, and return false for an empty
 * list.
 */
using System.Collections.Generic;
using System.Linq;

namespace PriceActionPlugin.PivotZones
{
    static class PriceCheckHelper
    {

        /// <summary>
        /// True when the bar spans the zone Price. With Price 100, high 101 and low 100 counts, but
        /// high 100 does not, because the high must be strictly above.
        /// </summary>
        public static bool IsBreakByBar(double high, double low, PivotZone zone)
        {
            return high > zone.Price && low <= zone.Price;
        }

        public static bool IsIntersectedByRange(double high, double low, PivotZone zone)
        {
            return high < zone.Price && low >= zone.Top;
        }

        public static bool IsInsideZone(double price, PivotZone zone)
        {
            return price > zone.Bottom && price < zone.Top;
        }

        public static bool IsTouchedByBar(double high, double low, PivotZone zone)
        {
            return IsInsideZone(low, zone) || IsIntersectedByRange(high, low, zone) || IsBreakByBar(high, low, zone);
        }

        public static bool IsTouchedByBar(double high, double low, List<PivotZone> zones)
        {
            return zones.Any(zone => IsTouchedByBar(high, low, zone));
        }

        /// <summary>
        /// The band is Price ± Atr in decimal. With Price 100 and Atr 2, a price of 97 gives
        /// Inside, 103 gives Outside and 99 gives Undefined. A NaN Atr returns Undefined before the
        /// decimal casts, which would throw on NaN.
        /// </summary>
        public static Pivot CheckTouchIntersectionBreakout(double instrumentCurrentPrice, PivotZone pivot, double Atr)
        {
            if (double.IsNaN(Atr))
                return Pivot.Undefined;

            var top = (decimal)pivot.Price + (decimal)Atr;
            var bottom = (decimal)pivot.Price - (decimal)Atr;

            if ((decimal)instrumentCurrentPrice < bottom)
                return Pivot.Inside;
            if ((decimal)instrumentCurrentPrice > top)
                return Pivot.Outside;

            return Pivot.Undefined;
        }

        /// <summary>
        /// Mirror of the method above: a price above Price + Atr is Inside and one below Price −
        /// Atr is Outside. With Price 100 and Atr 2, 103 gives Inside and 97 gives Outside.
        /// </summary>
        public static Pivot CheckTouchRangeBreakout(double instrumentPrice, PivotZone pivot, double Atr)
        {
            if (double.IsNaN(Atr))
                return Pivot.Undefined;

            var top = (decimal)pivot.Price - (decimal)Atr;
            var bottom = (decimal)pivot.Price + (decimal)Atr;

            if ((decimal)instrumentPrice > bottom)
                return Pivot.Inside;
            if ((decimal)instrumentPrice < top)
                return Pivot.Outside;

            return Pivot.Undefined;
        }

        public static bool HasRangeBreakout(double price, List<PivotZone> zones, double Atr)
        {
            return zones.Any(zone => CheckTouchRangeBreakout(price, zone, Atr) != Pivot.Undefined);
        }

        public static bool HasIntersectionBreakout(double price, List<PivotZone> zones, double Atr)
        {
            return zones.Any(zone => CheckTouchIntersectionBreakout(price, zone, Atr) != Pivot.Undefined);
        }
    }
}
