/*
 * Builds a copy-trading panel from a toolbar, a bots table, a splitter, a log toolbar and a logs
 * table stacked in grid rows 0 to 3, and ties each control to view-model properties through named
 * bindings. The constructor creates and lays out the controls, and BindContext must follow it,
 * because it binds those same fields. Changes to the bot collection pass through the Bots setter
 * and OnBotsCollectionChanged into AddBotItem and RemoveBotItem, which bind each row's cells to
 * commands and unbind them again before the row is removed. Log events reach the logs table
 * through the "logs" binding's converter and item factory, both ending in AddLogItem.
 */
using LocalCopyTradingPanel.Convertors;
using LocalCopyTradingPanel.Misc;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Input;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.BusinessLayer.DataBinding.Extensions;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace LocalCopyTradingPanel.Views;

public class LocalCopyTradingView : BindableView, ILocalizable, IThemeChanged
{
    private const string LocalizationGroup = "LocalCopyTradingPanel";

    /// <summary>
    /// Backing field for Bots; the setter reads its old value to move the CollectionChanged handler
    /// from one collection to the next.
    /// </summary>
    private ObservableCollection<XabstractCopyTradingModel>? _bots;

    /// <summary>
    /// The five menu-item fields are created in the constructor and kept so that Localize,
    /// BindContext and OnBotItemSelected can reach them later.
    /// </summary>
    private readonly NativeMenuItem _copyXPCodeMenuItem;

    private readonly NativeMenuItem _switchToLocalCopyTradingMenuItem;

    private readonly NativeMenuItem _deleteXPCopyTradingMenuItem;

    private readonly NativeMenuItem _saveXPCopyingInDashboardMenuItem;

    private readonly NativeMenuItem _editXPInDashboardMenuItem;

    private readonly ToolBarRenderer _toolbar;

    private readonly ToolBarRendererButtonItem _botsFilterButton;

    private readonly ToolbarRendererComboBoxItem _dateTimeRangesItem;

    private readonly ToolBarRendererButtonItem _customStartDatePicker;

    private readonly ToolBarRendererButtonItem _customStopDatePicker;

    private readonly ToolBarRendererButtonItem _zoomOutButton;

    private readonly Table _botsTable;

    private readonly INativeControl _splitter;

    private readonly ToolBarRenderer _logToolbar;

    private readonly Table _logsTable;

    /// <summary>
    /// Bound to the view model's "items"; assigning a collection rewires the change handler and
    /// rebuilds every bot row from scratch.
    /// </summary>
    [Bindable("items")]
    private ObservableCollection<XabstractCopyTradingModel>? Bots
    {
        get
        {
            return _bots;
        }
        set
        {
            // Captured before SetValue overwrites the field, since otherwise the handler on the
            // previous collection could not be detached.
            ObservableCollection<XabstractCopyTradingModel>? oldBots = _bots;
            // The incoming collection is kept as is, so the handler is attached to the caller's
            // instance and later edits to it reach the table.
            if (!SetValue(ref _bots, value, (IEqualityComparer<ObservableCollection<XabstractCopyTradingModel>?>?)null, "items"))
            {
                // When SetValue reports no change, the handler and the rows stay as they are.
                return;
            }
            if (oldBots != null)
            {
                oldBots.CollectionChanged -= OnBotsCollectionChanged;
            }
            if (Bots != null)
            {
                Bots.CollectionChanged += OnBotsCollectionChanged;
            }
            RecalculateBotsUI();
        }
    }

    /// <summary>
    /// Holds the table items produced for the current log collection; OnLogItemsChanged walks it to
    /// remove the rows of the previous collection before new ones are added.
    /// </summary>
    [Bindable("logs")]
    private IList<LocalCopyTradingLogTableItem>? LogItems { get; set; }

    /// <summary>
    /// Executed on every bots-table selection change with the first selected bot, or with null when
    /// nothing is selected.
    /// </summary>
    [Bindable("selectCommand")]
    private ICommand? SelectItemCommand { get; set; }

    /// <summary>
    /// Grid rows used here: 0 holds the main toolbar, 1 the bots table, 2 the splitter, and 3 both
    /// the log toolbar and the logs table, which OnLayoutUpdated pushes 30 units down below the
    /// 30-high toolbar.
    /// </summary>
    public LocalCopyTradingView(INativeWindow window, Table botsTable, Table logsTable)
    {
        _botsTable = botsTable;
        ((Renderer)_botsTable).Layout.Row = 1;
        ((Renderer)_botsTable).Layout.Column = 0;
        _botsTable.AddToEnd = true;
        _botsTable.SelectionChanged += OnBotsSelectionChanged;
        // Column 6 holds the text button that AddBotItem wires to the activation command, so it is
        // centred.
        _botsTable.columns[6].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;
        // Column 4 is hidden, yet AddBotItem still gives each row a switch control in that cell.
        _botsTable.columns[4].Hidden = true;
        _botsTable.columns[4].Visible = false;
        _botsTable.UpdateSortedColumns();
        ((Renderer)_botsTable).ContextMenuItems.Add(_editXPInDashboardMenuItem = new NativeMenuItem());
        ((Renderer)_botsTable).ContextMenuItems.Add(new NativeMenuSeparator());
        ((Renderer)_botsTable).ContextMenuItems.Add(_switchToLocalCopyTradingMenuItem = new NativeMenuItem());
        ((Renderer)_botsTable).ContextMenuItems.Add(_copyXPCodeMenuItem = new NativeMenuItem());
        ((Renderer)_botsTable).ContextMenuItems.Add(_deleteXPCopyTradingMenuItem = new NativeMenuItem());
        // Columns 6 to 8 hold buttons rather than data, so filtering is turned off on them.
        _botsTable.columns[6].AllowFiltering = false;
        _botsTable.columns[7].AllowFiltering = false;
        _botsTable.columns[8].AllowFiltering = false;
        _toolbar = new ToolBarRenderer(window.CreateRenderingControl("Toolbar"));
        _toolbar.Initialize();
        ((Renderer)_toolbar).Layout.VerticalAlignment = NativeVerticalAlignment.Top;
        ((Renderer)_toolbar).Layout.Row = 0;
        _toolbar.Padding = new NativeThickness(5.0, 5.0, 5.0, 5.0);
        // Gear button in the top toolbar; BindContext binds its command to "addCommand".
        _botsFilterButton = new ToolBarRendererButtonItem();
        _botsFilterButton.Width = 20;
        _botsFilterButton.Height = 20;
        ((ToolBarRendererBaseItem)_botsFilterButton).Padding = 5;
        _botsFilterButton.Mode = ToolBarRendererImageButtonItemMode.SolidShadow;
        _botsFilterButton.Glyph = Resources.GearWheelGlyph;
        _toolbar.AddItem((ToolBarRendererBaseItem)(object)_botsFilterButton);
        // Horizontal splitter placed in row 2, between the bots table and the log area.
        _splitter = window.CreateSplitterControl(NativeSplitterType.Horizontal);
        _splitter.Layout.Row = 2;
        _splitter.Layout.Column = 0;
        // Log toolbar shares row 3 with the logs table and is fixed at 30 high.
        _logToolbar = new ToolBarRenderer(window.CreateRenderingControl("LOGS"));
        _logToolbar.Initialize();
        ((Renderer)_logToolbar).Layout.VerticalAlignment = NativeVerticalAlignment.Top;
        ((Renderer)_logToolbar).Layout.Row = 3;
        ((Renderer)_logToolbar).Layout.Height = 30.0;
        _logToolbar.Padding = new NativeThickness(5.0, 5.0, 5.0, 5.0);
        // Combo box of log date ranges, filled and selected through converters in BindContext.
        _dateTimeRangesItem = new ToolbarRendererComboBoxItem();
        _dateTimeRangesItem.Width = 95;
        _dateTimeRangesItem.Height = 20;
        _dateTimeRangesItem.TextCorrectionY = -2;
        ((ToolBarRendererBaseItem)_dateTimeRangesItem).Padding = 5;
        _logToolbar.AddItem((ToolBarRendererBaseItem)(object)_dateTimeRangesItem);
        // Both date pickers start hidden and are shown by binding only when the selected range
        // type is Custom.
        _customStartDatePicker = new ToolBarRendererButtonItem
        {
            ContentType = ToolBarRendererButtonItemContentType.TextOnly,
            FontBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryTextColor),
            Visible = false
        };
        _customStartDatePicker.Width = 95;
        _customStartDatePicker.Height = 20;
        _customStartDatePicker.TextCorrectionY = -2;
        ((ToolBarRendererBaseItem)_customStartDatePicker).Padding = 5;
        _logToolbar.AddItem((ToolBarRendererBaseItem)(object)_customStartDatePicker);
        _customStopDatePicker = new ToolBarRendererButtonItem
        {
            ContentType = ToolBarRendererButtonItemContentType.TextOnly,
            FontBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryTextColor),
            Visible = false
        };
        _customStopDatePicker.Width = 95;
        _customStopDatePicker.Height = 20;
        _customStopDatePicker.TextCorrectionY = -2;
        ((ToolBarRendererBaseItem)_customStopDatePicker).Padding = 5;
        _logToolbar.AddItem((ToolBarRendererBaseItem)(object)_customStopDatePicker);
        // The zoom-out caption is localized once here and is not refreshed by Localize.
        _zoomOutButton = new ToolBarRendererButtonItem
        {
            ContentType = ToolBarRendererButtonItemContentType.TextOnly,
            FontBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryTextColor),
            Text = loc._("ZOOM_OUT", null, LocalizationGroup).ToUpper(),
            Visible = false
        };
        _zoomOutButton.Width = 95;
        _zoomOutButton.Height = 20;
        _zoomOutButton.TextCorrectionY = -2;
        ((ToolBarRendererBaseItem)_zoomOutButton).Padding = 5;
        _logToolbar.AddItem((ToolBarRendererBaseItem)(object)_zoomOutButton);
        _logsTable = logsTable;
        // The logs table is given an empty log item so it can set up its columns before any event
        // arrives.
        _logsTable.Initialize((TableItem)(object)new global::LocalCopyTradingPanel.Misc.LocalCopyTradingLogTableItem(), (object?)null);
        ((Renderer)_logsTable).Layout.Row = 3;
        ((Renderer)_logsTable).Layout.Column = 0;
        // Column 3 carries the order-entry button added by AddLogItem.
        _logsTable.columns[3].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;
        ((Renderer)_logsTable).ContextMenuItems.Add(_saveXPCopyingInDashboardMenuItem = new NativeMenuItem());
        // Platform-wide subscription; Dispose removes it.
        Core.Instance.Connections.ConnectionStateChanged += OnConnectionStateChanged;
    }

    /// <summary>
    /// Three-argument Bind calls join a control property to a view-model property; the two-argument
    /// calls bind this view's own Bindable properties. Each ApplyValue pushes the current value at
    /// once rather than waiting for the next change.
    /// </summary>
    protected override void BindContext()
    {
        base.BindContext();
        base.Bind(_toolbar, "visible", "showToolbar").ApplyValue();
        base.Bind(_botsFilterButton, "command", "addCommand").ApplyValue();
        // The same "showLogs" value toggles the splitter, the log toolbar and the logs table
        // together.
        base.Bind(_splitter.Layout, "visible", "showLogs").ApplyValue();
        base.Bind(((Renderer)_logToolbar).Layout, "visible", "showLogs").ApplyValue();
        base.Bind(((Renderer)_logsTable).Layout, "visible", "showLogs").ApplyValue();
        // Applying "items" runs the Bots setter, which builds the bot rows.
        base.Bind("items").ApplyValue();
        base.Bind("selectCommand").ApplyValue();
        base.Bind(_editXPInDashboardMenuItem, "command", "editCommand").ApplyValue();
        // The context-menu switch and the cells 4 and 6 in each row all invoke the same
        // "isActiveCommand".
        base.Bind(_switchToLocalCopyTradingMenuItem, "command", "isActiveCommand").ApplyValue();
        base.Bind(_copyXPCodeMenuItem, "command", "copyToClipboardCommand").ApplyValue();
        base.Bind(_deleteXPCopyTradingMenuItem, "command", "deleteCommand").ApplyValue();
        base.Bind(_dateTimeRangesItem, "items", "allowedLogsRanges").WithConvertor((IBindingValueConverter)new DateTimeRangesToComboItemsConverter()).ApplyValue();
        base.Bind(_dateTimeRangesItem, "selectedValue", "logsRange").WithConvertor((IBindingValueConverter)new DateTimeRangeToComboItemConverter()).ApplyValue();
        // Visible only while the selected range has type Custom; the stop picker and the zoom-out
        // button use the same test.
        base.Bind(_customStartDatePicker, "visible", "logsRange").WithConvertor((IBindingValueConverter)new ValueConverter<DateTimeRange>((DateTimeRange e) => e.RangeType == DateTimeRangeType.Custom)).ApplyValue();
        // The "from" value is held in UTC and shown as a short date in the user's selected time
        // zone; the apply callback marks the log toolbar background dirty so the new text is
        // painted.
        base.Bind(_customStartDatePicker, "text", "from").WithConvertor((IBindingValueConverter)new ValueConverter<DateTime>((DateTime e) => Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(e).ToShortDateString())).WithApplyCallback(CustomStartDatePicker_OnDrawDateTimePicker).ApplyValue();
        base.Bind(_customStartDatePicker, "command", "setCustomFromCommand").ApplyValue();
        base.Bind(_customStopDatePicker, "visible", "logsRange").WithConvertor((IBindingValueConverter)new ValueConverter<DateTimeRange>((DateTimeRange e) => e.RangeType == DateTimeRangeType.Custom)).ApplyValue();
        base.Bind(_customStopDatePicker, "text", "to").WithConvertor((IBindingValueConverter)new ValueConverter<DateTime>((DateTime e) => Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(e).ToShortDateString())).WithApplyCallback(CustomStopDatePicker_OnDrawDateTimePicker).ApplyValue();
        base.Bind(_customStopDatePicker, "command", "setCustomToCommand").ApplyValue();
        base.Bind(_zoomOutButton, "visible", "logsRange").WithConvertor((IBindingValueConverter)new ValueConverter<DateTimeRange>((DateTimeRange e) => e.RangeType == DateTimeRangeType.Custom)).ApplyValue();
        base.Bind(_zoomOutButton, "command", "loadLogsCustomRangeCommand").ApplyValue();
        base.Bind(_saveXPCopyingInDashboardMenuItem, "command", "saveCopyingInDashboardCommand").ApplyValue();
        // The converter handles a whole new log collection, the items factory handles single
        // events, and the clear callback unbinds every row before ClearAll, with drawing suspended
        // while rows go.
        base.Bind("logs").WithConvertor((IBindingValueConverter)new ValueConverter<ObservableCollection<LocalCopyTradingLoggerEvent>>(OnLogItemsChanged)).WithItemsFactory(OnLogItemsChanged).WithClearItemsCallback(delegate
        {
            _logsTable.SuspendDrawing = true;
            foreach (TableRow row in _logsTable.RowsArray)
            {
                UnbindLogsTableRow(row);
            }
            _logsTable.ClearAll();
            _logsTable.SuspendDrawing = false;
        });
    }

    /// <summary>
    /// The enable or disable caption of the switch item is left to OnBotItemSelected, because it
    /// depends on the selected bot.
    /// </summary>
    public void Localize()
    {
        _editXPInDashboardMenuItem.Text = loc._("EDIT_XP_COPYING_IN_DASHBOARD", null, LocalizationGroup);
        // The enable or disable label of the switch item is set in OnBotItemSelected.
        _copyXPCodeMenuItem.Text = loc._("COPY_XP_CODE", null, LocalizationGroup);
        _deleteXPCopyTradingMenuItem.Text = loc._("DELETE_XP_COPYING", null, LocalizationGroup);
        // Text the logs table shows when it has no rows.
        _logsTable.NoDataMessage = loc._("NO_LOGS", null, LocalizationGroup);
        _logsTable.Localize();
        _saveXPCopyingInDashboardMenuItem.Text = loc._("SAVE_COPYING_IN_PLUGIN_DASHBOARD", null, LocalizationGroup);
    }

    /// <summary>
    /// Only the logs table is told of theme changes here.
    /// </summary>
    public void OnThemeChanged()
    {
        ((Renderer)_logsTable).OnThemeChanged();
    }

    /// <summary>
    /// The connection handler is detached first, since it calls into the bots table that is
    /// disposed below.
    /// </summary>
    public override void Dispose()
    {
        Core.Instance.Connections.ConnectionStateChanged -= OnConnectionStateChanged;
        ((Renderer)_toolbar).Dispose();
        ((ToolBarRendererBaseItem)(object)_botsFilterButton).Dispose();
        ((ToolBarRendererBaseItem)(object)_dateTimeRangesItem).Dispose();
        ((ToolBarRendererBaseItem)(object)_customStartDatePicker).Dispose();
        ((ToolBarRendererBaseItem)(object)_customStopDatePicker).Dispose();
        ((ToolBarRendererBaseItem)(object)_zoomOutButton).Dispose();
        ((Renderer)_botsTable).Dispose();
        ((Renderer)_logToolbar).Dispose();
        ((Renderer)_logsTable).Dispose();
        base.Dispose();
    }

    /// <summary>
    /// Applies the window's non-client margin: the top margin goes only to the main toolbar and the
    /// bottom margin only to the logs table. With a margin of (4, 20, 4, 6) the toolbar gets (4,
    /// 20, 4, 0) and the logs table gets (4, 30, 4, 6), where the fixed 30 keeps it below the log
    /// toolbar.
    /// </summary>
    public void OnLayoutUpdated(NativeThickness nonClientMargin)
    {
        ((Renderer)_toolbar).Layout.Margin = new NativeThickness(nonClientMargin.Left, nonClientMargin.Top, nonClientMargin.Right, 0.0);
        ((Renderer)_toolbar).Layout.Height = (_toolbar.Visible ? 30 : 0);
        if (_botsTable != null)
        {
            ((Renderer)_botsTable).Layout.Margin = new NativeThickness(nonClientMargin.Left, 0.0, nonClientMargin.Right, 0.0);
            ((Renderer)_botsTable).Layout.RowSpan = (_logToolbar.Visible ? 1 : 3);
        }
        _splitter.Layout.Margin = new NativeThickness(nonClientMargin.Left, 0.0, nonClientMargin.Right, 0.0);
        ((Renderer)_logToolbar).Layout.Margin = new NativeThickness(nonClientMargin.Left, 0.0, nonClientMargin.Right, 0.0);
        ((Renderer)_logsTable).Layout.Margin = new NativeThickness(nonClientMargin.Left, 30.0, nonClientMargin.Right, nonClientMargin.Bottom);
    }

    /// <summary>
    /// Removes the rows for OldItems first, then adds rows for NewItems. A Move event lists the
    /// same bot in both, so its row is removed and then added again at the end, since AddToEnd is
    /// set.
    /// </summary>
    private void OnBotsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.OldItems != null)
        {
            foreach (XabstractCopyTradingModel oldItem in e.OldItems)
            {
                RemoveBotItem(oldItem);
            }
        }
        if (e.NewItems == null)
        {
            return;
        }
        foreach (XabstractCopyTradingModel newItem in e.NewItems)
        {
            AddBotItem(newItem);
        }
    }

    /// <summary>
    /// Any connection state change refreshes every bot row.
    /// </summary>
    private void OnConnectionStateChanged(object? sender, ConnectionStateChangedEventArgs e)
    {
        _botsTable.UpdateAllItems();
    }

    private void OnBotsSelectionChanged(object? sender, EventArgs e)
    {
        // FirstOrDefault passes null to the command when the selection is empty.
        this.TryExecuteCommand(SelectItemCommand, _botsTable.GetSelectedItems<XabstractCopyTradingModel>().FirstOrDefault());
    }

    /// <summary>
    /// Adds a row for the bot and binds its cells. Cell 5 follows the bot's own "isActive" value,
    /// while cells 4, 6, 7 and 8 get controls bound to view-model commands. UnbindTableRow undoes
    /// exactly these five bindings, so any binding added here must also be removed there.
    /// </summary>
    private void AddBotItem(XabstractCopyTradingModel bot)
    {
        TableRow tableRow = _botsTable.AddItem((TableItem)(object)new XabstractCopyTradingTableItem(bot));
        tableRow.cells[4].ReadOnly = false;
        tableRow.cells[4].QuickTableEditingInfo = new TableEditingInfo
        {
            ControlType = ControlType.Switch
        };
        // The cell takes a colour rather than text: SuccessColor when the bot is active and
        // DangerColor when it is not.
        base.Bind(tableRow.cells[5], "value", bot, "isActive").WithConvertor((IBindingValueConverter)new ValueConverter<bool>((bool e) => (!e) ? Application.Instance.Themes.SelectedTheme.DangerColor : Application.Instance.Themes.SelectedTheme.SuccessColor)).ApplyValue();
        base.Bind(tableRow.cells[4].QuickTableEditingInfo, "command", "isActiveCommand").ApplyValue();
        tableRow.cells[7].ReadOnly = false;
        tableRow.cells[7].QuickTableEditingInfo = new TableEditingInfo
        {
            ControlType = ControlType.Button,
            OnlyImageForButton = true,
            ButtonGlyph = Resources.CopyGlyph
        };
        base.Bind(tableRow.cells[7].QuickTableEditingInfo, "command", "copyToClipboardCommand").ApplyValue();
        tableRow.cells[8].ReadOnly = false;
        tableRow.cells[8].QuickTableEditingInfo = new TableEditingInfo
        {
            ControlType = ControlType.Button,
            OnlyImageForButton = true,
            ButtonGlyph = Resources.TrashGlyph
        };
        base.Bind(tableRow.cells[8].QuickTableEditingInfo, "command", "deleteCommand").ApplyValue();
        tableRow.cells[6].ReadOnly = false;
        tableRow.cells[6].QuickTableEditingInfo = new TableEditingInfo
        {
            ControlType = ControlType.Button,
            OnlyImageForButton = false
        };
        base.Bind(tableRow.cells[6].QuickTableEditingInfo, "command", "isActiveCommand").ApplyValue();
    }

    /// <summary>
    /// Finds the row whose ItemId equals the bot's UniqueId. A bot with no row is ignored, and
    /// SingleOrDefault throws if two rows match.
    /// </summary>
    private void RemoveBotItem(XabstractCopyTradingModel bot)
    {
        TableRow tableRow = _botsTable.GetRows<XabstractCopyTradingTableItem>((XabstractCopyTradingTableItem e) => e.ItemId == bot.UniqueId).SingleOrDefault();
        if (tableRow == null)
        {
            return;
        }
        // Bindings are released before the row goes, so the removed cells are not left bound.
        UnbindTableRow(tableRow);
        _botsTable.RemoveItem(tableRow.item.ItemId);
        // Refreshes every remaining row after the removal.
        _botsTable.UpdateAllItems();
    }

    /// <summary>
    /// Mirror of the bindings made in AddBotItem: cell 5 itself, plus the editing info of cells 4,
    /// 7, 8 and 6.
    /// </summary>
    private void UnbindTableRow(TableRow item)
    {
        base.Unbind(item.cells[5]);
        base.Unbind(item.cells[4].QuickTableEditingInfo);
        base.Unbind(item.cells[7].QuickTableEditingInfo);
        base.Unbind(item.cells[8].QuickTableEditingInfo);
        base.Unbind(item.cells[6].QuickTableEditingInfo);
    }

    /// <summary>
    /// Unbinds every existing row while the rows can still be reached through RowsArray, since
    /// ClearAll drops them, and then adds one row per bot with drawing suspended.
    /// </summary>
    private void RecalculateBotsUI()
    {
        foreach (TableRow row in _botsTable.RowsArray)
        {
            UnbindTableRow(row);
        }
        _botsTable.SuspendDrawing = true;
        _botsTable.ClearAll();
        // Bots was just assigned by the setter; a null value throws here.
        foreach (XabstractCopyTradingModel bot in Bots!)
        {
            AddBotItem(bot);
        }
        _botsTable.SuspendDrawing = false;
    }

    /// <summary>
    /// Prepares the context menu for the selected bot, or for none. With no selection, the switch
    /// item is hidden and copy and delete are disabled, but the edit item stays enabled and gets a
    /// parameter holding a null bot.
    /// </summary>
    internal void OnBotItemSelected()
    {
        XabstractCopyTradingModel xabstractCopyTradingModel = _botsTable.GetSelectedItems<XabstractCopyTradingModel>().FirstOrDefault();
        _switchToLocalCopyTradingMenuItem.Visible = xabstractCopyTradingModel != null;
        if (xabstractCopyTradingModel != null)
        {
            // The caption reflects the action to take: "DISABLE" for an active bot, "ENABLE" for
            // an inactive one.
            _switchToLocalCopyTradingMenuItem.Text = (xabstractCopyTradingModel.IsActive ? loc._("DISABLE", null, LocalizationGroup) : loc._("ENABLE", null, LocalizationGroup));
            _switchToLocalCopyTradingMenuItem.CommandParameter = new TableCommandParameters(_botsTable, null, xabstractCopyTradingModel);
        }
        _editXPInDashboardMenuItem.CommandParameter = new TableCommandParameters(_botsTable, null, xabstractCopyTradingModel);
        _copyXPCodeMenuItem.Enabled = xabstractCopyTradingModel != null;
        _copyXPCodeMenuItem.CommandParameter = new TableCommandParameters(_botsTable, null, xabstractCopyTradingModel);
        _deleteXPCopyTradingMenuItem.Enabled = xabstractCopyTradingModel != null;
        _deleteXPCopyTradingMenuItem.CommandParameter = new TableCommandParameters(_botsTable, null, xabstractCopyTradingModel);
    }

    /// <summary>
    /// Marks the log toolbar background dirty so the changed date text is painted; the stop
    /// picker's callback does the same.
    /// </summary>
    private void CustomStartDatePicker_OnDrawDateTimePicker()
    {
        _logToolbar.BGisDirty();
    }

    private void CustomStopDatePicker_OnDrawDateTimePicker()
    {
        _logToolbar.BGisDirty();
    }

    /// <summary>
    /// Runs when a whole log collection is bound. It removes and unbinds the row of each item in
    /// the previous LogItems, refreshes the table, and then returns one new table item per event,
    /// built by AddLogItem. An empty collection yields an empty list.
    /// </summary>
    private object OnLogItemsChanged(ObservableCollection<LocalCopyTradingLoggerEvent> e)
    {
        if (LogItems != null)
        {
            foreach (global::LocalCopyTradingPanel.Misc.LocalCopyTradingLogTableItem logItem in LogItems)
            {
                TableRow tableRow = _logsTable.RemoveItem(logItem.ItemId);
                UnbindLogsTableRow(tableRow);
            }
            _logsTable.UpdateAllItems();
        }
        return e.Select(AddLogItem).ToList();
    }

    /// <summary>
    /// Per-item factory for the "logs" binding: anything other than a logger event yields null and
    /// adds no row.
    /// </summary>
    private object? OnLogItemsChanged(object? e)
    {
        LocalCopyTradingLoggerEvent? loggerEvent;
        if ((loggerEvent = e as LocalCopyTradingLoggerEvent) == null)
        {
            return null;
        }
        return AddLogItem(loggerEvent);
    }

    /// <summary>
    /// Adds a row for one event and returns its table item so the caller can track it in LogItems.
    /// </summary>
    private global::LocalCopyTradingPanel.Misc.LocalCopyTradingLogTableItem AddLogItem(LocalCopyTradingLoggerEvent e)
    {
        global::LocalCopyTradingPanel.Misc.LocalCopyTradingLogTableItem localCopyTradingLogTableItem = new global::LocalCopyTradingPanel.Misc.LocalCopyTradingLogTableItem(e);
        TableRow tableRow = _logsTable.AddItem((TableItem)(object)localCopyTradingLogTableItem);
        tableRow.cells[3].ReadOnly = false;
        tableRow.cells[3].QuickTableEditingInfo = new TableEditingInfo
        {
            ControlType = ControlType.Button,
            IsDrawControl = (e.OrderRequestParameters != null)
        };
        base.Bind(tableRow.cells[3].QuickTableEditingInfo, "command", "openOeCommand").ApplyValue();
        return localCopyTradingLogTableItem;
    }

    /// <summary>
    /// Releases the single binding that AddLogItem makes on a log row.
    /// </summary>
    private void UnbindLogsTableRow(TableRow e)
    {
        base.Unbind(e.cells[3].QuickTableEditingInfo);
    }
}
