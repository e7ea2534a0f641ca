using ReportsPanel.Renderers;

namespace ReportsPanel
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Threading.Tasks;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Exporting;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using TradingPlatform.PresentationLayer.Renderers.Table;

    /// <summary>
    /// Represents a panel for displaying the reports provided by the connected brokers.
    /// </summary>
    public class ReportsPanel : Plugin
    {
        /// <summary>
        /// A view controller for managing settings items within a container.
        /// Provides methods and properties to interact with and display settings.
        /// </summary>
        private SettingItemContainerViewController settingsController;
        
        /// <summary>
        /// Localized message displayed when no reports are available.
        /// </summary>
        private string noReportsDisplayString;
        
        /// <summary>
        /// Localized message displayed when the broker does not provide reports.
        /// </summary>
        private string noAccountsDisplayString;
        
        /// <summary>
        /// Represents a constant string used to indicate the absence of reports.
        /// </summary>
        private const string noReports = "noReports";
        
        /// <summary>
        /// The dropdown view controller used for selecting a report type.
        /// </summary>
        private DropDownViewController reportsDropDown;
        
        /// <summary>
        /// The dropdown view controller used for selecting connections.
        /// </summary>
        private DropDownViewController connectionsDropDown;
        
        /// <summary>
        /// The button view controller used for requesting the report.
        /// </summary>
        private ButtonViewController buttonViewController;
        
        /// <summary>
        /// Gets or sets the table instance used for rendering reports.
        /// </summary>
        /// <remarks>
        /// This table is responsible for displaying the reports and handling related events such as context menu interactions
        /// and table filter interactions.
        /// </remarks>
        private Table reportTable;
        
        /// <summary>
        /// Represents the rendering control used in the ReportsPanel.
        /// </summary>
        private IRenderingNativeControl controlForReports;

        /// <summary>
        /// Gets the default size of the plugin panel.
        /// </summary>
        public override Size DefaultSize
        {
            get
            {
                // The default size is three units wide and two units high.
                return new Size(this.UnitSize.Width * 3, this.UnitSize.Height * 2);
            }
        }

        /// <summary>
        /// Gets the information about the ReportsPanel plugin.
        /// </summary>
        /// <returns>A <see cref="PluginInfo"/> object containing metadata about the ReportsPanel plugin.</returns>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo()
            {
                Name = "ReportsPanel", Title = loc.key("Reports"), Group = PluginGroup.Panels,
                ShortName = "reports", SortIndex = 50,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel){AllowFullScreenButton = false},
                AllowSettings = false,
                HelpURL = "https://trading-platform.apidocs.lorrorix.com/#reports-panel",
                CustomProperties = new Dictionary<string, object>() { { "IMPORTANT_WEB_Loaded", true } },
            };
        }

        /// <summary>
        /// A boolean indicating whether templates can be saved for the panel.
        /// </summary>
        public override bool AllowSaveTemplates => false;

        /// <summary>
        /// Gets or sets the account currently in use.
        /// Updates the reports panel's account settings and CurrentAccount.
        /// </summary>
        public override Account CurrentAccount
        {
            get => base.CurrentAccount;
            set
            {
                base.CurrentAccount = value;
                // The settings are read, edited in place and assigned back so the controller picks
                // up the new account.
                var settings = this.settingsController.Settings;
                var settingsHolder = new SettingsHolder(settings);
                // Settings without a "CurrentAccount" item are passed back unchanged.
                if(settingsHolder.TryGetValue("CurrentAccount", out var setting))
                {
                    setting.Value = value;
                }
                this.settingsController.Settings = settings;
            }
        }

        /// <summary>
        /// Called when the panel is loaded or loading.
        /// Use it to Initializes any required components
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.settingsController = new SettingItemContainerViewController(this.Window.Browser, "SettingsController");
            this.settingsController.Initialize();
            // The rendering control for the table is created here, and the table drawn on it is
            // sized by its layout rather than by its content.
            this.controlForReports = this.Window.CreateRenderingControl("reportsbba5ce065b9c43f7a029643ea1d4cb84");
            this.reportTable = new Table(this.controlForReports, this.Window.ClipboardManager){Autosize = false};
            this.reportTable.ContextMenuReady += new Action<NativeContextMenu>(this.ShowContextMenu);
            this.reportTable.TableFilterMenuReady += new Action<TableFilterMenu>(this.ShowFilterMenu);
            // Export is enabled; GetExportData supplies the table's data.
            this.AllowDataExport = true;
            
            this.connectionsDropDown = new DropDownViewController((IHtmlBindable) this.Window.Browser, "Broker");
            this.connectionsDropDown.Initialize();
            this.connectionsDropDown.ValueChanged += ConnectionsDropDown_ValueChanged;
            this.reportsDropDown = new DropDownViewController((IHtmlBindable) this.Window.Browser, "ReportTypes");
            this.reportsDropDown.Initialize();
            this.reportsDropDown.ValueChanged += ReportsDropdown_ValueChanged;
            this.buttonViewController = new ButtonViewController((IHtmlBindable) this.Window.Browser, "ButtonGetReports");
            this.buttonViewController.Initialize();
            this.buttonViewController.Click += onGetReportClicked;
            
            // The table stays hidden until a report with rows has been fetched.
            this.controlForReports.Visible = false;
        }

        /// <summary>
        /// Method for setting layout rule.
        /// </summary>
        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();
            if(this.reportTable != null)
            {
                // The extra 165 on the left leaves room for the settings column beside the table.
                this.reportTable.Layout.Margin = this.NonClientMargin.Add(165, 0, 0, 0);
            }
        }

        /// <summary>
        /// Event handler for changes in the connections dropdown.
        /// Fetches and displays report types associated with the selected connection.
        /// </summary>
        /// <param name="valueController">ViewController responsible for the active connectionsDropDown</param>
        private void ConnectionsDropDown_ValueChanged(ViewController valueController)
        {
            // The item value is the connection Id set in Populate. With no selection there is
            // nothing to load.
            var connectionId = connectionsDropDown.SelectedItem?.Value.ToString();
            if (string.IsNullOrEmpty(connectionId)) return;
            var connection = TradingPlatform.BusinessLayer.Core.Instance.Connections[connectionId];
            // The report dropdown is reset before it is refilled for the new connection.
            this.reportsDropDown.Populate();
            var reports = connection.BusinessObjects.ReportTypes;
            if (reports.Any())
            {
                ActivatePanel(true);
                var items = reports.Select(r => new ComboItem(r.Name, r)).ToList();
                reportsDropDown.Label = loc._("Report type");
                // The items are shown sorted by title, but the initial selection below is the
                // first report type in the connection's own order.
                reportsDropDown.Items = items.OrderBy(i => i.Title).ToList();
                if (items.Count > 0)
                {
                    // Setting the selection raises ReportsDropdown_ValueChanged, which loads that
                    // report type's settings.
                    reportsDropDown.SelectedItem = items[0];
                }
                this.Window.Browser.UpdateHtml("ButtonGetReports", HtmlAction.SetVisible, "True");
            }
            else
            {
                ActivatePanel(false);
                // A connected broker with no report types gets the "no accounts" message and no
                // fetch button.
                SetGetReportsError(noAccountsDisplayString);
                this.Window.Browser.UpdateHtml("ButtonGetReports", HtmlAction.SetVisible, "False");
            }
        }
        /// <summary>
        /// Event handler for changes in the report types dropdown.
        /// Retrieves and applies settings for the selected report type.
        /// </summary>
        /// <param name="viewController">ViewController responsible for the active reportsDropDown</param>
        private void ReportsDropdown_ValueChanged(ViewController viewController)
        {
            // Any item value that is not a ReportType is ignored.
            var reportType = this.reportsDropDown.SelectedItem.Value as ReportType;
            if (reportType is null) { return; }
            this.reportsDropDown.Tooltip = reportType.Name;
            // The report type's settings are shown with their account setting pointed at the
            // selected broker's first account.
            this.settingsController.Settings = SettingItems(reportType.Settings);
            this.buttonViewController.Enabled = true;
        }
        
        /// <summary>
        /// Event handler for the Get Report button.
        /// Fetches and displays reports asynchronously based on selected report type and settings.
        /// </summary>
        private async void onGetReportClicked(object sender, EventArgs e)
        {
            var reportType = this.reportsDropDown?.SelectedItem.Value as ReportType;
            if(reportType == null){return;}
            // The panel's current settings are written into the shared ReportType object itself
            // before the request. That object is also what the dropdown item holds.
            reportType.Settings = this.settingsController.Settings;

            Report report = null;
            try
            {
                this.reportTable.ClearAll();
                // The settings, button and report dropdown are disabled while the request runs so
                // a second request cannot start with changed settings. The finally block
                // re-enables them whether the request succeeds or throws.
                ActivateSettingsPanel(false);
                // GetReport runs on a pool thread so the window stays responsive while the broker
                // answers. The rest of the handler resumes after the await and touches the table
                // and browser controls.
                report = await Task.Factory.StartNew(() => Core.Instance.GetReport(new ReportRequestParameters()
                    {
                        ReportType = reportType
                    })
                );
            }
            catch (Exception ex)
            {
                TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log(ex.GetFullMessageRecursive(), LoggingLevel.Error);
            }
            finally
            {
                ActivateSettingsPanel(true);
            }

            // The report is null when GetReport threw and the error was logged. The table has
            // already been cleared, and no message is shown in that case.
            if (report is null)
            {
                return;
            }

            // Every report column becomes a sortable table column with an initial width of 70,
            // sorted by the comparison that matches its value type.
            List<TableColumnDefinition> columns = report.Columns.Select((ReportColumn column) => 
            {
                TableComparingType comparingType = ToTableComparingType(column.ValueType);
                return new TableColumnDefinition(column.Header, comparingType, 70, true, false);
            }).ToList();
            
            this.reportTable.Initialize(new ReportTableItem(columns), null);
            // A sort index of -1 keeps the rows in the order the report delivered them until the
            // user picks a column to sort by.
            this.reportTable.SortIndex = -1;

            // Each table column is matched by index to report.Columns. This holds because the
            // table was just built from report.Columns in the same order, one column per report
            // column.
            for (int i = 0; i < this.reportTable.columns.Count; i++)
            {
                this.reportTable.columns[i].ColouringMode = (ColouringModes)report.Columns[i].ColoringModes;
                this.reportTable.columns[i].ValueUpForeColor = report.Columns[i].UpForeColor;
                this.reportTable.columns[i].valueDownForeColor = report.Columns[i].DownForeColor;
            }

            foreach (ReportRow row in report.Rows)
            {
                 this.reportTable.AddItem(new ReportTableItem(row));
            }

            // For an empty report the "no reports" message is shown and the table is hidden, even
            // though its columns were initialized.
            if (report.Rows.Count == 0)
            {
                this.SetGetReportsError(noReportsDisplayString);
                this.controlForReports.Visible = false;
            }
            else
            {
                // Column widths are fitted only when there are rows to measure.
                this.reportTable.AutoWidth();
                this.controlForReports.Visible = true;
            }
        }
        
        /// <summary>
        /// Populates the connections dropdown with the connected brokers, selects the first one
        /// and updates the UI elements accordingly.
        /// </summary>
        /// <param name="args">Plugin initialization parameters.</param>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            Localize();
            // Only connections that are currently connected and whose type is Unknown are listed
            // as brokers.
            List<ComboItem> items = TradingPlatform.BusinessLayer.Core.Instance.Connections.All
                .Where(c=>c.State == ConnectionState.Connected && c.Type == ConnectionType.Unknown)
                .Select(c => new ComboItem(c.Name, c.Id)).ToList();
            this.connectionsDropDown.Populate();
            this.connectionsDropDown.Items = items;
            // The selection is cleared before the first item is selected, so selecting it always
            // counts as a change of value.
            this.connectionsDropDown.SelectedItem = null;
            
            if (items.Any())
            {
                this.connectionsDropDown.SelectedItem = items.First();
                // The broker dropdown is locked when only one broker is available.
                this.connectionsDropDown.Enabled = items.Count > 1;

                // Report types are looked up by connection name, taken from the item title, not by
                // Id.
                if (GetReportTypes(items.First().Title).Count > 0)
                {
                    ActivatePanel(true);
                }
                else
                {
                    ActivatePanel(false);
                }
            }
            else
            {
                ActivatePanel(false);
            }
        }

        /// <summary>
        /// A method that is called when the panel is localized.
        /// Localize the invariant strings.
        /// </summary>
        public override void Localize()
        {
            base.Localize();
            // The noReports key is passed as the format argument of both localized messages.
            noReportsDisplayString = string.Format(loc.key("ReportsPanelNoReports"), noReports);
            noAccountsDisplayString = string.Format(loc.key("ReportsPanelNoAccounts"), noReports);
            connectionsDropDown.Label = loc._("Broker");
        }

        /// <summary>
        /// Method called on asynchronous timer.
        /// </summary>
        public override void OnAsyncTimer()
        {
            base.OnAsyncTimer();
            // Displayed rows are refreshed on the timer. The null check covers ticks that arrive
            // before Initialize.
            this.reportTable?.UpdateDisplayedRows();
        }

        /// <summary>
        /// Called when the panel is removed.
        /// </summary>
        public override void Dispose()
        {
            this.settingsController.Dispose();
            this.reportsDropDown.Dispose();
            this.buttonViewController.Dispose();
            this.reportTable.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Shows <see cref="NativeContextMenu"/>.
        /// </summary>
        /// <param name="contextMenu">Menu that will be shown.</param>
        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            // The layout item is hidden before the context menu opens.
            if (this.LayoutItem != null)
            {
                this.LayoutItem.Visible = false;
            }
            base.ShowContextMenu(contextMenu);
        }

        /// <summary>
        /// Called when settings are changed.
        /// </summary>
        public override void UpdateSettings()
        {
            base.UpdateSettings();
            // These flags are static, so they apply to every panel instance. The unboxing casts
            // throw if a setting is missing or is not a bool.
            ReportTableItem.AbbreviateVolumes = (bool)Application.Instance.Settings.GetSettingValue("AbbreviateVolumes");
            ReportTableItem.DisplayQuantityInLots = (bool)Application.Instance.Settings.GetSettingValue("DisplayQuantityInLots");
            // All rows are redrawn so the new volume and lot formatting shows at once.
            this.reportTable.UpdateAllItems(true);
        }

        /// <summary>
        /// Method raised, when key is pressed down and focus is on plugin window.
        /// </summary>
        /// <param name="ev">Event informations.</param>
        public override void OnKeyDown(NativeKeyEventArgs ev)
        {
            // The table handles keys first, then the base plugin.
            this.reportTable?.ProcessKeyDown(ev);
            base.OnKeyDown(ev);
        }
        
        /// <summary>Sets enabled for the settings, the report types dropdown and the button controller.</summary>
        /// <param name="enabled">New enable value.</param>
        private void ActivateSettingsPanel(bool enabled)
        {
            this.settingsController.Enabled = enabled;
            this.buttonViewController.Enabled = enabled;
            this.reportsDropDown.Enabled = enabled;
        }
        
        /// <summary>
        /// Sets the visibility of the settings panel and corresponding controls in the main user interface.
        /// </summary>
        /// <param name="visible">Specifies whether the settings panel and controls should be visible or hidden.</param>
        private void ActivatePanel(bool visible)
        {
            this.settingsController.Visible = visible;
            this.buttonViewController.Visible = visible;
            this.reportsDropDown.Visible = visible;
            this.Window.Browser.UpdateHtml("GridTable", HtmlAction.SetVisible, visible.ToString());
            this.Window.Browser.UpdateHtml("ButtonGetReports", HtmlAction.SetVisible, visible.ToString());
        }

        /// <summary>
        /// Retrieves a list of report types for a given connection name.
        /// </summary>
        /// <param name="connectionName">The name of the connection.</param>
        /// <returns>A list of report types for the specified connection.</returns>
        private List<ReportType> GetReportTypes(string connectionName)
        {
            // First throws InvalidOperationException when no connection has this name.
            Connection connectionByName = Core.Instance.Connections.All.First(connection => connection.Name == connectionName);
            return connectionByName.BusinessObjects.ReportTypes.ToList();
        }

        /// <summary>
        /// Converts a <see cref="ComparingType"/> value to a <see cref="TableComparingType"/> value.
        /// </summary>
        /// <param name="comparingType">The comparing type to convert.</param>
        /// <returns>The corresponding <see cref="TableComparingType"/> value.</returns>
        private TableComparingType ToTableComparingType(ComparingType comparingType)
        {
            switch (comparingType)
            {
                case ComparingType.DateTime:
                    return TableComparingType.DateTime;
                case ComparingType.String:
                    return TableComparingType.String;
                case ComparingType.Int:
                    return TableComparingType.Int;
                case ComparingType.Double:
                    return TableComparingType.Double;
                case ComparingType.Long:
                    return TableComparingType.Long;
                // Value types without a table equivalent are compared as strings.
                default:
                    return TableComparingType.String;
            }
        }

        /// <summary>
        /// Sets the error message for refreshing report grid.
        /// </summary>
        /// <param name="error">The error message to be displayed.</param>
        private void SetGetReportsError(string error)
        {
            this.Window.Browser.UpdateHtml("GetReportsError", HtmlAction.SetValue, error);
        }
        
        /// <summary>
        /// Sets the account setting in <paramref name="settingsToFill"/> to the first account of the selected connection.
        /// </summary>
        /// <param name="settingsToFill">The list of setting items to fill.</param>
        /// <returns>The modified list of setting items.</returns>
        private IList<SettingItem> SettingItems(IList<SettingItem> settingsToFill)
        {
            var settingsHolder = new SettingsHolder(settingsToFill);
            if (settingsHolder.TryGetValue("CurrentAccount", out var setting))
            {
                // The connections dropdown must have a selected item here. Its value is the
                // connection Id.
                string connectionId = this.connectionsDropDown.SelectedItem.Value.ToString();
                // This is the first account belonging to the connection, or null when it has none.
                setting.Value = TradingPlatform.BusinessLayer.Core.Instance.Accounts
                    .FirstOrDefault(account => account.ConnectionId == connectionId);
            }
            return settingsToFill;
        }

        /// <summary>
        /// Retrieves the connection state dependency for this plugin to establish connection state.
        /// </summary>
        /// <returns>Connection state dependency for this plugin.</returns>
        public override ConnectionDependency GetConnectionStateDependency()
        {
            // The panel depends on the connection state as a whole.
            return ConnectionDependency.TotalDependency;
        }

        /// <summary>
        /// Get current <see cref="ExporterData"/> for usage in data export functionality.
        /// </summary>
        /// <returns>Data ready to be exported.</returns>
        protected override ExporterData GetExportData()
        {
            // This is null when the table has not been created.
            return this.reportTable?.GetExpoprterData();
        }
    }
}
