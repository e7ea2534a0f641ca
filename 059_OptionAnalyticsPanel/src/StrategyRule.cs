using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
using global::OptionAnalyticsPanel.Common;

namespace OptionAnalyticsPanel
{
    /// <summary>
    /// Describes which instrument kinds a strategy accepts and whether all legs are priced from one
    /// ATM price.
    /// </summary>
    internal class StrategyRule
    {
        /// <summary> Allowed symbol types for strategy </summary>
        public OptionStrategyRuleLegType[] AllowedSymbolTypes
        {
            // Returns the array as stored, so a caller that changes its elements changes the rule
            // itself.
            get => allowedSymbolTypes;
            internal set => allowedSymbolTypes = value;
        }
        private OptionStrategyRuleLegType[] allowedSymbolTypes;

        /// <summary> Indicates that same ATM price should be used for all legs/brokers </summary>
        public bool UseSameATMPrice
        {
            get => useSameATMPrice;
            set => useSameATMPrice = value;
        }
        private bool useSameATMPrice;

        /// <summary>
        /// New rules start with separate ATM prices per leg; strategies that need one shared price
        /// must set it to true.
        /// </summary>
        public StrategyRule()
        {
            UseSameATMPrice = false;
        }
    }
}
