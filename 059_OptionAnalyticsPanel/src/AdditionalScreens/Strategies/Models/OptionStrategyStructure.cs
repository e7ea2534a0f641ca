/*
 * Groups an option strategy's text Definition with its list of legs and a StrategyRule; Definition
 * and Legs are publicly settable, while Rule is set only inside the assembly.
 */
using System.Collections.Generic;

namespace OptionAnalyticsPanel.AdditionalScreens.Strategies.Models
{
    internal class OptionStrategyStructure
    {
        private string _definition;
        private List<OptionStrategyLeg> _legs;
        private StrategyRule _rule;

        public string Definition { get => _definition; set => _definition = value; }
        public List<OptionStrategyLeg> Legs { get => _legs; set => _legs = value; }

        public StrategyRule Rule
        {
            get => _rule;
            internal set => _rule = value;
        }
    }
}
