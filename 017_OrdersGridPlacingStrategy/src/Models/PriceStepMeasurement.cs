/*
 * Units in which a grid price step is measured.
 */
namespace OrdersGridPlacingStrategy.Models
{
    internal enum PriceStepMeasurement
    {
        Ticks,
        Percentage,
    }
}
