/*
 * Builds and drives the right-click menu of an orders table. Initialize hooks the table's
 * selection and mouse events, creates the menu items with their click handlers, nests some of them
 * into "Change to market" and "Cancel" groups, and adds them to the table's context menu.
 * OnShowContextMenu dereferences those items, so it must run after Initialize; it works out which
 * items are enabled from the current selection, the connection state and the rules manager, and
 * rebuilds the SL/TP submenu. Click handlers read the selection when they fire, ask for
 * confirmation through the application's notifications, and act only on a Yes answer, through
 * OrdersOperations or Core.Instance.ModifyOrder. A double-click on a row can also start cancelling
 * the first selected order when IsAllowDoubleClickAction is set.
 */
namespace OrdersPanel.Orders
{
    using TradingPlatform.BusinessLayer.Native;
    using Common;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Renderers.Table;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.BusinessLayer;

    public class ContextMenuManager : IContextMenuManager
    {
        /// <summary>
        /// Each ShowConfirmation call below passes one of these keys as its last argument, which
        /// groups its dialog as a modification or a cancellation confirmation.
        /// </summary>
        private const string ConfirmOrderPlacement = "ConfirmOrderPlacement";
        private const string ConfirmOrderPositionModification = "ConfirmOrderPositionModification";
        private const string ConfirmOrderCancellation = "ConfirmOrderCancellation";
        /// <summary>
        /// Set once in the constructor; the handlers read its selection and it owns the context
        /// menu that the items are added to.
        /// </summary>
        private readonly Table _table;
        /// <summary>
        /// The menu item fields stay null until Initialize creates them, and OnShowContextMenu
        /// changes their Enabled state each time the menu opens.
        /// </summary>
        private NativeMenuItem _menuItemCancelOrder;
        private NativeMenuItem _menuItemModifyOrder;
        private NativeMenuItem _menuItemModifySlTp;
        private NativeMenuItem _menuItemChangeToMarketGroup;
        private NativeMenuItem _menuItemChangeToMarket;
        private NativeMenuItem _menuItemChangeAllToMarket;
        private NativeMenuItem _menuItemCancelBySymbol;
        private NativeMenuItem _menuItemCancelByAccount;
        private NativeMenuItem _menuItemCancelAll;
        private NativeMenuItem _menuItemCancel;
        private NativeMenuItem _menuItemLinkOCO;
        /// <summary>
        /// Gates the double-click cancel in OrdersTable_MouseDown; as a plain bool it starts false,
        /// so double-click does nothing until a caller turns it on.
        /// </summary>
        public bool IsAllowDoubleClickAction { get; set; }

        public ContextMenuManager(Table table)
        {
            this._table = table;
        }

        /// <summary>
        /// Call this once: a second call would subscribe the event handlers again, so each event
        /// would run twice, and it would add a second copy of every menu item.
        /// </summary>
        public void Initialize()
        {
            this._table.SelectionChanged += this.OrdersTable_SelectionChanged;
            this._table.MouseDown += this.OrdersTable_MouseDown;

            this._menuItemCancelOrder = new NativeMenuItem
            {
                Text = loc._("CancelOrder"),
                Action = this.MenuItemCancelOrder_OnClick
            };
            this._menuItemModifyOrder = new NativeMenuItem
            {
                Text = loc._("ModifyOrder"),
                Action = this.MenuItemModifyOrder_OnClick
            };
            // Has no Action of its own; OnShowContextMenu fills its Items with SL/TP sub-items
            // each time the menu opens and SL/TP changes are allowed.
            this._menuItemModifySlTp = new NativeMenuItem
            {
                Text = loc._("ModifySlTp")
            };

            this._menuItemChangeToMarket = new NativeMenuItem
            {
                Text = loc._("ChangeToMarket"),
                Action = this._menuItemChangeToMarket_OnClick
            };

            // Starts hidden, as does the group that holds it, so at first only the top-level
            // single "Change to market" item shows.
            this._menuItemChangeAllToMarket = new NativeMenuItem
            {
                Text = loc._("ChangeAllToMarket"),
                Action = this._menuItemChangeAllToMarket_OnClick,
                Visible = false
            };

            this._menuItemChangeToMarketGroup = new NativeMenuItem
            {
                Text = loc._("ChangeToMarket"),
                Visible = false
            };
            // _menuItemChangeToMarket is the same object used in this group and in the top-level
            // list below, so enabling it in OnShowContextMenu affects both places.
            this._menuItemChangeToMarketGroup.Items = new List<NativeMenuItem>
            {
                this._menuItemChangeToMarket,
                new NativeMenuSeparator(),
                this._menuItemChangeAllToMarket
            };

            this._menuItemCancelBySymbol = new NativeMenuItem
            {
                Text = loc._("CancelAllBySymbol"),
                Action = this._menuItemCancelAllBySymbol_OnClick,
                Visible = false
            };

            this._menuItemCancelByAccount = new NativeMenuItem
            {
                Text = loc._("CancelAllByAccount"),
                Action = this._menuItemCancelAllByAccount_OnClick,
                Visible = false
            };

            this._menuItemCancelAll = new NativeMenuItem
            {
                Text = loc._("CancelAll"),
                Action = this._menuItemCancelAll_OnClick,
                Visible = false
            };

            this._menuItemCancel = new NativeMenuItem
            {
                Text = loc._("Cancel"),
                Visible = false
            };
            // The group starts hidden, while _menuItemCancelOrder is also added at top level; the
            // by-symbol, by-account and cancel-all items are reachable only through this group.
            this._menuItemCancel.Items = new List<NativeMenuItem>
            {
                this._menuItemCancelOrder,
                new NativeMenuSeparator(),
                this._menuItemCancelBySymbol,
                this._menuItemCancelByAccount,
                this._menuItemCancelAll
            };

            this._menuItemLinkOCO = new NativeMenuItem
            {
                Text = loc._("LinkOco"),
                Action = this._linkOco_Click
            };

            // add menu items
            this._table.ContextMenuItems.Add(this._menuItemCancelOrder);
            // The menu shows items in the order they are added here.
            this._table.ContextMenuItems.Add(this._menuItemModifyOrder);
            this._table.ContextMenuItems.Add(this._menuItemChangeToMarket);
            this._table.ContextMenuItems.Add(this._menuItemModifySlTp);
            this._table.ContextMenuItems.Add(this._menuItemChangeToMarketGroup);
            this._table.ContextMenuItems.Add(this._menuItemCancel);
            this._table.ContextMenuItems.Add(this._menuItemLinkOCO);
        }

        private void MenuItemModifyOrder_OnClick(NativeMenuItem sender)
        {
            // Runs the panel opening on a thread-pool task; OpenModifyPanel reads the selection
            // when that task runs, not at click time.
            System.Threading.Tasks.Task.Run(() => this.OpenModifyPanel());
        }

        private void _menuItemChangeToMarket_OnClick(NativeMenuItem item)
        {
            // The message is built from the table at click time, but ConfirmChangeToMarketCallback
            // reads the selection again when the answer arrives.
            Application.Instance.Notifications.ShowConfirmation(
                ConfirmationMessages.GetChangeToMarketMessage(this._table),
                this.ConfirmChangeToMarketCallback,
                ConfirmOrderPositionModification);
        }

        private void _menuItemChangeAllToMarket_OnClick(NativeMenuItem item)
        {
            Application.Instance.Notifications.ShowConfirmation(
                "ChangeAllOrdersToMarketQuestion",
                this.ConfirmChangeAllToMarketCallback,
                ConfirmOrderPositionModification);
        }

        private void _menuItemCancelAllBySymbol_OnClick(NativeMenuItem item)
        {
            // First() throws on an empty selection; OnShowContextMenu enables this item only when
            // at least one order is selected.
            var symbol = this._table.GetSelectedItems<IOrder>().First().Symbol;

            // The symbol is captured in the lambda, so a Yes answer cancels by the symbol taken at
            // click time even if the selection changes while the dialog is open.
            Application.Instance.Notifications.ShowConfirmation(
                "CloseOrdersConfirmationSymbol " + symbol.Name,
                dialogResult => { if (dialogResult == MessageBoxResult.Yes) { OrdersOperations.CancelOrdersBySymbol(symbol); } },
                ConfirmOrderCancellation);
        }


        private void _menuItemCancelAllByAccount_OnClick(NativeMenuItem item)
        {
            // The account is taken from the first selected order and captured in the lambda, in
            // the same way as the symbol above.
            var account = this._table.GetSelectedItems<IOrder>().First().Account;

            Application.Instance.Notifications.ShowConfirmation(
                $"CloseOrdersConfirmationSymbol {account}",
                dialogResult => { if (dialogResult == MessageBoxResult.Yes) { OrdersOperations.CancelOrdersByAccount(account); } },
                ConfirmOrderCancellation);
        }

        private void _menuItemCancelAll_OnClick(NativeMenuItem item)
        {
            Application.Instance.Notifications.ShowConfirmation(
                ConfirmationMessages.GetCancelAllOrdersMessage(),
                this.ConfirmCancelAllCallback,
                ConfirmOrderCancellation);
        }

        private void ConfirmCancelAllCallback(MessageBoxResult dialogResult)
        {
            // Only Yes acts; any other dialog result leaves the orders untouched.
            if (dialogResult == MessageBoxResult.Yes)
            {
                OrdersOperations.CancelAllOrders();
            }
        }

        private void ConfirmChangeToMarketCallback(MessageBoxResult dialogResult)
        {
            if (dialogResult == MessageBoxResult.Yes)
            {
                OrdersOperations.ChangeOrdersToMarket(this._table.GetSelectedItems<IOrder>());
            }
        }

        private void ConfirmChangeAllToMarketCallback(MessageBoxResult dialogResult)
        {
            if (dialogResult == MessageBoxResult.Yes)
            {
                // GetItems takes every order in the table, not only the selected ones.
                OrdersOperations.ChangeOrdersToMarket(this._table.GetItems<IOrder>());
            }
        }

        private void MenuItemModifySlTp_OnClick(NativeMenuItem item)
        {
            // The chosen submenu item carries its SlTpHolder in Tag; an item without one ends the
            // handler with no dialog.
            if (!(item.Tag is SlTpHolder slTp))
            {
                return;
            }

            var resetStopLoss = false;
            var resetTakeProfit = false;
            // Type SL replaces only the stop loss and Type TP only the take profit. For example,
            // with Type SL the request gets StopLoss = slTp and keeps TakeProfit =
            // order.TakeProfit; any other type keeps both current values.
            if (slTp != null && slTp.Type == CloseOrderType.SL)
            {
                resetStopLoss = true;
            }
            else if (slTp != null && slTp.Type == CloseOrderType.TP)
            {
                resetTakeProfit = true;
            }

            // -----------------------------------------------------
            // Change Stop Loss / Take Profit
            // -----------------------------------------------------
            var order = this._table.SelectedItems.FirstOrDefault().DataObject as IOrder;
            // Uses the data object of the first selected row; if that row does not hold an IOrder,
            // nothing happens.
            if (order == null)
            {
                return;
            }

            // get order type
            var orderType = order.OrderType;
            // The order type builds the confirmation text, so without one there is nothing to show
            // and the change is dropped.
            if (orderType == null)
            {
                return;
            }

            // The request starts from the order's current values, so only the SL/TP fields set
            // here differ from the live order.
            var requestParameters = new ModifyOrderRequestParameters(order)
            {
                StopLoss = resetStopLoss ? slTp : order.StopLoss,
                TakeProfit = resetTakeProfit ? slTp : order.TakeProfit
            };

            // ask to confirm
            Application.Instance.Notifications.ShowConfirmation(
                orderType.GetConfirmMessage(requestParameters, new FormatSettings { DisplayQuantityInLots = (bool)Application.Instance.Settings.GetSettingValue(TableSettings.DisplayQuantityInLots) }),
                (dialogResult) =>
                {
                    if (dialogResult == MessageBoxResult.Yes)
                    {
                        // Sends the modification on a background task so the dialog callback
                        // returns without waiting for the server.
                        System.Threading.Tasks.Task.Factory.StartNew(() => Core.Instance.ModifyOrder(requestParameters));
                    }
                },
                ConfirmOrderPositionModification);
        }


        /// <summary>
        /// Clears only the stop loss; the take profit is left as the request copies it from the
        /// order.
        /// </summary>
        private void MenuItemRemoveStopLoss_OnClick(NativeMenuItem item)
        {
            var order = this._table.GetSelectedItems<IOrder>().FirstOrDefault();
            if (order == null)
            {
                return;
            }

            // remove the stop loss of the selected order
            var requestParameters = new ModifyOrderRequestParameters(order)
            {
                StopLoss = null
            };

            // Extra SL/TP text is added only when the order also has a take profit, which is the
            // protection that remains after removal; otherwise that part of the prompt is empty.
            string message = (order.TakeProfit == null) ? string.Empty : OrderType.GetSLTPComfirmMessage(requestParameters);

            // ask to confirm
            Application.Instance.Notifications.ShowConfirmation(
                $"ClosePositionByMarketQuest: {order.Id} {message}AtMarketQuestion",
                (dialogResult) =>
                {
                    if (dialogResult == MessageBoxResult.Yes)
                    {
                        System.Threading.Tasks.Task.Factory.StartNew(() => Core.Instance.ModifyOrder(requestParameters));
                    }
                },
                ConfirmOrderPositionModification);
        }


        private void MenuItemRemoveTakeProfit_OnClick(NativeMenuItem item)
        {
            var order = this._table.GetSelectedItems<IOrder>().FirstOrDefault();
            if (order == null)
            {
                return;
            }

            // remove the take profit of the selected order
            var requestParameters = new ModifyOrderRequestParameters(order)
            {
                TakeProfit = null
            };

            // Mirror of the stop-loss case: the extra text appears only when a stop loss remains
            // after the take profit is removed.
            string message = (order.StopLoss == null) ? string.Empty : OrderType.GetSLTPComfirmMessage(requestParameters);

            // ask to confirm
            Application.Instance.Notifications.ShowConfirmation(
                $"ClosePositionByMarketQuest: {order.Id} {message}AtMarketQuestion",
                (dialogResult) =>
                {
                    if (dialogResult == MessageBoxResult.Yes)
                    {
                        System.Threading.Tasks.Task.Factory.StartNew(() => Core.Instance.ModifyOrder(requestParameters));
                    }
                },
                ConfirmOrderPositionModification);
        }

        private void MenuItemCancelOrder_OnClick(NativeMenuItem item)
        {
            var selectedOrders = this._table.GetSelectedItems<IOrder>();
            // Passes every selected order; CancelSelectedOrders picks a single-order or a
            // multi-order message from the count.
            this.CancelSelectedOrders(selectedOrders.ToArray());
        }

        private void _linkOco_Click(NativeMenuItem item)
        {
            // OnShowContextMenu enables this only for two or more selected orders that all have no
            // PositionId and pass the CancelOrders rule.
            var selectedOrders = this._table.GetSelectedItems<IOrder>().ToList();
            OrdersOperations.LinkOCO(selectedOrders);
        }

        private void OrdersTable_SelectionChanged(object sender, EventArgs e)
        {
        }

        public void OnShowContextMenu()
        {
            // With no rows or a lost connection, the items listed below are disabled and the
            // method returns before any rule checks. The by-symbol, by-account and cancel-all
            // items are not touched on this path.
            if (!this._table.RowsArray.Any() || Core.Instance.TradingStatus == TradingStatus.Disconnected)
            {
                this._menuItemModifyOrder.Enabled = false;
                this._menuItemModifySlTp.Enabled = false;
                this._menuItemChangeToMarketGroup.Enabled = false;
                this._menuItemChangeToMarket.Enabled = false;
                this._menuItemCancel.Enabled = false;
                this._menuItemCancelOrder.Enabled = false;
                this._menuItemLinkOCO.Enabled = false;
                return;
            }

            this._menuItemCancel.Enabled = true;

            var selectedOrders = this._table.GetSelectedItems<IOrder>();
            // The null-conditional gives false when the selection list is null, so
            // anySelectedOrders is true only for one or more orders.
            var anySelectedOrders = selectedOrders?.Count > 0;

            bool allowedCloseOrderByMarket = false;
            bool allowedCloseOrder = false;

            var order = selectedOrders.FirstOrDefault();
            if (order != null)
            {
                // ClosePosition and CloseOrder are checked only if CancelOrders passes for the
                // first selected order; otherwise both flags stay false.
                if (Core.Instance.RulesManager.IsAllowed(RestrictionType.CancelOrders, order.Account, order.Symbol, order.OrderType).Status == TradingOperationStatus.OK)
                {
                    allowedCloseOrderByMarket = Core.Instance.RulesManager.IsAllowed(RestrictionType.ClosePosition, order.Account, order.Symbol, order.OrderType).Status == TradingOperationStatus.OK;
                    allowedCloseOrder = Core.Instance.RulesManager.IsAllowed(RestrictionType.CloseOrder, order.Account, order.Symbol, order.OrderType).Status == TradingOperationStatus.OK;
                }
            }

            // -----------------------------------------------------
            // Stop Loss / Take Profit
            // -----------------------------------------------------
            this._menuItemModifySlTp.Enabled = (allowedCloseOrderByMarket || allowedCloseOrder) && (selectedOrders?.Count == 1) && string.IsNullOrEmpty(selectedOrders[0].PositionId);
            // SL/TP editing needs exactly one selected order with no PositionId and at least one
            // of the two close permissions. For example, CancelOrders OK, CloseOrder OK and
            // ClosePosition denied still enables it.
            if (this._menuItemModifySlTp.Enabled)
            {
                // The submenu is rebuilt on every opening from the first selected order, wiring in
                // the modify, remove-stop-loss and remove-take-profit handlers.
                this._menuItemModifySlTp.Items = global::OrdersPanel.SlTp.SlTpContextMenuBuilder.CreateSlTpMenuItems(this.MenuItemModifySlTp_OnClick, this.MenuItemRemoveStopLoss_OnClick, this.MenuItemRemoveTakeProfit_OnClick, selectedOrders.FirstOrDefault());
            }

            // -----------------------------------------------------
            // Modify order
            // -----------------------------------------------------
            this._menuItemModifyOrder.Enabled = selectedOrders?.Count == 1 && Core.Instance.RulesManager.IsAllowed(RestrictionType.CancelOrders, order.Account, order.Symbol, order.OrderType).Status == TradingOperationStatus.OK;

            // -----------------------------------------------------
            // Cancel Order
            // -----------------------------------------------------
            this._menuItemCancelOrder.Enabled = anySelectedOrders;
            // These act on the first selected order's symbol or account, so any selection is
            // enough to enable them.
            this._menuItemCancelBySymbol.Enabled = anySelectedOrders;
            this._menuItemCancelByAccount.Enabled = anySelectedOrders;

            // Change to market
            this._menuItemChangeToMarket.Enabled = selectedOrders.Any(o => string.IsNullOrEmpty(o.PositionId) && Core.Instance.RulesManager.IsAllowed(RestrictionType.CancelOrders, o.Account, o.Symbol, o.OrderType).Status == TradingOperationStatus.OK);

            // Link OCO
            this._menuItemLinkOCO.Enabled = selectedOrders.Count > 1 && selectedOrders.All(o => string.IsNullOrEmpty(o.PositionId) && Core.Instance.RulesManager.IsAllowed(RestrictionType.CancelOrders, o.Account, o.Symbol, o.OrderType).Status == TradingOperationStatus.OK);

            this._table.GetItems<IOrder>();
        }


        private void OrdersTable_MouseDown(object sender, NativeMouseEventArgs e)
        {
            // All conditions must hold: the flag is set, the click count is above one, something
            // is selected, trading is connected, and the hit test lands on a row (index 0 or more)
            // rather than empty space.
            if (this.IsAllowDoubleClickAction && e.Clicks > 1 && this._table.SelectedItems.Count > 0 && Core.Instance.TradingStatus != TradingStatus.Disconnected && this._table.HitTest(e.Location).RowIndex >= 0)
            {
                // Only the first selected order is cancelled, even when several rows are selected.
                IOrder[] orders = [this._table.GetSelectedItems<IOrder>().First()];
                this.CancelSelectedOrders(orders);
            }
        }

        private void CancelSelectedOrders(params IOrder[] selectedOrders)
        {
            try
            {
                string message;
                // One order gets its order type's own cancel message, formatted with the lots
                // setting. Several orders get the localized question with their count; three
                // orders, for example, end in ": 3?".
                if (selectedOrders.Length == 1)
                {
                    var order = selectedOrders.Single();
                    message = order.OrderType.GetCancelConfirmMessage(new CancelOrderRequestParameters() { Order = order }, new FormatSettings { DisplayQuantityInLots = (bool)Application.Instance.Settings.GetSettingValue(TableSettings.DisplayQuantityInLots) });
                }
                else
                {
                    message = $"{loc._("CancelOrdersQuest")}: {selectedOrders.Length}?";
                }

                // ask to confirm
                Application.Instance.Notifications.ShowConfirmation(
                    message,
                    (dialogResult) =>
                    {
                        if (dialogResult == MessageBoxResult.Yes)
                        {
                            // The array is captured in the lambda, so a Yes cancels exactly the
                            // orders passed in, whatever the selection is at answer time.
                            OrdersOperations.CancelSelectedOrders(selectedOrders.ToList());
                        }
                    },
                    ConfirmOrderCancellation);
            }
            catch (Exception exception)
            {
                // Exceptions thrown while building the message or showing the dialog are logged
                // and not rethrown, so a failed cancel request leaves the menu usable.
                Core.Instance.Loggers.Log(exception);
            }
        }

        private void OpenModifyPanel()
        {
            var selectedOrders = this._table.GetSelectedItems<IOrder>();
            // Works only for exactly one selected order; an empty, null or multiple selection
            // opens nothing.
            if (selectedOrders == null || selectedOrders.Count != 1)
            {
                return;
            }

            if (string.IsNullOrEmpty(selectedOrders[0].PositionId))
            {
                // An order not tied to a position opens the order-modification plugin. Its marker
                // embeds the order Id, so each order has its own marker string.
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = "ModifyOrderPanel",
                    Parameters = new PluginParameters("TradingObject", selectedOrders[0]),
                    Marker = "ModifyOrder_" + selectedOrders[0].Id
                });
                return;
            }

            // An order tied to a position opens the position panel instead, for the position with
            // the same connection and Id; if no such position is found, nothing opens.
            var position = Core.Instance.Positions.FirstOrDefault(p => p.ConnectionId == selectedOrders[0].ConnectionId && p.Id == selectedOrders[0].PositionId);
            if (position == null)
            {
                return;
            }

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = "ModifyPositionPanel",
                Parameters = new PluginParameters("TradingObject", position),
                Marker = "ModifyPosition_" + position.Id
            });
        }
    }
}
