/*
 * Runs a watchlist panel that displays screener results: the host passes symbols, messages and
 * per-symbol operand values through Populate, and the panel adds one OperandColumn per operand
 * after the standard columns. Symbol-adding and lock controls are hidden, the action button raises
 * "RecalculateRequest" instead of acting itself, and selecting a row raises "RowSelected" with its
 * symbol. Shared members expose export data, alerts, table settings and the custom title to other
 * plugins.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Drawing.Drawing2D;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Exporting;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using WatchlistPanel.Indicators;

namespace WatchlistPanel.ScreenerWatchlist
{
    public class ScreenerWatchlistPanel : Watchlist
    {
        /// <summary>
        /// Holds only the OperandColumn instances added in Populate, which the cast in its removal
        /// loop relies on.
        /// </summary>
        private readonly List<TableColumnCustom> customColumns = new List<TableColumnCustom>();
        public static PluginInfo GetInfo()
        {
            NativeWindowParameters windowParameters = NativeWindowParameters.Panel;
            windowParameters.AllowDrop = true;
            windowParameters.ShowInTaskbar = false;
            windowParameters.HeaderVisible = false;
            windowParameters.BrowserUsageType = BrowserUsageType.AsyncAndSync;
            PluginInfo plugInfo = new PluginInfo();
            plugInfo.Name = "ScreenerWatchlistPanel";
            plugInfo.Group = PluginGroup.General;
            plugInfo.Title = loc.key("IDS_SCREENERS");
            plugInfo.FolderName = "WatchlistPanel";
            plugInfo.ShortName = "SWP";
            plugInfo.WindowParameters = windowParameters;
            plugInfo.CustomProperties = new Dictionary<string, object>();
            // Lists the two events this panel raises through RizeEvent.
            plugInfo.SupportedEvents = new string[]
            {
                "RecalculateRequest",
                "RowSelected"
            };
            return plugInfo;
        }
        [SharedMember]
        public ExporterData ScreenerExportData
        {
            get
            {
                return this.GetExportData();
            }
        }
        [SharedMember]
        public List<AlertData> ScreenerTableAlertsData
        {
            get
            {
                return base.TableAlertsData;
            }
            set
            {
                base.TableAlertsData = value;
            }
        }
        [SharedMember]
        public IList<SettingItem> TableSettings
        {
            get
            {
                return this.table.Settings;
            }
            set
            {
                this.table.Settings = value;
            }
        }
        [SharedMember]
        public ICustomPluginTitle ScreenerCustomTitle
        {
            get
            {
                return base.CustomPluginTitle;
            }
        }
        public override void Initialize()
        {
            base.Initialize();
            // Hides both the panel controls and their toolbar items, and limits the symbol list
            // context menu to saving.
            this.addSymbols.Visible = false;
            this.lockPanel.Visible = false;
            this.addInstrumentToolbarItem.Visible = false;
            this.lockPanelToolbarItem.Visible = false;
            this.symbolListContextMenuManager.OnlySaveSymbolList = true;
            // Subscribed once here, so each selection change reaches Table_SelectionChanged.
            this.Table.SelectionChanged += this.Table_SelectionChanged;
        }
        public override void Populate(PluginParameters args = null)
        {
            bool resetItems = false;
            if (args?.GetParam("ResetItems") is bool)
            {
                resetItems = (bool)args?.GetParam("ResetItems");
                // A true ResetItems clears existing symbols before anything else is applied.
                if (resetItems)
                {
                    base.ClearAllSymbols();
                }
            }
            // Base population runs when there are no parameters or a "Symbols" entry is present,
            // so calls that only update messages or columns skip it.
            if (args == null || args?.GetParam("Symbols") != null)
            {
                base.Populate(args);
            }
            if (args?.GetParam("NoDataMessage") is string)
            {
                this.table.NoDataMessage = (string)args?.GetParam("NoDataMessage");
            }
            if (args?.GetParam("NoDataComment") is string)
            {
                this.table.NoDataComment = (string)args?.GetParam("NoDataComment");
            }
            // Operand columns change only when both "OperandNames" and "Data" are present;
            // otherwise the method returns and existing operand columns stay.
            if (!(args?.GetParam("OperandNames") is string[]))
            {
                return;
            }
            string[] operandNames = (string[])args?.GetParam("OperandNames");
            if (!(args?.GetParam("Data") is IDictionary<string, IDictionary<string, object>>))
            {
                return;
            }
            IDictionary<string, IDictionary<string, object>> data = (IDictionary<string, IDictionary<string, object>>)args?.GetParam("Data");
            // All previous operand columns are removed and disposed before new ones are built, so
            // operands missing from this call disappear.
            foreach (OperandColumn current in this.customColumns)
            {
                this.table.RemoveCustomColumn(current);
                current.Dispose();
            }
            this.customColumns.Clear();
            // Pivots symbol-to-operand values into operand-to-symbol values, e.g. {S1: {A: 1, B:
            // 2}, S2: {A: 3}} becomes {A: {S1: 1, S2: 3}, B: {S1: 2}}.
            Dictionary<string, IDictionary<string, object>> dictionary = new Dictionary<string, IDictionary<string, object>>();
            foreach (KeyValuePair<string, IDictionary<string, object>> symbolValues in data)
            {
                foreach (KeyValuePair<string, object> operandValue in symbolValues.Value)
                {
                    if (!dictionary.TryGetValue(operandValue.Key, out IDictionary<string, object> operandData))
                    {
                        dictionary[operandValue.Key] = (operandData = new Dictionary<string, object>());
                    }
                    operandData[symbolValues.Key] = operandValue.Value;
                }
            }
            string[] array = operandNames;
            for (int i = 0; i < array.Length; i++)
            {
                string operandName = array[i];
                // Columns follow the order of operandNames; names with no values are skipped, and
                // each new column's display index is the current column count, placing it last.
                if (dictionary.TryGetValue(operandName, out IDictionary<string, object> currentData) && currentData.Count != 0)
                {
                    OperandColumn item = new OperandColumn(this.table, operandName, currentData)
                    {
                        DisplayIndex = this.table.columns.Count
                    };
                    this.customColumns.Add(item);
                    this.table.AddCustomColumn(item);
                }
            }
            // Refreshes every row so the new columns show their values.
            this.table.UpdateAllItems(false, null);
        }
        public override IList<SettingItem> Settings
        {
            get
            {
                // Returns a fresh list built from a SettingsHolder around the base settings rather
                // than the base list itself.
                return new SettingsHolder(base.Settings).Values.ToList<SettingItem>();
            }
            set
            {
                base.Settings = value;
            }
        }
        protected override void ActionButton_Click(string pluginName, PluginParameters pluginParameters)
        {
            // Forwards the plugin name and parameters to listeners instead of handling the click
            // in the panel.
            base.RizeEvent("RecalculateRequest", new object[]
            {
                pluginName,
                pluginParameters
            });
        }
        private void Table_SelectionChanged(object sender, EventArgs e)
        {
            Table table;
            if ((table = (sender as Table)) == null)
            {
                return;
            }
            // Only the first selected item is reported; no event is raised when nothing is
            // selected or the item has no current symbol.
            List<TableItem> selectedItems = table.SelectedItems;
            TableItem tableItem;
            if (selectedItems == null)
            {
                tableItem = null;
            }
            else
            {
                tableItem = selectedItems.FirstOrDefault<TableItem>();
            }
            TableItem selectedItem = tableItem;
            ICurrentSymbol symbol;
            if ((symbol = selectedItem) == null || symbol.CurrentSymbol == null)
            {
                return;
            }
            base.RizeEvent("RowSelected", new object[]
            {
                symbol.CurrentSymbol
            });
        }
    }
}
