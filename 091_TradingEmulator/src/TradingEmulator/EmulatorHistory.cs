using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingEmulator;

/// <summary>
/// The history that the emulator keeps for one symbol and one history type.
/// </summary>
internal sealed class EmulatorHistory
{
    public string SymbolId { get; init; }

    public string HistoryType { get; init; }

    public List<IHistoryItem> Items { get; } = new List<IHistoryItem>();
}
