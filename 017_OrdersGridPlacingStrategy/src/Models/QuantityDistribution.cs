/*
 * Ways to spread the total order quantity over grid levels.
 */
namespace OrdersGridPlacingStrategy.Models
{
    internal enum QuantityDistribution
    {
        Flat,
        Pyramid,
        InvertedPyramid,
    }
}
