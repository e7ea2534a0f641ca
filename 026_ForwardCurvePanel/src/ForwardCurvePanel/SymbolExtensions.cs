/*
 * Extension methods that compute a future's fair price and find its spot symbol, both from the
 * symbol's additional info.
 */
using System;
using TradingPlatform.BusinessLayer;
using ForwardCurvePanel.Lógica;

namespace ForwardCurvePanel
{
    public static partial class SymbolExtensions
    {
        /// <summary>
        /// Interest-rate info takes priority over a stored fair price, and NaN is returned when
        /// neither holds a double. Example: spot 100, rate 5 and 73 days give 100 + 100 * 5 / 100 *
        /// 0.2 = 101.
        /// </summary>
        public static double GetFairPrice(this Symbol symbol, Symbol spotSymbol, int daysToExpire)
        {
            if (symbol != null && symbol.AdditionalInfo != null && symbol.AdditionalInfo.TryGetItem(ADDITIONAL_INFO_FUTURE_ARBITRAGEINTEREST, out var interestItem) && interestItem.DataType == ComparingType.Double)
            {
                // Once a rate is present, a missing spot yields NaN without falling back to the
                // stored fair price.
                if (spotSymbol == null)
                    return double.NaN;

                return spotSymbol.Last + spotSymbol.Last * (double)interestItem.Value / 100.0 * (daysToExpire / 365.0);
            }
            else if (symbol != null && symbol.AdditionalInfo != null && symbol.AdditionalInfo.TryGetItem(ADDITIONAL_INFO_FAIRPRICE, out var fairPriceItem) && fairPriceItem.DataType == ComparingType.Double)
            {
                return (double)fairPriceItem.Value;
            }

            return double.NaN;
        }

        /// <summary>
        /// Needs a string spot id in the additional info; otherwise returns null. The lookup uses
        /// the source symbol's own connection.
        /// </summary>
        public static Symbol GetSpot(this Symbol symbol)
        {
            if (symbol.AdditionalInfo != null && 
                symbol.AdditionalInfo.TryGetItem(ADDITIONAL_INFO_SPOT_SYMBOL_INFO, out var additionalInfo) &&
                additionalInfo.Value is string)
            {
                string symbolId = (string)additionalInfo.Value;
                var requestParameters = new GetSymbolRequestParameters() { SymbolId = symbolId };
                return Core.Instance.GetSymbol(requestParameters, symbol.ConnectionId);
            }

            return null;
        }
    }
}
