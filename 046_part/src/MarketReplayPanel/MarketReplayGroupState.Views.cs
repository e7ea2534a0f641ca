using System;
using SimulationEnvironmentControls.Models;
using TradingPlatform.BusinessLayer;

namespace MarketReplayPanel
{
    /// <summary>
    /// The replay session as the replay view controllers call it: its symbol and settings change callbacks, removing
    /// a symbol, adding one and the replayed symbol of an item.
    /// </summary>
    internal sealed partial class MarketReplayGroupState
    {
        public void 쒵(Action handler) => SymbolItemsChanged += handler;

        public void 쓢(Action handler) => SymbolItemsChanged -= handler;

        public void 쓀(Action handler) => SettingsChanged += handler;

        public void 쓢(SymbolItem symbolItem) => RemoveSymbol(symbolItem);

        public void 쒇() => AddSymbol();

        public Symbol 쒵(SymbolItem symbolItem) => GetBacktestingSymbol(symbolItem);
    }
}
