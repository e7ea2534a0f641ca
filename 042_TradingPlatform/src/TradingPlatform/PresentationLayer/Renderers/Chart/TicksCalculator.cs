using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// Ticks of a symbol (written from the order plate, its only caller).
    /// </summary>
    internal static class TicksCalculator
    {
        /// <summary>
        /// How many ticks a price offset from a price is: in the given tick size, or the symbol's tick at that price when
        /// none is given (NaN); its size alone when absolute.
        /// </summary>
        internal static decimal GetTicks(Symbol symbol, double price, decimal offset, bool absolute, double tickSize)
        {
            double tick = double.IsNaN(tickSize) ? symbol.FindVariableTick(price).TickSize : tickSize;
            decimal ticks = offset / (decimal)tick;
            return absolute ? Math.Abs(ticks) : ticks;
        }
    }
}
