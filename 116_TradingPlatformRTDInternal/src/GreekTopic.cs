/*
 * Streams one option greek, or implied volatility, for an option symbol. Each read computes IV
 * from the mid price and passes it to the chosen greek formula. When no symbol is set or the
 * calculator disallows the calculation, NaN is sent instead.
 */
using System;
using TradingPlatform.RTD.Protocol;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Options;

namespace TradingPlatform.RTD.Internal;

internal sealed class GreekTopic : OptionTopic
{
    private GreekType greekType;
    public GreekTopic(int topicId, Action<RtdMessageDataBase>? dataHandler, string symbolName, string connectionName, GreekType greekType) : base(topicId, dataHandler, symbolName, connectionName) => this.greekType = greekType;
    protected override double GetValue()
    {
        if (CurrentSymbol != null && GreeksCalculator.IsCalculationAllowed(CurrentSymbol, OptionPriceType.Mid))
        {
            // IV is computed once per read and reused, so every greek is priced at the same
            // volatility. For GreekType.IV it is returned unchanged.
            var iv = GreeksCalculator.IV(CurrentSymbol, OptionPriceType.Mid);
            // Any greek type outside the six handled cases sends NaN.
            var value = greekType switch
            {
                GreekType.IV => iv,
                GreekType.Delta => GreeksCalculator.Delta(CurrentSymbol, iv),
                GreekType.Gamma => GreeksCalculator.Gamma(CurrentSymbol, iv),
                GreekType.Theta => GreeksCalculator.Theta(CurrentSymbol, iv),
                GreekType.Vega => GreeksCalculator.Vega(CurrentSymbol, iv),
                GreekType.Rho => GreeksCalculator.Rho(CurrentSymbol, iv),
                _ => double.NaN
            };
            return value;
        }
        return double.NaN;
    }
}
