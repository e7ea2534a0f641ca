/*
 * Holds one leg of an option strategy as four plain values: a quantity, a trading Side, a leg type
 * from OptionStrategyRuleLegType and an ATMPriceOffset, all readable publicly but settable only
 * inside this assembly.
 */
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.AdditionalScreens.Strategies.Models
{
    internal class OptionStrategyLeg
    {
        private int _quantity;
        private TradingPlatform.BusinessLayer.Side _side;
        private OptionStrategyRuleLegType _optionType;
        private int _atmPriceOffset;

        public int Quantity { get => _quantity; internal set => _quantity = value; }

        public TradingPlatform.BusinessLayer.Side Side { get => _side; internal set => _side = value; }

        public OptionStrategyRuleLegType OptionType { get => _optionType; internal set => _optionType = value; }

        public int ATMPriceOffset { get => _atmPriceOffset; internal set => _atmPriceOffset = value; }

        public OptionStrategyLeg()
        {
            // A new leg starts with no offset until the assembly sets one.
            ATMPriceOffset = 0;
        }
    }
}
