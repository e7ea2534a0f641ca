using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Serialization;

namespace TradingEmulator
{
    /// <summary>
    /// What the emulated trade server serves: the snapshot it was loaded with, and its symbols and
    /// day bars by symbol id.
    /// </summary>
    public sealed class EmulatorDataSource
    {
        public SnapshotData SnapshotData { get; private set; } = new SnapshotData();

        public Dictionary<string, MessageSymbol> MessageSymbolDictionary { get; } = new Dictionary<string, MessageSymbol>();

        public Dictionary<string, DayBar> DayBarsDictionary { get; } = new Dictionary<string, DayBar>();

        /// <summary>
        /// Replaces everything with the snapshot's contents; a null snapshot leaves the source as it is.
        /// </summary>
        public void Reload(SnapshotData snapshotData)
        {
            if (snapshotData == null)
                return;

            this.SnapshotData = snapshotData;
            this.MessageSymbolDictionary.Clear();
            foreach (var symbol in snapshotData.SymbolMessages ?? Enumerable.Empty<MessageSymbol>())
                this.MessageSymbolDictionary[symbol.Id] = symbol;
            this.DayBarsDictionary.Clear();
            foreach (var dayBar in snapshotData.DayBars ?? Enumerable.Empty<DayBar>())
                this.DayBarsDictionary[dayBar.SymbolId] = dayBar;

            // A symbol chosen for simulation is served under the unique id of its settings item,
            // so that the same symbol can be simulated twice with other settings.
            foreach (var pair in snapshotData.SymbolMessageByUid ?? new Dictionary<string, MessageSymbol>())
            {
                this.MessageSymbolDictionary.Remove(pair.Value.Id);
                pair.Value.Id = pair.Key;
                this.MessageSymbolDictionary[pair.Key] = pair.Value;
            }
            foreach (var pair in snapshotData.DayBarsByUid ?? new Dictionary<string, DayBar>())
            {
                this.DayBarsDictionary.Remove(pair.Value.SymbolId);
                pair.Value.SymbolId = pair.Key;
                this.DayBarsDictionary[pair.Key] = pair.Value;
            }
        }
    }
}
