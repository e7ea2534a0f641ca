/*
 * Base for the descriptions of search strategies. Each one names itself, exposes its user settings
 * and, through GetAlgorithmType, names the algorithm class it configures. The copy constructor
 * moves state by reading the source's Settings and writing them through the derived override.
 */
#nullable enable

using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace BacktestOptimizePanel
{
    public abstract class OptimizationAlgorithmMetadata : ICustomizable, IComparable
    {
        public abstract string Name { get; }

        internal abstract Type GetAlgorithmType();

        public virtual IList<SettingItem> Settings
        {
            get { return new List<SettingItem>(); }
            set { }
        }
        public OptimizationAlgorithmMetadata()
        {
        }

        protected OptimizationAlgorithmMetadata(OptimizationAlgorithmMetadata algorithmMetadata)
        {
            Settings = algorithmMetadata.Settings;
        }

        [NotPublished]
        public int CompareTo(object obj)
        {
            // Compares the argument's name with this one, so sorting runs in descending name
            // order.
            return (obj as OptimizationAlgorithmMetadata).Name.CompareTo(Name);
        }
    }
}
