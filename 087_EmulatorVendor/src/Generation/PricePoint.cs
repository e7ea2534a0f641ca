/*
 * Holds one generated sample. X is used as the time in ticks and Y as the price.
 */
namespace EmulatorVendor.Generation;

internal class PricePoint
{
    #region Properties

    public double X { get; set; }

    public double Y { get; set; }

    #endregion

    #region Constructors

    public PricePoint()
    { }

    public PricePoint(double x, double y)
    {
        X = x;
        Y = y;
    }

    #endregion
}
