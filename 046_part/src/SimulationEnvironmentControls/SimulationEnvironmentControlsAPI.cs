using System;
using System.Collections.Generic;
using EmulatorBasedHelper.CustomRequests;
using MarketReplayPanel;
using SimulationEnvironmentControls.Models;
using TradingPlatform.BusinessLayer;

namespace SimulationEnvironmentControls
{
    /// <summary>
    /// The state of the replay as the market replay panel shows it.
    /// </summary>
    internal enum State
    {
        Disconnected,
        Waiting,
        ReadyToSubscribe,
        Working,
        Error,
    }

    /// <summary>
    /// The replay session shared by all market replay panels (<see cref="MarketReplayGroupState"/>), with its state
    /// as the panel shows it.
    /// </summary>
    internal sealed class SimulationEnvironmentControlsAPI
    {
        internal MarketReplayGroupState Session { get; } = new MarketReplayGroupState();

        public State State => Session.State switch
        {
            MarketReplayGroupList.StateInitialization => State.Waiting,
            MarketReplayGroupList.StateStartedAndAvailable => State.Working,
            _ => State.Disconnected,
        };

        public string StateDetails => Session.StateDetails;

        public int QueueDepth => Session.QueueDepth;

        public SymbolItem[] SymbolItems => Session.SymbolItems;

        public IList<SettingItem> Settings
        {
            get => Session.Settings;
            set => Session.Settings = value;
        }

        public SetHistoryPlayerSpeedRequest CurrentHistoryPlayerSpeed
        {
            get => Session.CurrentHistoryPlayerSpeed;
            set => Session.CurrentHistoryPlayerSpeed = value;
        }

        /// <summary>
        /// Takes the symbols again from their connections (a saved symbol may have loaded since).
        /// </summary>
        public void Refresh() => Session.UpdateSymbolQuantity();

        public void Start() => Session.Start();

        public void Stop() => Session.Stop();

        public void Restart()
        {
            Session.Stop();
            Session.Start();
        }

        public bool IsValidParameters(out string error) => Session.IsValidParameters(out error);

        public void SubscribeToStateChanged(Action handler) => Session.StateChanged += handler;

        public void UnsubscribeFromStateChanged(Action handler) => Session.StateChanged -= handler;
    }
}
