/*
 * Keeps the list of trading signals that a panel binds to as "items", and opens plugins in
 * response to two row commands. The list starts empty. UpdateTradingSignal replaces it wholesale
 * with a copy of Core's current signals, and between replacements Core's TradingSignalUpdate event
 * keeps it current by adding or removing single signals. Both commands pull the TradingSignal out
 * of the clicked table row: one opens the details screen, and the other opens an order entry
 * window. The details screen also gets a callback into the same order-entry routine. Dispose
 * detaches from Core's event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace TradingSignalsPanel
{
    class SettingView : BindableEntity, IDisposable
    {
        #region Variables

        [Bindable("items")]
        ObservableCollection<TradingSignal> TradingSignals
        {
            get => _signals;
            // SetValue is given TradingSignalsPanel.SignalsComparer to decide whether a new
            // collection counts as a change.
            set { SetValue(ref _signals, value, TradingSignalsPanel.SignalsComparer); }
        }
        // Empty until UpdateTradingSignal takes Core's snapshot (the view binds to it before that).
        ObservableCollection<TradingSignal> _signals = new ObservableCollection<TradingSignal>();

        [Bindable("openDetailsScreenCommand")]
        ICommand OpenDetailsScreenCommand { get; }
        [Bindable("openOrderEntryCommand")]
        ICommand OpenOrderEntryCommand { get; }
        #endregion

        #region Constructor
        public SettingView()
        {
            OpenDetailsScreenCommand = new BindingCommand(OnOpenDetailsScreenCommand);
            OpenOrderEntryCommand = new BindingCommand(OnOpenOrderEntryCommand);
            // Subscribing in the constructor means events can arrive before UpdateTradingSignal
            // has taken the snapshot; they go into the empty collection.
            Core.Instance.TradingSignalUpdate += Core_TradingSignalUpdate;
        }

        /// <summary>
        /// Lifecycle values other than Added and Deleted are ignored, and removing a signal that is
        /// not in the collection leaves it unchanged.
        /// </summary>
        private void Core_TradingSignalUpdate(object sender, TradingSignalEventArgs e)
        {
            if (e.TradingSignal == null)
                return;

            if (e.Lifecycle == EntityLifecycle.Added)
                TradingSignals.Add(e.TradingSignal);
            if (e.Lifecycle == EntityLifecycle.Deleted)
                TradingSignals.Remove(e.TradingSignal);
        }

        /// <summary>
        /// Builds a new collection rather than refilling the old one, so anything bound receives a
        /// different collection instance.
        /// </summary>
        public void UpdateTradingSignal()
        {
            TradingSignals = new ObservableCollection<TradingSignal>(Core.Instance.TradingSignals);
        }

        public void Dispose()
        {
            Core.Instance.TradingSignalUpdate -= Core_TradingSignalUpdate;
        }

        #endregion

        #region Methods
        private void OnOpenDetailsScreenCommand(object obj)
        {
            // Runs only when the parameter is table command parameters whose row item carries a
            // TradingSignal; any other click is silently dropped.
            if (!(obj is TableCommandParameters tableCommandParameters && tableCommandParameters.Row is { item: { DataObject: TradingSignal signal } }))
                return;

            // Opens the details screen with the signal, plus a callback so the details screen can
            // open order entry (under the keys that the screen reads).
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = StringStore.StringTable.DetailsScreenName(),
                Parameters = new PluginParameters("signal", signal)
                    .Add(StringStore.StringTable.OpenOrderEntryKey(), new Action<TradingSignal>(OpenOrderEntryWindow))
            });
        }

        private void OnOpenOrderEntryCommand(object obj)
        {
            if (!(obj is TableCommandParameters tableCommandParameters && tableCommandParameters.Row is { item: { DataObject: TradingSignal signal } }))
                return;

            OpenOrderEntryWindow(signal);
        }

        /// <summary>
        /// The signal goes to the order entry plugin under the key "TradingSignal", taken from
        /// nameof.
        /// </summary>
        private void OpenOrderEntryWindow(TradingSignal signal)
        {
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = "BasicOrderEntryWindow",
                Parameters = new PluginParameters(nameof(TradingSignal), signal)
            });
        }
        #endregion
    }

}
