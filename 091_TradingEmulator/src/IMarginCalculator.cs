/*
 * Declares margin calculation from a margin, fill action and fill quantity, plus query-string
 * additional info.
 */
using TradingPlatform.BusinessLayer;
namespace TradingEmulator;

internal interface IMarginCalculator
{
    AdditionalInfoItem GetAdditionalInfo(string queryString);

    double CalculateMargin(double margin, PositionImpactType fillAction, double fillQuantity);
}
