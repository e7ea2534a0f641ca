/*
 * Declares a contract that turns a query string into an AdditionalInfoItem.
 */
using TradingPlatform.BusinessLayer;

namespace TradingEmulator;

internal interface IAdditionalInfoProvider
{
    AdditionalInfoItem GetAdditionalInfo(string queryString);
}
