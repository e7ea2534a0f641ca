// Stand-in for the trading platform's API: the details of an order request as a deal ticket shows them (type, side,
// quantity, prices, time in force, symbol, account, connection).
using System.Collections.Generic;
using System.Globalization;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderType
    {
        public virtual IList<DealTicketItem> GetDealTicketItems(OrderRequestParameters request)
        {
            var items = new List<DealTicketItem>();
            void Add(string key, string value)
            {
                if (!string.IsNullOrEmpty(value))
                    items.Add(new DealTicketItem { Key = key, FormattedValue = value, SortIndex = items.Count });
            }
            Add("Type", this.Name);
            Add("Side", request.Side.ToString());
            Add("Quantity", request.Quantity.ToString(CultureInfo.InvariantCulture));
            Add("Price", double.IsNaN(request.Price) ? null : request.Symbol?.FormatPrice(request.Price) ?? request.Price.ToString(CultureInfo.InvariantCulture));
            Add("Trigger price", double.IsNaN(request.TriggerPrice) ? null : request.Symbol?.FormatPrice(request.TriggerPrice) ?? request.TriggerPrice.ToString(CultureInfo.InvariantCulture));
            Add("TIF", request.TimeInForce.ToString());
            Add("Symbol", request.Symbol?.Name);
            Add("Account", request.Account?.Name);
            Add("Connection", request.Symbol?.Connection?.Name);
            return items;
        }
    }
}
