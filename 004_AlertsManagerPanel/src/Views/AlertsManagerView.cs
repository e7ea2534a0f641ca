/*
 * Shows alert monitors in a table under a toolbar whose Add button opens a menu with one entry per
 * monitor type. Once the context is bound, the AlertMonitors setter hooks the bound collection and
 * rebuilds the table; later adds and removes in that collection add or remove single rows. Each
 * row binds cell colours and its status button glyph to the monitor's Status, and binds its clone,
 * edit and delete buttons to context commands. The platform's Alerts.Updated event refreshes the
 * matching row, and Dispose unhooks it.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Resources;
using AlertsManagerPanel.Misc;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace AlertsManagerPanel.Views;

public class AlertsManagerView : BindableView, ILocalizable
{
    private ObservableCollection<IAlertMonitor> _alertMonitors;

    /// <summary>
    /// Holds every AlertMonitorType value once, in menu order, built a single time by the static
    /// constructor.
    /// </summary>
    private static readonly AlertMonitorType[] AlertMonitorTypes;

    private readonly Table _table;

    private readonly ToolBarRenderer _toolbar;

    private readonly ToolBarRendererButtonItem _addButton;

    private readonly NativeContextMenu _contextMenu;

    /// <summary>
    /// The "items" attribute ties this property to the context's items, so BindContext feeds the
    /// bound collection through the setter below.
    /// </summary>
    [Bindable("items")]
    private ObservableCollection<IAlertMonitor> AlertMonitors
    {
        get => _alertMonitors;
        set
        {
            var oldValue = _alertMonitors;
            // The incoming collection is kept as is, so later changes to it reach this view; a
            // null value clears the table. When SetValue reports no change,
            // handlers and rows stay as they are.
            if (!SetValue(ref _alertMonitors, value))
                return;

            // The handler is moved from the old collection to the new one, so that only the current
            // collection drives row changes.
            if (oldValue is not null)
                oldValue.CollectionChanged -= OnAlertsCollectionChanged;

            if (_alertMonitors is not null)
                _alertMonitors.CollectionChanged += OnAlertsCollectionChanged;

            // The table is rebuilt in full because the collection raises no per-item events for the
            // items it already holds.
            UpdateAlertsCollection();
        }
    }

    static AlertsManagerView()
    {
        var monitorTypesList = Enum.GetValues<AlertMonitorType>().ToList();
        // The comparer puts None after every other value and leaves the rest in ascending enum
        // order; if None were the lowest value, the menu would still list it last.
        monitorTypesList.Sort((monitorType1, monitorType2) =>
        {
            if (monitorType1 == AlertMonitorType.None)
                return 1;

            if (monitorType2 == AlertMonitorType.None)
                return -1;

            return monitorType1.CompareTo(monitorType2);
        });

        AlertMonitorTypes = monitorTypesList.ToArray();
    }

    public AlertsManagerView(INativeWindow window, Table table)
    {
        _toolbar = new ToolBarRenderer(window.CreateRenderingControl(Resources.UsePanelDialogSettings));

        _toolbar.Initialize();

        _toolbar.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
        _toolbar.Layout.Row = 0;
        _toolbar.Padding = new NativeThickness(5, 5, 5, 5);

        // The button is image only, and its text is set later by Localize.
        _toolbar.AddItem(_addButton = new ToolBarRendererButtonItem
        {
            ContentType = ToolBarRendererButtonItemContentType.ImageOnly,
            Height = 20,
            Padding = 5,
            TextCorrectionY = -2
        });

        _addButton.OnMouseClick += AddButtonOnt_OnMouseClick;

        // Each menu item carries its monitor type as CommandParameter, so the bound add command
        // learns which type was picked, and Localize can rebuild the label from it.
        _contextMenu = new NativeContextMenu()
        {
            Items = AlertMonitorTypes.Select(monitorType => new NativeMenuItem
            {
                Text = ((monitorType.GetDescription()).Localize()),
                CommandParameter = monitorType
            }).ToList()
        };

        _table = table;
        _table.Layout.Row = 1;
        _table.Layout.Column = 0;
        // AddToEnd makes rows added later by AddMonitor appear after the existing ones.
        _table.AddToEnd = true;
        _table.NoDataGlyph = Resources.UsePanelDialogSettings;
        _table.UpdateSortedColumns();

        // This subscription is the only one made on a shared application object, and Dispose
        // removes it; the table passed in is not disposed here.
        Application.Instance.Alerts.Updated += Alerts_OnUpdated;
    }

    protected override void BindContext()
    {
        base.BindContext();
        // ApplyValue pushes the current context value at once, so the setter fills the table
        // without waiting for a change.
        Bind(nameof(AlertMonitors)).ApplyValue();

        foreach (var menuItem in _contextMenu.Items)
        {
            Bind(menuItem, "command", "addCommand").ApplyValue();
        }
    }

    public void Localize()
    {
        _addButton.Text = ("Add".Localize());
        _table.NoDataMessage = ("NoData".Localize());

        foreach (var menuItem in _contextMenu.Items)
        {
            // Labels are derived again from CommandParameter rather than the old text, so
            // switching language replaces them in full.
            menuItem.Text = (((AlertMonitorType)menuItem.CommandParameter).GetDescription()).Localize();
        }
    }

    /// <summary>
    /// For a margin of (4, 20, 4, 6) the toolbar gets (4, 20, 4, 0) and the table (4, 0, 4, 6), so
    /// together they fill the client area with the toolbar on top.
    /// </summary>
    public void OnLayoutUpdated(NativeThickness nonClientMargin)
    {
        _toolbar.Layout.Margin = new NativeThickness(nonClientMargin.Left, nonClientMargin.Top, nonClientMargin.Right, 0);
        _toolbar.Layout.Height = 30;
        if (_table is not null)
            _table.Layout.Margin = new NativeThickness(nonClientMargin.Left, 0, nonClientMargin.Right, nonClientMargin.Bottom);
    }

    public override void Dispose()
    {
        Application.Instance.Alerts.Updated -= Alerts_OnUpdated;
        _toolbar.Dispose();
        _addButton.Dispose();
        base.Dispose();
    }

    private void AddButtonOnt_OnMouseClick(ToolBarRendererBaseItem _)
    {
        // The menu is anchored at the button's bottom left corner, in screen coordinates, just
        // before it is handed to the platform to show.
        _contextMenu.Position = _toolbar.PointToScreen(_addButton.ClientRectangle.X, _addButton.ClientRectangle.Bottom);

        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = "AlertsManagerPanel",
            Parameters = new PluginParameters(PluginParameter.NotificationContextMenu, _contextMenu)
        });
    }

    private void OnAlertsCollectionChanged(object _, NotifyCollectionChangedEventArgs args)
    {
        // Old items are handled before new ones, so with a Replace or Move the old row is gone
        // before its new row is added, and lookups by UniqueId find at most one row.
        if (args.OldItems is not null)
        {
            foreach (IAlertMonitor oldItem in args.OldItems)
            {
                RemoveMonitor(oldItem);
            }
        }

        if (args.NewItems is not null)
        {
            foreach (IAlertMonitor newItem in args.NewItems)
            {
                AddMonitor(newItem);
            }
        }
    }

    private void Alerts_OnUpdated(object sender, AlertsManagerEventArgs args)
    {
        if (args.AlertMonitor == null)
            return;
        
        // SingleOrDefault yields null when no row holds this monitor, as happens for alerts
        // outside the bound collection, and then nothing is refreshed.
        var row = _table.GetRows<AlertsManagerTableItem>(tableItem => tableItem.ItemId == args.AlertMonitor.UniqueId).SingleOrDefault();
        row?.item.OnUpdate();
    }

    private void AddMonitor(IAlertMonitor monitor)
    {
        var tableRow = _table.AddItem(new AlertsManagerTableItem(monitor));

        // Shared by cells 1 and 2: Activated uses the success colour, NotActive the secondary text
        // colour, and any other status the primary text colour.
        var convertor = new ValueConverter<AlertMonitorStatus>(status =>
        {
            return status switch
            {
                AlertMonitorStatus.Activated => Application.Instance.Themes.SelectedTheme.SuccessColor,
                AlertMonitorStatus.NotActive => Application.Instance.Themes.SelectedTheme.SecondaryTextColor,
                _ => Application.Instance.Themes.SelectedTheme.PrimaryTextColor,
            };
        });

        Bind(tableRow.cells[1], nameof(TableCell.Foreground), monitor, nameof(IAlertMonitor.Status)).WithConvertor(convertor).ApplyValue();
        Bind(tableRow.cells[2], nameof(TableCell.Foreground), monitor, nameof(IAlertMonitor.Status)).WithConvertor(convertor).ApplyValue();
        // Cell 3 is dimmed only when NotActive, with no success colour.
        Bind(tableRow.cells[3], nameof(TableCell.Foreground), monitor, nameof(IAlertMonitor.Status)).WithConvertor(
            new ValueConverter<AlertMonitorStatus>(status =>
            {
                return status == AlertMonitorStatus.NotActive
                    ? Application.Instance.Themes.SelectedTheme.SecondaryTextColor
                    : Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            })).ApplyValue();

        // Cells 5 to 8 are made editable and given button controls so each row shows its action
        // buttons.
        tableRow.cells[5].ReadOnly = false;
        tableRow.cells[5].QuickTableEditingInfo = new TableEditingInfo
        {
            ControlType = ControlType.Button,
            OnlyImageForButton = true
        };

        // Activated shows pause, NotActive run, Failed refresh, and any other status shows no
        // glyph.
        Bind(tableRow.cells[5].QuickTableEditingInfo, nameof(TableEditingInfo.ButtonGlyph), monitor, nameof(IAlertMonitor.Status)).WithConvertor(
            new ValueConverter<AlertMonitorStatus>(status =>
            {
                return status switch
                {
                    AlertMonitorStatus.Activated => Application.Instance.Themes.SelectedTheme.PauseIcon,
                    AlertMonitorStatus.NotActive => Application.Instance.Themes.SelectedTheme.RunIcon,
                    AlertMonitorStatus.Failed => Application.Instance.Themes.SelectedTheme.RefreshIcon,
                    _ => string.Empty
                };
            })).ApplyValue();
        // Unlike cells 6 to 8, this command binding names no separate source path.
        Bind(tableRow.cells[5].QuickTableEditingInfo, nameof(TableEditingInfo.command)).ApplyValue();

        tableRow.cells[6].ReadOnly = false;
        // The glyphs of cells 6 to 8 are fixed, read once from the theme selected when the row is
        // added.
        tableRow.cells[6].QuickTableEditingInfo = new TableEditingInfo
        {
            ControlType = ControlType.Button,
            OnlyImageForButton = true,
            ButtonGlyph = Application.Instance.Themes.SelectedTheme.PropertiesIcon
        };
        Bind(tableRow.cells[6].QuickTableEditingInfo, nameof(TableEditingInfo.command), "cloneCommand").ApplyValue();

        tableRow.cells[7].ReadOnly = false;
        tableRow.cells[7].QuickTableEditingInfo = new TableEditingInfo
        {
            ControlType = ControlType.Button,
            OnlyImageForButton = true,
            ButtonGlyph = Application.Instance.Themes.SelectedTheme.EditIcon
        };
        Bind(tableRow.cells[7].QuickTableEditingInfo, nameof(TableEditingInfo.command), "editCommand").ApplyValue();

        tableRow.cells[8].ReadOnly = false;
        tableRow.cells[8].QuickTableEditingInfo = new TableEditingInfo
        {
            ControlType = ControlType.Button,
            OnlyImageForButton = true,
            ButtonGlyph = Application.Instance.Themes.SelectedTheme.DeleteIcon
        };
        Bind(tableRow.cells[8].QuickTableEditingInfo, nameof(TableEditingInfo.command), "deleteCommand").ApplyValue();
    }

    private void RemoveMonitor(IAlertMonitor monitor)
    {
        var row = _table.GetRows<AlertsManagerTableItem>(tableItem => tableItem.ItemId == monitor.UniqueId).SingleOrDefault();
        if (row == null) return;

        // Bindings on the row's button infos are dropped before the row goes, so they stop
        // following this monitor.
        Unbind(row);
        _table.RemoveItem(row.item.ItemId);
        _table.UpdateAllItems(true, null);
    }

    /// <summary>
    /// Only the editing infos of cells 5 to 8 are unbound here.
    /// </summary>
    private void Unbind(TableRow row)
    {
        Unbind(row.cells[5].QuickTableEditingInfo);

        Unbind(row.cells[6].QuickTableEditingInfo);

        Unbind(row.cells[7].QuickTableEditingInfo);

        Unbind(row.cells[8].QuickTableEditingInfo);
    }

    private void UpdateAlertsCollection()
    {
        // Old rows are unbound before ClearAll, while they can still be reached through RowsArray.
        foreach (var row in _table.RowsArray)
        {
            Unbind(row);
        }

        // Drawing is suspended around the clear and refill, so the rows are not redrawn one at a
        // time; a null collection leaves the table empty.
        _table.SuspendDrawing = true;
        _table.ClearAll();

        if (AlertMonitors is not null)
        {
            foreach (var alertsMonitor in AlertMonitors)
            {
                AddMonitor(alertsMonitor);
            }
        }

        _table.SuspendDrawing = false;
    }
}
