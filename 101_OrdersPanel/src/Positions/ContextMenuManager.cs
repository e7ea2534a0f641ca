/*
 * Builds and drives the right-click menu of a positions table, through which the user closes
 * positions, cancels their orders, opens position properties, closes by order type and edits or
 * removes stop-loss and take-profit. Initialize creates every menu item once, attaches them to the
 * table's ContextMenuItems and subscribes to the table's mouse and selection events; it must run
 * before OnShowContextMenu, which dereferences the item fields. OnShowContextMenu recomputes each
 * item's Enabled flag from the selection, the trading status and the rules manager, and rebuilds
 * the SL/TP submenu for the first selected position. Most handlers read the current selection,
 * show a confirmation through Application.Instance.Notifications and call PositionActions only
 * when the answer is Yes. A double-click on a row opens the position properties plugin when
 * IsAllowDoubleClickAction is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OrdersPanel.Common;
using OrdersPanel.Positions.Extensions;
using PositionOperations;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OrdersPanel.Positions;

/// <summary>
/// Holds menu items that Initialize builds once and that every later menu show reuses; the table
/// given to the constructor is the only source of selection state.
/// </summary>
public class ContextMenuManager : IContextMenuManager
{
    private const string CONFIRM_ORDER_PLACEMENT_MODIFICATION = "ConfirmOrderPlacement";

    private const string CONFIRM_ORDER_POSITION_MODIFICATION = "ConfirmOrderPositionModification";

    private const string CONFIRM_POSITION_REVERSING = "ConfirmPositionReversing";

    /// <summary>
    /// Added straight to the table's top-level menu; OnShowContextMenu enables it only for a single
    /// selection whose account and symbol allow opening or modifying trades.
    /// </summary>
    private NativeMenuItem PositionPropertiesMenuItem;

    /// <summary>
    /// Top-level close-by-order item whose submenu entries each call CloseByOrderType with a fixed
    /// type code.
    /// </summary>
    internal NativeMenuItem NativeClosePartiallyOrder;

    /// <summary>
    /// Initialize leaves its Items empty; OnShowContextMenu replaces them each time the item ends
    /// up enabled.
    /// </summary>
    private NativeMenuItem StopLossTakeProfitMenu;

    /// <summary>
    /// Parent of the selected, symbol, account and all close items, created hidden. The same
    /// CloseSelected object is also added to the top-level menu, so it appears in two places.
    /// </summary>
    private NativeMenuItem CloseMenu;

    private NativeMenuItem CloseSelected;

    private NativeMenuItem CloseBySymbol;

    private NativeMenuItem CloseByAccount;

    private NativeMenuItem CloseAll;

    /// <summary>
    /// Parent of the four cancel items, created hidden like its children; its Enabled flag is the
    /// OR of theirs.
    /// </summary>
    private NativeMenuItem CancelMenu;

    private NativeMenuItem CancelSelected;

    private NativeMenuItem CancelBySymbol;

    private NativeMenuItem CancelByAccount;

    private NativeMenuItem CancelAll;

    /// <summary>
    /// Every handler reads the current selection from this table through GetSelectedPositions or
    /// SelectedItems.
    /// </summary>
    private readonly Table _posTable;

    private bool _isAllowDoubleClickAction;

    /// <summary>
    /// Gates posTable_MouseDown; the backing field starts false, so double-clicks do nothing until
    /// a caller sets it.
    /// </summary>
    public bool IsAllowDoubleClickAction
    {
        get
        {
            return _isAllowDoubleClickAction;
        }
        set
        {
            _isAllowDoubleClickAction = value;
        }
    }

    /// <summary>
    /// Only stores the table; no menu item or event handler is attached until Initialize runs.
    /// </summary>
    public ContextMenuManager(Table table)
    {
        _posTable = table;
    }

    /// <summary>
    /// The order of the Add calls below fixes the top-level menu order: close selected, properties,
    /// close by order, SL/TP, close group, cancel group. A second call would subscribe both table
    /// event handlers again.
    /// </summary>
    public void Initialize()
    {
        // Created visible, unlike the grouped close and cancel items that follow.
        CloseSelected = new NativeMenuItem
        {
            Text = loc._(OrdersPanelStrings.SELECTED_POSITIONS, null, OrdersPanelStrings.POSITIONS),
            Action = closeSelected_OnAction
        };
        PositionPropertiesMenuItem = new NativeMenuItem
        {
            Text = loc._(OrdersPanelStrings.PROPERTIES, null, OrdersPanelStrings.POSITIONS),
            Action = openPositionProperties_OnAction
        };
        NativeClosePartiallyOrder = new NativeMenuItem
        {
            Text = loc._(OrdersPanelStrings.CLOSE_BY_ORDER, null, OrdersPanelStrings.POSITIONS)
        };
        StopLossTakeProfitMenu = new NativeMenuItem
        {
            Text = loc._(OrdersPanelStrings.STOP_LOSS_TAKE_PROFIT, null, OrdersPanelStrings.POSITIONS)
        };
        CloseBySymbol = new NativeMenuItem
        {
            Text = loc._(OrdersPanelStrings.ALL_FOR_SYMBOL, null, OrdersPanelStrings.POSITIONS),
            Action = closeAllForSymbol_OnAction,
            Visible = false
        };
        CloseByAccount = new NativeMenuItem
        {
            Text = loc._(OrdersPanelStrings.ALL_FOR_ACCOUNT, null, OrdersPanelStrings.POSITIONS),
            Action = closeAllForAccount_OnAction,
            Visible = false
        };
        CloseAll = new NativeMenuItem
        {
            Text = loc._(OrdersPanelStrings.ALL, null, OrdersPanelStrings.POSITIONS),
            Action = closeAll_OnAction,
            Visible = false
        };
        CloseMenu = new NativeMenuItem
        {
            Text = loc._(OrdersPanelStrings.CLOSE_POSITIONS, null, OrdersPanelStrings.POSITIONS),
            Visible = false
        };
        // The list holds the same instances stored in the fields, so the Enabled flags that
        // OnShowContextMenu sets on those fields show up inside this submenu.
        CloseMenu.Items = new List<NativeMenuItem>
        {
            CloseSelected,
            new NativeMenuSeparator(),
            CloseBySymbol,
            CloseByAccount,
            CloseAll
        };
        // Shares its text key with CancelMenu; inside the submenu it acts on the selected
        // positions only.
        CancelSelected = new NativeMenuItem
        {
            Text = loc._(OrdersPanelStrings.CANCEL_ORDERS, null, OrdersPanelStrings.POSITIONS),
            Action = cancelSelected_OnAction,
            Visible = false
        };
        CancelBySymbol = new NativeMenuItem
        {
            Text = loc._(OrdersPanelStrings.ORDERS_FOR_SYMBOL, null, OrdersPanelStrings.POSITIONS),
            Visible = false,
            Action = cancelAllForSymbol_OnAction
        };
        CancelByAccount = new NativeMenuItem
        {
            Text = loc._(OrdersPanelStrings.ORDERS_FOR_ACCOUNT, null, OrdersPanelStrings.POSITIONS),
            Visible = false,
            Action = cancelAllForAccount_OnAction
        };
        CancelAll = new NativeMenuItem
        {
            Text = loc._(OrdersPanelStrings.ALL_ORDERS, null, OrdersPanelStrings.POSITIONS),
            Action = cancelAll_OnAction,
            Visible = false
        };
        CancelMenu = new NativeMenuItem
        {
            Text = loc._(OrdersPanelStrings.CANCEL_ORDERS, null, OrdersPanelStrings.POSITIONS),
            Visible = false
        };
        CancelMenu.Items = new List<NativeMenuItem>
        {
            CancelSelected,
            new NativeMenuSeparator(),
            CancelBySymbol,
            CancelByAccount,
            CancelAll
        };
        // Added before the close-by-order item, which puts both above it in the menu.
        _posTable.ContextMenuItems.Add(CloseSelected);
        _posTable.ContextMenuItems.Add(PositionPropertiesMenuItem);
        // Every entry ends in CloseByOrderType; the entry after the separator reuses type code 0
        // with multiple set to true.
        NativeClosePartiallyOrder.Items = new List<NativeMenuItem>
        {
            new NativeMenuItem
            {
                Text = loc._(OrdersPanelStrings.SELECTED, null, OrdersPanelStrings.POSITIONS),
                Action = closeBySelected_OnAction
            },
            new NativeMenuItem
            {
                Text = loc._(OrdersPanelStrings.ALL_SAME_INSTRUMENT, null, OrdersPanelStrings.POSITIONS),
                Action = closeBySameInstrument_OnAction
            },
            new NativeMenuItem
            {
                Text = loc._(OrdersPanelStrings.ALL_LONG, null, OrdersPanelStrings.POSITIONS),
                Action = closeByLong_OnAction
            },
            new NativeMenuItem
            {
                Text = loc._(OrdersPanelStrings.ALL_SHORT, null, OrdersPanelStrings.POSITIONS),
                Action = closeByShort_OnAction
            },
            new NativeMenuItem
            {
                Text = loc._(OrdersPanelStrings.ALL_BROKER, null, OrdersPanelStrings.POSITIONS),
                Action = closeByBroker_OnAction
            },
            new NativeMenuItem
            {
                Text = loc._(OrdersPanelStrings.ALL_ACCOUNT, null, OrdersPanelStrings.POSITIONS),
                Action = closeByAccount_OnAction
            },
            new NativeMenuSeparator(),
            new NativeMenuItem
            {
                Text = loc._(OrdersPanelStrings.PROMPT, null, OrdersPanelStrings.POSITIONS),
                Action = closeByPrompt_OnAction
            }
        };
        _posTable.ContextMenuItems.Add(NativeClosePartiallyOrder);
        _posTable.ContextMenuItems.Add(StopLossTakeProfitMenu);
        _posTable.ContextMenuItems.Add(CloseMenu);
        _posTable.ContextMenuItems.Add(CancelMenu);
        // Subscribed last, once the menu is fully built.
        _posTable.SelectionChanged += posTable_SelectionChanged;
        _posTable.MouseDown += posTable_MouseDown;
    }

    /// <summary>
    /// Acts only when exactly one position is selected; a null list, an empty selection or a
    /// multiple selection returns silently.
    /// </summary>
    private void openPositionProperties_OnAction(NativeMenuItem item)
    {
        List<Position> selectedPositions = _posTable.GetSelectedPositions();
        if (selectedPositions == null || selectedPositions.Count != 1)
        {
            return;
        }
        // The marker appends the position Id to a fixed prefix, so each position gets its own
        // marker value.
        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = OrdersPanelStrings.EDIT_POSITION,
            Parameters = new PluginParameters(OrdersPanelStrings.POSITION, selectedPositions[0]),
            Marker = OrdersPanelStrings.POSITION_MARKER + selectedPositions[0].Id
        });
    }

    /// <summary>
    /// Acts on the first selected position only; an empty selection yields null from FirstOrDefault
    /// and nothing is sent.
    /// </summary>
    private void CloseByOrderType(NativeMenuItem item, int type, bool multiple = false)
    {
        Position position = _posTable.GetSelectedPositions().FirstOrDefault();
        if (position != null)
        {
            PositionActions.CloseByOrderType(position, type, multiple);
        }
    }

    /// <summary>
    /// With exactly one position selected, it opens the position properties plugin for that
    /// position and returns without asking. Otherwise it confirms, and on Yes it closes the list
    /// taken at click time.
    /// </summary>
    private void closeSelected_OnAction(NativeMenuItem item)
    {
        List<Position> selectedPositions = _posTable.GetSelectedPositions();
        if (selectedPositions.Count == 1)
        {
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = OrdersPanelStrings.POSITION_PROPERTIES,
                Parameters = new PluginParameters(OrdersPanelStrings.POSITION, selectedPositions.FirstOrDefault())
            });
            return;
        }
        MessageBoxCallback callback = delegate(MessageBoxResult result)
        {
            if (result == MessageBoxResult.Yes)
            {
                PositionActions.ClosePositions(selectedPositions);
            }
        };
        Application.Instance.Notifications.ShowConfirmation(ConfirmationMessages.GetClosePositionsMessage(_posTable), callback, OrdersPanelStrings.CLOSE_CONFIRMATION);
    }

    /// <summary>
    /// First() throws on an empty selection; OnShowContextMenu sets CloseBySymbol.Enabled from
    /// hasSelection, which disables this item when nothing is selected. On Yes it closes every
    /// position of the first selected position's symbol, not only the selected ones.
    /// </summary>
    private void closeAllForSymbol_OnAction(NativeMenuItem item)
    {
        Symbol symbol = _posTable.GetSelectedPositions().First().Symbol;
        MessageBoxCallback callback = delegate(MessageBoxResult result)
        {
            if (result == MessageBoxResult.Yes)
            {
                PositionActions.ClosePositions(symbol);
            }
        };
        Application.Instance.Notifications.ShowConfirmation(OrdersPanelStrings.CLOSE_ALL_PREFIX + symbol.Name + OrdersPanelStrings.QUESTION_SUFFIX, callback, OrdersPanelStrings.CLOSE_CONFIRMATION);
    }

    /// <summary>
    /// Same pattern as the symbol variant, keyed on the first selected position's account. The
    /// account is written into the message through string interpolation.
    /// </summary>
    private void closeAllForAccount_OnAction(NativeMenuItem item)
    {
        Account account = _posTable.GetSelectedPositions().First().Account;
        MessageBoxCallback callback = delegate(MessageBoxResult result)
        {
            if (result == MessageBoxResult.Yes)
            {
                PositionActions.ClosePositions(account);
            }
        };
        INotificator notifications = Application.Instance.Notifications;
        notifications.ShowConfirmation($"{OrdersPanelStrings.CLOSE_ALL_PREFIX}{account}{OrdersPanelStrings.QUESTION_SUFFIX}", callback, OrdersPanelStrings.CLOSE_CONFIRMATION);
    }

    /// <summary>
    /// Needs no selection; on Yes it closes all positions. It is enabled only when positions exist
    /// and trading is allowed.
    /// </summary>
    private void closeAll_OnAction(NativeMenuItem item)
    {
        MessageBoxCallback callback = delegate(MessageBoxResult result)
        {
            if (result == MessageBoxResult.Yes)
            {
                PositionActions.CloseAllPositions();
            }
        };
        Application.Instance.Notifications.ShowConfirmation(ConfirmationMessages.GetCloseAllPositionsMessage(), callback, OrdersPanelStrings.CLOSE_CONFIRMATION);
    }

    /// <summary>
    /// A single selection builds a message from the position Id; a larger selection takes its
    /// message from ConfirmationMessages for the table.
    /// </summary>
    private void cancelSelected_OnAction(NativeMenuItem item)
    {
        List<Position> selectedPositions = _posTable.GetSelectedPositions();
        string text;
        if (selectedPositions.Count == 1)
        {
            text = loc._(OrdersPanelStrings.CANCEL_POSITION_ORDERS_PREFIX + selectedPositions.Single().Id + OrdersPanelStrings.QUESTION_SUFFIX, null, OrdersPanelStrings.POSITIONS);
        }
        else
        {
            text = ConfirmationMessages.GetCancelOrdersMessage(_posTable);
        }
        // The callback captures the list taken when the item was clicked, so a selection change
        // while the dialog is open does not change whose orders get cancelled.
        MessageBoxCallback callback = delegate(MessageBoxResult result)
        {
            if (result == MessageBoxResult.Yes)
            {
                PositionActions.CancelOrders(selectedPositions);
            }
        };
        Application.Instance.Notifications.ShowConfirmation(text, callback, OrdersPanelStrings.CANCEL_CONFIRMATION);
    }

    /// <summary>
    /// Cancel counterpart of closeAllForSymbol_OnAction. It confirms under the cancel title and
    /// cancels orders for the whole symbol of the first selected position.
    /// </summary>
    private void cancelAllForSymbol_OnAction(NativeMenuItem item)
    {
        Symbol symbol = _posTable.GetSelectedPositions().First().Symbol;
        MessageBoxCallback callback = delegate(MessageBoxResult result)
        {
            if (result == MessageBoxResult.Yes)
            {
                PositionActions.CancelOrders(symbol);
            }
        };
        Application.Instance.Notifications.ShowConfirmation(loc._(OrdersPanelStrings.CANCEL_ALL_PREFIX + symbol.Name + OrdersPanelStrings.QUESTION_SUFFIX, null, OrdersPanelStrings.POSITIONS), callback, OrdersPanelStrings.CANCEL_CONFIRMATION);
    }

    /// <summary>
    /// Cancel counterpart of closeAllForAccount_OnAction, keyed on the first selected position's
    /// account.
    /// </summary>
    private void cancelAllForAccount_OnAction(NativeMenuItem item)
    {
        Account account = _posTable.GetSelectedPositions().First().Account;
        MessageBoxCallback callback = delegate(MessageBoxResult result)
        {
            if (result == MessageBoxResult.Yes)
            {
                PositionActions.CancelOrders(account);
            }
        };
        INotificator notifications = Application.Instance.Notifications;
        notifications.ShowConfirmation(loc._($"{OrdersPanelStrings.CANCEL_ALL_PREFIX}{account}{OrdersPanelStrings.QUESTION_SUFFIX}", null, OrdersPanelStrings.POSITIONS), callback, OrdersPanelStrings.CANCEL_CONFIRMATION);
    }

    /// <summary>
    /// Needs no selection; on Yes it cancels all orders. OnShowContextMenu enables it from
    /// OrderChecks.HasOrders().
    /// </summary>
    private void cancelAll_OnAction(NativeMenuItem item)
    {
        MessageBoxCallback callback = delegate(MessageBoxResult result)
        {
            if (result == MessageBoxResult.Yes)
            {
                PositionActions.CancelAllOrders();
            }
        };
        Application.Instance.Notifications.ShowConfirmation(ConfirmationMessages.GetCancelAllOrdersMessage(), callback, OrdersPanelStrings.CANCEL_CONFIRMATION);
    }

    /// <summary>
    /// The whole body runs inside try, so any exception, including one from an empty selection
    /// where FirstOrDefault returns null, is logged and does not propagate to the menu.
    /// </summary>
    private void modifySlTp_OnAction(NativeMenuItem item)
    {
        try
        {
            // The clicked item's Tag must carry an SlTpHolder; any other tag, or a null item,
            // returns without action.
            if (!(item?.Tag is SlTpHolder slTpHolder))
            {
                return;
            }
            List<TableItem> selectedItems = _posTable.SelectedItems;
            Position position = selectedItems.FirstOrDefault().DataObject as Position;
            if (position == null)
            {
                return;
            }
            // The leg named by the holder's Type comes from the holder. The other leg is rebuilt
            // from the position's current order at an absolute price, so the confirmation
            // describes both legs.
            SlTpHolder stopLoss = null;
            if (slTpHolder != null && slTpHolder.Type == CloseOrderType.StopLoss)
            {
                stopLoss = slTpHolder;
            }
            else if (position.StopLoss != null)
            {
                OrderType orderType = Core.Instance.GetOrderType(position.StopLoss.OrderTypeId, position.ConnectionId);
                // The trailing flag is true only when the order type resolved for this connection
                // has TrailingStop behavior; a type that cannot be resolved counts as
                // non-trailing.
                stopLoss = SlTpHolder.CreateSL(position.StopLoss.TriggerPrice, PriceMeasurement.Absolute, orderType != null && orderType.Behavior == OrderTypeBehavior.TrailingStop, double.NaN, double.NaN);
            }
            SlTpHolder takeProfit = null;
            if (slTpHolder != null && slTpHolder.Type == CloseOrderType.TakeProfit)
            {
                takeProfit = slTpHolder;
            }
            else if (position.TakeProfit != null)
            {
                takeProfit = SlTpHolder.CreateTP(position.TakeProfit.Price, PriceMeasurement.Absolute, double.NaN, double.NaN);
            }
            // These parameters only feed GetSLTPComfirmMessage for the confirmation text; the
            // actual change happens in the callback through PositionActions.
            ModifyOrderRequestParameters modifyOrderRequestParameters = new ModifyOrderRequestParameters
            {
                Symbol = position.Symbol,
                StopLoss = stopLoss,
                TakeProfit = takeProfit,
                Account = position.Account
            };
            // On Yes, a StopLoss holder goes to ModifyStopLoss; any other type goes to
            // ModifyTakeProfit. The position is read again from selectedItems when the user
            // answers.
            MessageBoxCallback callback = delegate(MessageBoxResult result)
            {
                if (result == MessageBoxResult.Yes)
                {
                    if (slTpHolder != null && slTpHolder.Type == CloseOrderType.StopLoss)
                    {
                        PositionActions.ModifyStopLoss((Position)selectedItems.First().DataObject, slTpHolder);
                        return;
                    }
                    PositionActions.ModifyTakeProfit((Position)selectedItems.First().DataObject, slTpHolder);
                }
            };
            INotificator notifications = Application.Instance.Notifications;
            // Message parts in order: position number and Id, symbol, the SL/TP description, the
            // account, then the confirm suffix.
            string message = $"{OrdersPanelStrings.POSITION_NUMBER}{position.Id}{OrdersPanelStrings.DELIMITER}{position.Symbol}{OrdersPanelStrings.DELIMITER}{OrderType.GetSLTPComfirmMessage(modifyOrderRequestParameters)}{OrdersPanelStrings.ON_ACCOUNT}{position.Account}{OrdersPanelStrings.CONFIRM_SUFFIX}";
            notifications.ShowConfirmation(loc._(message, null, OrdersPanelStrings.POSITIONS), callback, OrdersPanelStrings.ORDER_POSITION_MODIFICATION);
        }
        catch (Exception exception)
        {
            Core.Instance.Loggers.Log(exception);
        }
    }

    /// <summary>
    /// The message names the take-profit price, or the no-TP text when none is set. It uses the
    /// trailing-stop label instead of the plain stop-loss label when the stop's order type has
    /// TrailingStop behavior.
    /// </summary>
    private void removeSlTp_OnAction(NativeMenuItem item)
    {
        Position position = _posTable.GetSelectedPositions().First();
        string takeProfitText;
        if (position.TakeProfit != null)
        {
            takeProfitText = $"{OrdersPanelStrings.FOR_TP}{position.TakeProfit.Price}";
        }
        else
        {
            takeProfitText = OrdersPanelStrings.NO_TP;
        }
        string stopLossText = OrdersPanelStrings.FOR_SL;
        // The order type is resolved per connection, because the stop order only stores a type id.
        OrderType orderType = Core.Instance.GetOrderType(position.StopLoss.OrderTypeId, position.ConnectionId);
        if (orderType != null && orderType.Behavior == OrderTypeBehavior.TrailingStop)
        {
            stopLossText = OrdersPanelStrings.FOR_TRS;
        }
        MessageBoxCallback callback = delegate(MessageBoxResult result)
        {
            if (result == MessageBoxResult.Yes)
            {
                PositionActions.RemoveStopLossAndTakeProfit(position);
            }
        };
        INotificator notifications = Application.Instance.Notifications;
        notifications.ShowConfirmation($"{OrdersPanelStrings.POSITION_NUMBER}{position.Id}{OrdersPanelStrings.REMOVE}{stopLossText}{takeProfitText}{OrdersPanelStrings.QUESTION_SUFFIX}", callback, OrdersPanelStrings.ORDER_POSITION_MODIFICATION);
    }

    /// <summary>
    /// Without a stop loss the detail text stays empty. A trailing stop shows its trail offset, and
    /// any other stop shows its price.
    /// </summary>
    private void removeStopLoss_OnAction(NativeMenuItem item)
    {
        Position position = _posTable.GetSelectedPositions().First();
        string text = string.Empty;
        if (position.StopLoss != null)
        {
            OrderType orderType = Core.Instance.GetOrderType(position.StopLoss.OrderTypeId, position.ConnectionId);
            if (orderType != null && orderType.Behavior == OrderTypeBehavior.TrailingStop)
            {
                text = $"{OrdersPanelStrings.FOR_TRAILING_OFFSET}{position.StopLoss.TrailOffset}{OrdersPanelStrings.TRAILING_OFFSET_SUFFIX}";
            }
            else
            {
                text = $"{OrdersPanelStrings.FOR_SL_PRICE}{position.StopLoss.Price}";
            }
        }
        MessageBoxCallback callback = delegate(MessageBoxResult result)
        {
            if (result == MessageBoxResult.Yes)
            {
                PositionActions.RemoveStopLoss(position);
            }
        };
        INotificator notifications = Application.Instance.Notifications;
        notifications.ShowConfirmation($"{OrdersPanelStrings.POSITION_NUMBER}{position.Id}{OrdersPanelStrings.DELIMITER}{text}{OrdersPanelStrings.REMOVE_SL_SUFFIX}", callback, OrdersPanelStrings.ORDER_POSITION_MODIFICATION);
    }

    private void posTable_SelectionChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// All conditions must hold: the flag is set, the click count is above 1, the selection is not
    /// empty, trading is not Locked, and the hit test lands on a row (a negative RowIndex means a
    /// click outside the rows). It then opens the plugin for the first selected position, not
    /// necessarily the clicked row.
    /// </summary>
    private void posTable_MouseDown(object sender, NativeMouseEventArgs e)
    {
        if (IsAllowDoubleClickAction && e.Clicks > 1 && _posTable.SelectedItems.Count > 0 && Core.Instance.TradingStatus != TradingStatus.Locked && _posTable.HitTest(e.Location).RowIndex >= 0)
        {
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = OrdersPanelStrings.POSITION_PROPERTIES,
                Parameters = new PluginParameters(OrdersPanelStrings.POSITION, _posTable.GetSelectedPositions().First())
            });
        }
    }

    /// <summary>
    /// Every flag starts false and is computed only when positions exist and trading status is
    /// Allowed. Under any other status, or with no positions, every item is disabled.
    /// </summary>
    public void OnShowContextMenu()
    {
        Position[] positions = Core.Instance.Positions;
        List<Position> selectedPositions = _posTable.GetSelectedPositions();
        bool canEditPosition = false;
        bool canCloseByOrder = false;
        bool canModifySlTp = false;
        bool hasSelection = false;
        bool hasPositions = false;
        bool canCancelSelected = false;
        bool canCancelBySymbol = false;
        bool canCancelByAccount = false;
        bool canCancelAll = false;
        Position position = null;
        if (positions.Any() && Core.Instance.TradingStatus == TradingStatus.Allowed)
        {
            hasPositions = true;
            bool isOpenAllowed = false;
            bool isModifyAllowed = false;
            bool anySelected = selectedPositions.Any();
            bool singleSelected = selectedPositions.Count == 1;
            // Rules are checked only against the first selected position, and the result is
            // applied to the whole selection.
            position = selectedPositions.FirstOrDefault();
            if (position != null)
            {
                isOpenAllowed = Core.Instance.RulesManager.IsAllowed(OrdersPanelStrings.OPEN_TRADE, position.Account, position.Symbol).Status == TradingOperationStatus.Allowed;
                isModifyAllowed = Core.Instance.RulesManager.IsAllowed(OrdersPanelStrings.MODIFY_TRADE, position.Account, position.Symbol).Status == TradingOperationStatus.Allowed;
                canCancelBySymbol = anySelected && OrderChecks.HasOrders(position.Symbol);
                canCancelByAccount = anySelected && OrderChecks.HasOrders(position.Account);
            }
            // Example: one selected position where opening is denied but modifying is allowed
            // gives true for both flags. Two selected positions give false for both whatever the
            // rules say.
            canModifySlTp = (isOpenAllowed || isModifyAllowed) && singleSelected;
            canEditPosition = (isOpenAllowed || isModifyAllowed) && singleSelected;
            hasSelection = anySelected;
            // Does not depend on the selection count; PositionActions decides from the table
            // whether anything can be closed.
            canCloseByOrder = PositionActions.HasClosablePositions(_posTable);
            canCancelSelected = anySelected && OrderChecks.HasOrders(selectedPositions);
            canCancelAll = OrderChecks.HasOrders();
        }
        PositionPropertiesMenuItem.Enabled = canEditPosition;
        NativeClosePartiallyOrder.Enabled = canCloseByOrder;
        StopLossTakeProfitMenu.Enabled = canModifySlTp;
        // Only Enabled is set here; the Visible flags given in Initialize are left unchanged.
        CloseSelected.Enabled = hasSelection;
        CloseBySymbol.Enabled = hasSelection;
        CloseByAccount.Enabled = hasSelection;
        CloseAll.Enabled = hasPositions;
        // hasSelection is only ever set inside the block that also sets hasPositions, so this
        // expression equals hasPositions.
        CloseMenu.Enabled = hasSelection || hasPositions;
        CancelSelected.Enabled = canCancelSelected;
        CancelBySymbol.Enabled = canCancelBySymbol;
        CancelByAccount.Enabled = canCancelByAccount;
        CancelAll.Enabled = canCancelAll;
        CancelMenu.Enabled = canCancelSelected || canCancelBySymbol || canCancelByAccount || canCancelAll;
        // Fresh submenu items are built on each show, bound to the three SL/TP handlers and to the
        // first selected position.
        if (StopLossTakeProfitMenu.Enabled && position != null)
        {
            StopLossTakeProfitMenu.Items = global::OrdersPanel.SlTp.SlTpContextMenuBuilder.CreateSlTpMenuItems(modifySlTp_OnAction, removeSlTp_OnAction, removeStopLoss_OnAction, position);
        }
    }

    /// <summary>
    /// Each close-by-order entry passes a fixed type code to CloseByOrderType; the clicked item
    /// argument is not forwarded.
    /// </summary>
    private void closeBySelected_OnAction(NativeMenuItem item)
    {
        CloseByOrderType(NativeClosePartiallyOrder, 0);
    }

    private void closeBySameInstrument_OnAction(NativeMenuItem item)
    {
        CloseByOrderType(NativeClosePartiallyOrder, 1);
    }

    private void closeByLong_OnAction(NativeMenuItem item)
    {
        CloseByOrderType(NativeClosePartiallyOrder, 2);
    }

    private void closeByShort_OnAction(NativeMenuItem item)
    {
        CloseByOrderType(NativeClosePartiallyOrder, 3);
    }

    private void closeByBroker_OnAction(NativeMenuItem item)
    {
        CloseByOrderType(NativeClosePartiallyOrder, 4);
    }

    private void closeByAccount_OnAction(NativeMenuItem item)
    {
        CloseByOrderType(NativeClosePartiallyOrder, 5);
    }

    private void closeByPrompt_OnAction(NativeMenuItem item)
    {
        // Same type code as closeBySelected_OnAction, but with multiple set to true.
        CloseByOrderType(NativeClosePartiallyOrder, 0, multiple: true);
    }
}
