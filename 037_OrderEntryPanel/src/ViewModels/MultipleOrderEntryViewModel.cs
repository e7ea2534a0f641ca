/*
 * An order-entry view model that stores orders in a SavedGroupsManager instead of sending them.
 * Users can then edit, group, select and submit those orders in bulk. The PlaceOrder override
 * sends the entry form's output to SaveOrder, or to UpdateOrder when ModifyingOrder is set;
 * setting ModifyingOrder reloads the form from that order and shows it. Table commands arrive as
 * TableCommandParameters, are unpacked by pattern matching, change orders or groups through the
 * manager, and then refresh the table. SelectedOrders is the shared selection: row and group
 * clicks toggle it, manager events add saved orders and drop deleted ones, and Settings persists
 * it as joined ids.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OrderEntryPanel.ViewModels
{
    public class MultipleOrderEntryViewModel : RegularOrderEntryViewModel
    {
        #region Private variables

        private const string ShowOeSettingName = "showOe";
        /// <summary>
        /// Key under which the selected order ids are persisted as one joined string.
        /// </summary>
        private const string SelectedOrdersSettingName = "selectedOrders";
        /// <summary>
        /// The Settings setter splits on a literal ',' rather than this constant, so the two must
        /// stay the same character.
        /// </summary>
        private const string SelectedOrdersSeparator = ",";
        /// <summary>
        /// Name of the plugin opened for both creating and renaming groups; the keys below name the
        /// parameters that plugin receives.
        /// </summary>
        private const string RenamePluginName = "RenameDialog";
        private const string RenamableParameterName = "renamable";
        private const string TitleParameterName = "title";
        private const string ButtonTextParameterName = "buttonText";
        private const string CallbackParameterName = "callback";

        private bool _showOe;
        /// <summary>
        /// The saved order currently loaded into the entry form; while it is non-null, PlaceOrder
        /// updates this order instead of saving a new one.
        /// </summary>
        private OrderRequestParametersItem _modifyingOrder;
        /// <summary>
        /// Orders that Submit and SubmitAsOco will send; kept in step with row checkboxes and with
        /// the manager's save and delete events.
        /// </summary>
        private ObservableCollection<OrderRequestParametersItem> _selectedOrders;
        private readonly ICommand _toggleOeCommand;
        private readonly ICommand _submitCommand;
        private readonly ICommand _submitAsOcoCommand;
        private readonly ICommand _modifyOrderCommand;
        private readonly ICommand _removeOrderCommand;
        private readonly ICommand _createGroupCommand;
        private readonly ICommand _excludeFromGroupCommand;
        private readonly ICommand _moveToGroupCommand;
        private readonly ICommand _renameGroupCommand;
        private readonly ICommand _ungroupCommand;
        private readonly ICommand _removeGroupCommand;
        private readonly ICommand _changeSideCommand;
        private readonly ICommand _reverseSideCommand;
        private readonly ICommand _changeQuantityCommand;
        private readonly ICommand _changePriceCommand;
        private readonly ICommand _changeTriggerPriceCommand;
        private readonly ICommand _changeTimeInForceCommand;
        private readonly ICommand _selectItemCommand;
        private readonly ICommand _selectGroupCommand;
        /// <summary>
        /// Supplied by the host to display a context menu; it is invoked without a null check when
        /// a quantity, price or trigger-price command hits a group row.
        /// </summary>
        private Action<NativeContextMenu> _showContextMenu;
        /// <summary>
        /// Used as the Marker when opening the rename dialog.
        /// </summary>
        private string _panelId;
        private SavedGroupsManager _savedOrdersManager;
        /// <summary>
        /// One shared menu whose two item actions are reassigned by each group-row command, so a
        /// click runs whichever command opened it last.
        /// </summary>
        private readonly NativeContextMenu _setOrdersContextMenu;
        private readonly NativeMenuItem _setToMenuItemB;
        private readonly NativeMenuItem _setToMenuItemS;
        #endregion

        #region Properties

        [BindableAttribute("showOe")]
        internal bool ShowOe { get => _showOe; set => SetValue(ref _showOe, value); }

        /// <summary>
        /// SetValue returns false when the value is unchanged, so reassigning the same order does
        /// not repopulate the form. Setting null only leaves edit mode and does not hide the form.
        /// </summary>
        [BindableAttribute("modifyingOrder")]
        internal OrderRequestParametersItem ModifyingOrder
        {
            get => _modifyingOrder;
            set
            {
                if (!SetValue(ref _modifyingOrder, value))
                    return;
                if (ModifyingOrder != null)
                {
                    Populate(new OrderEntryModel { OrderParameters = ModifyingOrder });
                    ShowOe = true;
                }
            }
        }

        /// <summary>
        /// The binding key differs from the property name; views bind by the key.
        /// </summary>
        [BindableAttribute("selectedSavedOrder")]
        internal ObservableCollection<OrderRequestParametersItem> SelectedOrders
        {
            get => _selectedOrders;
            set => SetValue(ref _selectedOrders, value);
        }

        [BindableAttribute("toggleOeCommand")]
        private ICommand ToggleOeCommand => _toggleOeCommand;

        [BindableAttribute("submitCommand")]
        private ICommand SubmitCommand => _submitCommand;

        [BindableAttribute("submitAsOcoCommand")]
        private ICommand SubmitAsOcoCommand => _submitAsOcoCommand;

        [BindableAttribute("modifyOrderCommand")]
        private ICommand ModifyOrderCommand => _modifyOrderCommand;

        [BindableAttribute("removeOrderCommand")]
        private ICommand RemoveOrderCommand => _removeOrderCommand;

        [BindableAttribute("createGroupCommand")]
        private ICommand CreateGroupCommand => _createGroupCommand;

        [BindableAttribute("excludeFromGroupCommand")]
        private ICommand ExcludeFromGroupCommand => _excludeFromGroupCommand;

        [BindableAttribute("moveToGroupCommand")]
        private ICommand MoveToGroupCommand => _moveToGroupCommand;

        [BindableAttribute("renameGroupCommand")]
        private ICommand RenameGroupCommand => _renameGroupCommand;

        [BindableAttribute("ungroupCommand")]
        private ICommand UngroupCommand => _ungroupCommand;

        [BindableAttribute("removeGroupCommand")]
        private ICommand RemoveGroupCommand => _removeGroupCommand;

        [BindableAttribute("changeSideCommand")]
        private ICommand ChangeSideCommand => _changeSideCommand;

        [BindableAttribute("reverseSideCommand")]
        private ICommand ReverseSideCommand => _reverseSideCommand;

        /// <summary>
        /// The view binds by this exact key string.
        /// </summary>
        [BindableAttribute("changeQuatityCommand")]
        private ICommand ChangeQuantityCommand => _changeQuantityCommand;

        [BindableAttribute("changePriceCommand")]
        private ICommand ChangePriceCommand => _changePriceCommand;

        [BindableAttribute("changeTriggerPriceCommand")]
        private ICommand ChangeTriggerPriceCommand => _changeTriggerPriceCommand;

        [BindableAttribute("changeTimeInForceCommand")]
        private ICommand ChangeTimeInForceCommand => _changeTimeInForceCommand;

        [BindableAttribute("selectItemCommand")]
        private ICommand SelectItemCommand => _selectItemCommand;

        [BindableAttribute("selectGroupCommand")]
        private ICommand SelectGroupCommand => _selectGroupCommand;

        internal Action<NativeContextMenu> ShowContextMenu
        {
            get => _showContextMenu;
            set => _showContextMenu = value;
        }

        internal string PanelId
        {
            get => _panelId;
            set => _panelId = value;
        }

        internal SavedGroupsManager SavedOrdersManager
        {
            get => _savedOrdersManager;
            private set => _savedOrdersManager = value;
        }

        /// <summary>
        /// The getter appends to the base list, and the setter reads the same two keys back. For
        /// example, selected orders with ids "a" and "b" are stored as "a,b".
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = base.Settings;

                settings.Add(new SettingItemBoolean(ShowOeSettingName, ShowOe, 0)
                {
                    Text = loc._("Show order entry"),
                    SortIndex = 1000
                });
                settings.Add(new SettingItemString(SelectedOrdersSettingName, string.Join(SelectedOrdersSeparator, SelectedOrders.Select(o => o.UniqueId)), 0)
                {
                    VisibilityMode = VisibilityMode.Hidden
                });

                return settings;
            }
            set
            {
                base.Settings = value;

                // Keeps the current ShowOe when the key is absent.
                ShowOe = value.GetValueOrDefault(ShowOe, ShowOeSettingName);

                var selectedIds = value.GetValue<string>(SelectedOrdersSettingName);
                // A missing or empty value leaves the current selection untouched.
                if (string.IsNullOrEmpty(selectedIds))
                    return;

                // RemoveEmptyEntries drops blanks, so "a,,b" yields "a" and "b".
                var ids = selectedIds.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (ids.Any())
                    SelectedOrders = new ObservableCollection<OrderRequestParametersItem>(SavedOrdersManager.SavedOrders.Where(o => ids.Contains(o.UniqueId)));
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Binds each command to its handler and builds the shared Buy/Sell menu. It starts with an
        /// empty selection so the Settings getter never enumerates null.
        /// </summary>
        public MultipleOrderEntryViewModel()
        {
            _toggleOeCommand = new BindingCommand(ToggleOe);
            _submitCommand = new BindingCommand(Submit);
            _submitAsOcoCommand = new BindingCommand(SubmitAsOco);
            _modifyOrderCommand = new BindingCommand(ModifyOrder);
            _removeOrderCommand = new BindingCommand(RemoveOrder);
            _createGroupCommand = new BindingCommand(CreateGroup);
            _excludeFromGroupCommand = new BindingCommand(ExcludeFromGroup);
            _moveToGroupCommand = new BindingCommand(MoveToGroup);
            _renameGroupCommand = new BindingCommand(RenameGroup);
            _ungroupCommand = new BindingCommand(Ungroup);
            _removeGroupCommand = new BindingCommand(RemoveGroup);
            _changeSideCommand = new BindingCommand(ChangeSide);
            _reverseSideCommand = new BindingCommand(ReverseSide);
            _changeQuantityCommand = new BindingCommand(ChangeQuantity);
            _changePriceCommand = new BindingCommand(ChangePrice);
            _changeTriggerPriceCommand = new BindingCommand(ChangeTriggerPrice);
            _changeTimeInForceCommand = new BindingCommand(ChangeTimeInForce);
            _selectItemCommand = new BindingCommand(SelectItem);
            _selectGroupCommand = new BindingCommand(SelectGroup);

            // The inline assignments keep references to both items, which are then addressed as
            // Items[0] and Items[1].
            _setOrdersContextMenu = new NativeContextMenu
            {
                Items =
                {
                    (_setToMenuItemB = new NativeMenuItem
                    {
                        Text = "@SimpleOE.oe-Buy",
                        ClickType = NativeMenuClickType.Action
                    }),
                    (_setToMenuItemS = new NativeMenuItem
                    {
                        Text = "@SimpleOE.oe-Sell",
                        ClickType = NativeMenuClickType.Action
                    })
                }
            };

            SelectedOrders = new ObservableCollection<OrderRequestParametersItem>();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Detaches the selection handlers from the manager; this requires SetSavedGroupsManager to
        /// have been called.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            SavedOrdersManager.OrderSavedEvent -= AddChecked;
            SavedOrdersManager.OrderDeletedEvent -= RemoveChecked;
        }

        /// <summary>
        /// Stores the order instead of placing it, only if IsValid passes: a new order is added, an
        /// order being edited is updated under its own UniqueId.
        /// </summary>
        internal override bool PlaceOrder(OrderRequestParameters e, System.Action validAction = null)
        {
            // On invalid input nothing is stored and ModifyingOrder stays set, so the form remains
            // in edit mode.
            if (!e.IsValid())
                return false;
            if (ModifyingOrder == null)
            {
                SavedOrdersManager.SaveOrder(e);
            }
            else
            {
                SavedOrdersManager.UpdateOrder(ModifyingOrder.UniqueId, e);
                // Clearing after the update returns the form to creating new orders.
                ModifyingOrder = null;
            }
            return true;
        }

        /// <summary>
        /// Unsubscribes from any previous manager first, so its events no longer change
        /// SelectedOrders, then subscribes to the new one. The argument is dereferenced without a
        /// null check.
        /// </summary>
        internal void SetSavedGroupsManager(SavedGroupsManager manager)
        {
            if (SavedOrdersManager != null)
            {
                SavedOrdersManager.OrderSavedEvent -= AddChecked;
                SavedOrdersManager.OrderDeletedEvent -= RemoveChecked;
            }

            SavedOrdersManager = manager;

            SavedOrdersManager.OrderSavedEvent += AddChecked;
            SavedOrdersManager.OrderDeletedEvent += RemoveChecked;
        }

        #endregion


        #region Private overridable methods

        /// <summary>
        /// Sends saved orders to Core as one batch under the given grouping. Any open edit is
        /// cancelled first, and each item is tagged with its sending source.
        /// </summary>
        private void PlaceOrder(IList<OrderRequestParametersItem> savedOrders, GroupOrderType type)
        {
            // If the order is open in OE, close it.
            if (ModifyingOrder != null)
                ModifyingOrder = null;

            // Sets the source on the stored items themselves, not on copies.
            foreach (var savedOrder in savedOrders)
                savedOrder.SendingSource = "Saved Orders";

            // Cast throws InvalidCastException if an item is not a PlaceOrderRequestParameters.
            Core.Instance.PlaceOrders(savedOrders.Cast<PlaceOrderRequestParameters>().ToList(), type);
        }

        /// <summary>
        /// Leaves edit mode without touching any stored order.
        /// </summary>
        private protected void EmptyItem_OnCommand(object source) => ModifyingOrder = null;
        #endregion

        #region Private methods

        private void ToggleOe(object obj) => ShowOe = !ShowOe;

        /// <summary>
        /// Sends the whole current selection as independent orders.
        /// </summary>
        private void Submit(object obj) => PlaceOrder(SelectedOrders, GroupOrderType.Independent);

        private void SubmitAsOco(object obj)
        {
            // Orders whose type behaves as Market are left out. An OCO is placed only when at least
            // two orders remain; with fewer nothing happens.
            var savedOrders = SelectedOrders.Where(so => so.OrderType.Behavior != OrderTypeBehavior.Market).ToList();
            if (savedOrders.Count > 1)
                PlaceOrder(savedOrders, GroupOrderType.OCO);
        }

        private void ModifyOrder(object obj)
        {
            // Ignores any argument that is not a single saved order.
            if (obj is not TableCommandParameters d || d.Arg is not OrderRequestParametersItem o)
                return;

            ModifyingOrder = o;
        }

        /// <summary>
        /// Accepts either a collection of orders or a single order in Arg; any other argument does
        /// nothing.
        /// </summary>
        private void RemoveOrder(object obj)
        {
            if (obj is not TableCommandParameters d)
                return;

            switch (d.Arg)
            {
                case IEnumerable<OrderRequestParametersItem> orders:
                    foreach (var order in orders)
                        RemoveOrder(order);
                    break;
                case OrderRequestParametersItem order:
                    RemoveOrder(order);
                    break;
            }
        }

        /// <summary>
        /// Needs a non-empty list of orders. The group is created only when the user confirms the
        /// dialog, using the entered name and the orders captured here.
        /// </summary>
        private void CreateGroup(object obj)
        {
            if (obj is not TableCommandParameters d || d.Arg is not IList<OrderRequestParametersItem> orders || !orders.Any())
                return;

            // The plugin-open command is sent from a thread-pool task; the callback creates the
            // group and refreshes the table later.
            Task.Run(() =>
            {
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = RenamePluginName,
                    Marker = PanelId,
                    Parameters = new PluginParameters(RenamableParameterName, new Renamable { AllowEmptyName = false, Name = "New group" })
                        .Add(TitleParameterName, loc._("Create group"))
                        .Add(ButtonTextParameterName, loc._("OK"))
                        .Add(CallbackParameterName, new Action<IRenamable>(renamable =>
                        {
                            SavedOrdersManager.CreateGroup(renamable.Name, orders);
                            d.Table.UpdateAllItems(false);
                        }))
                });
            });
        }

        /// <summary>
        /// Removes the given orders from their groups, then redraws all items.
        /// </summary>
        private void ExcludeFromGroup(object obj)
        {
            if (obj is not TableCommandParameters d || d.Arg is not IEnumerable<OrderRequestParametersItem> orders)
                return;

            SavedOrdersManager.RemoveFromGroup(orders);

            d.Table.UpdateAllItems(false);
        }

        private void MoveToGroup(object obj)
        {
            // Matches only a tuple of a SavedGroup and a concrete List of orders; any other shape
            // is ignored.
            if (obj is not TableCommandParameters d || d.Arg is not ValueTuple<SavedGroup, List<OrderRequestParametersItem>> arg)
                return;

            var (group, orders) = arg;

            SavedOrdersManager.MoveToGroup(orders, group.UniqueId);
            d.Table.UpdateAllItems(false);
        }

        /// <summary>
        /// An unknown group id does nothing. Otherwise the dialog opens prefilled with the group's
        /// ToString text and renames the group on confirmation.
        /// </summary>
        private void RenameGroup(object obj)
        {
            if (obj is not TableCommandParameters d || d.Arg is not string groupId)
                return;

            var group = SavedOrdersManager.Groups.FirstOrDefault(g => g.UniqueId == groupId);
            if (group == null)
                return;

            Task.Run(() =>
            {
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = RenamePluginName,
                    Marker = PanelId,
                    Parameters = new PluginParameters(RenamableParameterName, new Renamable { AllowEmptyName = false, Name = group.ToString() })
                        .Add(TitleParameterName, loc._("Rename group"))
                        .Add(ButtonTextParameterName, loc._("OK"))
                        .Add(CallbackParameterName, new Action<IRenamable>(renamable =>
                        {
                            SavedOrdersManager.RenameGroup(groupId, renamable.Name);
                            d.Table.UpdateAllItems(false);
                        }))
                });
            });
        }

        /// <summary>
        /// Ungroups every id in the argument and refreshes once after the loop.
        /// </summary>
        private void Ungroup(object obj)
        {
            if (obj is not TableCommandParameters d || d.Arg is not IEnumerable<string> ids)
                return;

            foreach (var id in ids)
                SavedOrdersManager.Ungroup(id);

            d.Table.UpdateAllItems(false);
        }

        /// <summary>
        /// Arg, when it is a list of ids, takes priority and deletes each of those groups.
        /// Otherwise the group under the clicked group row is deleted, identified by its
        /// GroupValue.
        /// </summary>
        private void RemoveGroup(object obj)
        {
            if (obj is not TableCommandParameters d)
                return;

            if (d.Arg is IEnumerable<string> ids)
            {
                foreach (var id in ids)
                    SavedOrdersManager.DeleteGroup(id);

                d.Table.UpdateAllItems(false);
                return;
            }

            if (d.Row is not TableGroupRow r)
                return;

            SavedOrdersManager.DeleteGroup(r.GroupValue);
            d.Table.UpdateAllItems(false);
        }

        private void ChangeSide(object obj)
        {
            // The positional pattern needs a row whose item carries a saved order and a SelectItem
            // as the third part; its Value is cast to Side.
            if (obj is not TableCommandParameters (_, { item.DataObject: OrderRequestParametersItem o }, SelectItem s))
                return;

            var side = (Side)s.Value;
            // An unchanged side skips the manager update.
            if (side == o.Side)
                return;
            o.Side = side;
            SavedOrdersManager.UpdateOrder(o.UniqueId, o);
        }

        /// <summary>
        /// Works only on group rows. Every order in the group is flipped: Buy becomes Sell, and any
        /// other side becomes Buy.
        /// </summary>
        private void ReverseSide(object obj)
        {
            if (obj is not TableCommandParameters { Row: TableGroupRow g })
                return;

            ChangeGroupRow(g, e => e.Side = e.Side == Side.Buy ? Side.Sell : Side.Buy);
        }

        /// <summary>
        /// On a group row, the menu's items increase or decrease each grouped order's quantity. On
        /// a single row, a signed value sets both side and size: -5 gives Sell 5, 5 gives Buy 5,
        /// and 0 gives Sell 0.
        /// </summary>
        private void ChangeQuantity(object obj)
        {
            if (obj is not TableCommandParameters d)
                return;

            if (d.Row is TableGroupRow g)
            {
                _setOrdersContextMenu.Items[0].Action = _ => ChangeGroupRow(g, e => e.IncreaseQty());
                _setOrdersContextMenu.Items[1].Action = _ => ChangeGroupRow(g, e => e.DecreaseQty());
                // Places the menu 70 pixels above the cursor.
                _setOrdersContextMenu.Position = new Point(Window.Mouse.Position.X, Window.Mouse.Position.Y - 70);
                ShowContextMenu(_setOrdersContextMenu);
                return;
            }

            if (d is not (_, { item.DataObject: OrderRequestParametersItem o }, double quantity))
                return;

            o.Side = quantity > 0 ? Side.Buy : Side.Sell;
            o.Quantity = Math.Abs(quantity);
            SavedOrdersManager.UpdateOrder(o.UniqueId, o);
        }

        /// <summary>
        /// Same two paths as ChangeQuantity. Here a single row takes the price as given and is
        /// always saved, even when the price is unchanged.
        /// </summary>
        private void ChangePrice(object obj)
        {
            if (obj is not TableCommandParameters d)
                return;

            if (d.Row is TableGroupRow g)
            {
                _setOrdersContextMenu.Items[0].Action = _ => ChangeGroupRow(g, e => e.IncreasePrice());
                _setOrdersContextMenu.Items[1].Action = _ => ChangeGroupRow(g, e => e.DecreasePrice());
                _setOrdersContextMenu.Position = new Point(Window.Mouse.Position.X, Window.Mouse.Position.Y - 70);
                ShowContextMenu(_setOrdersContextMenu);
                return;
            }

            if (d is not (_, { item.DataObject: OrderRequestParametersItem o }, double price))
                return;

            o.Price = price;
            SavedOrdersManager.UpdateOrder(o.UniqueId, o);
        }

        /// <summary>
        /// Same two paths as ChangePrice, applied to the trigger price.
        /// </summary>
        private void ChangeTriggerPrice(object obj)
        {
            if (obj is not TableCommandParameters d)
                return;

            if (d.Row is TableGroupRow g)
            {
                _setOrdersContextMenu.Items[0].Action = _ => ChangeGroupRow(g, e => e.IncreaseTriggerPrice());
                _setOrdersContextMenu.Items[1].Action = _ => ChangeGroupRow(g, e => e.DecreaseTriggerPrice());
                _setOrdersContextMenu.Position = new Point(Window.Mouse.Position.X, Window.Mouse.Position.Y - 70);
                ShowContextMenu(_setOrdersContextMenu);
                return;
            }

            if (d is not (_, { item.DataObject: OrderRequestParametersItem o }, double triggerPrice))
                return;

            o.TriggerPrice = triggerPrice;
            SavedOrdersManager.UpdateOrder(o.UniqueId, o);
        }

        /// <summary>
        /// Like ChangeSide, but casts the selected value to TimeInForce and skips the update when
        /// it is unchanged.
        /// </summary>
        private void ChangeTimeInForce(object obj)
        {
            if (obj is not TableCommandParameters (_, { item.DataObject: OrderRequestParametersItem o }, SelectItem s))
                return;

            var timeInForce = (TimeInForce)s.Value;
            if (timeInForce == o.TimeInForce)
                return;
            o.TimeInForce = timeInForce;
            SavedOrdersManager.UpdateOrder(o.UniqueId, o);
        }

        /// <summary>
        /// Flips the clicked row's checkbox, syncs SelectedOrders, and redraws only the displayed
        /// rows.
        /// </summary>
        private void SelectItem(object obj)
        {
            if (obj is not TableCommandParameters d || d.Row is not { item: SavedOrdersRow o })
                return;

            o.IsSelected = !o.IsSelected;
            o.OnUpdate();
            ToggleChecked(o);
            d.Table.UpdateDisplayedRows();
        }

        /// <summary>
        /// Selects the whole group if any row in it is unselected, otherwise clears it. With three
        /// rows and one unchecked, all become checked; with all checked, all are cleared. A group
        /// with no rows changes nothing.
        /// </summary>
        private void SelectGroup(object obj)
        {
            if (obj is not TableCommandParameters d || d.Row is not TableGroupRow g)
                return;

            var items = d.Table.GetTableItems<SavedOrdersRow>(o => o.SavedOrder != null && o.SavedOrder.SavedGroupId == g.GroupValue);
            var isSelected = items.Any(o => !o.IsSelected);
            foreach (var item in items)
            {
                item.IsSelected = isSelected;
                item.OnUpdate();
                ToggleChecked(item);
            }

            d.Table.UpdateAllItems(true);
        }

        /// <summary>
        /// Each newly saved order joins the selection automatically; no duplicate check is made.
        /// </summary>
        private void AddChecked(object source, OrderRequestParametersItem e)
        {
            SelectedOrders.Add(e);
        }

        /// <summary>
        /// A deleted order leaves the selection; Remove is a no-op if it is absent.
        /// </summary>
        private void RemoveChecked(object source, OrderRequestParametersItem e)
        {
            SelectedOrders.Remove(e);
        }

        /// <summary>
        /// A null action or an empty group value does nothing. Otherwise each order whose
        /// SavedGroupId equals the row's group value is changed, then persisted by UpdateOrder.
        /// </summary>
        private void ChangeGroupRow(TableGroupRow row, Action<OrderRequestParametersItem> action)
        {
            if (string.IsNullOrEmpty(row.GroupValue) || action == null)
                return;

            foreach (var order in SavedOrdersManager.SavedOrders.Where(o => o.SavedGroupId == row.GroupValue))
            {
                action(order);
                SavedOrdersManager.UpdateOrder(order.UniqueId, order);
            }
        }

        /// <summary>
        /// Adding checks for an existing entry first, so repeated selection keeps a single copy;
        /// removing an absent order has no effect.
        /// </summary>
        private void ToggleChecked(SavedOrdersRow savedOrder)
        {
            if (savedOrder.IsSelected)
            {
                if (!SelectedOrders.Contains(savedOrder.SavedOrder))
                    SelectedOrders.Add(savedOrder.SavedOrder);
            }
            else
                _selectedOrders.Remove(savedOrder.SavedOrder);
        }

        /// <summary>
        /// Leaves edit mode first if the deleted order is open in the form, so a later PlaceOrder
        /// will not update an id that no longer exists.
        /// </summary>
        private void RemoveOrder(OrderRequestParametersItem order)
        {
            if (ModifyingOrder == order)
                ModifyingOrder = null;
            SavedOrdersManager.DeleteOrder(order.UniqueId);
        }

        #endregion
    }
}
