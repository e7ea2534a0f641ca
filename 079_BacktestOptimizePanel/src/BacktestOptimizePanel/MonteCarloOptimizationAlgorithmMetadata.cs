/*
 * Carries the iteration budget for the Monte Carlo search as one integer setting limited to the
 * range 1 to int.MaxValue in steps of 1; GetAlgorithmType links it to
 * MonteCarloOptimizationAlgorithm, whose Initialize copies IterationsCount.
 */
#nullable enable

using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace BacktestOptimizePanel
{
    public sealed class MonteCarloOptimizationAlgorithmMetadata : OptimizationAlgorithmMetadata
    {
        public override string Name
        {
            get
            {
                return Strings.MonteCarloName();
            }
        }

        /// <summary>
        /// Starts at 1, the setting's minimum, until the Settings setter replaces it.
        /// </summary>
        public int IterationsCount { get; private set; } = 1;

        public override IList<SettingItem> Settings
        {
            get
            {
                var list = new List<SettingItem>();
                list.Add(new SettingItemInteger(Strings.IterationsCountKey(), IterationsCount) { Text = loc._(Strings.IterationsCountText(), null, Strings.IterationsCountContext()), Increment = 1, Minimum = 1, Maximum = int.MaxValue });
                return list;
            }
            set
            {
                // Only the item with the matching name is read, and its Value must be a boxed int
                // for the cast.
                foreach (var item in value)
                {
                    if (item.Name == Strings.IterationsCountKey())
                    {
                        IterationsCount = (int)item.Value;
                    }
                }
            }
        }
        internal override Type GetAlgorithmType()
        {
            return typeof(MonteCarloOptimizationAlgorithm);
        }
    }
}
