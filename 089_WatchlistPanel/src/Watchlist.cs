/*
 * Shows one table row per symbol, each row following its symbol's data and position. Symbols come
 * from the panel parameters at Populate or from the user (toolbar symbol picker, the lookup menu,
 * drag and drop, symbol-list menus); only user additions pass the lock check. Both paths end in
 * AddRows, which skips nulls and symbols already shown. Initialize must run before Locked is set,
 * since the setter touches items it creates. A click in one of the three button columns opens the
 * plug-in named by the matching button action with the row's symbol; the async timer refreshes
 * positions and Dispose clears the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.WatchlistPanel;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace WatchlistPanel
{
    /// <summary>
    /// The watchlist panel: one WatchlistTableItem row per symbol, following the symbol's live data. The folder lacks it
    /// (its screener variant derives from it); written from what that variant and the rows call: the symbols handed in
    /// the parameters ("Symbols") become rows, the user adds symbols (toolbar symbol item, "add symbols", a drop, a symbol
    /// list) unless the panel is locked, and a row's button opens the plug-in that its action names.
    /// </summary>
    public class Watchlist : TablePlugin
    {
        /// <summary>
        /// Populate reads an IEnumerable&lt;Symbol&gt; under this key; a value of any other type is
        /// ignored.
        /// </summary>
        private const string SymbolsParameter = "Symbols";
        /// <summary>
        /// Key of the symbol handed to the plug-in that a row button opens.
        /// </summary>
        private const string ButtonSymbolParameter = "Symbol";

        protected NativeMenuItem addSymbols;
        protected NativeMenuItem lockPanel;
        protected NativeMenuItem symbolLists;
        protected ToolBarRendererSymbolItem addInstrumentToolbarItem;
        protected ToolBarRendererButtonItem lockPanelToolbarItem;
        protected SymbolListContextMenuManager symbolListContextMenuManager;
        private ToolBarRenderer toolBar;
        /// <summary>
        /// Read by AddSymbols; only the Locked setter writes it, so the flag, the check marks and
        /// the enabled states change together.
        /// </summary>
        private bool locked;

        /// <summary>The row buttons' actions, in the order of the button columns (add, remove, toggle a trend line).</summary>
        private readonly WatchlistPanelButtonAction[] buttonActions =
        {
            new WatchlistPanelButtonAction(false) { Code = "AddTrendLine" },
            new WatchlistPanelButtonAction(false) { Code = "RemoveTrendLine" },
            new WatchlistPanelButtonAction(false) { Code = "ToggleTrendLine" },
        };

        /// <summary>
        /// Same order as buttonActions: the column at index i here runs buttonActions[i], so both
        /// arrays must keep equal length and order.
        /// </summary>
        private static readonly int[] ButtonColumns = { WatchlistTableItem.COLUMN_AddTrendLine, WatchlistTableItem.COLUMN_RemoveTrendLine, WatchlistTableItem.COLUMN_ToggleTrendLine };

        /// <summary>
        /// Returns a new instance on each read.
        /// </summary>
        protected override TableItem AssociatedTableItem => new WatchlistTableItem();

        protected override ToolBarRenderer TopToolBar => this.toolBar;

        /// <summary>While locked, no symbol is added.</summary>
        public bool Locked
        {
            get => this.locked;
            set
            {
                // The four items below are created in Initialize; setting Locked before it throws
                // a NullReferenceException.
                this.locked = value;
                this.lockPanel.Checked = value;
                this.lockPanelToolbarItem.Checked = value;
                this.addSymbols.Enabled = !value;
                this.addInstrumentToolbarItem.Enabled = !value;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            this.addInstrumentToolbarItem = new ToolBarRendererSymbolItem { Text = loc._("Add symbol") };
            // The picked symbol goes in as a one-element array; a null pick is dropped by AddRows,
            // and a locked panel ignores it.
            this.addInstrumentToolbarItem.ValueChanged += () => this.AddSymbols(new[] { this.addInstrumentToolbarItem.CurrentSymbol });
            this.lockPanelToolbarItem = new ToolBarRendererButtonItem { Text = loc._("Lock") };
            this.lockPanelToolbarItem.OnMouseClick += _ => this.Locked = !this.Locked;
            this.toolBar = new ToolBarRenderer(this.Window.CreateRenderingControl("toolbar"));
            this.toolBar.AddItem(this.addInstrumentToolbarItem);
            this.toolBar.AddItem(this.lockPanelToolbarItem);
            // Called now that toolBar exists, so the toolbar gets its height and position and the
            // table is pushed below it.
            this.OnLayoutUpdated();

            // Only opens the toolbar item's lookup; the symbol chosen there arrives through its
            // ValueChanged handler.
            this.addSymbols = new NativeMenuItem { Text = loc._("Add symbols"), Action = _ => this.addInstrumentToolbarItem.ShowLookup() };
            this.lockPanel = new NativeMenuItem { Text = loc._("Lock"), IsCheckable = true, Action = _ => this.Locked = !this.Locked };
            this.symbolListContextMenuManager = new SymbolListContextMenuManager();
            this.symbolListContextMenuManager.OnAppendToWatchlistClick += list => this.AddSymbols(list.Symbols);
            this.symbolListContextMenuManager.OnReplaceToWatchlistClick += list =>
            {
                // Clears even while locked, in which case the following AddSymbols adds nothing
                // and the panel is left empty.
                this.ClearAllSymbols();
                this.AddSymbols(list.Symbols);
            };
            this.symbolLists = new NativeMenuItem { Text = loc._("Symbol lists"), Action = _ => this.ShowSymbolLists() };

            // Only dropped objects that are Symbol are kept.
            this.table.OnDoDragDrop += data => this.AddSymbols(data.OfType<Symbol>());
            this.table.AfterButtonItem += this.Table_AfterButtonItem;
            this.CustomPluginTitle = new TablePluginTitle(this.table);
            this.AllowDataExport = true;
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            // Calls AddRows directly, so parameter symbols are added even while the panel is
            // locked.
            if (args?.GetParam(SymbolsParameter) is IEnumerable<Symbol> symbols)
                this.AddRows(symbols);
        }

        /// <summary>Adds the user's symbols (none while the panel is locked).</summary>
        protected void AddSymbols(IEnumerable<Symbol> symbols)
        {
            if (!this.locked)
                this.AddRows(symbols);
        }

        /// <summary>A row per symbol not shown yet, following the symbol's data.</summary>
        private void AddRows(IEnumerable<Symbol> symbols)
        {
            // shown.Add returns false for a symbol already in the table or earlier in the same
            // input. Example: A shown, input [A, B, B] adds only one row, for B.
            var shown = this.table.GetTableItems<WatchlistTableItem>().Select(i => i.CurrentSymbol).ToHashSet();
            foreach (var symbol in symbols.Where(s => s != null && shown.Add(s)))
            {
                // Every row shares the same buttonActions array.
                var item = new WatchlistTableItem(symbol, new WatchlistTableItemAdditionalInfo(), this.buttonActions);
                item.UpdateIfExpired();
                item.UpdatePosition();
                var row = this.table.AddItem(item);
                foreach (int column in ButtonColumns)
                {
                    // Each button column's cell is made editable and given a button control.
                    row.cells[column].ReadOnly = false;
                    row.cells[column].QuickTableEditingInfo = new TableEditingInfo { ControlType = ControlType.Button };
                }
            }
        }

        /// <summary>Removes every row and stops following its symbol.</summary>
        protected void ClearAllSymbols()
        {
            // Items are taken before ClearAll so they can still be disposed after the table drops
            // them.
            var items = this.table.GetTableItems<WatchlistTableItem>();
            this.table.ClearAll();
            foreach (var item in items)
                item.Dispose();
        }

        /// <summary>A row's button: opens the plug-in that the button's action names, for the row's symbol.</summary>
        protected virtual void ActionButton_Click(string pluginName, PluginParameters pluginParameters)
        {
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin { Name = pluginName, Parameters = pluginParameters });
        }

        private void Table_AfterButtonItem(TableItem item, int columnIndex)
        {
            // Columns outside ButtonColumns give -1 and are ignored, as are rows with no symbol.
            int button = Array.IndexOf(ButtonColumns, columnIndex);
            if (button >= 0 && item is WatchlistTableItem row && row.CurrentSymbol != null)
                this.ActionButton_Click(this.buttonActions[button].Code, new PluginParameters().Add(ButtonSymbolParameter, row.CurrentSymbol));
        }

        private void ShowSymbolLists()
        {
            // The symbol-list menu is built from the symbols currently shown.
            var symbols = this.table.GetTableItems<WatchlistTableItem>().Select(i => i.CurrentSymbol).ToList();
            this.symbolListContextMenuManager.ShowContextMenu(symbols, this.Window.Mouse.Position);
            this.Window.ShowContextMenu(this.symbolListContextMenuManager.ContextMenu);
        }

        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            // The panel's items go in before the base class adds its own.
            contextMenu.Items.Add(this.addSymbols);
            contextMenu.Items.Add(this.symbolLists);
            contextMenu.Items.Add(this.lockPanel);
            base.ShowContextMenu(contextMenu);
        }

        /// <summary>The toolbar on top (while shown), the table under it.</summary>
        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();
            // Example: with the toolbar shown the table's top margin is the non-client margin plus
            // 30, the toolbar's height; hidden, it is the non-client margin alone. The null checks
            // skip parts not created yet.
            if (this.table != null)
                this.table.Layout.Margin = this.NonClientMargin.AddTop(this.ShowToolBar ? 30 : 0);
            if (this.toolBar != null)
            {
                this.toolBar.Layout.Margin = this.NonClientMargin;
                this.toolBar.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                this.toolBar.Layout.Height = 30;
            }
        }

        /// <summary>The rows' positions follow the connection's positions.</summary>
        public override void OnAsyncTimer()
        {
            base.OnAsyncTimer();
            // Each tick refreshes every row's position.
            foreach (var item in this.table.GetTableItems<WatchlistTableItem>())
                item.UpdatePosition();
        }

        public override void Dispose()
        {
            // Rows are disposed while the table still exists, before the base class is disposed.
            this.ClearAllSymbols();
            base.Dispose();
        }
    }
}
