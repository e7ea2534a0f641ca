/*
 * Shows saved orders as a grouped table with inline editors on each row and bulk-edit buttons on
 * group rows, plus toolbar buttons and a context menu. Every control forwards user actions to
 * view-model commands that `BindContext` binds by name. `Initialize` builds the controls and
 * `BindContext` wires them. `SetSavedOrdersManager` then subscribes to the manager's add, update
 * and delete events, which insert, refresh or remove single rows, while `PopulateTable` rebuilds
 * every row from the manager's list. `SavedOrdersManager` must be set before `PopulateTable`,
 * group formatting, menu opening or `Dispose`, because each of them dereferences it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.BusinessLayer.DataBinding.Extensions;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Table;
using OrderEntryPanel.Integration;
using OrderEntryPanel.ViewModels;

namespace OrderEntryPanel.Views;

public class MultipleOrderEntryView : RegularOrderEntryView
{
    #region Initialization

    /// <summary>
    /// Each button controller wraps one element id in the window's browser. Its visibility, enabled
    /// state and command come from the bindings in `BindContext`.
    /// </summary>
    private ButtonViewController addBtnController;
    private ButtonViewController deleteBtnController;
    private ButtonViewController sendAllBtnController;
    private ButtonViewController saveBtnController;
    private ButtonViewController cancelBtnController;

    /// <summary>
    /// Forwards to the table, so it may only be set after `Initialize` has created `OrdersTable`.
    /// </summary>
    internal string NoDataGlyph
    {
        set => OrdersTable.NoDataGlyph = value;
    }

    /// <summary>
    /// Stays null until `Initialize` runs; the table's row template is `SavedOrdersRow`.
    /// </summary>
    internal Table? OrdersTable { get; private set; }
    /// <summary>
    /// Source of the orders and groups shown. Replace it through `SetSavedOrdersManager` so the
    /// event subscriptions move with it; assigning the property directly leaves the old handlers
    /// attached.
    /// </summary>
    internal SavedOrdersManager? SavedOrdersManager { get; set; }

    /// <summary>
    /// The menu items are created once in `Initialize` and reconfigured from the current selection
    /// by `FillMenuItems` each time the context menu opens.
    /// </summary>
    private NativeMenuItem sendOrderItem;
    private NativeMenuItem deleteOrdersItem;
    private NativeMenuItem groupsItem;
    private NativeMenuItem createGroupItem;
    private NativeMenuItem removeFromGroupItem;
    private NativeMenuItem moveToGroupItem;
    private NativeMenuItem renameGroupItem;
    private NativeMenuItem ungroupItem;
    private NativeMenuItem deleteGroupsItem;
    /// <summary>
    /// Editors for group rows, one per column. They are kept as fields so `BindContext` can bind
    /// each one to its command.
    /// </summary>
    private TableEditingInfo sideInfo;
    private TableEditingInfo quantityInfo;
    private TableEditingInfo priceInfo;
    private TableEditingInfo triggerPriceInfo;
    private TableEditingInfo selectionInfo;
    private TableEditingInfo deleteGroupInfo;
    /// <summary>
    /// Set by `Localize` and returned by `FormatGroup` for orders that have no group.
    /// </summary>
    private string unspecifiedGroupText;

    public override void Initialize(INativeWindow window)
    {
        // The base view is initialized first, before this view creates its own controls in the
        // same window.
        base.Initialize(window);

        addBtnController = new ButtonViewController(window.Browser, "add-btn");
        addBtnController.Initialize();
        addBtnController.Populate();

        deleteBtnController = new ButtonViewController(window.Browser, "delete-btn");
        deleteBtnController.Initialize();
        deleteBtnController.Populate();

        sendAllBtnController = new ButtonViewController(window.Browser, "send-all-btn");
        sendAllBtnController.Initialize();
        sendAllBtnController.Populate();

        saveBtnController = new ButtonViewController(window.Browser, "save-btn");
        saveBtnController.Initialize();
        saveBtnController.Populate();

        cancelBtnController = new ButtonViewController(window.Browser, "cancel-btn");
        cancelBtnController.Initialize();
        cancelBtnController.Populate();

        // Rows are grouped by the value in column 15, which `FormatGroup` turns into a display
        // name, and sorted by column 0. Group rows start expanded.
        OrdersTable = new Table(window.CreateRenderingControl("orders-table"), window.ClipboardManager);
        OrdersTable.Initialize(new SavedOrdersRow(), null);
        OrdersTable.GroupIndex = 15;
        OrdersTable.DefaultExpandGroupRow = true;
        OrdersTable.SortIndex = 0;
        sendOrderItem = new NativeMenuItem();
        deleteOrdersItem = new NativeMenuItem();
        groupsItem = new NativeMenuItem();
        createGroupItem = new NativeMenuItem();
        removeFromGroupItem = new NativeMenuItem();
        // A submenu with an empty list, rebuilt by `FillMenuItems` every time the menu opens.
        moveToGroupItem = new NativeMenuItem() { ClickType = NativeMenuClickType.SubMenu, Items = [] };
        renameGroupItem = new NativeMenuItem();
        ungroupItem = new NativeMenuItem();
        deleteGroupsItem = new NativeMenuItem();
        groupsItem.Items = [createGroupItem, removeFromGroupItem, moveToGroupItem, new NativeMenuSeparator(), renameGroupItem, ungroupItem
            , deleteGroupsItem];
        OrdersTable.ContextMenuItems.Add(sendOrderItem);
        OrdersTable.ContextMenuItems.Add(deleteOrdersItem);
        OrdersTable.ContextMenuItems.Add(new NativeMenuSeparator());
        OrdersTable.ContextMenuItems.Add(groupsItem);
        // The group actions depend on the selection, so the items are refreshed just before the
        // menu is shown.
        OrdersTable.ContextMenuReady += Table_ContextMenuReady;
        // Before editing the time-in-force cell (column 8) or the side cell (column 3), the editor
        // receives a `SelectItem` that wraps the saved order's raw enum. That lets the selector
        // match it against its items, whose values are `TimeInForce` or `Side`. Other columns pass
        // the displayed value through unchanged.
        OrdersTable.ProcessCellValueBeforeEdit += (cell, row) =>
        {
            var columnIndex = row.cells.IndexOf(cell);
            if (columnIndex == 8)
            {
                var tif = ((SavedOrdersRow)row.item).SavedOrder.TimeInForce;
                return new SelectItem(string.Empty, tif);
            }
            else if (columnIndex == 3)
            {
                var side = ((SavedOrdersRow)row.item).SavedOrder.Side;
                return new SelectItem(string.Empty, side);
            }
            else
                return cell.Value;
        };
        // Turns a group key into a header text. `NoGroupId` becomes the localized "Unspecified".
        // Any other id is looked up among the manager's groups, and the raw id is shown if no
        // group has that `UniqueId`.
        OrdersTable.FormatGroup += (e) =>
        {
            if (e == SavedOrderConstants.NoGroupId)
            {
                return unspecifiedGroupText;
            }
            else
            {
                var group = SavedOrdersManager.Groups.FirstOrDefault(g => g.UniqueId == e);
                return group?.ToString() ?? e;
            }
        };
        // Supplies each group-row cell: a label on the side button, a hint on the quantity and
        // price buttons, and the state of the checkbox in column 12. The checkbox is checked only
        // when every row of the group is selected. For example, a group of three rows with two
        // selected gives false.
        OrdersTable.GetValueForGroupRowEditingInfo += (e, index) =>
        {
            return index switch
            {
                3 => loc._("SIDE", null, "OrderEntry").ToUpper(),
                5 => loc._("APPLY THE PRICE TO ALL THE ORDERS ABOVE", null, "OrderEntry"),
                6 => loc._("APPLY THE PRICE TO ALL THE ORDERS ABOVE", null, "OrderEntry"),
                7 => loc._("APPLY THE PRICE TO ALL THE ORDERS ABOVE", null, "OrderEntry"),
                12 => GetRowsOfGroup(e.GroupValue).All(i => i.IsSelected),
                _ => null
            };
        };
        // Group-row editors appear only when a group has at least two rows, so a single-order
        // group shows none.
        OrdersTable.AllowGroupRowEditingInfo += (e, index) => e.ChildRows.Count > 1;
        // The Delete key goes through the same command as the Delete menu item, applied to the
        // current selection.
        OrdersTable.DeletePressed += () => DeleteSelectedOrders(OrdersTable.GetSelectedItems<SavedOrder>());

        OrdersTable.columns[13].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;

        // Columns 3, 5, 6 and 7 become buttons that apply one change to the whole group, column 12
        // a group checkbox and column 14 a bin button.
        OrdersTable.GroupRowCellsEditingInfo[3] = sideInfo = new TableEditingInfo() { ControlType = ControlType.Button };
        OrdersTable.GroupRowCellsEditingInfo[5] = quantityInfo = new TableEditingInfo() { ControlType = ControlType.Button };
        OrdersTable.GroupRowCellsEditingInfo[6] = priceInfo = new TableEditingInfo() { ControlType = ControlType.Button };
        OrdersTable.GroupRowCellsEditingInfo[7] = triggerPriceInfo = new TableEditingInfo() { ControlType = ControlType.Button };
        OrdersTable.GroupRowCellsEditingInfo[12] = selectionInfo = new TableEditingInfo() { ControlType = ControlType.CheckBox };
        OrdersTable.GroupRowCellsEditingInfo[14] = deleteGroupInfo = new TableEditingInfo
        { ControlType = ControlType.Button, OnlyImageForButton = true, ButtonGlyph = StandardGlyphs.BIN };
    }

    protected override void BindContext()
    {
        base.BindContext();

        // While `ModifyingOrder` is null only the place-order button shows. While an order is
        // being edited, Save and Cancel replace it.
        Bind(placeOrderButtonViewController, "Visible", "ModifyingOrder").WithConvertor(new ValueConverter<SavedOrder>(e => e == null)).ApplyValue();
        Bind(saveBtnController, "Visible", "ModifyingOrder").WithConvertor(new ValueConverter<SavedOrder>(e => e != null)).ApplyValue();
        Bind(cancelBtnController, "Visible", "ModifyingOrder").WithConvertor(new ValueConverter<SavedOrder>(e => e != null)).ApplyValue();

        // `ApplyValue` pushes the current view-model value right away, so each control starts in
        // the correct state without waiting for a change notification.
        Bind(addBtnController, "Enabled", "CanAddOrder").ApplyValue();
        Bind(addBtnController, "Command", "ToggleOeCommand").ApplyValue();

        // The delete button's `Hidden` state depends on two view-model properties. It is bound to
        // both through the same converter, so a change to either one re-evaluates it.
        Bind(deleteBtnController, "Hidden", "ModifyingOrder").WithConvertor(new DeleteButtonStateConverter()).ApplyValue();
        Bind(deleteBtnController, "Hidden", "SelectedOrders").WithConvertor(new DeleteButtonStateConverter()).ApplyValue();
        Bind(deleteBtnController, "Command", "RemoveOrderCommand").ApplyValue();

        // The same two-property pattern applies to the Send All button. Its text also follows
        // `SelectedOrders` through its own converter.
        Bind(sendAllBtnController, "Hidden", "ModifyingOrder").WithConvertor(new SendAllButtonStateConverter()).ApplyValue();
        Bind(sendAllBtnController, "Hidden", "SelectedOrders").WithConvertor(new SendAllButtonStateConverter()).ApplyValue();
        Bind(sendAllBtnController, "Text", "SelectedOrders").WithConvertor(new SendAllButtonTextConverter()).ApplyValue();
        Bind(sendAllBtnController, "Command", "SubmitCommand").ApplyValue();

        // These commands receive their `CommandParameter` from `FillMenuItems` (menu items) or
        // from the table (group-row editors).
        Bind(sendOrderItem, "Command", "SendOrderCommand").ApplyValue();
        Bind(deleteOrdersItem, "Command", "RemoveOrderCommand").ApplyValue();
        Bind(createGroupItem, "Command", "CreateGroupCommand").ApplyValue();
        Bind(removeFromGroupItem, "Command", "ExcludeFromGroupCommand").ApplyValue();
        Bind(renameGroupItem, "Command", "RenameGroupCommand").ApplyValue();
        Bind(ungroupItem, "Command", "UngroupCommand").ApplyValue();
        Bind(deleteGroupsItem, "Command", "RemoveGroupCommand").ApplyValue();
        Bind(sideInfo, "Command", "ReverseSideCommand").ApplyValue();
        Bind(quantityInfo, "Command", "ChangeQuantityCommand").ApplyValue();
        Bind(priceInfo, "Command", "ChangePriceCommand").ApplyValue();
        Bind(triggerPriceInfo, "Command", "ChangeTriggerPriceCommand").ApplyValue();
        Bind(selectionInfo, "Command", "SelectGroupCommand").ApplyValue();
        // The bin button on a group row and the "Delete groups" menu item share
        // `RemoveGroupCommand`.
        Bind(deleteGroupInfo, "Command", "RemoveGroupCommand").ApplyValue();
    }

    /// <summary>
    /// Rebuilds the table from the manager. `RemoveOrder` first unbinds the editors of every row
    /// that matches a managed order, then `ClearAll` empties the table. The group expand state is
    /// saved before clearing, and drawing is suspended so rows are not redrawn one at a time.
    /// </summary>
    public void PopulateTable()
    {
        foreach (var item in SavedOrdersManager.SavedOrders)
        {
            RemoveOrder(item);
        }

        OrdersTable.SaveGroupsState();
        OrdersTable.SuspendDrawing = true;
        OrdersTable.ClearAll();

        // Keeps the current selection across the rebuild by matching `UniqueId`. If the binding
        // context is not a `MultipleOrderEntryViewModel`, the set stays empty and every row comes
        // back unselected.
        var selectedIds = new HashSet<string>();
        if (BindingContext is MultipleOrderEntryViewModel multipleOrderEntryViewModel)
        {
            selectedIds = new HashSet<string>(multipleOrderEntryViewModel.SelectedOrders.Select(x => x.UniqueId));
        }

        foreach (var order in SavedOrdersManager.SavedOrders)
        {
            AddOrder(order, selectedIds.Contains(order.UniqueId));
        }

        // Grouping and sorting are applied once after the bulk add rather than per row.
        OrdersTable.Regroup();
        OrdersTable.Resort();
        OrdersTable.SuspendDrawing = false;
    }

    /// <summary>
    /// Unsubscribes from the previous manager before swapping, so the old manager no longer drives
    /// this table. Passing the same manager again does not create duplicate handlers. The argument
    /// must not be null.
    /// </summary>
    internal void SetSavedOrdersManager(SavedOrdersManager savedOrdersManager)
    {
        if (SavedOrdersManager is not null)
        {
            SavedOrdersManager.OrderSavedEvent -= OnSavedOrderAdded;
            SavedOrdersManager.OrderUpdatedEvent -= OnSavedOrderChanged;
            SavedOrdersManager.OrderDeletedEvent -= OnSavedOrderRemoved;
        }

        SavedOrdersManager = savedOrdersManager;

        SavedOrdersManager.OrderSavedEvent += OnSavedOrderAdded;
        SavedOrdersManager.OrderUpdatedEvent += OnSavedOrderChanged;
        SavedOrdersManager.OrderDeletedEvent += OnSavedOrderRemoved;
    }

    public override void Localize()
    {
        base.Localize();
        // The base text of the place-order button is overridden with "Send All" for this view.
        placeOrderButtonViewController.Text = loc._("Send All", null, "OrderEntry");
        addBtnController.Tooltip = loc._("Add Row", null, "OrderEntry");
        deleteBtnController.Text = loc._("Delete Row", null, "OrderEntry");
        sendOrderItem.Text = loc._("Send order", null, "OrderEntry");
        groupsItem.Text = loc._("Groups", null, "OrderEntry");
        createGroupItem.Text = loc._("Create group", null, "OrderEntry");
        removeFromGroupItem.Text = loc._("Exclude from group", null, "OrderEntry");
        moveToGroupItem.Text = loc._("Move to group", null, "OrderEntry");
        renameGroupItem.Text = loc._("Rename group", null, "OrderEntry");
        ungroupItem.Text = loc._("Ungroup", null, "OrderEntry");
        // Localized here because `FormatGroup` reads it for ungrouped orders.
        unspecifiedGroupText = loc._("Unspecified", null, "OrderEntry");
        OrdersTable.NoDataMessage = loc._("Empty Saved Orders", null, "OrderEntry");
        OrdersTable.NoDataComment = loc._("Add Order using '+' button", null, "OrderEntry");
    }

    /// <summary>
    /// Requires `SavedOrdersManager` to be set, since its events are detached here.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();

        SavedOrdersManager.OrderSavedEvent -= OnSavedOrderAdded;
        SavedOrdersManager.OrderUpdatedEvent -= OnSavedOrderChanged;
        SavedOrdersManager.OrderDeletedEvent -= OnSavedOrderRemoved;

        addBtnController.Dispose();
        deleteBtnController.Dispose();
        sendAllBtnController.Dispose();
        OrdersTable.Dispose();
    }

    /// <summary>
    /// Adds one row with inline editors. A symbol or account in the `Fake` state is first swapped
    /// for the instance `Core` resolves from its `CreateInfo()`. Each editor is bound to a
    /// view-model command. Cells whose data is missing (no symbol, NaN tick size, no allowed TIFs)
    /// keep the table's default read-only setting.
    /// </summary>
    private void AddOrder(SavedOrder savedOrder, bool isSelected = true)
    {
        if (savedOrder?.Symbol?.State == BusinessObjectState.Fake)
        {
            savedOrder.Symbol = Core.Instance.GetSymbol(savedOrder.Symbol.CreateInfo());
        }

        if (savedOrder?.Account?.State == BusinessObjectState.Fake)
        {
            savedOrder.Account = Core.Instance.GetAccount(savedOrder.Account.CreateInfo());
        }

        var row = OrdersTable.AddItem(new SavedOrdersRow(savedOrder) { IsSelected = isSelected })!;

        // The item values are `Side` enums, and the initial selection is the item whose value
        // equals the order's side.
        var sideItems = new List<SelectItem>()
        {
            new(loc._("Buy", null, "OrderEntry"), Side.Buy),
            new(loc._("Sell", null, "OrderEntry"), Side.Sell)
        };

        row.cells[3].ReadOnly = false;
        row.cells[3].QuickTableEditingInfo = new TableEditingInfo()
        {
            ControlType = ControlType.CustomSettingItem,
            Settings = new SettingItemSelectorLocalized(string.Empty, sideItems.FirstOrDefault(i => (Side)i.Value == savedOrder.Side), sideItems)
        };
        Bind(row.cells[3].QuickTableEditingInfo, "Command", "ChangeSideCommand").ApplyValue();

        // The quantity editor is attached only when the symbol is known. Its step is the symbol's
        // MinLot, and the decimal places follow from it. For example, a MinLot of 0.01 gives a
        // step of 0.01 shown with 2 decimals.
        if (savedOrder.Symbol is not null)
        {
            row.cells[5].ReadOnly = false;
            row.cells[5].QuickTableEditingInfo = new TableEditingInfo()
            {
                ControlType = ControlType.CustomSettingItem,
                Settings = new SettingItemDouble(string.Empty, default, 0)
                {
                    Increment = savedOrder.Symbol.MinLot,
                    DecimalPlaces = CoreMath.GetValuePrecision((decimal)savedOrder.Symbol.MinLot),
                    UseTradingNumeric = true,
                }
            };
            Bind(row.cells[5].QuickTableEditingInfo, "Command", "ChangeQuantityCommand").ApplyValue();
        }

        // The price editor needs a tick size that is not NaN. Its step and decimal places come
        // from the tick size; for example, 0.25 gives a step of 0.25 with 2 decimals.
        if (savedOrder.Symbol is not null && !double.IsNaN(savedOrder.Symbol.TickSize))
        {
            row.cells[6].ReadOnly = false;
            row.cells[6].QuickTableEditingInfo = new TableEditingInfo()
            {
                ControlType = ControlType.CustomSettingItem,
                Settings = new SettingItemDouble(string.Empty, default, 0)
                {
                    Increment = savedOrder.Symbol.TickSize,
                    DecimalPlaces = CoreMath.GetValuePrecision((decimal)savedOrder.Symbol.TickSize),
                    UseTradingNumeric = true,
                }
            };
            Bind(row.cells[6].QuickTableEditingInfo, "Command", "ChangePriceCommand").ApplyValue();
        }

        // The trigger-price editor uses the same tick-size step as the price editor.
        if (savedOrder.Symbol is not null && !double.IsNaN(savedOrder.Symbol.TickSize))
        {
            row.cells[7].ReadOnly = false;
            row.cells[7].QuickTableEditingInfo = new TableEditingInfo()
            {
                ControlType = ControlType.CustomSettingItem,
                Settings = new SettingItemDouble(string.Empty, default, 0)
                {
                    Increment = savedOrder.Symbol.TickSize,
                    DecimalPlaces = CoreMath.GetValuePrecision((decimal)savedOrder.Symbol.TickSize),
                    UseTradingNumeric = true,
                }
            };
            Bind(row.cells[7].QuickTableEditingInfo, "Command", "ChangeTriggerPriceCommand").ApplyValue();
        }

        // Options come from the order type's allowed TIFs, each labelled by `Format` with a
        // default `DateTime`. If `OrderType` or its list is null, the cell gets no editor.
        if (savedOrder.OrderType?.AllowedTifs is not null)
        {
            var tifItems = savedOrder.OrderType.AllowedTifs.Select(e => new SelectItem(e.Format(default(DateTime)), e)).ToList();
            row.cells[8].ReadOnly = false;
            row.cells[8].QuickTableEditingInfo = new TableEditingInfo()
            {
                ControlType = ControlType.CustomSettingItem,
                Settings = new SettingItemSelectorLocalized(string.Empty, tifItems.FirstOrDefault(i => (TimeInForce)i.Value == savedOrder.TimeInForce), tifItems)
            };
            Bind(row.cells[8].QuickTableEditingInfo, "Command", "ChangeTimeInForceCommand").ApplyValue();
        }

        // The selection checkbox, send button and bin button are attached to every row, whatever
        // the symbol.
        row.cells[12].ReadOnly = false;
        row.cells[12].QuickTableEditingInfo = new TableEditingInfo()
        {
            ControlType = ControlType.CheckBox
        };
        Bind(row.cells[12].QuickTableEditingInfo, "Command", "SelectItemCommand").ApplyValue();

        row.cells[13].ReadOnly = false;
        row.cells[13].QuickTableEditingInfo = new TableEditingInfo()
        {
            ControlType = ControlType.Button
        };
        Bind(row.cells[13].QuickTableEditingInfo, "Command", "SendOrderCommand").ApplyValue();

        row.cells[14].ReadOnly = false;
        row.cells[14].QuickTableEditingInfo = new TableEditingInfo()
        {
            ControlType = ControlType.Button,
            OnlyImageForButton = true,
            ButtonGlyph = StandardGlyphs.BIN
        };
        Bind(row.cells[14].QuickTableEditingInfo, "Command", "RemoveOrderCommand").ApplyValue();

        // Runs last so the NaN checks can lock the price cells again. For example, an order whose
        // `Price` is NaN ends up with column 6 read-only even though a price editor was attached.
        UpdateRow(row, savedOrder);
    }

    /// <summary>
    /// Orders added by the manager arrive selected. Regrouping places the new row under its group.
    /// </summary>
    private void OnSavedOrderAdded(object? sender, SavedOrder savedOrder)
    {
        AddOrder(savedOrder, true);

        OrdersTable.Regroup();
        OrdersTable.UpdateAllItems(true);
    }

    /// <summary>
    /// Finds the row by `UniqueId`, not by reference. `SingleOrDefault` throws if two rows share an
    /// id, and the method returns quietly if none matches. Editor bindings are removed before the
    /// row so they do not outlive it.
    /// </summary>
    private void RemoveOrder(SavedOrder savedOrder)
    {
        var matchingRow = OrdersTable.GetRows<SavedOrdersRow>(e => e.SavedOrder.UniqueId == savedOrder.UniqueId).SingleOrDefault();

        if (matchingRow is null)
            return;

        Unbind(matchingRow.cells[3].QuickTableEditingInfo);
        Unbind(matchingRow.cells[5].QuickTableEditingInfo);
        Unbind(matchingRow.cells[6].QuickTableEditingInfo);
        Unbind(matchingRow.cells[7].QuickTableEditingInfo);
        Unbind(matchingRow.cells[8].QuickTableEditingInfo);
        Unbind(matchingRow.cells[12].QuickTableEditingInfo);
        Unbind(matchingRow.cells[13].QuickTableEditingInfo);
        Unbind(matchingRow.cells[14].QuickTableEditingInfo);
        OrdersTable.RemoveItem(matchingRow.item.ItemId);
        OrdersTable.Regroup();
        OrdersTable.UpdateAllItems(true);
    }

    /// <summary>
    /// Derives every menu item's state from the selected rows. Ungrouped orders are left out of the
    /// group logic, so `singleGroupId` is set when the grouped part of the selection lies in
    /// exactly one group. For example, A in g1 plus an ungrouped B gives `singleGroupId` g1: rename
    /// is enabled, and g1 is missing from "Move to group".
    /// </summary>
    private void FillMenuItems()
    {
        var selectedOrders = OrdersTable.GetSelectedItems<SavedOrder>();
        var singleOrder = selectedOrders.Count == 1 ? selectedOrders[0] : null;
        var groupedOrders = selectedOrders.Where(e => e.SavedGroupId != SavedOrderConstants.NoGroupId).ToList();
        var distinctSavedGroupIds = groupedOrders.Select(e => e.SavedGroupId).Distinct().ToList();
        var singleGroupId = distinctSavedGroupIds.Count == 1 ? distinctSavedGroupIds[0] : null;

        sendOrderItem.Enabled = singleOrder != null;
        sendOrderItem.CommandParameter = new TableCommandParameters(OrdersTable, null, singleOrder);

        deleteOrdersItem.Enabled = selectedOrders.Count > 0;
        deleteOrdersItem.CommandParameter = new TableCommandParameters(OrdersTable, null, selectedOrders);
        deleteOrdersItem.Text = loc._("Delete", null, "OrderEntry");
        if (selectedOrders.Count > 1)
            deleteOrdersItem.Text += $" ({selectedOrders.Count})";

        createGroupItem.Enabled = selectedOrders.Count > 0;
        createGroupItem.CommandParameter = new TableCommandParameters(OrdersTable, null, selectedOrders);

        removeFromGroupItem.Enabled = groupedOrders.Count > 0;
        removeFromGroupItem.CommandParameter = new TableCommandParameters(OrdersTable, null, groupedOrders);

        // The submenu items from the previous opening are unbound before being cleared, so command
        // bindings do not build up across openings.
        foreach (var item in moveToGroupItem.Items)
        {
            Unbind(item);
        }

        moveToGroupItem.Items.Clear();

        foreach (var group in SavedOrdersManager!.Groups)
        {
            if (singleGroupId == group.UniqueId)
                continue;

            // The parameter pairs the target group with the whole selection, including ungrouped
            // orders.
            var subMenuItem = new NativeMenuItem { Text = group.ToString(), CommandParameter = new TableCommandParameters(OrdersTable, null, (group, selectedOrders)) };
            Bind(subMenuItem, "Command", "MoveToGroupCommand").ApplyValue();
            moveToGroupItem.Items.Add(subMenuItem);
        }

        moveToGroupItem.Enabled = moveToGroupItem.Items.Count > 0;

        // Rename works on one group only, so it is enabled just when `singleGroupId` is set.
        renameGroupItem.Enabled = singleGroupId != null;
        renameGroupItem.CommandParameter = new TableCommandParameters(OrdersTable, null, singleGroupId);

        ungroupItem.Enabled = groupedOrders.Count > 0;
        ungroupItem.CommandParameter = new TableCommandParameters(OrdersTable, null, distinctSavedGroupIds);

        deleteGroupsItem.Enabled = groupedOrders.Count > 0;
        deleteGroupsItem.CommandParameter = new TableCommandParameters(OrdersTable, null, distinctSavedGroupIds);
        deleteGroupsItem.Text = loc._("Delete groups", null, "OrderEntry");
        if (distinctSavedGroupIds.Count > 1)
            deleteGroupsItem.Text += $" ({selectedOrders.Count})";
    }

    private void Table_ContextMenuReady(NativeContextMenu contextMenu)
    {
        FillMenuItems();
    }

    private void OnSavedOrderRemoved(object? sender, SavedOrder savedOrder)
    {
        RemoveOrder(savedOrder);
    }

    /// <summary>
    /// Updates the row's read-only state, then regroups because the update may have changed the
    /// order's group. Regrouping happens even when no row matches.
    /// </summary>
    private void OnSavedOrderChanged(object? sender, SavedOrder savedOrder)
    {
        var matchingRow = OrdersTable.GetRows<SavedOrdersRow>(e => e.SavedOrder.UniqueId == savedOrder.UniqueId).SingleOrDefault();
        if (matchingRow is not null)
        {
            UpdateRow(matchingRow, savedOrder);
        }

        OrdersTable.Regroup();
        OrdersTable.UpdateAllItems(true);
    }

    /// <summary>
    /// Only the read-only state changes here: price and trigger-price cells are editable only while
    /// the order holds a value that is not NaN for them.
    /// </summary>
    private void UpdateRow(TableRow row, SavedOrder savedOrder)
    {
        row.cells[6].ReadOnly = double.IsNaN(savedOrder.Price);
        row.cells[7].ReadOnly = double.IsNaN(savedOrder.TriggerPrice);
    }

    /// <summary>
    /// Rows without a saved order are excluded. A null result becomes an empty list, and `All` over
    /// an empty list is true.
    /// </summary>
    private IList<SavedOrdersRow> GetRowsOfGroup(string groupId)
    {
        return OrdersTable.GetTableItems<SavedOrdersRow>(e => e.SavedOrder != null && e.SavedOrder.SavedGroupId == groupId) ?? new List<SavedOrdersRow>();
    }

    /// <summary>
    /// Routes through the delete menu item's bound command with the given orders. This overwrites
    /// its parameter, which `FillMenuItems` sets again the next time the menu opens.
    /// </summary>
    private void DeleteSelectedOrders(IEnumerable<SavedOrder>? orders)
    {
        deleteOrdersItem.CommandParameter = new TableCommandParameters(OrdersTable, null, orders);
        deleteOrdersItem.TryExecuteCommand(deleteOrdersItem.Command, deleteOrdersItem.CommandParameter);
    }

    #endregion
}
