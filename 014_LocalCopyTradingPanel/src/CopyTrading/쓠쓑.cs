using System;
using System.Collections.Generic;
using System.Linq;
using LocalCopyTradingPanel;
using LocalCopyTradingPanel.BusinessLayer;
using LocalCopyTradingPanel.Misc;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace LocalCopyTradingPanel.CopyTrading;

/// <summary>
/// Portfolio copying: once a second the lead account's net position in each symbol is compared with the one seen
/// before; a change is sent to every active follower as a market order for the change, scaled by the follower's
/// quantity rule. Positions that stood when copying began are left as they are, unless the bot's settings include
/// them (then they are copied first).
/// </summary>
internal sealed class 쓠쓑 : RequestProcessorBase
{
    readonly Dictionary<Symbol, double> copied = new();

    public 쓠쓑(ILocalCopyParentContext bot) : base(bot)
    {
    }

    public override void Dispose()
    {
        this.StopFollowingActivity();
        base.Dispose();
    }

    public override void Start()
    {
        this.TakeBaseline();
        base.Start();
    }

    public override void Refresh()
    {
        this.TakeBaseline();
        base.Refresh();
    }

    /// <summary>What the lead holds when copying begins counts as copied, unless existing positions are included.</summary>
    void TakeBaseline()
    {
        lock (this.copied)
        {
            this.copied.Clear();
            if (this.bot.IsActive && !this.bot.Settings.IncludeExistingPositionsEnabled)
                foreach (var (symbol, quantity) in this.LeadPositions())
                    this.copied[symbol] = quantity;
        }
    }

    protected override void OnTimer(object e)
    {
        var changes = new List<(Symbol Symbol, double Change)>();
        lock (this.copied)
        {
            Dictionary<Symbol, double> positions = this.LeadPositions();
            foreach (Symbol symbol in positions.Keys.Union(this.copied.Keys).ToArray())
            {
                double change = positions.GetValueOrDefault(symbol) - this.copied.GetValueOrDefault(symbol);
                if (change != 0)
                    changes.Add((symbol, change));
                this.copied[symbol] = positions.GetValueOrDefault(symbol);
            }
        }
        foreach (var (symbol, change) in changes)
            this.actionProcessor.Push(() =>
            {
                foreach (CopyTradersReversePosition dependency in this.bot.ActiveDependencies)
                    this.Copy(symbol, change, dependency);
            });
    }

    /// <summary>The lead account's net quantity (bought less sold) in each symbol that it holds.</summary>
    Dictionary<Symbol, double> LeadPositions() =>
        (this.bot.Connection?.BusinessObjects.Positions ?? Array.Empty<Position>())
            .Where(p => Equals(p.Account, this.bot.Account))
            .GroupBy(p => p.Symbol)
            .ToDictionary(g => g.Key, g => g.Sum(p => p.Side == Side.Buy ? p.Quantity : -p.Quantity));

    void Copy(Symbol leadSymbol, double change, CopyTradersReversePosition dependency)
    {
        try
        {
            if (!dependency.TryGetMappedSymbol(leadSymbol, out Symbol symbol))
                throw new LocalCopyTradingException(leadSymbol.Name, null);
            OrderType market = symbol.GetAlowedOrderTypes(OrderTypeUsage.Order).FirstOrDefault(t => t.Behavior == OrderTypeBehavior.Market);
            var lead = new PlaceOrderRequestParameters
            {
                Symbol = leadSymbol,
                Account = this.bot.Account,
                Side = change > 0 ? Side.Buy : Side.Sell,
                Quantity = Math.Abs(change),
                OrderTypeId = market?.Id,
            };
            var request = new PlaceOrderRequestParameters
            {
                Symbol = symbol,
                Account = dependency.Account,
                Side = lead.Side,
                OrderTypeId = market?.Id,
                Quantity = dependency.QuantityMode == LocalCopyTradingQuantityMode.Multiplier
                    ? CoreMath.RoundToIncrement(lead.Quantity * dependency.QuantityMultiplier, symbol.LotStep)
                    : lead.CalculateAccountFill(symbol, dependency.Account),
                SendingSource = this.GetSendingSource(),
            };
            if (request.Quantity <= 0)
                return;
            TradingOperationResult result = Core.Instance.PlaceOrder(request);
            if (result.Status != TradingOperationResultStatus.Success)
                throw new LocalCopyTradingException(result.Message, request);
            this.logger.LogTrading(dependency.Connection?.Name, FormatRequest(request));
        }
        catch (Exception ex)
        {
            this.logger.LogError(dependency.Connection?.Name, ex.GetFullMessageRecursive());
        }
    }
}
