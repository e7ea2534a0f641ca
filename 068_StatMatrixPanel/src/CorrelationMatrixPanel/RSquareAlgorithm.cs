/*
 * Computes the coefficient of determination of two series as the square of their Pearson
 * correlation, built from deviations about each series' mean.
 */
namespace CorrelationMatrixPanel
{
    using StatMatrixPanel.Core.Algorithm;
    using System;
    using System.Linq;

    internal sealed class RSquareAlgorithm : IAlgorithm
    {
        public double Calculate(ref double[] l1, ref double[] l2)
        {
            // Average throws InvalidOperationException on an empty array, so empty input fails
            // here.
            double avgList1 = l1.Average();
            double avgList2 = l2.Average();

            double sumArg2 = 0;
            double sumArg3 = 0;
            double sumArg4 = 0;

            // The loop is bounded by l1's length, so l2 must be at least as long.
            for (int i = 0; i < l1.Length; i++)
            {
                var componentArg2 = l1[i] - avgList1;
                var componentArg3 = l2[i] - avgList2;

                sumArg2 += componentArg2 * componentArg3;
                sumArg3 += componentArg2 * componentArg2;
                sumArg4 += componentArg3 * componentArg3;
            }
            // Worked case: x = {1,2,3} and y = {2,4,6} give 4 / sqrt(2·8) = 1, so the result is 1.
            // If either series is constant, the result is 0/0, which is NaN.
            var correlation = sumArg2 / Math.Sqrt(sumArg3 * sumArg4);
            return correlation * correlation;
        }
    }
}
