/*
 * Holds the ranges for random quotes and history. A NaN PriceSupremum or PriceInfinum leaves that
 * side unbounded, and MinPriceChange and MinVolume also serve as rounding steps.
 */
namespace EmulatorVendor;

public class RandomGenerationSettings
{
    #region Properties

    public double MaxPriceChange { get; set; }

    public double MinPriceChange { get; set; }

    public double PriceSupremum { get; set; }

    public double PriceInfinum { get; set; }

    public double MaxVolume { get; set; }

    public double MinVolume { get; set; }

    public double MaxTicks { get; set; }

    public double MinTicks { get; set; }

    #endregion
}
