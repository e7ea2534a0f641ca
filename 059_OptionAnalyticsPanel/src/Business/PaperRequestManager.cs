/*
 * Keeps paper requests in insertion order with no two equal under PaperModifyRequest.Equals, and
 * saves and restores them through ICustomizable.Settings. UpdateRequest swaps a matching entry for
 * the caller's object while keeping the stored price and, if needed, the row id. RemoveRequest
 * runs that update before deleting, so the caller's object leaves carrying the stored values.
 * Loading settings adds requests through AddRequest on top of whatever is already held.
 */
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Business
{
    public class PaperRequestManager : ICustomizable
    {
        private List<PaperModifyRequest> requests;

        /// <summary>
        /// Returns a new list on each call, so callers can't add or remove entries, though the
        /// request objects themselves are shared.
        /// </summary>
        public List<PaperModifyRequest> Requests => requests.ToList();

        public PaperRequestManager()
        {
            requests = new List<PaperModifyRequest>();
        }

        internal void AddRequest(PaperModifyRequest r)
        {
            // An equal request already present wins, and the new one is dropped rather than
            // replacing it.
            if (Find(r))
            {
                return;
            }

            requests.Add(r);
        }

        internal bool Find(PaperModifyRequest r)
        {
            return requests.Any(n => n.Equals(r));
        }

        internal void RemoveRequest(PaperModifyRequest r)
        {
            // Copies the stored price and row id into r before every equal entry is deleted.
            UpdateRequest(r, ModifyRequestMode.Replace);
            requests.RemoveAll(n => n.Equals(r));
        }

        internal PaperModifyRequest UpdateRequest(PaperModifyRequest r, ModifyRequestMode mode = ModifyRequestMode.Replace)
        {
            var index = requests.FindIndex(n => n.Equals(r));
            // The stored row id is inherited only when r has none of its own.
            if (index != -1 && string.IsNullOrEmpty(r.TestRealTableRowId))
            {
                r.TestRealTableRowId = requests[index].TestRealTableRowId;
            }

            if (index != -1)
            {
                var req = requests[index];
                // The stored price always overrides r's price, whatever the mode.
                r.Price = req.Price;
                if (mode == ModifyRequestMode.Sum)
                {
                    // Sum mode adds the stored quantity and re-derives the side: stored 3 plus r
                    // at -5 gives -2 and Sell, while a sum of 0 gives Buy.
                    r.Quantity += req.Quantity;
                    r.Side = Converter.GetSideByQuantity(r.Quantity);
                }

                // The caller's object itself becomes the entry, so later changes to r show in the
                // manager.
                requests[index] = r;
            }

            // With no match, r comes back unchanged and is not added.
            return r;
        }

        internal void ClearRequests()
        {
            requests.Clear();
        }

        public IList<SettingItem> Settings
        {
            get
            {
                var items = new List<SettingItem>();
                foreach (var req in requests)
                {
                    // Each request is saved as one group, with the side stored as its integer
                    // value.
                    var reqItems = new List<SettingItem>() {
                        new SettingItemSymbol($"{Loc.PaperRequestManagerSymbolSettingId}", req.Symbol, 0),
                        new SettingItemDouble($"{Loc.PaperRequestManagerQuantitySettingId}", req.Quantity, 0),
                        new SettingItemBoolean($"{Loc.PaperRequestManagerIsSelectedSettingId}", req.IsSelected, 0),
                        new SettingItemString($"{Loc.PaperRequestManagerOrderTypeIdSettingId}", req.OrderTypeId, 0),
                        new SettingItemDouble($"{Loc.PaperRequestManagerPriceSettingId}", req.Price, 0),
                        new SettingItemDouble($"{Loc.PaperRequestManagerTradingQuantitySettingId}", req.TradingQuantity, 0),
                        new SettingItemInteger($"{Loc.PaperRequestManagerSideSettingId}", (int)req.Side, 0), };

                    // The strategy id is written only when a strategy name exists, so an id
                    // without a name is not saved.
                    if (!string.IsNullOrEmpty(req.StrategyName))
                    {
                        reqItems.Add(new SettingItemString($"{Loc.PaperRequestManagerStrategyNameSettingId}", req.StrategyName, 0));
                        reqItems.Add(new SettingItemString($"{Loc.PaperRequestManagerStrategyIdSettingId}", req.StrategyId, 0));
                    }

                    if (!string.IsNullOrEmpty(req.StrategyTradingId))
                    {
                        reqItems.Add(new SettingItemString($"{Loc.PaperRequestManagerStrategyTradingIdSettingId}", req.StrategyTradingId, 0));
                    }

                    items.Add(new SettingItemGroup($"{Loc.RequestSettingId}", reqItems, 0));
                }

                return items;
            }
            set
            {
                foreach (var item in value)
                {
                    // Entries that are not groups holding a setting list are skipped.
                    if (item is not SettingItemGroup sig || sig.Value is not List<SettingItem> list)
                    {
                        continue;
                    }

                    var req = new PaperModifyRequest();
                    // Symbol, quantity, selection, order type id and price are required, and a
                    // missing one skips the whole request. Side, trading quantity and the strategy
                    // fields are optional.
                    if (list.GetItemByName($"{Loc.PaperRequestManagerSymbolSettingId}") is not SettingItemSymbol symbol)
                    {
                        continue;
                    }

                    // The setting items are assigned straight to typed properties, which relies on
                    // their implicit conversion to the value type.
                    req.Symbol = symbol;
                    if (list.GetItemByName($"{Loc.PaperRequestManagerQuantitySettingId}") is not SettingItemDouble qty)
                    {
                        continue;
                    }

                    req.Quantity = qty;

                    // backward capability
                    if (list.GetItemByName($"{Loc.PaperRequestManagerSideSettingId}") is SettingItemInteger side)
                    {
                        req.Side = (Side)side.Value;
                    }

                    if (list.GetItemByName($"{Loc.PaperRequestManagerIsSelectedSettingId}") is not SettingItemBoolean isSelected)
                    {
                        continue;
                    }

                    req.IsSelected = isSelected;
                    if (list.GetItemByName($"{Loc.PaperRequestManagerOrderTypeIdSettingId}") is not SettingItemString orderTypeId)
                    {
                        continue;
                    }

                    req.OrderTypeId = orderTypeId;
                    if (list.GetItemByName($"{Loc.PaperRequestManagerPriceSettingId}") is not SettingItemDouble price)
                    {
                        continue;
                    }

                    req.Price = price;
                    if (list.GetItemByName($"{Loc.PaperRequestManagerTradingQuantitySettingId}") is SettingItemDouble tradingQuantity)
                    {
                        req.TradingQuantity = tradingQuantity;
                    }

                    if (list.GetItemByName($"{Loc.PaperRequestManagerStrategyNameSettingId}") is SettingItemString strategyName)
                    {
                        req.StrategyName = strategyName;
                    }

                    if (list.GetItemByName($"{Loc.PaperRequestManagerStrategyIdSettingId}") is SettingItemString strategyId)
                    {
                        req.StrategyId = strategyId;
                    }

                    if (list.GetItemByName($"{Loc.PaperRequestManagerStrategyTradingIdSettingId}") is SettingItemString strategyTradingId)
                    {
                        req.StrategyTradingId = (string)strategyTradingId.Value;
                    }

                    // AddRequest drops any loaded request equal to one already held.
                    AddRequest(req);
                }
            }
        }
    }
}
