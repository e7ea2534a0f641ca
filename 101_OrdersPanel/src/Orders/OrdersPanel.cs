/*
 * Table panel that lists orders and local orders and keeps the rows current through Core events.
 * Initialize wires the events, the trailing-price column renderer, the context menu and the
 * linking service. Populate then fills the table by handing TableOrders to the base class. Each
 * add or remove event passes the order through DataObjectFilter before touching the table. Dispose
 * removes the same handlers. The panel also acts as a linking source: for order-parameter links it
 * supplies the first selected order's type and parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OrdersPanel.Common;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.LocalOrders;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OrdersPanel.Orders
{
    public class OrdersPanel : BaseClass, ILinkable, ILinkingArgumentProvider
    {
        /// <summary>
        /// Static, so every panel instance shares one list of hotkey objects.
        /// </summary>
        private static readonly List<Hotkey> hotkeys = new List<Hotkey>()
        {
            new CloseSelectedOrdersHotkey(),
            new CloseAllOrdersHotkey(),
            new ModifyOrderHotkey(),
            new ChangeToMarketHotkey(),
            new CloseBuyOrdersHotkey(),
            new CloseSellOrdersHotkey(),
            new CloseLimitsOrdersHotkey(),
            new CloseStopsOrdersHotkey(),
            new CloseDaysOrdersHotkey(),
            new CloseGTCsOrdersHotkey(),
            new CloseSymbolOrdersHotkey()
        };

        /// <summary>
        /// Returns the shared instance itself, so changes to it affect all panels.
        /// </summary>
        public static List<Hotkey> Hotkeys
        {
            get
            {
                return hotkeys;
            }

        }

        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = a.al.쓀쓠(),
                Title = loc.key(a.al.쓀쒣()),
                Group = PluginGroup.Orders,
                FolderName = a.al.쓀쓠(),
                TemplateName = a.al.쓀쓆(),
                ShortName = a.al.쓀쓲(),
                SortIndex = 20,
                HelpURL = a.al.쓀쓥(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel) { BrowserUsageType = BrowserUsageType.PluginExternalResources },
                CustomProperties = new Dictionary<string, object> { { a.al.쓀쒉(), true } }
            };
        }

        /// <summary>
        /// Read from the table on each access, so it always reflects the current selection.
        /// </summary>
        public List<IOrder> SelectedOrders => table.GetSelectedItems<IOrder>();

        /// <summary>
        /// Each access builds a new instance.
        /// </summary>
        protected override TableItem AssociatedTableItem => new OrderTableItem();

        protected override HotButtonsDescription HotButtonsDescription => new OrdersHotButtonsDescription(table);

        protected override string DoubleClickActionSettingItemText => a.al.쓀쒺();

        public override void Initialize()
        {
            base.Initialize();
            // The column is found by casting the enum value to an index, so the enum order must
            // match the table's column order.
            table.columns[(int)OrderColumn.PriceTrail].QuickTableColumnRenderer = new OrdersTrailingStopColumnRenderer();
            // These handlers stay attached until Dispose removes them. Without that, a closed
            // panel would keep receiving order events.
            Core.Instance.OrderAdded += OrderAdded;
            Core.Instance.OrderRemoved += OrderRemoved;
            Core.Instance.LocalOrders.Updated += LocalOrderUpdated;
            // Created after base.Initialize so the table already exists when the manager is given
            // it.
            contextMenuManager = new ContextMenuManager(table);
            contextMenuManager.Initialize();
            contextMenuManager.IsAllowDoubleClickAction = IsAllowDoubleClickAction;
            // Linking is limited to symbol, account and order-parameter scopes, with the table as
            // the source of the linked value.
            RegisterService<LinkingPluginService>(service =>
            {
                service.AllowedScopes = new[]
                {
                    LinkingScope.Symbol,
                    LinkingScope.Account,
                    LinkingScope.OrderParameters
                };
            }).UseTableAsSource();
        }

        public override void Populate(PluginParameters args = null)
        {
            // The base class is always given null, and args are handled here. Only a List<string>
            // under that key reorders the hot buttons.
            base.Populate(null);
            if (args is not null)
            {
                if (args.GetParam(a.al.쓀쒧()) is List<string> buttonSorting)
                {
                    hotButtons.SortButtons(buttonSorting);
                }
            }

            PopulateTable(TableOrders);
        }

        public override void Dispose()
        {
            Core.Instance.OrderAdded -= OrderAdded;
            Core.Instance.OrderRemoved -= OrderRemoved;
            Core.Instance.LocalOrders.Updated -= LocalOrderUpdated;

            base.Dispose();
        }

        private void TableOrders()
        {
            // Platform orders and local orders are both listed.
            IEnumerable<IOrder> ordersToShow = Core.Instance.GetOrdersAndLocalOrders();
            foreach (IOrder order in ordersToShow)
            {
                // When DataObjectFilter is null, no rows are added, and the event handlers below
                // likewise do nothing.
                if (DataObjectFilter is not null && DataObjectFilter(order))
                {
                    table.AddItem(CreateTableItem(order));
                }
            }
        }

        private void OrderRemoved(Order order)
        {
            if (DataObjectFilter is not null && DataObjectFilter(order))
            {
                // Rows are removed by UniqueId, after the same filter check used when adding.
                table.RemoveItem(order.UniqueId);
            }
        }

        private void OrderAdded(Order order)
        {
            if (DataObjectFilter is not null && DataObjectFilter(order))
            {
                table.AddItem(CreateTableItem(order));
            }
        }

        private void LocalOrderUpdated(object sender, LocalOrderEventArgs e)
        {
            // A terminated local order removes its row. Every other lifecycle state adds a row
            // built from the order.
            if (e.Lifecycle == EntityLifecycle.Terminated)
            {
                if (DataObjectFilter is not null && DataObjectFilter(e.LocalOrder))
                {
                    table.RemoveItem(e.LocalOrder.UniqueId);
                }
            }
            else
            {
                if (DataObjectFilter is not null && DataObjectFilter(e.LocalOrder))
                {
                    table.AddItem(CreateTableItem(e.LocalOrder));
                }
            }
        }

        /// <summary>
        /// These linking members forward to the registered service, which must already have been
        /// registered by Initialize.
        /// </summary>
        public LinkingState LinkingState => GetService<LinkingPluginService>().LinkingState;

        public event EventHandler<LinkingEntityEventArgs> LinkingStateChanged
        {
            add => GetService<LinkingPluginService>().LinkingStateChanged += value;
            remove => GetService<LinkingPluginService>().LinkingStateChanged -= value;
        }

        public bool TryGetLinkingArgument(LinkingScope scope, out object argument)
        {
            argument = null;
            // Any order-parameter scope returns true, even with no order selected, in which case
            // the argument stays null. Other scopes return false.
            if (scope is OrderParametersLinkingScope orderParametersLinkingScope)
            {
                // Only the first selected row counts, and only if it wraps an IOrder.
                if (Table?.SelectedItems?.FirstOrDefault() is OrderTableItem orderTableItem && orderTableItem.DataObject is IOrder order)
                {
                    argument = new OrderEntryLinkingArgument()
                    {
                        OrderType = order.OrderType,
                        OrderParameters = new PlaceOrderRequestParameters(order).AdditionalParameters
                    };
                }

                return true;
            }

            return false;
        }

        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            // The manager prepares its items before the base class shows the menu.
            contextMenuManager.OnShowContextMenu();
            base.ShowContextMenu(contextMenu);
        }

        /// <summary>
        /// Virtual so a derived panel can supply its own row type for every order added.
        /// </summary>
        protected virtual OrderTableItem CreateTableItem(IOrder order)
        {
            return new OrderTableItem(order);
        }
    }
}
