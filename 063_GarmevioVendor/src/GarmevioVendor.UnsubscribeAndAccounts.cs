/*
 * Handles quote unsubscription, order-book conversion and account loading for the vendor.
 * UnSubscribeSymbol resolves the instrument and a subscription key through GetId, clears the
 * matching flag on the shared subscription record, then either re-subscribes the engine with the
 * remaining flags or unsubscribes it. GetDOMQuote turns an order-book event into a DOMQuote
 * through the two PlatformLevel2Quote overloads. GetAccounts waits for the engine's account list,
 * caches it in accountListInfo and returns sorted platform accounts, and GetProviderAccountId
 * later reads that cache.
 */
namespace GarmevioVendor;

using System.Collections.Concurrent;

using com.omnesys.rapi;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Utils.Storage.InMemory;



public sealed partial class GarmevioVendor : Vendor
{
    public override void UnSubscribeSymbol(SubscribeQuotesParameters parameters)
    {
        // Symbol ids with no instrument entry are ignored.
        if(!this._instrumentMap.TryGetValue(parameters.SymbolId, out var refDataInfo))
            return;

        // refDataInfo is passed by ref because, for aggregated level 2, GetId replaces it with the
        // primary instrument, and every engine call below then uses that instrument's exchange and
        // symbol.
        var id = this.GetId(parameters, ref refDataInfo);

        if (this._subscriptionMap.TryGetValue(id, out var subscribtion))
        {
            // Flags from before the change, compared below to decide whether the engine must be
            // touched at all.
            var filterFlags = subscribtion.SubscriptionFlags;

            switch (parameters.SubscribeType)
            {
                case SubscribeQuoteType.LastValue:
                    subscribtion.SubscriptionFlags &= ~SubscriptionFlags.kSubscribeQuote;
                    break;
                case SubscribeQuoteType.Level2:
                    subscribtion.SubscriptionFlags &= ~SubscriptionFlags.kSubscribeOrderBook;
                    this._level2Quotes.TryRemove(id, out _);
                    break;
                case SubscribeQuoteType.AggregatedLevel2:
                    // Several platform symbols can share one aggregated entry keyed by the primary
                    // instrument, so each symbol is removed from the set and the feed is dropped
                    // only when none remain.
                    if (this._admQuotesFields.TryGetValue(id, out var subs))
                        subs.Remove(parameters.SymbolId);

                    // In aggregated mode only the flag is cleared and the flag logic below
                    // reissues the engine subscription; otherwise the depth-by-order stream is
                    // cancelled directly and the flags stay the same, so the method returns at the
                    // comparison.
                    if (this._mode.AggregatedLevel2)
                    {
                        if (subs == null || !subs.Any())
                            subscribtion.SubscriptionFlags &= ~SubscriptionFlags.kSubscribeAggregatedQuote;
                    }
                    else
                    {
                        if (subs == null || !subs.Any())
                        {
                            this.garmevioEngine.unsubscribeDbo(refDataInfo.Exchange, refDataInfo.Symbol, double.NaN, subscribtion.Context);
                            this._subscribedAggregatedLevel2.Remove(id);
                        }
                    }

                    break;

            }

            // No flag changed, for example because other symbols still share the aggregated entry,
            // so the engine subscription stays as it is.
            if (filterFlags == subscribtion.SubscriptionFlags)
                return;

            if (subscribtion.SubscriptionFlags != SubscriptionFlags.None)
            {
                // A live subscription is replaced by unsubscribing and then subscribing again with
                // the flags that remain.
                if (filterFlags != SubscriptionFlags.None)
                    this.garmevioEngine.unsubscribe(refDataInfo.Exchange, refDataInfo.Symbol);


                // Remaining flags are combined with the vendor-wide subscriptionFlags field; if
                // only the order book remains, this is kSubscribeOrderBook | subscriptionFlags.
                var widgetFlags = subscribtion.SubscriptionFlags | this.subscriptionFlags;
                this.garmevioEngine.subscribe(refDataInfo.Exchange, refDataInfo.Symbol, widgetFlags, subscribtion.Context);
            }
            else
                this.garmevioEngine.unsubscribe(refDataInfo.Exchange, refDataInfo.Symbol);
        }
    }

    private string GetId(SubscribeQuotesParameters parameters, ref RefDataInfo refDataInfo)
    {
        // Every other subscription type is keyed by the platform symbol id itself.
        if (parameters.SubscribeType != SubscribeQuoteType.AggregatedLevel2)
            return parameters.SymbolId;

        var info = this.GetPrimaryAggregatedLevel2Info(refDataInfo);
        refDataInfo = info;
        // The key comes from the primary instrument, so all symbols mapped to it share one entry
        // in _subscriptionMap.
        var result = BuildSymbolId(info.Symbol, info.Exchange);
        return result;
    }

    private static DOMQuote GetDOMQuote(OrderBookInfo event_params, string SymbolId)
    {
        // Ssboe is seconds since the Unix epoch and Usecs adds microseconds, so Ssboe 10 with
        // Usecs 500 gives 10.0005 seconds after the epoch in UTC; every level in the quote gets
        // this time.
        var time = DateTimeOffset.FromUnixTimeSeconds(event_params.Ssboe).UtcDateTime.AddMicroseconds(event_params.Usecs);
        var domQuote = new DOMQuote(SymbolId, time)
        {
            Asks = event_params.Asks.Select(x => PlatformLevel2Quote(x, SymbolId, time)).ToList(),
            Bids = event_params.Bids.Select(x => PlatformLevel2Quote(x, SymbolId, time)).ToList()
        };
        return domQuote;
    }

    private static Level2Quote PlatformLevel2Quote(AskInfo ask, string symbolId, DateTime time)
    {
        const QuotePriceType type = QuotePriceType.Ask;
        // The id is the side prefix plus the price, giving one id per side and price level.
        var requestId = $"-a-{ask.Price}";

        var result = new Level2Quote(type, symbolId, requestId, ask.Price, ask.Size, time)
        {
            ImpliedSize = ask.ImpliedSize,
            Closed = ask.Size == 0,
            NumberOrders = ask.NumOrders
        };

        return result;
    }

    private static Level2Quote PlatformLevel2Quote(BidInfo ask, string symbolId, DateTime time)
    {
        const QuotePriceType type = QuotePriceType.Bid;
        var requestId = $"-b-{ask.Price}";

        var result = new Level2Quote(type, symbolId, requestId, ask.Price, ask.Size, time)
        {
            ImpliedSize = ask.ImpliedSize,
            Closed = ask.Size == 0,
            NumberOrders = ask.NumOrders
        };

        return result;
    }

    public override IList<MessageRule> GetRules(CancellationToken token)
    {
        // Rules come entirely from the current mode.
        return this._mode.GetRules(token);
    }

    public override IList<MessageAccount> GetAccounts(CancellationToken token)
    {
        var res = new List<MessageAccount>();

        // The waiter gets a fresh number from lastRequestId and is stored under the constant
        // AccountListInfoRequestId key before the request is sent, so a reply arriving at once can
        // already find it.
        var waiter = new ResponseWaiter<AccountListInfo>(Interlocked.Increment(ref this.lastRequestId));
        this._responseWaiters[AccountListInfoRequestId] = waiter;

        this.garmevioEngine.getAccounts(Constants.ACCOUNT_STATUS_ACTIVE);

        // Waits up to 15 seconds or until cancellation; on timeout or a null reply an empty list
        // is returned and the cached list is left unchanged.
        var success = waiter.WaitForResponse(TimeSpan.FromSeconds(15), token);
        this._responseWaiters.TryRemove(waiter.RequestId, out _);

        if (!success)
            return res;

        if (waiter.Response == null)
            return res;

        // Cached for GetProviderAccountId, which checks it for duplicate account ids.
        this.accountListInfo = waiter.Response;


        foreach (var accountInfo in waiter.Response.Accounts)
        {
            if (!this._showInactiveAccounts)
            {
                // Unless inactive accounts are shown, accounts whose risk status is missing or not
                // active are skipped.
                if (accountInfo.RmsInfo?.Status != GarmevioDescription.AccountInfoAccountStatusActive)
                    continue;
            }

            // Each mode requires the IB id or FCM id to equal its own code and records that code
            // in _hitIb; one non-matching account throws and stops the whole load.
            if (this._mode is TradingPlatformMode tpm)
            {
                if (accountInfo.IbId != "EVOLVE" && accountInfo.FcmId != "EVOLVE")
                    throw new Exception("Account do not belong to EVOLVE: fcmid is " + accountInfo.FcmId + ", ibid is " + accountInfo.IbId);
                this._hitIb = "EVOLVE";
            }

            if (this._mode is TradifyTradingMode ttm)
            {
                if (accountInfo.IbId != "TRADIFY" && accountInfo.FcmId != "TRADIFY")
                    throw new Exception("Account do not belong to TRADIFY: fcmid is " + accountInfo.FcmId + ", ibid is " + accountInfo.IbId);
                this._hitIb = "TRADIFY";
            }

            if (this._mode is DynamicTradingMode dtm)
            {
                if (accountInfo.IbId != "TOPS" && accountInfo.FcmId != "TOPS")
                    throw new Exception("Account do not belong to TOPS: fcmid is " + accountInfo.FcmId + ", ibid is " + accountInfo.IbId);
                this._hitIb = "TOPS";
            }

            if (this._mode is TptTradingMode ptm)
            {
                if (accountInfo.IbId != "TPT" && accountInfo.FcmId != "TPT")
                    throw new Exception("Account do not belong to TPT: fcmid is " + accountInfo.FcmId + ", ibid is " + accountInfo.IbId);
                this._hitIb = "TPT";
            }

            if (this._mode is VolumetricaTradingMode vtm)
            {
                if (accountInfo.IbId != "HV" && accountInfo.FcmId != "HV")
                    throw new Exception("Account do not belong to VOLUMETRICA: fcmid is " + accountInfo.FcmId + ", ibid is " + accountInfo.IbId);
                this._hitIb = "HV";
            }

            if (this._mode is MboTradingMode mtm)
            {
                if (accountInfo.IbId != "TMB" && accountInfo.FcmId != "TMB")
                    throw new Exception("Account do not belong to TMB: fcmid is " + accountInfo.FcmId + ", ibid is " + accountInfo.IbId);
                this._hitIb = "TMB";
            }

            // Keyed by account id, so a repeated id overwrites the earlier entry.
            this._accountsMap[accountInfo.AccountId] = accountInfo;
            this.Logger(accountInfo);
            res.Add(this.VendorAccountToPlatform(accountInfo));
        }

        // Sorting by provider account id gives a stable order across loads.
        res = res.OrderBy(x => x.ProviderAccountId).ToList();

        Core.Instance.Loggers.Log($"active {string.Join(",", res.Select(x => x.ProviderAccountId))}");

        return res;
    }

    private string GetProviderAccountId(string accountId, string fcmID)
    {
        var result = accountId;
        try
        {
            // The FCM id is prefixed only when the cached list has the account id more than once;
            // two accounts "123" under FCM "A" and "B" become "A - 123" and "B - 123".
            if (this.accountListInfo != null)
                if (this.accountListInfo.Accounts.Count(x => x.AccountId == accountId) > 1)
                    result = fcmID + " - " + accountId;
        }
        catch (Exception e)
        {
            // On error the plain account id is returned after logging.
            Core.Instance.Loggers.Log(e);
        }
        return result;
    }
}
