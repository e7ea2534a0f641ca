/*
 * Describes the brute-force algorithm: it gives its display name and reports
 * BruteforceOptimizationAlgorithm as the algorithm type.
 */
using System;

namespace BacktestOptimizePanel
{
    public sealed class BruteforceOptimizationAlgorithmMetadata : OptimizationAlgorithmMetadata
    {
        public override string Name
        {
            get { return Strings.BruteforceOptimizationAlgorithmName; }
        }

        internal override Type GetAlgorithmType()
        {
            return typeof(BruteforceOptimizationAlgorithm);
        }
    }
}
