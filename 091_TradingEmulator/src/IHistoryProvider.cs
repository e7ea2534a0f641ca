/*
 * Declares a history lookup by symbol id and history type, with Try-pattern success flag.
 */
using TradingPlatform.BusinessLayer;

namespace TradingEmulator;
internal interface IHistoryProvider
{
    bool TryGetHistory(string symbolId, string historyType, out EmulatorHistory emulatorHistory);
}
