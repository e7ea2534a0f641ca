/*
 * Keeps a paper list of planned option orders and groups them into named strategies. Every add,
 * change or removal goes through ProcessRequestManageProcess. That method updates PaperManager,
 * lets the OnCall hooks keep the strategy groups in step, and then raises the matching event.
 * Groups live in two maps that must agree: StrategyGroups is keyed by strategy name, where each
 * group's CurrentIndex is its 1-based position, and StrategyGroupsByIDs is keyed by group id, with
 * ids taken from StrategyIncrementID. CreateStrategies builds legs from the selected option chain,
 * ClearStrategyGroups rebuilds groups from stored requests, and the Replace and Reflect methods
 * copy requests before removing them so their quantities survive.
 */
using System;
using global::OptionAnalyticsPanel.Common;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Options;
using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
using global::OptionAnalyticsPanel.Business.Models;

namespace OptionAnalyticsPanel.Business
{
    public class OptionAnalyticsProcessor
    {
        public PriceModel PricingModel { get; set; }
        public OptionPriceType IVCalculationPrice { get; set; }
        public double InterestRatePercent { get; set; }

        public Symbol ActiveSymbol { get; set; }

        public Account ActiveAccount { get; set; }

        /// <summary>
        /// Option series mapped to their symbols; CreateStrategies reads this and returns at once
        /// while it is null or empty.
        /// </summary>
        public Dictionary<OptionSerie, IList<Symbol>> SelectedOptions { get; set; }


        /// <summary>
        /// Groups listed per strategy name; RemoveStrategy drops a name as soon as its list becomes
        /// empty.
        /// </summary>
        internal Dictionary<string, List<TradingTempOrderGroup>> StrategyGroups { get; private set; }
        /// <summary>
        /// The same groups keyed by GroupId; the OnCall hooks reach a request's group only through
        /// this map.
        /// </summary>
        internal Dictionary<string, TradingTempOrderGroup> StrategyGroupsByIDs { get; private set; }

        /// <summary>
        /// Next id handed out by GenerateStrategyId; ClearStrategyGroups raises it past every
        /// numeric id already stored, and NewPaperRequests resets it to zero.
        /// </summary>
        public long StrategyIncrementID { get; private set; } = 0;

        public PaperRequestManager PaperManager { get; private set; }

        /// <summary>
        /// Each event fires after PaperManager has changed and the strategy groups have been
        /// updated.
        /// </summary>
        public event Action<PaperModifyRequest> OnRequestAdded;
        public event Action<PaperModifyRequest> OnRequestModified;
        public event Action<PaperModifyRequest> OnRequestRemoved;
        public event Action<PaperModifyRequest> OnSelectedChanged;

        public OptionAnalyticsProcessor(PaperRequestManager paperManager)
        {
            PaperManager = paperManager;

            SelectedOptions = new Dictionary<OptionSerie, IList<Symbol>>();
            StrategyGroups = new Dictionary<string, List<TradingTempOrderGroup>>();
            StrategyGroupsByIDs = new Dictionary<string, TradingTempOrderGroup>();
        }

        /// <summary>
        /// Oбработать запрос
        /// </summary>
        internal void ProcessRequestManageProcess(PaperModifyRequest r, OA_PaperSendOrderToAPIMethods sendOrderMethod = OA_PaperSendOrderToAPIMethods.Simulation)
        {
            // A known request with zero quantity is deleted and a known one with nonzero quantity
            // is updated. An unknown request is added only when its quantity is nonzero, so a zero
            // quantity on an unknown request does nothing.
            if (PaperManager.Find(r))
            {
                if (r.Quantity == 0)
                {
                    PaperManager.RemoveRequest(r);
                    OnRequestRemoved?.Invoke(r);
                    OnCallRemovePaper(r);
                }
                else
                {
                    // Real mode updates with ModifyRequestMode.Sum and other modes with Replace.
                    var editedPaper = PaperManager.UpdateRequest(r, sendOrderMethod == OA_PaperSendOrderToAPIMethods.Real ? ModifyRequestMode.Sum : ModifyRequestMode.Replace);

                    // A Real update that leaves zero quantity is fed back into this method, where
                    // the zero takes the removal branch; the return skips the modify hook and
                    // event for it.
                    if (sendOrderMethod == OA_PaperSendOrderToAPIMethods.Real && editedPaper.Quantity == 0)
                    {
                        ProcessRequestManageProcess(editedPaper, sendOrderMethod);

                        return;
                    }

                    OnCallModifyPaper(editedPaper);

                    OnRequestModified?.Invoke(editedPaper);
                }
            }
            else if (r.Quantity != 0)
            {
                PaperManager.AddRequest(r);

                OnCallAddPaper(r);

                OnRequestAdded?.Invoke(r);
            }
        }

        protected virtual void OnCallRemovePaper(PaperModifyRequest request)
        {
            // Takes the request out of its group, and when that empties the group the whole
            // strategy is removed as well.
            if (request.StrategyId != null && StrategyGroupsByIDs.ContainsKey(request.StrategyId))
            {
                var strategy = StrategyGroupsByIDs[request.StrategyId];
                strategy.Requests.Remove(request);

                if (strategy.Requests.Count == 0)
                {
                    RemoveStrategy(request.StrategyId.ToString());
                }
            }
        }

        protected virtual void OnCallModifyPaper(PaperModifyRequest request)
        {
            if (request.StrategyId != null && StrategyGroupsByIDs.ContainsKey(request.StrategyId))
            {
                var strategy = StrategyGroupsByIDs[request.StrategyId];
                // The match uses PaperModifyRequest.Equals and the updated object replaces the
                // found entry; when no entry matches, the group is left unchanged.
                var index = strategy.Requests.FindIndex(r => r.Equals(request));

                if (index != -1)
                {
                    strategy.Requests[index] = request;
                }
            }            
        }

        protected virtual void OnCallAddPaper(PaperModifyRequest request)
        {
            if (request.StrategyId != null && StrategyGroupsByIDs.ContainsKey(request.StrategyId))
            {
                // The group receives a new PaperModifyRequest built from the request, not the
                // request object itself.
                StrategyGroupsByIDs[request.StrategyId].Requests.Add(new PaperModifyRequest(request));
            }
        }

        /// <summary>
        /// Until an account is chosen, paper requests go to the active symbol's default account, else the first one.
        /// </summary>
        internal void SetFirstClient()
        {
            ActiveAccount ??= ActiveSymbol?.GetDefaultAccount(null) ?? Core.Instance.Accounts.FirstOrDefault();
        }

        /// <summary>
        /// Sends one unit of the active symbol at its last price as a market order; OrderTypeId is
        /// null when the symbol allows no market order type. Nothing happens without an active
        /// symbol.
        /// </summary>
        internal void AddInstrument()
        {
            if (ActiveSymbol == null)
            {
                return;
            }

            var r = new PaperModifyRequest
            {
                Symbol = ActiveSymbol,
                Account = ActiveAccount,
                Quantity = 1,
                OrderTypeId = ActiveSymbol.GetAlowedOrderTypes(OrderTypeUsage.Order).FirstOrDefault(t => t.Behavior == OrderTypeBehavior.Market)?.Id,
                Price = ActiveSymbol.Last
            };

            ProcessRequestManageProcess(r);
        }

        internal void Remove(PaperModifyRequest r)
        {
            // Setting zero routes the request into the removal branch. This changes the caller's
            // object, which is why ReplaceStrategy and the Reflect methods copy requests first.
            r.Quantity = 0;
            ProcessRequestManageProcess(r);
        }

        internal void Round()
        {
            // Removes each stored paper request in turn through Remove.
            foreach (var request in PaperManager.Requests)
            {
                Remove(request);
            }
        }

        /// <summary>
        /// Places a real order from the paper request, overriding the account with ActiveAccount
        /// and the quantity with its absolute value. The paper entry is removed only when the
        /// platform reports success; a failed or null result leaves it in place.
        /// </summary>
        internal virtual void TransaqPaper(PaperModifyRequest r, bool RealUpdate = false)
        {
            var req = new PlaceOrderRequestParameters(r)
            {
                Account = this.ActiveAccount,
                Quantity = Math.Abs(r.Quantity)
            };
            req.SendingSource = OA_SendingSourceFactory.Create();

            var res = Core.Instance.PlaceOrder(req);

            if (res?.Status == TradingOperationResultStatus.Success)
            {
                Remove(r);
            }
        }

        internal void ClearPaper()
        {
            // Sends each stored paper request as a real order through TransaqPaper.
            foreach(var request in PaperManager.Requests)
            {
                TransaqPaper(request);
            }
        }

        internal void SelectedChanged(PaperModifyRequest r)
        {
            OnSelectedChanged?.Invoke(r);
        }

        internal PaperModifyRequest FindByGreek(Symbol greek, double Price, DateTime ExpirationTime)
        {
            // The probe holds only symbol, price and expiration; the result is the first stored
            // request that Equals accepts against it, or null.
            var pattern = new PaperModifyRequest
            {
                Symbol = greek,
                Price = Price,
                ExpirationTime = ExpirationTime
            };

            return PaperManager.Requests.FirstOrDefault(x => x.Equals(pattern));
        }

        /// <summary>
        /// Rebuilds both group maps from the requests PaperManager holds, restoring each group's
        /// template, trading id and CurrentIndex, and raising OnRequestAdded for every request.
        /// </summary>
        internal virtual void ClearStrategyGroups()
        {
            var storage = new OptionStrategiesCatalog();

            StrategyGroups?.Clear();
            StrategyGroupsByIDs?.Clear();

            foreach (var request in PaperManager.Requests)
            {
                // A request holding a Fake symbol is re-pointed to the symbol Core resolves from
                // its create info; when nothing resolves, the fake symbol stays.
                if (request.Symbol.State == BusinessObjectState.Fake)
                {
                    var symbol = Core.Instance.GetSymbol(request.Symbol.CreateInfo());

                    if (symbol != null)
                    {
                        request.Symbol = symbol;
                    }
                }

                // Only requests with both a strategy name and an id join a group; the others are
                // still announced by OnRequestAdded below.
                if (!string.IsNullOrEmpty(request.StrategyName) && request.StrategyId != null)
                {
                    if (!StrategyGroups.ContainsKey(request.StrategyName))
                    {
                        StrategyGroups[request.StrategyName] = new List<TradingTempOrderGroup>();
                    }

                    if (!StrategyGroupsByIDs.ContainsKey(request.StrategyId))
                    {
                        // Searches every catalog list for a template with this name and clones the
                        // first hit; with no hit the group is created without a template.
                        var definedStrategies = storage.DefinedStrategies
                            .Select(x => x.Value.FirstOrDefault(d => d.Name == request.StrategyName))
                            .Where(d => d != null);
                        TradingTempOrderGroup strategy = null;

                        if (definedStrategies.Count() > 0)
                        {
                            strategy = new TradingTempOrderGroup(request.StrategyName, request.StrategyId, definedStrategies.First().Clone());
                        } 
                        else
                        {
                            strategy = new TradingTempOrderGroup(request.StrategyName, request.StrategyId);
                        }

                        if (!string.IsNullOrEmpty(request.StrategyTradingId))
                        {
                            strategy.SetTradingTempId(request.StrategyTradingId);
                        }

                        StrategyGroupsByIDs[request.StrategyId] = strategy;
                        StrategyGroups[request.StrategyName].Add(strategy);

                        // Set after the add, so the first group of a name gets 1, which matches
                        // the Count + 1 that CreateStrategies uses before adding.
                        strategy.CurrentIndex = StrategyGroups[request.StrategyName].Count;

                        // Keeps new ids clear of restored ones: stored ids 3 and 7 leave the
                        // counter at 8. A non-numeric id does not move it.
                        if (long.TryParse(request.StrategyId, out var id))
                        {
                            StrategyIncrementID = Math.Max(StrategyIncrementID, id + 1);
                        }
                    }

                    // Prevents the same request from entering its group twice.
                    if (!StrategyGroupsByIDs[request.StrategyId].Requests.Contains(request))
                    {
                        StrategyGroupsByIDs[request.StrategyId].Requests.Add(request);
                    }
                }

                OnRequestAdded?.Invoke(request);
            }
        }

        internal void NewPaperRequests()
        {
            // Empties the paper list and both group maps and restarts ids at zero.
            PaperManager?.ClearRequests();

            StrategyGroups?.Clear();
            StrategyGroupsByIDs?.Clear();

            StrategyIncrementID = 0; // сброс счетчика ID стратегий
        }

        internal void CreateStrategies(string strategyName, OptionStrategy stg, IEnumerable<DateTime> expirationDates = null)
        {
            if (SelectedOptions == null || SelectedOptions.Count == 0)
            {
                return;
            }

            var activeSymbolLastPrice = this.ActiveSymbol.GetLastValidValue();

            foreach (var s in SelectedOptions)
            {
                // A null expirationDates skips every series, so nothing is built unless dates are
                // passed.
                if (expirationDates == null || !expirationDates.Contains(s.Key.ExpirationDate))
                {
                    continue;
                }

                // When the underlying's last value is zero, no strategy is built for any series.
                if (activeSymbolLastPrice != 0.0)
                {
                    var actualDefinedStrategy = stg.Clone();
                    // Rows are the series' symbols grouped by strike, in ascending strike order.
                    var rows = s.Value.GroupBy(x => x.StrikePrice).OrderBy(x => x.Key).ToArray();

                    // A price above every strike keeps both indexes on the highest strike.
                    int OTMStrikeRowIndex = rows.Length - 1, ITMStrikeRowIndex = rows.Length - 1;

                    // Поиск где кончаються и начинаються опционы в деньгах в цепочке опционов
                    for (int i = 0; i < rows.Length; i++)
                    {
                        // With strikes 90, 100, 110: a price of 105 stops at 110, giving ITM 2 and
                        // OTM 1. A price of 100 gives both 1. A price of 85 gives both 0, because
                        // OTM is clamped at zero.
                        if (rows[i].Key >= activeSymbolLastPrice)
                        {
                            ITMStrikeRowIndex = i;
                            OTMStrikeRowIndex = rows[i].Key == activeSymbolLastPrice ? i : Math.Max(i - 1, 0);
                            break;
                        }
                    }

                    if (!StrategyGroups.ContainsKey(strategyName))
                    {
                        StrategyGroups[strategyName] = new List<TradingTempOrderGroup>();
                    }

                    // Each matching series gets its own group, registered in both maps before any
                    // leg is sent, so OnCallAddPaper can attach each leg to it.
                    var groupId = GenerateStrategyId().ToString();
                    var strategy = new TradingTempOrderGroup(strategyName, groupId, actualDefinedStrategy)
                    {
                        CurrentIndex = StrategyGroups[strategyName].Count + 1
                    };

                    StrategyGroups[strategyName].Add(strategy);
                    StrategyGroupsByIDs[strategy.GroupId] = strategy;

                    foreach (var leg in actualDefinedStrategy.Structure.Legs)
                    {
                        Symbol instrument = null;

                        // ATMPriceOffset shifts a leg by whole strike rows from the row found
                        // above. Calls use the ITM row and puts use the OTM row, unless
                        // UseSameATMPrice forces both onto the ITM row. A leg whose row lies
                        // outside the chain, or whose row lacks its option, is not placed.
                        int rowIndex1 = ITMStrikeRowIndex + leg.ATMPriceOffset;
                        int rowIndex2 = OTMStrikeRowIndex + leg.ATMPriceOffset;

                        if (actualDefinedStrategy.Structure.Rule.UseSameATMPrice)
                        {
                            rowIndex2 = rowIndex1;
                        }

                        if (leg.OptionType == OptionStrategyRuleLegType.Stock)
                        {
                            instrument = ActiveSymbol;
                        }
                        else if (leg.OptionType == OptionStrategyRuleLegType.Call)
                        {
                            instrument = rows.ElementAtOrDefault(rowIndex1)?.FirstOrDefault(opt => opt.OptionType == OptionType.Call);
                        }
                        else if (leg.OptionType == OptionStrategyRuleLegType.Put)
                        {
                            instrument = rows.ElementAtOrDefault(rowIndex2)?.FirstOrDefault(opt => opt.OptionType == OptionType.Put);
                        }

                        if (instrument == null)
                        {
                            continue;
                        }

                        // Buys carry a positive quantity priced at the ask, and sells a negative
                        // quantity priced at the bid. The order type is the active symbol's market
                        // type, even for option legs.
                        var req = new PaperModifyRequest
                        {
                            Account = ActiveAccount,
                            Symbol = instrument,
                            Quantity = leg.Side == Side.Buy ? leg.Quantity : -leg.Quantity,
                            Side = leg.Side,
                            Price = leg.Side == Side.Buy ? instrument.Ask : instrument.Bid,
                            OrderTypeId = ActiveSymbol.GetAlowedOrderTypes(OrderTypeUsage.Order).FirstOrDefault(t => t.Behavior == OrderTypeBehavior.Market)?.Id,
                            StrategyId = strategy.GroupId,
                            StrategyName = strategyName,
                            StrategyTradingId = strategy.TradingTempId
                        };

                        ProcessRequestManageProcess(req);
                    }
                }
            }
        }

        internal virtual void RemoveStrategy(string strategyId)
        {
            if (!StrategyGroupsByIDs.ContainsKey(strategyId))
            {
                return;
            }

            var s = StrategyGroupsByIDs[strategyId];

            // Leaving the id map first means Remove below finds no group in OnCallRemovePaper. It
            // therefore neither re-enters this method nor changes s.Requests while the list is
            // being enumerated.
            StrategyGroupsByIDs.Remove(strategyId);

            // Closes the gap in CurrentIndex: with groups 1, 2 and 3 and group 2 removed, group 3
            // becomes 2.
            for (int i = 0; i < StrategyGroups[s.StrategyName].Count; i++)
            {
                var strategy = StrategyGroups[s.StrategyName][i];

                if (strategy.CurrentIndex >= s.CurrentIndex)
                {
                    if (strategy.CurrentIndex > s.CurrentIndex)
                    {
                        --strategy.CurrentIndex;
                    }
                }
            }

            StrategyGroups[s.StrategyName].Remove(s);

            if (StrategyGroups[s.StrategyName].Count == 0)
            {
                StrategyGroups.Remove(s.StrategyName);
            }

            foreach (var req in s.Requests)
            {
                Remove(req);
            }
        }

        internal virtual void ReplaceStrategy(string strategyName, IList<PaperModifyRequest> requests)
        {
            // Copies are taken before Remove sets the originals' quantities to zero.
            var savedRequests = requests.Select(x => new PaperModifyRequest(x)).ToList();

            foreach (var request in requests)
            {
                Remove(request);
            }

            if (!StrategyGroups.ContainsKey(strategyName))
            {
                StrategyGroups[strategyName] = new List<TradingTempOrderGroup>();
            }

            // The new group has no template, unlike groups built by CreateStrategies.
            var strategy = new TradingTempOrderGroup(strategyName, GenerateStrategyId().ToString())
            {
                CurrentIndex = StrategyGroups[strategyName].Count + 1
            };

            StrategyGroups[strategyName].Add(strategy);
            StrategyGroupsByIDs[strategy.GroupId] = strategy;

            foreach (var request in savedRequests)
            {
                // Each copy is re-tagged to the new group and loses its table row id before being
                // sent in Real mode.
                request.StrategyId = strategy.GroupId;
                request.StrategyTradingId = strategy.TradingTempId;
                request.StrategyName = strategy.StrategyName;

                request.TestRealTableRowId = null;

                ProcessRequestManageProcess(request, OA_PaperSendOrderToAPIMethods.Real);
            }
        }

        internal void ReflectRequestsToReal(IList<PaperModifyRequest> requests)
        {
            // Copies are taken before Remove sets the originals' quantities to zero.
            var savedRequests = requests.Select(x => new PaperModifyRequest(x)).ToList();

            foreach (var request in requests)
            {
                Remove(request);
            }

            foreach (var request in savedRequests)
            {
                // Clearing the strategy fields makes each copy a standalone request, outside any
                // group.
                request.TestRealTableRowId = null;
                request.StrategyId = null;
                request.StrategyName = null;
                request.StrategyTradingId = null;

                ProcessRequestManageProcess(request, OA_PaperSendOrderToAPIMethods.Real);
            }
        }

        internal void ReflectStrategyToReal(string strategyId)
        {
            if (!StrategyGroupsByIDs.ContainsKey(strategyId))
            {
                return;
            }

            // Copies are taken first because RemoveStrategy sets the group's requests to zero
            // quantity.
            var requestsCopy = StrategyGroupsByIDs[strategyId].Requests.Select(x => new PaperModifyRequest(x)).ToList();

            RemoveStrategy(strategyId);

            foreach (var request in requestsCopy)
            {
                request.TestRealTableRowId = null;
                request.StrategyId = null;
                request.StrategyName = null;
                request.StrategyTradingId = null;

                ProcessRequestManageProcess(request, OA_PaperSendOrderToAPIMethods.Real);
            }
        }
        protected long GenerateStrategyId()
        {
            // Returns the current value and then increments it, so the first id after a reset is
            // 0.
            return StrategyIncrementID++;
        }
    }
}
