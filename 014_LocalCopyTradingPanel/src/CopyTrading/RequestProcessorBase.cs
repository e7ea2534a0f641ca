/*
 * Provides the shared machinery for copy-trading request processors bound to a parent context. A
 * one-second timer and a buffered action processor run only while that context is active. It also
 * offers cancel-all helpers that first resolve the symbol, tick-size rounding and settings copying
 * for order requests, and per-dependency bookkeeping of positions already claimed. Start or
 * Refresh must be called before any timer ticks arrive. Refresh with an inactive context stops
 * processing and forgets all claims, and Dispose stops the processor and releases the timer.
 * Subclasses override OnTimer for periodic work and pair TryFindPosition with MarkPositionUsed so
 * one position is not matched twice for the same dependency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LocalCopyTradingPanel.BusinessLayer;
using LocalCopyTradingPanel.BusinessLayer.Logging;
using LocalCopyTradingPanel.Misc.Extensions;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace LocalCopyTradingPanel.CopyTrading;

abstract partial class RequestProcessorBase
	: IDisposable
{
    /// <summary>
    /// Used as both due time and period in milliseconds, so OnTimer fires about once per second
    /// once the timer is started.
    /// </summary>
    const long TimerPeriod = 1000L;
    /// <summary>
    /// Settings with these names are dropped from the target's settings in
    /// CopyAdditionalParameters, so source values for them are never carried over.
    /// </summary>
    static readonly string[] ExcludedSettingNames =
    [
        a.bd.쓀쒢(),
        a.bd.쓀쓡(),
        a.bd.쓀쓵(),
        a.bd.쓀쓌(),
        a.bd.쓀쓑(),
        a.bd.쓀쒐(),
        a.bd.쓀쓷(),
        a.bd.쓀쓒(),
        a.bd.쓴쒗(),
        a.bd.쓀쒑(),
    ];

    Connection parentConnection;
    /// <summary>
    /// Raised only through OnChanged, so subclasses decide when listeners are notified.
    /// </summary>
    internal event EventHandler Changed;
    public virtual
        Connection ParentConnection
    {
        get => parentConnection;
        set => parentConnection = value;
    }

    protected readonly ILocalCopyParentContext bot = default;
    protected readonly ILocalCopyLogger logger = default;
    protected readonly ActionBufferedProcessor actionProcessor = default;
    protected readonly ParallelOptions parallelOptions = default;
    /// <summary>
    /// Built with only a callback, so it has an infinite due time and does not fire until Start or
    /// Refresh calls Change.
    /// </summary>
    readonly Timer timer;
    /// <summary>
    /// For each dependency, the UniqueIds of positions already claimed; TryFindPosition skips any
    /// position listed for the dependency it is searching.
    /// </summary>
    readonly Dictionary<CopyTradersReversePosition, HashSet<string>> usedPositionIds = [];


    protected RequestProcessorBase(ILocalCopyParentContext bot)
    {
        this.bot = bot;
        this.logger = bot.Logger;
        this.actionProcessor = new ActionBufferedProcessor();
        // Caps parallel loops run by subclasses at one degree per processor core.
        this.parallelOptions = new() { MaxDegreeOfParallelism = Environment.ProcessorCount };
        this.timer = new(this.OnTimer);
    }

    public virtual void Start()
    {
        // With an inactive context nothing starts; Refresh is the call that handles both states.
        if (this.bot.IsActive)
        {
            this.actionProcessor.Start();
            this.timer.Change(TimerPeriod, TimerPeriod);
        }
    }
    /// <summary>
    /// Brings the processor and timer in line with bot.IsActive: an active context repeats Start's
    /// steps, an inactive one stops everything.
    /// </summary>
    public virtual void Refresh()
    {
        if (this.bot.IsActive)
        {
            this.actionProcessor.Start();
            this.timer.Change(TimerPeriod, TimerPeriod);
        }
        else
        {
            this.actionProcessor.Stop();
            // Minus one is an infinite due time and period, so the timer stops firing without
            // being disposed.
            this.timer.Change(-1, -1);
            // Clearing claims makes every position eligible for matching again once the context
            // becomes active.
            this.usedPositionIds.Clear();
        }
    }
    /// <summary>
    /// Dispose stops the action processor and disposes the timer.
    /// </summary>
    public virtual void Dispose()
    {
        this.actionProcessor.Stop();
        this.timer.Dispose();
    }
    /// <summary>
    /// Timer callback, run on a thread-pool thread; the base does nothing, so periodic work exists
    /// only in overrides.
    /// </summary>
    protected virtual void OnTimer(object e)
    {
    }

    /// <summary>
    /// Looks up the symbol through the dependency's mapping first, then falls back to a core lookup
    /// by SymbolId alone with no connection given; if both fail it throws, so no cancel is sent and
    /// nothing is logged.
    /// </summary>
    protected void CancelAllOrders(
        CopyTradersReversePosition dependency,
        CancelAllOpenOrdersRequests.CancelAllOpenOrdersOnSymbolRequest request)
    {
        if (!dependency.TryGetMappedSymbol(
            request.SymbolComplexIdentifier, out var symbol))
        {
            symbol = Core.Instance
                .GetSymbol(
                new()
                {
                    SymbolId = request.SymbolComplexIdentifier.SymbolId
                });
        }
        if (symbol == null)
        {
            throw new InvalidOperationException(
                a.bd.쓴쒳()
                + request.SymbolComplexIdentifier.SymbolId);
        }

        // Orders are tagged with GetSendingSource so they can be attributed to this processor and
        // bot.
        Core.Instance.AdvancedTradingOperations
            .CancelOrders(
            symbol,
            GetSendingSource());

        this.logger
            .LogTrading(
            dependency.Connection?.Name,
            CopyTradersReversePosition.GetRequestName(request),
            a.bd.쓴쒴());
    }
    /// <summary>
    /// Account-wide variant: needs no symbol lookup and cancels on the dependency's account.
    /// </summary>
    protected void CancelAllOrders(
        CopyTradersReversePosition dependency,
        CancelAllOpenOrdersRequests.CancelAllOpenOrdersOnAccountRequest request)
    {
        Core.Instance.AdvancedTradingOperations
            .CancelOrders(
            dependency.Account,
            GetSendingSource());

        this.logger
            .LogTrading(
            dependency.Connection?.Name,
            CopyTradersReversePosition.GetRequestName(request),
            a.bd.쓴쒸());
    }
    /// <summary>
    /// Same as the symbol variant, except the fallback lookup is scoped to dependency.ConnectionId
    /// and carries the sending source, and the cancel is limited to that symbol on the dependency's
    /// account.
    /// </summary>
    protected void CancelAllOrders(
        CopyTradersReversePosition dependency,
        CancelAllOpenOrdersRequests.CancelAllOpenOrdersOnSymbolAndAccountRequest request)
    {
        if (!dependency.TryGetMappedSymbol(
            request.SymbolComplexIdentifier, out var symbol))
        {
            symbol = Core.Instance
                .GetSymbol(
                new()
                {
                    SymbolId = request.SymbolComplexIdentifier.SymbolId,
                    SendingSource = GetSendingSource(),
                },
                dependency.ConnectionId);
        }
        if (symbol == null)
        {
            throw new InvalidOperationException(
                $"{a.bd.쓴쒋()}{request.SymbolComplexIdentifier}");
        }

        Core.Instance.AdvancedTradingOperations
            .CancelOrders(
            symbol,
            dependency.Account,
            GetSendingSource());

        this.logger
            .LogTrading(
            dependency.Connection?.Name,
            CopyTradersReversePosition.GetRequestName(request),
            a.bd.쓴쒆());
    }

    /// <summary>
    /// Snaps price and trigger price to the symbol's tick size, leaving NaN or default values
    /// untouched so unset prices stay unset.
    /// </summary>
    protected static
        void RoundPrices(OrderRequestParameters request)
    {
        if (!request.Price.IsNanOrDefault())
        {
            request.Price = request.Symbol.RoundPriceToTickSize(request.Price);
        }
        if (!request.TriggerPrice.IsNanOrDefault())
        {
            request.TriggerPrice = request.Symbol.RoundPriceToTickSize(request.TriggerPrice);
        }

        RoundHolders(request.StopLossItems);
        RoundHolders(request.TakeProfitItems);


        void RoundHolders(
            IList<SlTpHolder> holders)
        {
            if (holders == null) return;
            for (var i = 0;
                 i < holders.Count;
                 i++)
            {
                var holder = holders[i];
                // Only absolute SL/TP prices are rounded; holders in other measurements are left
                // as they are.
                if (holder.PriceMeasurement == PriceMeasurement.Absolute)
                {
                    var price = request.Symbol.RoundPriceToTickSize(holder.Price);
                    // Holders are rebuilt rather than changed in place; stop losses keep
                    // IsTrailing, and any type other than StopLoss is rebuilt as a take profit.
                    holders[i] = holder.Type == CloseOrderType.StopLoss
                        ? SlTpHolder.CreateSL(price, holder.PriceMeasurement, holder.IsTrailing, holder.Quantity, holder.QuantityPercentage)
                        : SlTpHolder.CreateTP(price, holder.PriceMeasurement, holder.Quantity, holder.QuantityPercentage);
                }
            }
        }
    }
    /// <summary>
    /// Returns early when the target has no order type, leaving its AdditionalParameters unchanged.
    /// </summary>
    protected void CopyAdditionalParameters(
        OrderRequestParameters source,
        OrderRequestParameters target)
    {
        if (target.OrderType == null) return;
        // Settings are generated from the target's own order type, with quantities shown in lots,
        // so only settings that type supports can receive source values.
        var settings
            = target.OrderType.GetOrderSettings(
            target,
            new() { DisplayQuantityInLots = true });
        var keptSettings
            = settings.Where(
                v => !ExcludedSettingNames.Contains(v.Name))
            .ToList();

        keptSettings.UpdateValues(
            source.AdditionalParameters,
            false);

        // The filtered list replaces the target's parameters, so excluded settings are absent from
        // the result.
        target.AdditionalParameters
            = keptSettings;
    }
    /// <summary>
    /// Starts from a label chosen by request type, falling back to the enum name, then appends
    /// details for modify, order and cancel requests between the same delimiters GetSendingSource
    /// uses.
    /// </summary>
    protected static string FormatRequest(RequestParameters request)
    {
        var sb = new StringBuilder(request.Type switch
        {
            RequestType.PlaceOrder => a.bd.쓴쒱(),
            RequestType.ModifyOrder => a.bd.쓴쓩(),
            (RequestType)10 => a.bd.쓴쒅(),
            (RequestType)9 => a.bd.쓴쓭(),
            _ => request.Type.ToString(),
        });
        switch (request)
        {
            // Modify requests are matched before the general order case.
            case ModifyOrderRequestParameters mr:
                sb.Append(
                    a.bd.쒨() +
                    global::LocalCopyTradingPanel.OrderRequestImpl.Dump(mr) +
                    a.bd.쓱());
                break;
            case OrderRequestParameters or:
                sb.Append(
                    a.bd.쒨() +
                    global::LocalCopyTradingPanel.OrderRequestImpl.Dump(or) +
                    a.bd.쓱());
                break;
            case CancelOrderRequestParameters cr:
                sb.Append(
                    a.bd.쒨() +
                    cr.Order.Format() +
                    a.bd.쓱());
                break;
            default:
                break;
        }
        return sb.ToString();
    }

    protected bool TryFindPosition(
        CopyTradersReversePosition dependency,
        Symbol symbol,
        Side side,
        out Position target)
    {
        // Returns the first position on the dependency's connection with the same symbol, account
        // and side that is not yet claimed for this dependency; it does not claim it, so callers
        // must call MarkPositionUsed.
        target =
            dependency.Connection
            .BusinessObjects.Positions
            .FirstOrDefault(
            v
                => v.Symbol.IsSameAs(symbol)
                    && v.Account.Equals(dependency.Account)
                    && v.Side == side
                    && !this.IsPositionUsed(dependency, v));
        return target != null;
    }
    bool IsPositionUsed(
        CopyTradersReversePosition dependency,
        Position position)
    {
        return this.usedPositionIds
            .TryGetValue(
            dependency,
            out var hs)
        && hs.Contains(
            position.UniqueId);
    }
    protected void MarkPositionUsed(
        CopyTradersReversePosition dependency,
        Position position)
    {
        if (!this.usedPositionIds.TryGetValue(
            dependency, out var hs))
        {
            // The set is created on the first claim for a dependency.
            this.usedPositionIds.Add(dependency, hs = []);
        }
        hs.Add(position.UniqueId);
    }
    protected void OnChanged()
    {
        this.Changed?.Invoke(this, EventArgs.Empty);
    }
    /// <summary>
    /// Combines the runtime subclass name with the bot name between delimiters, so each subclass
    /// and bot produce a distinct tag.
    /// </summary>
    protected string GetSendingSource()
    {
        return this.GetType().Name
            + a.bd.쒨()
            + this.bot.BotName
            + a.bd.쓱();
    }
}
