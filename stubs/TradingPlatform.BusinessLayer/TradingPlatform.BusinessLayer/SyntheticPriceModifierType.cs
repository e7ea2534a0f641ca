// Stand-in for the trading platform's API: how a synthetic symbol combines the prices of its legs.
namespace TradingPlatform.BusinessLayer
{
    public enum SyntheticPriceModifierType
    {
        None,
        /// <summary>The legs' prices multiplied, each raised to its coefficient.</summary>
        Multiplier,
        /// <summary>The legs' prices added, each times its coefficient.</summary>
        Chain,
    }
}
