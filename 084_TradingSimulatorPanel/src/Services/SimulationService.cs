using System;
using System.Collections.Generic;
using SimulationEnvironmentControls.Models;
using TradingPlatform.BusinessLayer;
using TradingSimulatorPanel.Controllers;
using TradingSimulatorPanel.Models;

namespace TradingSimulatorPanel.Services
{
    /// <summary>
    /// The trading simulator session shared by all panels: the panel model (its symbols, settings and technical
    /// emulation connection), with its state as the panel and its symbol rows show it.
    /// </summary>
    internal sealed class SimulationService : ConnectionControl
    {
        private readonly Panel panel = new Panel();

        public IList<SettingItem> Settings
        {
            get => panel.Settings;
            set => panel.Settings = value;
        }

        public SimulationState State => panel.State switch
        {
            Models.State.Error => SimulationState.Initial,
            Models.State.ReadyToRun => SimulationState.ExpireSession,
            Models.State.IsRunning => SimulationState.Stopping,
            Models.State.ConnectionFailed => SimulationState.ExpireAccount,
            _ => SimulationState.Starting,
        };

        Controllers.ConnectionState ConnectionControl.State => panel.State switch
        {
            Models.State.ReadyToRun => Controllers.ConnectionState.Starting,
            Models.State.IsRunning => Controllers.ConnectionState.Running,
            _ => Controllers.ConnectionState.Stopped,
        };

        public string LastError => panel.LastError;

        public SymbolItem[] SymbolItems => panel.SymbolItems;

        /// <summary>
        /// Runs the emulation of all symbols, or waits for their connections when some are not connected yet.
        /// </summary>
        public void Start() => panel.CheckStateBeforeRun(Models.State.ReadyToRun);

        public void Start(SymbolItem symbolItem) => Start();

        public void Stop() => panel.StopEmulation();

        /// <summary>
        /// Adds a row to pick a symbol (and its account) for the session.
        /// </summary>
        public void AddAccount() => panel.AddSymbol();

        /// <summary>
        /// A session saved as running (or waiting for its connections) is run again.
        /// </summary>
        public void RestoreState(SimulationState state) => panel.CheckStateBeforeRun(state switch
        {
            SimulationState.ExpireSession => Models.State.ReadyToRun,
            SimulationState.Stopping => Models.State.IsRunning,
            _ => panel.State,
        });

        public Symbol GetSimulatedSymbol(SymbolItem symbolItem) => panel.GetEmulationSymbol(symbolItem);

        public void SubscribeStateChanged(Action handler) => panel.StateChanged += handler;

        public void UnsubscribeStateChanged(Action handler) => panel.StateChanged -= handler;

        public void AddStateChangedHandler(Action handler) => SubscribeStateChanged(handler);

        public void RemoveStateChangedHandler(Action handler) => UnsubscribeStateChanged(handler);

        public void SubscribeSymbolAdded(Action<SymbolItem> handler) => panel.SymbolAdded += handler;

        public void UnsubscribeSymbolAdded(Action<SymbolItem> handler) => panel.SymbolAdded -= handler;

        public void SubscribeSymbolRemoved(Action<SymbolItem> handler) => panel.SymbolRemoved += handler;

        public void UnsubscribeSymbolRemoved(Action<SymbolItem> handler) => panel.SymbolRemoved -= handler;
    }
}
