/*
 * Shows one order placing strategy as a table row with nine columns, from creation time and state
 * through the symbol, connection and account of its last place request. The constructor subscribes
 * to the strategy's StateChanged event so the row refreshes on each change, and Dispose removes
 * that subscription. The action column shows a close or remove label depending on state, and
 * Execute makes the matching call on a background task. The parameters text is built from the last
 * request's deal ticket items and cached until OrderTypeChanged clears it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Modules;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OrderPlacingStrategiesPanel
{
    internal sealed class OrderPlacingStrategyTableItem : TableItem
    {
        /// <summary>
        /// This is the index of the action column (the seventh definition, counting from zero),
        /// whose label follows the same state check that Execute uses.
        /// </summary>
        public const int STATE_COLUMN_INDEX = 6;

        private readonly OrderPlacingStrategy orderPlacingStrategy;
        /// <summary>
        /// Cached text for column 7. A null or empty value means the text is built again on the
        /// next read.
        /// </summary>
        private string parameters;

        private static readonly List<TableColumnDefinition> columns = new()
        {
            new TableColumnDefinition(loc.key(Strings.TABLE_COLUMN_CREATION_TIME), TableComparingType.DateTime, 20, true, false),
            new TableColumnDefinition(loc.key(Strings.TABLE_COLUMN_STATE), TableComparingType.Text, 10, true, false),
            new TableColumnDefinition(loc.key(Strings.TABLE_COLUMN_NAME), TableComparingType.Text, 20, true, false),
            new TableColumnDefinition(loc.key(Strings.TABLE_COLUMN_SYMBOL), TableComparingType.Text, 10, true, false),
            new TableColumnDefinition(loc.key(Strings.TABLE_COLUMN_CONNECTION), TableComparingType.Text, 20, true, false),
            new TableColumnDefinition(loc.key(Strings.ORDER_PLACING_STRATEGY_READABLE_INFO), TableComparingType.Text, 40, true, false),
            new TableColumnDefinition(loc.key(Strings.TABLE_COLUMN_ACTION), TableComparingType.Text, 10, true, false),
            new TableColumnDefinition(loc.key(Strings.PARAMETERS), TableComparingType.Text, 50, true, false),
            new TableColumnDefinition(loc.key(Strings.TABLE_COLUMN_ACCOUNT), TableComparingType.Text, 10, true, false),
        };

        public override List<TableColumnDefinition> ColumnsDefinition => columns;

        /// <summary>
        /// The row id comes from the strategy instance's hash code, so it stays the same for the
        /// life of that instance.
        /// </summary>
        public override string ItemId => orderPlacingStrategy.GetHashCode().ToString();

        public OrderPlacingStrategyTableItem()
        {
        }

        public OrderPlacingStrategyTableItem(OrderPlacingStrategy orderPlacingStrategy)
        {
            this.orderPlacingStrategy = orderPlacingStrategy;
            // Because of this subscription, Dispose must unsubscribe. Otherwise the strategy keeps
            // this row reachable and keeps calling OnUpdate on it.
            this.orderPlacingStrategy.StateChanged += OnStateChanged;
            this.DataObject = orderPlacingStrategy;
        }

        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            string formattedValue = null;
            object value = null;

            switch (columnIndex)
            {
                case 0:
                    value = orderPlacingStrategy.CreationTime;
                    formattedValue = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(orderPlacingStrategy.CreationTime).ToString(Strings.SHORT_DATE_LONG_TIME_WITH_MS, CultureInfo.DefaultThreadCurrentUICulture);
                    break;
                case 1:
                    value = orderPlacingStrategy.State;
                    break;
                case 2:
                    value = orderPlacingStrategy.Name;
                    break;
                case 3:
                    // Symbol, connection and account are read through null-conditional access, so
                    // a strategy without a last request shows empty cells instead of throwing.
                    value = orderPlacingStrategy.LastPlaceRequest?.Symbol?.Name;
                    break;
                case 4:
                    value = orderPlacingStrategy.LastPlaceRequest?.Symbol?.Connection?.Name;
                    break;
                case 5:
                    value = orderPlacingStrategy.FormatParameters();
                    break;
                case STATE_COLUMN_INDEX:
                    {
                        // Only Working shows the upper-cased close label. Every other state,
                        // including any not listed, shows the remove label. Execute cancels a
                        // Working strategy and removes one in any of the four listed states.
                        switch (orderPlacingStrategy.State)
                        {
                            case OrderPlacingStrategyState.Working:
                                value = loc._(Strings.CLOSE_BUTTON, default, Strings.CANCEL).ToUpper();
                                break;
                            case OrderPlacingStrategyState.Canceled:
                            case OrderPlacingStrategyState.None:
                            case OrderPlacingStrategyState.Sent:
                            case OrderPlacingStrategyState.Canceling:
                            default:
                                value = loc._(Strings.REMOVE, default, Strings.CANCEL).ToUpper();
                                break;
                        }
                        break;
                    }
                case 7:
                    // An empty string counts as not cached, so a request that yields no items is
                    // rebuilt on every read. A null request gives null and an empty cell.
                    if (!string.IsNullOrEmpty(parameters))
                        value = parameters;
                    else
                        value = parameters = MakeParameters(orderPlacingStrategy?.LastPlaceRequest);
                    break;
                case 8:
                    value = orderPlacingStrategy.LastPlaceRequest?.Account?.Name;
                    break;
            }

            if (RequireFormattedValue && formattedValue == null && value != null)
                formattedValue = value.ToString();

            return new(value, formattedValue);
        }

        /// <summary>
        /// Returns null when there is no request, and an empty string when the order type gives no
        /// deal ticket items. Otherwise the items are taken in SortIndex order and joined as key,
        /// Strings.COLON, formatted value, Strings.SEMICOLON and a space.
        /// </summary>
        private static string MakeParameters(PlaceOrderRequestParameters request)
        {
            if (request == null)
                return null;

            var dealTicketItems = request.OrderType?.GetDealTicketItems(request)?.OrderBy(a => a.SortIndex);

            if (dealTicketItems == null)
                return string.Empty;

            var prameters = new StringBuilder();

            foreach (var item in dealTicketItems)
            {
                // Connection, symbol and account already have their own columns. Those, plus the
                // type and time-in-force keys, are left out of the text.
                if (item.Key != Strings.TABLE_COLUMN_CONNECTION &&
                    item.Key != Strings.TABLE_COLUMN_SYMBOL &&
                    item.Key != Strings.DEAL_TICKET_TYPE_KEY &&
                    item.Key != Strings.DEAL_TICKET_TIF_KEY &&
                    item.Key != Strings.TABLE_COLUMN_ACCOUNT)
                {
                    var key = $"{item.Key}{Strings.COLON}";
                    // Time items drop their key. For example, an item with key K and value v
                    // followed by a time item t gives "K{COLON}v{SEMICOLON} t{SEMICOLON} ".
                    if (item.Key == Strings.DEAL_TICKET_LOCAL_TIME_KEY || item.Key == Strings.DEAL_TICKET_TIME_KEY)
                    {
                        key = string.Empty;
                    }
                    prameters.Append($"{key}{item.FormattedValue}{Strings.SEMICOLON} ");
                }
            }
            return prameters.ToString();
        }

        public override void Dispose()
        {
            // This guard covers rows made with the parameterless constructor, which never
            // subscribed.
            if (orderPlacingStrategy != null)
            {
                orderPlacingStrategy.StateChanged -= this.OnStateChanged;
            }
            base.Dispose();
        }

        internal void Execute()
        {
            // Rows built without a strategy have nothing to cancel or remove.
            if (orderPlacingStrategy == null)
                return; 

            switch (orderPlacingStrategy.State)
            {
                case OrderPlacingStrategyState.Working:
                    // Cancel and Remove run on a task-pool thread, so Execute returns without
                    // waiting for the strategy call to finish.
                    Task.Factory.StartNew(this.Cancel);
                    break;
                case OrderPlacingStrategyState.Canceled:
                case OrderPlacingStrategyState.Canceling:
                case OrderPlacingStrategyState.None:
                case OrderPlacingStrategyState.Sent:
                    Task.Factory.StartNew(this.RemoveWorkingOrder);
                    break;
                // States not listed above leave the strategy untouched.
                default:
                    break;
            }
        }

        /// <summary>
        /// The action cell was edited: the parameters text is made again from the request and the row is redrawn.
        /// </summary>
        internal void OrderTypeChanged()
        {
            // Clearing the cache makes the next read of column 7 call MakeParameters again, and
            // OnUpdate then refreshes the row.
            this.parameters = null;
            this.OnUpdate();
        }

        private void Cancel()
        {
            orderPlacingStrategy.Cancel();
        }

        private void RemoveWorkingOrder()
        {
            orderPlacingStrategy.Remove();
        }

        /// <summary>
        /// The new state is not used here. The handler only refreshes the row, so the state and
        /// action columns are read again.
        /// </summary>
        private void OnStateChanged(OrderPlacingStrategyState state)
        {
            this.OnUpdate();
        }
    }
}
