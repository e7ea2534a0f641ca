/*
 * Random helpers for the generators. NextInRange draws a uniform double between two bounds, and
 * RoundToStep snaps a value to the nearest multiple of a step.
 */
using System;

namespace EmulatorVendor.Generation
{
    internal static class RandomExtensions
    {
        #region Methods

        public static double NextInRange(this Random random, double min, double max)
        {
            return (random.NextDouble() * (max - min)) + min;
        }

        public static double RoundToStep(this double value, double step)
        {
            if (step <= 0 || Double.IsNaN(value))
            {
                return value;
            }

            // The division and product run in decimal. For example, 10.37 with step 0.05 gives
            // 207.4, which rounds to 207, and the result is 10.35.
            return (double)((long)Math.Round((decimal)value / (decimal)step, MidpointRounding.AwayFromZero) * (decimal)step);
        }

        #endregion
    }
}
