/*
 * Collects platform alerts and shows them as rows in a table panel with a toolbar and a context
 * menu. A static queue records every alert from the moment the panel type is first used, so each
 * panel instance can rebuild its rows in Populate, then adds new rows live from the same OnAlert
 * event. The Confirm and Cancel button columns remove single rows, and Confirm can start the
 * alert's confirm action. The toolbar buttons and matching menu items either clear everything,
 * emptying the shared queue too, or delete all rows. CustomizeTimeFormat holds the chosen time
 * format and pushes it to every row when it changes, and UpdateClearButtons re-syncs enabled
 * states after each change.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace AlertsLogPanel
{
    /// <summary>
    /// Table plugin whose rows are AlertTableItem objects; it also implements ILinkable by
    /// forwarding to the LinkingPluginService that Initialize registers.
    /// </summary>
    public class AlertsLogPanel : TablePlugin, ILinkable
    {
        private ToolBarRenderer m_topToolBar;
        private ToolBarRendererButtonItem m_clearAlertsButton;
        private ToolBarRendererButtonItem nativeMenuClearAlerts;
        private NativeMenuItem clearRightClickItem;
        private NativeMenuItem nativeMenuAckAll;
        private CustomizeTimeFormat customizeTimeFormat;
        /// <summary>
        /// Shared by all panel instances and filled for the life of the process; only
        /// ClearItemOnMouseClick empties it, so a newly opened panel shows every alert raised since
        /// the type loaded.
        /// </summary>
        private static readonly ConcurrentQueue<Alert> allAlerts = new ConcurrentQueue<Alert>();

        /// <summary>
        /// Runs once, before the first instance exists, so the enqueue handler is subscribed ahead
        /// of any instance's UpdateAlerts and is never removed.
        /// </summary>
        static AlertsLogPanel()
        {
            Core.Instance.OnAlert += alert => allAlerts.Enqueue(alert);
        }

        /// <summary>
        /// Describes the panel to the host: a drop-enabled panel window with software browser
        /// rendering, placed in the trading tools group.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            NativeWindowParameters windowParams = NativeWindowParameters.Panel;
            windowParams.AllowDrop = true;
            windowParams.BrowserUsageType = BrowserUsageType.SoftwareRendering;

            return new PluginInfo
            {
                Name = "VeltaLia Alerts Log",
                Title = loc.key("VeltaLia Alerts Log"),
                Group = PluginGroup.TradingTools,
                ShortName = "N-Alert",
                SortIndex = 35,
                WindowParameters = windowParams,
                CustomProperties = new Dictionary<string, object> { { "ProductName", true } }
            };
        }

        protected override ToolBarRenderer TopToolBar
        {
            get { return m_topToolBar; }
        }

        protected override TableItem AssociatedTableItem
        {
            get { return new AlertTableItem(); }
        }

        public override Size DefaultSize
        {
            get { return new Size(UnitSize.Width * 2, UnitSize.Height); }
        }

        /// <summary>
        /// Returns the symbol of the first selected row so linked panels follow the selection, and
        /// falls back to the base symbol when the table is missing or nothing is selected.
        /// </summary>
        public override Symbol CurrentSymbol
        {
            get
            {
                if (table != null && table.SelectedItems.Count > 0)
                {
                    // Return the symbol from the first selected row
                    return table.SelectedItems[0].CurrentSymbol;
                }

                // Fallback to the base symbol
                return base.CurrentSymbol;
            }
            set
            {
                // Call the base setter to maintain original functionality
                base.CurrentSymbol = value;
            }
        }

        /// <summary>
        /// Builds the toolbar, configures the columns and context menu, then subscribes to live
        /// alerts; UpdateClearButtons dereferences the buttons and menu items created here, so it
        /// must not run before this method.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            AlertsAllowed = true;
            customizeTimeFormat = new CustomizeTimeFormat();
            customizeTimeFormat.OnFormatChanged += MyOnFormatChanged;
            m_topToolBar = new ToolBarRenderer(Window.CreateRenderingControl("AlertsLogToolBar"));
            m_topToolBar.AddItem(m_clearAlertsButton = ToolBarRendererButton.GetDefaultButton());
            m_topToolBar.AddItem(nativeMenuClearAlerts = ToolBarRendererButton.GetDefaultButton());
            m_clearAlertsButton.OnMouseClick += ClearItemOnMouseClick;
            nativeMenuClearAlerts.OnMouseClick += OnClickButtonOnOnMouseClick;

            // Confirm and Cancel hold per-row buttons, so filtering and sorting are turned off for
            // them and their content is centred.
            table.columns[AlertTableItem.ConfirmColumn].AllowFiltering = false;
            table.columns[AlertTableItem.ConfirmColumn].UseSorting = false;
            table.columns[AlertTableItem.ConfirmColumn].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;
            table.columns[AlertTableItem.CancelColumn].AllowFiltering = false;
            table.columns[AlertTableItem.CancelColumn].UseSorting = false;
            table.columns[AlertTableItem.CancelColumn].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;
            // Attaching customizeTimeFormat here exposes its Settings as the time column's own
            // settings, which is how a format change reaches MyOnFormatChanged.
            table.columns[AlertTableItem.ReceivedAtColumn].AdditionalSettings = customizeTimeFormat;
            table.ShowCreatePanelContextMenu = true;
            // Fixes the column order with received time first and the two button columns last;
            // UpdateSortedColumns then applies the new order.
            table.columns[AlertTableItem.ReceivedAtColumn].DisplayIndex = 0;
            table.columns[AlertTableItem.NameColumn].DisplayIndex = 1;
            table.columns[AlertTableItem.TextColumn].DisplayIndex = 2;
            table.columns[AlertTableItem.SymbolColumn].DisplayIndex = 3;
            table.columns[AlertTableItem.LastColumn].DisplayIndex = 4;
            table.columns[AlertTableItem.VolumeColumn].DisplayIndex = 5;
            table.columns[AlertTableItem.OpenInterestColumn].DisplayIndex = 6;
            table.columns[AlertTableItem.ChangeColumn].DisplayIndex = 7;
            table.columns[AlertTableItem.ChangePercentageColumn].DisplayIndex = 8;
            table.columns[AlertTableItem.ConnectionColumn].DisplayIndex = 9;
            table.columns[AlertTableItem.ConfirmColumn].DisplayIndex = 10;
            table.columns[AlertTableItem.CancelColumn].DisplayIndex = 11;
            table.UpdateSortedColumns();
            table.AfterButtonItem += OnButtonItemClicked;
            // Both menu items copy the Clear button's enabled state only at creation; after that
            // UpdateClearButtons sets each one separately.
            clearRightClickItem = new NativeMenuItem
            {
                Action = ClearFromContextClick,
                Enabled = m_clearAlertsButton.Enabled
            };

            nativeMenuAckAll = new NativeMenuItem
            {
                Action = AcknowledgeAllFromContextClick,
                Enabled = m_clearAlertsButton.Enabled
            };

            table.ContextMenuItems.Add(clearRightClickItem);
            table.ContextMenuItems.Add(nativeMenuAckAll);
            table.ContextMenuItems.Add(new NativeMenuSeparator());
            // Each new alert is therefore both queued by the static handler and added as a row
            // here; Dispose removes this subscription.
            Core.Instance.OnAlert += UpdateAlerts;
            RegisterService<LinkingPluginService>().UseTableAsSource();
        }

        /// <summary>
        /// Rebuilds the rows from every queued alert, so alerts raised before this panel opened
        /// still appear, then sets button states for the resulting row count.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            foreach (Alert alert in allAlerts.ToList()) // ToList to prevent enumerator invalidation
            {
                AddAlertItem(alert);
            }

            UpdateClearButtons();
        }

        /// <summary>
        /// The Clear texts are set on the toolbar button in upper case and on the menu item as is;
        /// the Acknowledge text goes to nativeMenuClearAlerts and nativeMenuAckAll the same way.
        /// </summary>
        public override void Localize()
        {
            base.Localize();
            string clearText = loc._("Clear", null, "AlertsLog");
            string ackText = loc._("Acknowldege All", null, "AlertsLog");

            if (m_clearAlertsButton != null)
            {
                m_clearAlertsButton.Text = clearText.ToUpper();
            }
            if (clearRightClickItem != null)
            {
                clearRightClickItem.Text = clearText;
            }
            if (nativeMenuClearAlerts != null)
            {
                nativeMenuClearAlerts.Text = ackText.ToUpper();
            }

            if (nativeMenuAckAll != null)
            {
                nativeMenuAckAll.Text = ackText;
            }
            
            // Headers of the button columns are a single space, so they show no caption.
            table.columns[AlertTableItem.ConfirmColumn].HeaderText = " ";
            table.columns[AlertTableItem.CancelColumn].HeaderText = " ";
        }

        public override void OnThemeChanged()
        {
            base.OnThemeChanged();
            table.columns[AlertTableItem.ConnectionColumn].ForeColor = Application.Instance.Themes.SelectedTheme.SecondaryTextColor;
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();
            // The toolbar is 30 units tall when shown and 0 when hidden, and the table's top
            // margin grows by the same amount so the table starts just below the toolbar.
            var toolbarVisibilityAdjustment = ShowToolBar ? 30 : 0;
            if (table != null)
                table.Layout.Margin = NonClientMargin.AddTop(toolbarVisibilityAdjustment);
            if (m_topToolBar != null)
            {
                m_topToolBar.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                m_topToolBar.Layout.Margin = NonClientMargin;
                m_topToolBar.Layout.Height = toolbarVisibilityAdjustment;
                m_topToolBar.Padding = new NativeThickness(5, 5, 5, 5);
            }
        }

        /// <summary>
        /// Undoes each subscription made in Initialize, including the instance OnAlert handler,
        /// then disposes the toolbar; the static enqueue handler stays in place.
        /// </summary>
        public override void Dispose()
        {
            Core.Instance.OnAlert -= UpdateAlerts;
            if (m_clearAlertsButton != null)
            {
                m_clearAlertsButton.OnMouseClick -= ClearItemOnMouseClick;
            }
            if (nativeMenuClearAlerts != null)
            {
                nativeMenuClearAlerts.OnMouseClick -= OnClickButtonOnOnMouseClick;
            }
            m_topToolBar?.Dispose();
            if (table != null)
            {
                table.AfterButtonItem -= OnButtonItemClicked;
            }
            if (customizeTimeFormat != null)
            {
                customizeTimeFormat.OnFormatChanged -= MyOnFormatChanged;
            }
            base.Dispose();
        }

        /// <summary>
        /// Handles clicks in the button columns; a click in any other column changes nothing and
        /// only refreshes button states and rows.
        /// </summary>
        private void OnButtonItemClicked(TableItem tableItem, int columnIndex)
        {
            if (!(tableItem is AlertTableItem item))
            {
                return;
            }

            switch (columnIndex)
            {
                case AlertTableItem.ConfirmColumn:
                    if (item.WaitToConfirm)
                    {
                        if (item.DataObject is Alert alert && alert.ActionOnConfirm != null)
                        {
                            // The confirm action is started on the thread pool and not awaited, so
                            // the row is removed straight away and the action's outcome is not
                            // seen here.
                            Task.Run(alert.ActionOnConfirm);
                        }
                    }
                    // The row is deleted whether or not an action ran, so Confirm on a row that
                    // does not wait for confirmation acts like Cancel.
                    item.Delete();
                    break;
                case AlertTableItem.CancelColumn:
                    item.Delete();
                    break;
            }

            UpdateClearButtons();
            table?.UpdateAllItems(false);
        }

        /// <summary>
        /// Gives every existing row the newly selected format and redraws; rows added later get the
        /// format in AddAlertItem.
        /// </summary>
        private void MyOnFormatChanged()
        {
            foreach (TableRow row in table.RowsArray)
            {
                if (row.item is AlertTableItem item)
                {
                    item.TimeFormat = customizeTimeFormat.CurrentTimeFormat;
                }
            }
            table?.UpdateAllItems(false);
        }

        /// <summary>
        /// Deletes every alert row without running any confirm action; the shared queue is not
        /// touched here.
        /// </summary>
        private void OnClickButtonOnOnMouseClick(ToolBarRendererBaseItem renderedComponent)
        {
            foreach (AlertTableItem item in table.GetTableItems<AlertTableItem>())
            {
                item.Delete();
            }
            UpdateClearButtons();
            table?.UpdateAllItems(false);
        }
        
        /// <summary>
        /// Empties both the table and the shared queue, so neither this panel nor later ones show
        /// the cleared alerts again.
        /// </summary>
        private void ClearItemOnMouseClick(ToolBarRendererBaseItem renderedComponent)
        {
            table?.ClearAll();
            allAlerts.Clear();
            UpdateClearButtons();
        }

        private void UpdateAlerts(Alert alert)
        {
            AddAlertItem(alert);
        }

        /// <summary>
        /// Shared by Populate and the live OnAlert handler to turn one alert into a row.
        /// </summary>
        private void AddAlertItem(Alert alert)
        {
            try
            {
                // Finds the symbol by name and connection name, first among normal symbols and
                // then among synthetics; if neither matches, the row is built with a null symbol.
                Symbol symbol = Core.Instance.Symbols.FirstOrDefault(s => s.Name == alert.SymbolName && s.Connection?.Name == alert.ConnectionName);
                symbol ??= Core.Instance.Synthetics.FirstOrDefault(s => s.Name == alert.SymbolName && s.Connection?.Name == alert.ConnectionName);
                var item = new AlertTableItem(alert, symbol, customizeTimeFormat.CurrentTimeFormat);
                // The item is added to the table before its Initialize is called.
                table?.AddItem(item);
                item.Initialize();
                UpdateClearButtons();
            }
            catch (Exception e)
            {
                Core.Instance.Loggers.Log(e, "[ERR:01] Error in foreach CurrentAlert iteration");
            }
        }

        /// <summary>
        /// Acknowledge controls need at least one row still waiting for confirmation, while the
        /// Clear controls need any rows at all.
        /// </summary>
        private void UpdateClearButtons()
        {
            var hasWaitAlert = table?.GetTableItems<AlertTableItem>().Any(i => i.WaitToConfirm) ?? false;
            nativeMenuClearAlerts.Enabled = hasWaitAlert;
            nativeMenuAckAll.Enabled = hasWaitAlert;
            // With a null table, table?.RealRowsCount is null and the lifted comparison null > 0
            // is false, so the Clear controls are disabled.
            m_clearAlertsButton.Enabled = table?.RealRowsCount > 0;
            clearRightClickItem.Enabled = table?.RealRowsCount > 0;
        }

        /// <summary>
        /// Reads from the service registered in Initialize, so it is valid only after Initialize
        /// has run.
        /// </summary>
        public LinkingState LinkingState => GetService<LinkingPluginService>().LinkingState;

        public event EventHandler<LinkingEntityEventArgs> LinkingStateChanged
        {
            add { GetService<LinkingPluginService>().LinkingStateChanged += value; }
            remove { GetService<LinkingPluginService>().LinkingStateChanged -= value; }
        }

        /// <summary>
        /// Reports no connection dependency, since alerts can arrive from any connection.
        /// </summary>
        public override ConnectionDependency GetConnectionStateDependency() => ConnectionDependency.NoDependency;

        /// <summary>
        /// Context menu handlers that reuse the toolbar click handlers, which ignore their sender
        /// argument.
        /// </summary>
        private void ClearFromContextClick(NativeMenuItem sender)
        {
            ClearItemOnMouseClick((ToolBarRendererBaseItem)null);
        }

        private void AcknowledgeAllFromContextClick(NativeMenuItem sender)
        {
            OnClickButtonOnOnMouseClick(null);
        }
    }

    /// <summary>
    /// Holds the time format for the received-time column and offers it as a selector setting;
    /// setting a new value through the property raises OnFormatChanged.
    /// </summary>
    internal class CustomizeTimeFormat : ICustomizable
    {
        private string currentTimeFormat;
        private List<SelectItem> timeFormatList;

        public string CurrentTimeFormat
        {
            get { return currentTimeFormat; }
            // Private setter, so only the Settings setter can change the format and fire the
            // event.
            private set
            {
                currentTimeFormat = value;
                OnFormatChanged?.Invoke();
            }
        }

        public event Action OnFormatChanged;

        /// <summary>
        /// Starts from the second list entry, whose format value is "dd MMM yyyy HH:mm:ss.fff"; it
        /// assigns the field directly, so no change event is raised here.
        /// </summary>
        public CustomizeTimeFormat()
        {
            timeFormatList = GetTimeFormatList();
            currentTimeFormat = timeFormatList[1].Value as string;
        }

        /// <summary>
        /// Each entry pairs a display text with the format value that is stored; the display texts
        /// drop "/yyyy", so an en-US short date "M/d/yyyy" shows as "M/d".
        /// </summary>
        private List<SelectItem> GetTimeFormatList()
        {
            string shortDateFormat = Core.Instance.TimeUtils.CultureInfo.DateTimeFormat.ShortDatePattern;
            string shortTimeFormat = Core.Instance.TimeUtils.CultureInfo.DateTimeFormat.ShortTimePattern;
            string longTimeFormat = Core.Instance.TimeUtils.CultureInfo.DateTimeFormat.LongTimePattern;
            // Replaces ":ss" with a space to drop seconds, for example "HH:mm:ss" becomes "HH:mm "
            // with a trailing space.
            string longTimePattern = Core.Instance.TimeUtils.CultureInfo.DateTimeFormat.LongTimePattern.Replace(":ss", " ");

            return new List<SelectItem>
                {
                    new SelectItem(shortDateFormat.Replace("/yyyy", string.Empty) + " " + longTimePattern, shortDateFormat + " " + longTimePattern),
                    new SelectItem(shortDateFormat.Replace("/yyyy", string.Empty) + " " + longTimeFormat, "dd MMM yyyy HH:mm:ss.fff"),
                    new SelectItem(shortDateFormat.Replace("/yyyy", string.Empty) + " " + shortTimeFormat, "dd MMM yyyy HH:mm:ss"),
                    new SelectItem(longTimePattern.Replace("/yyyy", string.Empty), longTimePattern),
                    new SelectItem(longTimeFormat, longTimeFormat),
                    new SelectItem(shortTimeFormat, longTimeFormat),
                     new SelectItem(shortDateFormat.Replace("/yyyy", string.Empty), shortDateFormat)
                };
        }

        /// <summary>
        /// Rebuilds the list from the current culture on every read; if the stored format is not
        /// one of the list's values, the selector shows the first entry.
        /// </summary>
        public IList<SettingItem> Settings
        {
            get
            {
                timeFormatList = GetTimeFormatList(); // Get the current list
                return new List<SettingItem>
                {
                    new SettingItemSelectorLocalized("Time format", timeFormatList.GetItemByValue(currentTimeFormat) ?? timeFormatList.First(), timeFormatList, 0)
                };
            }
            // Only a "Time format" entry is read; the chosen item's value becomes the new format,
            // and any other entries are ignored.
            set
            {
                SettingsHolder settingHolder = new SettingsHolder(value);
                if (settingHolder.TryGetValue("Time format", out SettingItem timeFormat))
                {
                    CurrentTimeFormat = (timeFormat.Value as SelectItem).Value as string;
                }
            }
        }
    }

    /// <summary>
    /// Factory for the text-only toolbar buttons used by the panel: 20 units tall, padding 5 and
    /// the text shifted by -2 vertically.
    /// </summary>
    internal class ToolBarRendererButton
    {
        public static ToolBarRendererButtonItem GetDefaultButton()
        {
            ToolBarRendererButtonItem renderer = new ToolBarRendererButtonItem
            {
                ContentType = ToolBarRendererButtonItemContentType.Text,
                TextCorrectionY = -2
            };

            renderer.Height = 20;
            renderer.Padding = 5;
            return renderer;
        }
    }
}
