/*
 * Holds the finish target for the Las Vegas search and exposes it as one editable setting with a
 * step of 0.001 and three decimals; GetAlgorithmType links this metadata to
 * LasVegasOptimizationAlgorithm, whose Initialize reads FinishTargetValue.
 */
#nullable enable

using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace BacktestOptimizePanel
{
    public sealed class LasVegasOptimizationAlgorithmMetadata : OptimizationAlgorithmMetadata
    {
        public override string Name
        {
            get
            {
                return Strings.LasVegasName();
            }
        }

        /// <summary>
        /// Stays 0 until the Settings setter assigns it.
        /// </summary>
        public double FinishTargetValue { get; private set; }

        public override IList<SettingItem> Settings
        {
            get
            {
                var list = new List<SettingItem>();
                list.Add(new SettingItemDouble(Strings.FinishTargetValueKey(), FinishTargetValue) { Text = loc._(Strings.FinishTargetValueText(), null, Strings.FinishTargetValueContext()), Increment = 0.001, DecimalPlaces = 3 });
                return list;
            }
            set
            {
                // Items are matched by name and the others are ignored; a matching Value must be a
                // boxed double or the cast throws.
                foreach (var item in value)
                {
                    if (item.Name == Strings.FinishTargetValueKey())
                    {
                        FinishTargetValue = (double)item.Value;
                    }
                }
            }
        }
        internal override Type GetAlgorithmType()
        {
            return typeof(LasVegasOptimizationAlgorithm);
        }
    }
}
