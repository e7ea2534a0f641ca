/*
 * Computes the Pearson correlation of two series in one pass from running sums, using population
 * (divide-by-count) moments.
 */
namespace CorrelationMatrixPanel
{
    using StatMatrixPanel.Core.Algorithm;
    using System.Linq;

    internal sealed class CorrelationAlgorithm : IAlgorithm
    {
        public double Calculate(ref double[] l1, ref double[] l2)
        {
            double sumL1 = 0;
            double tmpValX2 = 0;
            double sumL2 = 0;
            double tmpValY2 = 0;
            double sumXY = 0;

            // The length comes from l1 alone, so l2 must be at least as long or indexing throws;
            // with zero elements every division is 0/0 and the result is NaN.
            var count = l1.Count();

            for (int i = 0; i < count; i++)
            {
                var valX = l1[i];
                var valY = l2[i];
                sumL1 += valX;
                tmpValX2 += valX * valX;

                sumL2 += valY;
                tmpValY2 += valY * valY;
                sumXY += valX * valY;
            }
            // Population standard deviation as sqrt(mean of squares minus squared mean); for x =
            // {1,2,3}: 14/3 − 36/9 ≈ 0.667, sqrt ≈ 0.816.
            double tmp1 = System.Math.Sqrt(tmpValX2 / (double)count - sumL1 * sumL1 / (double)count / count);
            double tmp2 = System.Math.Sqrt(tmpValY2 / (double)count - sumL2 * sumL2 / (double)count / count);
            return (sumXY / (double)count - sumL1 * sumL2 / count / count) / tmp1 / tmp2;
        }
    }
}
