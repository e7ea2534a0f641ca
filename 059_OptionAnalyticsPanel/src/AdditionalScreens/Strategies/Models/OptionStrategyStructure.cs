using System.Collections.Generic;

namespace OptionAnalyticsPanel.AdditionalScreens.Strategies.Models
{
    /// <summary>
    /// Leg layout of a strategy: the text shown to the trader, the legs, and a rule that only this
    /// assembly can set.
    /// </summary>
    internal class OptionStrategyStructure
    {
        private string _definition;
        private IList<OptionStrategyLeg> _legs;
        private OptionStrategyRule _rule;

        public string Definition { get => _definition; set => _definition = value; }
        public IList<OptionStrategyLeg> Legs { get => _legs; set => _legs = value; }

        public OptionStrategyRule Rule
        {
            get => _rule;
            internal set => _rule = value;
        }
    }
}
