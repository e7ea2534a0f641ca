using System;
using SimulationEnvironmentControls.Models;
using TradingPlatform.BusinessLayer;

namespace TradingSimulatorPanel.Controllers
{
    /// <summary>
    /// What a symbol row needs of the simulated connection: its state, its start and the simulated symbol.
    /// </summary>
    internal interface ConnectionControl
    {
        ConnectionState State { get; }

        void AddStateChangedHandler(Action handler);

        void RemoveStateChangedHandler(Action handler);

        void Start(SymbolItem symbolItem);

        Symbol GetSimulatedSymbol(SymbolItem symbolItem);
    }

    /// <summary>
    /// State of the simulated connection as a symbol row shows it.
    /// </summary>
    internal enum ConnectionState
    {
        Stopped,
        Starting,
        Running,
    }
}
