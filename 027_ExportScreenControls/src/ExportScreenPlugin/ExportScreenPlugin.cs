/*
 * Runs a non-resizable window where the user picks which columns of a table to export, a field
 * separator and a destination time zone, then hands the filtered table to an exporter supplied by
 * the host application. Initialize must run before Populate: it creates the column list and the
 * button, checkbox and drop-down controllers over the window's browser. Populate reads the
 * ExporterData parameter, asks the host for its exporters and adds one checkbox controller per
 * column, and those controllers write each column's Visible flag. On export, the window asks the
 * host for a save path, picks the exporter by file extension, sends the export command and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Localization;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Exporting;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using ExportScreenControls;
using ComboItem = TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem;

namespace ExportScreenPlugin
{
public sealed class ExportScreenPlugin : Plugin
{
private const string CheckboxListId = "checkboxList";
private ButtonViewController exportButton;
private CheckBoxViewController checkAllCheckBox;
private DropDownViewController timeZoneDropDown;
private ButtonViewController closeButton;
private DropDownViewController separatorDropDown;
/// <summary>
/// Starts at comma; OnSeparatorChanged replaces it and OnExportClick passes it to the exporter.
/// </summary>
private ExporterSeparatorItem separatorItem = ExporterSeparatorItem.Comma;
/// <summary>
/// Source table from Populate; its columns' Visible flags are toggled through the column
/// controllers and decide what OnExportClick copies.
/// </summary>
private ExporterData exporterData;
private List<ExporterColumnViewController> columnViewControllers;
/// <summary>
/// Used both to build the save-dialog filter and to pick the exporter by extension; set only when
/// Populate finds data.
/// </summary>
private List<IExporter> exporters;
/// <summary>
/// Target zone for exported times; starts as the platform's selected zone, while the source zone is
/// read fresh at export time.
/// </summary>
private TradingPlatform.BusinessLayer.TimeZone destinationTimeZone;

public static PluginInfo GetInfo()
{
    return new PluginInfo()
    {
        Name = LocalizedStrings.PluginName(),
        Title = LocalizedStrings.PluginTitle(),
        WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
        {
            ResizeMode = NativeResizeMode.Disabled,
            HeaderVisible = true,
            WindowDefaultPositionType = NativeWindowDefaultPositionType.ScreenCenter
        }
    };
}

public override System.Drawing.Size DefaultSize => new System.Drawing.Size(329, 474);

public override void Initialize()
{
    base.Initialize();
    columnViewControllers = new List<ExporterColumnViewController>();
    separatorItem = ExporterSeparatorItem.Comma;
    destinationTimeZone = TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.SelectedTimeZone;

    exportButton = new ButtonViewController(base.Window.Browser, LocalizedStrings.ExportButtonId());
    exportButton.Initialize();
    exportButton.Click += OnExportClick;

    closeButton = new ButtonViewController(base.Window.Browser, LocalizedStrings.CloseButtonId());
    closeButton.Initialize();
    closeButton.Click += OnCloseClick;

    checkAllCheckBox = new CheckBoxViewController(base.Window.Browser, LocalizedStrings.CheckAllId());
    checkAllCheckBox.Initialize();
    checkAllCheckBox.ValueChanged += OnCheckAllChanged;

    separatorDropDown = new DropDownViewController(base.Window.Browser, LocalizedStrings.SeparatorId());
    separatorDropDown.Initialize();
    // Each item's value is the separator itself; OnSeparatorChanged maps the selected value back
    // to its ExporterSeparatorItem.
    separatorDropDown.Items = GetSeparatorItems().Select((separator) => new ComboItem(separator.FormattedName, separator.Separator)).ToList();
    separatorDropDown.SelectedItem = new ComboItem(separatorItem.FormattedName, separatorItem.Separator);
    separatorDropDown.ValueChanged += OnSeparatorChanged;

    timeZoneDropDown = new DropDownViewController(base.Window.Browser, LocalizedStrings.TimeZoneId());
    timeZoneDropDown.Initialize();

    timeZoneDropDown.Items = GetTimeZoneItems();
    if (timeZoneDropDown.Items.Count > 0)
    {
        // The first list entry carries the selected zone's serialized string, so FirstOrDefault
        // picks that current-zone entry as the initial selection.
        timeZoneDropDown.SelectedItem = timeZoneDropDown.Items.FirstOrDefault((item) => item.Value.Equals(TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.SelectedTimeZone.TimeZoneInfo.ToSerializedString()));
    }
    timeZoneDropDown.ValueChanged += OnTimeZoneChanged;
}

public override void Populate(PluginParameters args = null)
{
    base.Populate(args);

    exportButton.Populate();
    closeButton.Populate();
    checkAllCheckBox.Populate();
    // The as-cast yields null when the parameter is missing or of another type; then no columns
    // are shown and exporters stays unset.
    var values = args.GetParam(LocalizedStrings.ExporterDataParameter()) as ExporterData;
    if (values != null)
    {
        exporters = GetExporters();
        exporterData = values;
        foreach (var column in exporterData.Columns)
        {
            AddExporterColumnViewController(column);
        }
    }
}

public override void Dispose()
{
    if (exportButton != null)
    {
        exportButton.Click -= OnExportClick;
        exportButton.Dispose();
    }

    if (closeButton != null)
    {
        closeButton.Click -= OnCloseClick;
        closeButton.Dispose();
    }

    if (checkAllCheckBox != null)
    {
        checkAllCheckBox.ValueChanged -= OnCheckAllChanged;
        checkAllCheckBox.Dispose();
    }

    if (separatorDropDown != null)
    {
        separatorDropDown.ValueChanged -= OnSeparatorChanged;
        separatorDropDown.Dispose();
    }

    if (timeZoneDropDown != null)
    {
        timeZoneDropDown.ValueChanged -= OnTimeZoneChanged;
        timeZoneDropDown.Dispose();
    }

    foreach (var viewController in columnViewControllers)
    {
        viewController.ValueChanged -= OnColumnValueChanged;
        viewController.Dispose();
    }
    base.Dispose();
}

private void OnCheckAllChanged(ViewController controller)
{
    foreach (var viewController in columnViewControllers)
    {
        // Only the checkboxes are set here; a column's Visible flag follows through that column
        // controller's own change handling.
        viewController.Checked = checkAllCheckBox.Checked;
    }
}

private void OnExportClick(object sender, EventArgs e)
{
    // Builds a reduced copy with only visible columns and, per row, only the cells under them.
    // Example: columns A, B, C with B hidden and a row 1, 2, 3 give columns A, C and row 1, 3.
    var exportData = new ExporterData();

    foreach (var column in exporterData.Columns)
    {
        if (column.Visible)
        {
            exportData.Columns.Add(column);
        }
    }

    foreach (var row in exporterData.Rows)
    {
        var newRow = new ExporterRow();

        for (var index = 0; index < row.Cells.Count; index++)
        {
            // Cells are matched to columns by position, so a row must have no more cells than
            // exporterData has columns.
            if (exporterData.Columns[index].Visible)
            {
                newRow.Cells.Add(row.Cells[index]);
            }
        }

        exportData.Rows.Add(newRow);
    }

    // Joins each exporter's ExtensionWithComment with FilterSeparator(); Trim('|') then strips '|'
    // characters from both ends of the result.
    var filter = new StringBuilder();
    foreach (var exporter in exporters)
    {
        filter.Append($"{exporter.ExtensionWithComment}{LocalizedStrings.FilterSeparator()}");
    }

    // Set only by the save-file callback; if that has not run when SendCommand returns, the path
    // stays empty and nothing is exported.
    string filePath = String.Empty;

    Application.Instance.SendCommand(new ApplicationCommandSaveFile()
    {
        FileName = exporterData.PanelName,
        Filter = filter.ToString().Trim('|'),

        Callback = (filePathParam) => { filePath = filePathParam; }
    });

    if (!string.IsNullOrEmpty(filePath))
    {
        // GetExtension keeps the leading dot, e.g. "report.csv" gives ".csv", so
        // exporter.Extension must use the same form to match.
        var fileExtension = System.IO.Path.GetExtension(filePath);
        // Extensions are matched without regard to letter case; when no exporter matches,
        // including when the file has no extension, nothing is exported.
        var matchedExporter = exporters.FirstOrDefault((exporter) => string.Equals(exporter.Extension, fileExtension, StringComparison.OrdinalIgnoreCase));
        if (matchedExporter == null)
        {
            // An unmatched extension closes the window without exporting or notifying.
            base.Window.Close(PluginClosingContext.Host);
            return;
        }
        var exporterName = matchedExporter.Name;

        // Sends the reduced table with the chosen path, separator and destination zone; the source
        // zone is the platform's selected zone at this moment.
        Application.Instance.SendCommand(new ApplicationCommandExport()
        {
            ExporterName = exporterName,
            exporterParams = new ExporterParams()
            {
                exporterData = exportData,
                FilePath = filePath,
                SeparatorItem = separatorItem,
                SourceTimezone = TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.SelectedTimeZone,
                DestinationTimezone = destinationTimeZone
            },
        });

        Application.Instance.Notifications.ShowNotification(LocalizedStrings.PluginTitle(), LocalizedStrings.NotificationMessage(), LocalizedStrings.NotificationIcon(), NativeWindowDefaultPositionType.MainWindowCenter, null);
    }

    // Reached after a cancelled dialog as well as after an export, so every Export click ends by
    // closing the window.
    base.Window.Close(PluginClosingContext.Host);
}

private void OnCloseClick(object sender, EventArgs e)
{
    base.Window.Close(PluginClosingContext.Host);
}

private void OnColumnValueChanged(ViewController controller)
{
    // Export stays enabled while at least one column is checked; unchecking the last one disables
    // it.
    exportButton.Enabled = columnViewControllers.Any((x) => x.Checked);
}

private void OnSeparatorChanged(ViewController controller)
{
    // If no separator matches the selected value, the previous separator is kept.
    var item = GetSeparatorItems().FirstOrDefault((e) => e.Separator.Equals(separatorDropDown.SelectedItem.Value));
    if (item != null)
    {
        separatorItem = item;
    }
}

private void OnTimeZoneChanged(ViewController controller)
{
    // Rebuilds a TimeZoneInfo-based zone from the item's serialized string; the current-zone entry
    // yields the platform's selected zone info.
    destinationTimeZone = new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.TimeZoneInfo, System.TimeZoneInfo.FromSerializedString(timeZoneDropDown.SelectedItem.Value.ToString()));
}

private List<IExporter> GetExporters()
{
    var exportersFromHost = new List<IExporter>();

    // Same callback pattern as the save dialog: if the callback has not run when SendCommand
    // returns, the list is empty, giving no filter entries and no extension match.
    Application.Instance.SendCommand(new ApplicationCommandGetExporters()
    {
        Callback = (params_) => { exportersFromHost = params_; }
    });

    return exportersFromHost;
}

public void AddExporterColumnViewController(ExporterColumn exporterColumn)
{
    var extendedViewController = new ExporterColumnViewController(base.Window.Browser, exporterColumn, LocalizedStrings.ColumnElementId());

    // Order matters: Initialize hooks the checkbox, Populate sets it from the column's Visible
    // flag, and Localize labels it with the column header.
    extendedViewController.Initialize();
    extendedViewController.Populate();
    extendedViewController.Localize();

    // Attached after Populate, so the initial checkbox state does not reach OnColumnValueChanged.
    extendedViewController.ValueChanged += OnColumnValueChanged;

    columnViewControllers.Add(extendedViewController);
}

private List<ExporterSeparatorItem> GetSeparatorItems()
{
    return new List<ExporterSeparatorItem>()
    {
        ExporterSeparatorItem.Comma,
        ExporterSeparatorItem.Semicolon,
        ExporterSeparatorItem.Tab,
        ExporterSeparatorItem.Whitespace
    };
}

private List<ComboItem> GetTimeZoneItems()
{
    // The first entry is the current-zone label with the selected zone's serialized string; system
    // zones follow, labelled by short name plus cities.
    var values = new List<ComboItem>()
    {
        new ComboItem(
            LocalizedStrings.CurrentTimeZoneLabel(),
            TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.SelectedTimeZone.TimeZoneInfo.ToSerializedString())
    };

    values.AddRange(System.TimeZoneInfo.GetSystemTimeZones()
        .Select((timeZoneInfo) => new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.TimeZoneInfo, timeZoneInfo))
        .Select((timeZone) => new ComboItem(TradingPlatform.BusinessLayer.TimeZone.ShortName(timeZone) + TradingPlatform.BusinessLayer.TimeZone.Cities(timeZone), timeZone.TimeZoneInfo.ToSerializedString()))
        .ToList());

    return values;
}
}
}
