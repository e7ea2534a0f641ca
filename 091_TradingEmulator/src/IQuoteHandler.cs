/*
 * Declares a receiver to which MessageQuote objects are passed for handling.
 */
using TradingPlatform.BusinessLayer;

namespace TradingEmulator;

internal interface IQuoteHandler
{
    void HandleQuote(MessageQuote quote);
}
