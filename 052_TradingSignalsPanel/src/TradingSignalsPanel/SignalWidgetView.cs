/*
 * Mirrors a bound collection of trading signals into a table, with one row per signal, Side
 * coloured by direction and two button cells per row. Setting the collection rebuilds the whole
 * table and subscribes to that collection's changes, after which added and removed signals are
 * applied row by row. Each row's button cells carry command bindings that must be released
 * whenever the row goes away, both in a full rebuild and in a single removal. A timer refreshes
 * all rows every five seconds, so values that depend on the current time, such as time left to
 * expiry, stay current.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using BindableAttribute = TradingPlatform.BusinessLayer.DataBinding.BindableAttribute;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;
using Timer = System.Threading.Timer;

namespace TradingSignalsPanel
{
    class SignalWidgetView : BindableView
    {
        #region Variables

        [Bindable("items")]
        ObservableCollection<TradingSignal> TradingSignals
        {
            get => _tradingSignals;
            set
            {
                var oldValue = _tradingSignals;
                // The setter keeps the incoming collection itself, so later changes to the
                // caller's collection are seen here. If the comparer reports no change, it
                // returns before touching handlers or the grid.
                if (!SetValue(ref _tradingSignals, value, TradingSignalsPanel.SignalsComparer))
                    return;
                // Moving the handler from the old collection to the new one keeps changes made to
                // a replaced collection from reaching this table.
                if (oldValue != null)
                    oldValue.CollectionChanged -= TradingSignals_CollectionChanged;
                if (TradingSignals != null)
                    TradingSignals.CollectionChanged += TradingSignals_CollectionChanged;
                UpdateGrid();
            }
        }
        private ObservableCollection<TradingSignal> _tradingSignals;

        private readonly Table _tableTradingSignals;
        private readonly Timer _timer;

        #endregion

        /// <summary>
        /// Column indexes here and below follow the order of TradingSignalItemRow's column list: 1
        /// is Side, 8 is Close and 15 is Open.
        /// </summary>
        public SignalWidgetView(Table tableSignals)
        {
            _tableTradingSignals = tableSignals;
            _tableTradingSignals.UpdateSortedColumns();
            _tableTradingSignals.columns[8].AllowFiltering = false;
            _tableTradingSignals.columns[1].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;
            _tableTradingSignals.columns[8].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;
            _tableTradingSignals.columns[15].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;

            // The first tick comes after five seconds and then one every five seconds; the
            // callback runs on a thread-pool thread.
            _timer = new Timer(OnTimerCallback, null, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5));
        }

        protected override void BindContext()
        {
            base.BindContext();

            // Binds TradingSignals by name to the data context; once a value reaches the setter,
            // the table is rebuilt from it.
            BindingExtensions.ApplyValue(Bind(nameof(TradingSignals)));
        }

        public override void Dispose()
        {
            // Stops the timer from scheduling further ticks before it is disposed.
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
            _timer.Dispose();
            base.Dispose();
        }

        #region Events

        /// <summary>
        /// A Replace supplies both lists, so the old row is removed and a new one added; a Reset
        /// supplies neither, so no rows change.
        /// </summary>
        private void TradingSignals_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (TradingSignal item in e.OldItems)
                    RemoveItem(item);

            if (e.NewItems != null)
                foreach (TradingSignal item in e.NewItems)
                    AddItem(item);
        }

        #endregion

        #region Methods

        private void UpdateGrid()
        {
            // Releases the button bindings of every current row before ClearAll, since AddItem
            // gave each row two of them.
            foreach (var tableRow in _tableTradingSignals.RowsArray)
                RemoveRowWithBindings(tableRow);

            // Drawing is suspended while the table is cleared and refilled, and resumed once every
            // signal has a row.
            _tableTradingSignals.SuspendDrawing = true;
            _tableTradingSignals.ClearAll();
            foreach (var signal in TradingSignals)
                AddItem(signal);
            _tableTradingSignals.SuspendDrawing = false;
        }

        private void AddItem(TradingSignal signal)
        {
            var row = _tableTradingSignals.AddItem(new TradingSignalItemRow(signal));

            row.cells[1].ForeColor = Application.Instance.Themes.SelectedTheme.SecondaryBackColor; //custom For Table Row
            row.cells[1].BackColor = signal.Side == Side.Buy ? Application.Instance.Themes.SelectedTheme.BuyColor : Application.Instance.Themes.SelectedTheme.SellColor;
            // Status (column 7) is shown in the warning colour for signals whose order type
            // behaviour is Limit.
            if (signal.OrderTypeBehavior == OrderTypeBehavior.Limit)
                row.cells[7].ForeColor = Application.Instance.Themes.SelectedTheme.WarningColor;

            row.cells[8].ReadOnly = false; //Custom Column Cell Close
            row.cells[8].QuickTableEditingInfo = new TableEditingInfo() { ControlType = ControlType.Button };
            // The Close button is bound to "OpenDetailsScreenCommand" and the Open button to
            // "OpenOrderEntryCommand". Each added row creates two bindings, and
            // RemoveRowWithBindings must release them.
            BindingExtensions.ApplyValue(Bind(row.cells[8].QuickTableEditingInfo, nameof(TableEditingInfo.command), "OpenDetailsScreenCommand"));

            row.cells[15].ReadOnly = false; //Custom Column Cell Open
            row.cells[15].QuickTableEditingInfo = new TableEditingInfo() { ControlType = ControlType.Button };
            BindingExtensions.ApplyValue(Bind(row.cells[15].QuickTableEditingInfo, nameof(TableEditingInfo.command), "OpenOrderEntryCommand"));
        }

        private void RemoveItem(TradingSignal signal)
        {
            // Rows are matched by ItemId against the signal's UniqueId. SingleOrDefault throws if
            // two rows match and gives null if none does, and in that case nothing is removed.
            var tableRow = _tableTradingSignals.GetRows<TradingSignalItemRow>(_ => _.ItemId == signal.UniqueId).SingleOrDefault();
            if (tableRow == null)
            {
                return;
            }

            RemoveRowWithBindings(tableRow);
            _tableTradingSignals.RemoveItem(tableRow.item.ItemId);
            _tableTradingSignals.UpdateAllItems(true);
        }

        /// <summary>
        /// Must be called for a row before it leaves the table, and covers the two cells that
        /// AddItem binds.
        /// </summary>
        private void RemoveRowWithBindings(TableRow row)
        {
            Unbind(row.cells[8].QuickTableEditingInfo);
            Unbind(row.cells[15].QuickTableEditingInfo);
        }

        #endregion

        #region Update Time

        private void OnTimerCallback(object state)
        {
            _tableTradingSignals?.UpdateAllItems(false);
        }

        #endregion
    }
}
