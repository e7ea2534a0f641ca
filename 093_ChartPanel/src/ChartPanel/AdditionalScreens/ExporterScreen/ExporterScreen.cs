/*
 * Drives a fixed-size export dialog for the chart's data. `Initialize` binds the Save and Close
 * buttons and the separator and time-zone drop-downs to their HTML elements. `Populate` takes an
 * `IChartDataGroupExporter` from the plugin parameters, fills both drop-downs and adds one
 * column-group controller for each collector that is not hidden. Drop-down changes are written
 * straight to the exporter, so it already holds the chosen separator and destination time zone
 * when Save calls `Export`. Every handler assumes `Populate` has set the exporter; if it could
 * not, the method returns early and the screen stays empty.
 */
using ChartPanel.AdditionalScreens.FavoriteDrawingsScreen;
using ChartPanel.Controls;
using ChartPanel.Export;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Exporting;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TimeZone = TradingPlatform.BusinessLayer.TimeZone;

namespace ChartPanel.AdditionalScreens.ExporterScreen
{
    public class ExporterScreen : Plugin
    {
        private const int DEFAULT_WIDTH = 329;
        private const int DEFAULT_HEIGHT = 475;

        private const string EXPORT_ELEMENT_ID = "export";
        private const string CLOSE_ELEMENT_ID = "close";
        private const string LIST_ELEMENT_ID = "checkboxList";
        private const string SEPARATOR_ELEMENT_ID = "separator";
        private const string TIMEZONE_ELEMENT_ID = "timezone";

        /// <summary>
        /// Set by `Populate` and read by every interaction handler; null until a `Populate` call
        /// supplies an exporter.
        /// </summary>
        private IChartDataGroupExporter chartDataGroupExporter;

        private ButtonViewController exportButton;
        private ButtonViewController closeButton;

        private DropDownViewController separatorDropDown;
        private DropDownViewController timezoneDropDown;

        /// <summary>
        /// One controller per visible data collector, all rendered into the `checkboxList` element;
        /// `Dispose` releases them.
        /// </summary>
        private List<ExportColumnsGroupViewController> columns;

        /// <summary>
        /// Separator to preselect in the drop-down. It is set to Comma in `Initialize`, and the
        /// drop-down handler does not update it.
        /// </summary>
        private ExporterSeparatorItem separator;

        public static new PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = nameof(ExporterScreen),
                Title = loc.key("Export"),
                TemplateName = nameof(ExporterScreen),
                FolderName = nameof(Screens),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    ResizeMode = NativeResizeMode.NoResize,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.ParentWindow,
                    ShowInTaskbar = true,
                    HeaderVisible = true,
                    CloseButtonOffsetX = -5
                }
            };
        }

        #region Plugin

        public override Size DefaultSize => new Size(DEFAULT_WIDTH, DEFAULT_HEIGHT);

        /// <summary>
        /// Each controller is created, initialized and then subscribed, so its events are wired
        /// before `Populate` fills it with items.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            columns = new List<ExportColumnsGroupViewController>();

            separator = ExporterSeparatorItem.Comma;

            exportButton = new ButtonViewController(Window.Browser, EXPORT_ELEMENT_ID);
            exportButton.Initialize();
            exportButton.Click += ButtonViewController_Click;

            closeButton = new ButtonViewController(Window.Browser, CLOSE_ELEMENT_ID);
            closeButton.Initialize();
            closeButton.Click += CloseButton_Click;

            separatorDropDown = new DropDownViewController(Window.Browser, SEPARATOR_ELEMENT_ID);
            separatorDropDown.Initialize();
            separatorDropDown.ValueChanged += SeparatorDropDown_ValueChanged;

            timezoneDropDown = new DropDownViewController(Window.Browser, TIMEZONE_ELEMENT_ID);
            timezoneDropDown.Initialize();
            timezoneDropDown.ValueChanged += timezoneDropDown_ValueChanged;
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            // The exporter arrives under the key "ScreenContainer"; the `as` cast gives null for a
            // missing or different object, and the method then stops without touching the page.
            chartDataGroupExporter = args?.GetParam(nameof(ScreenContainer)) as IChartDataGroupExporter;

            if (chartDataGroupExporter == null)
                return;

            // Clears the column list in the page before new column groups are appended to it.
            Window.Browser.UpdateHtml(LIST_ELEMENT_ID, HtmlAction.Clear, string.Empty);

            separatorDropDown.Items = GetSeparatorItems().ToList();

            // Preselects the item whose value equals `separator`, falling back to the first entry;
            // the count check keeps `First()` from throwing on an empty list.
            if (separatorDropDown.Items.Count > 0)
                separatorDropDown.SelectedItem = separatorDropDown.Items.FirstOrDefault(i => i.Value.Equals(separator))
                    ?? separatorDropDown.Items.First();

            timezoneDropDown.Items = GetTimezoneItems().ToList();

            // `GetTimezoneItems` puts the chart's own zone first with the same serialized value,
            // so `FirstOrDefault` picks "Chart time zone" even when a system zone serializes the
            // same way.
            if (timezoneDropDown.Items.Count > 0)
                timezoneDropDown.SelectedItem = timezoneDropDown.Items.FirstOrDefault(i => i.Value.Equals(chartDataGroupExporter.SourceTimezone.TimeZoneInfo.ToSerializedString()));

            foreach (var chartDataCollector in chartDataGroupExporter.ChartDataCollectors)
            {
                // Hidden collectors get no controller, so their columns cannot be chosen on this
                // screen.
                if (chartDataCollector.IsHidden)
                    continue;

                var dataColumnViewController = new ExportColumnsGroupViewController(Window.Browser, chartDataCollector, LIST_ELEMENT_ID);
                dataColumnViewController.Initialize();
                columns.Add(dataColumnViewController);
            }
        }

        public override void Localize()
        {
            base.Localize();

            // Null checks let `Localize` run before `Initialize` has created the buttons.
            if (exportButton != null)
                exportButton.Text = loc._("Save", null, "ExporterScreen").ToUpper();

            if (closeButton != null)
                closeButton.Text = loc._("Close", null, "ExporterScreen").ToUpper();
        }

        /// <summary>
        /// Each handler is detached before its controller is disposed; the null checks cover a
        /// plugin disposed before `Initialize` ran.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (exportButton != null)
            {
                exportButton.Click -= ButtonViewController_Click;
                exportButton.Dispose();
            }

            if (closeButton != null)
            {
                closeButton.Click -= CloseButton_Click;
                closeButton.Dispose();
            }

            if (separatorDropDown != null)
            {
                separatorDropDown.ValueChanged -= SeparatorDropDown_ValueChanged;
                separatorDropDown.Dispose();
            }

            if (timezoneDropDown != null)
            {
                timezoneDropDown.ValueChanged -= timezoneDropDown_ValueChanged;
                timezoneDropDown.Dispose();
            }

            if (columns != null)
            {
                foreach (var column in columns)
                    column.Dispose();

                columns.Clear();
            }
        }
        #endregion Plugin

        #region Interaction

        /// <summary>
        /// Asks the application for a target file and exports to it; the window closes whether or
        /// not a file was chosen.
        /// </summary>
        private void ButtonViewController_Click(object sender, System.EventArgs e)
        {
            string fileName = string.Empty;

            var extensionsStringBuilder = new System.Text.StringBuilder();

            // With two services whose `ExtensionWithComment` are "A" and "B", this builds "A|B|",
            // and the `Trim('|')` below turns it into "A|B".
            foreach (var exportService in chartDataGroupExporter.AllowedExportServices)
                extensionsStringBuilder. Append($"{exportService.ExtensionWithComment}|");

            Application.Instance.SendCommand(new ApplicationCommandSaveFile()
            {
                FileName = chartDataGroupExporter.DefaultFileName,
                Filter = extensionsStringBuilder.ToString().Trim('|'),
                Callback = selectedFile =>
                {
                    fileName = selectedFile;
                }
            } as ApplicationCommand);

            // `fileName` stays empty unless the callback has set it by the time `SendCommand`
            // returns, and an empty name skips the export.
            if (!string.IsNullOrEmpty(fileName))
            {
                chartDataGroupExporter.Export(fileName);
            }

            Window.Close(PluginClosingContext.Close);
        }

        private void CloseButton_Click(object sender, System.EventArgs e)
        {
            Window.Close(PluginClosingContext.Close);
        }

        private void SeparatorDropDown_ValueChanged(ViewController sender)
        {
            // The `as` cast gives null if the selected value is not an `ExporterSeparatorItem`.
            chartDataGroupExporter.SeparatorItem = separatorDropDown.SelectedItem.Value as ExporterSeparatorItem;
        }

        private void timezoneDropDown_ValueChanged(ViewController sender)
        {
            // Item values hold `TimeZoneInfo` serialized strings, so the choice is turned back
            // into a zone and wrapped as a custom `TimeZone`.
            chartDataGroupExporter.DestinationTimezone = new TimeZone(TimeZoneType.Custom, System.TimeZoneInfo.FromSerializedString(timezoneDropDown.SelectedItem.Value.ToString()));
        }

        private IEnumerable<ComboItem> GetSeparatorItems()
        {
            // Fixed order for the drop-down: Comma, Semicolon, Tab, Whitespace; each item's value
            // is the separator object itself.
            var separatorTypes = new List<ExporterSeparatorItem>()
            {
                ExporterSeparatorItem.Comma,
                ExporterSeparatorItem.Semicolon,
                ExporterSeparatorItem.Tab,
                ExporterSeparatorItem.Whitespace
            };


            foreach (var separatorType in separatorTypes)
                    yield return new ComboItem(separatorType.FormattedName, separatorType);
        }

        private IEnumerable<ComboItem> GetTimezoneItems()
        {
            // The chart's source zone comes first, followed by every system time zone. Each label
            // is the short name followed by the cities, and each value is the serialized zone that
            // the change handler deserializes.
            var timezoneTypes = new List<ComboItem>()
            {
                new ComboItem("Chart time zone", chartDataGroupExporter.SourceTimezone.TimeZoneInfo.ToSerializedString())
            };

            timezoneTypes.AddRange(System.TimeZoneInfo.GetSystemTimeZones()
                    .Select(tzi => new TimeZone(TimeZoneType.Custom, tzi))
                    .Select(tz => new ComboItem($"{TimeZone.ShortName(tz)}{TimeZone.Cities(tz)}", tz.TimeZoneInfo.ToSerializedString())).ToList());

            return timezoneTypes;
        }

        #endregion Interaction
    }
}
