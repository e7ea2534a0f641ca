/*
 * Decides when the adjust-SL/TP button is enabled. The button needs trading allowed, a symbol and
 * an account, hedging on at least one of the two, and both open positions and open orders. It
 * looks up one position for that symbol and account and sorts that position's opposite-side orders
 * into stop-loss and take-profit groups by price relative to the open price. The button is
 * disabled when neither group has orders, or when the existing orders already cover the full
 * position in one of three exact shapes.
 */
using System;
using System.Linq;
using OrderEntryPanel.ViewModels;
using TradingPlatform.BusinessLayer;

namespace OrderEntryPanel.Business.ButtonActions;

public class AdjustSlTpButtonAction : ButtonAction
{
    public AdjustSlTpButtonAction(Action<object> action)
        : base(nameof(AdjustSlTpButtonAction), action)
    {
        ContextMenuName = "Adjust SL and TP Buttons";
        SettingsText = ".Settings Adjust SL and TP Buttons";

        FullText = "Adjust SL and TP Buttons";
        SlimText = "Adjust SL and TP";
        Tooltip = "Adjust SL and TP Buttons";
    }

    /// <summary>
    /// Returns false at the first failed check, so the position and order scans run only after the
    /// cheap flag tests pass.
    /// </summary>
    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        if (!base.Enability(e) || e.Symbol == null || e.Account == null)
        {
            return false;
        }

        // Netting on both symbol and account disables the button; one hedging side is enough to
        // continue.
        if (e.Symbol.NettingType != NettingType.Hedging && 
            e.Account.NettingType != NettingType.Hedging)
        {
            return false;
        }

        // Both flags must be true: a position alone, or orders alone, leave nothing to adjust.
        if (e.AllowedOperations.HaveOpenPositions == false || 
            e.AllowedOperations.HaveOpenOrders == false)
        {
            return false;
        }

        // Only the first matching position is used, even if hedging allows several for the same
        // symbol and account.
        var position = Core.Instance.Positions.FirstOrDefault(p => 
            e.Symbol.IsSameAs(p.Symbol) && p.Account.Equals(e.Account));

        if (position == null)
        {
            return false;
        }

        // Stop-loss group: opposite-side orders on the losing side of the open price. For a long
        // position opened at 100, a sell order at 95 lands here and a sell at 105 goes to
        // tpOrders. An order exactly at 100 joins neither group.
        var slOrders = Core.Instance.Orders.Where(o => 
                e.Symbol.IsSameAs(o.Symbol) && 
                o.Account.Equals(position.Account) && 
                o.Side != position.Side &&
                (o.Side == Side.Buy 
                    ? o.GetExecutionPrice() > position.OpenPrice 
                    : o.GetExecutionPrice() < position.OpenPrice))
            .ToList();
        var tpOrders = Core.Instance.Orders.Where(o => 
                e.Symbol.IsSameAs(o.Symbol) && 
                o.Account.Equals(position.Account) && 
                o.Side != position.Side &&
                (o.Side != Side.Buy 
                    ? o.GetExecutionPrice() > position.OpenPrice 
                    : o.GetExecutionPrice() < position.OpenPrice))
            .ToList();

        if (!slOrders.Any() && !tpOrders.Any())
        {
            return false;
        }

        // Проверка SL
        if (slOrders.Count == 1 && 
            !tpOrders.Any() && 
            Math.Abs(slOrders.First().RemainingQuantity - position.Quantity) < double.Epsilon)
        {
            // One stop-loss order for the whole remaining position with no take-profit is treated
            // as already adjusted. Quantities are compared with a gap below double.Epsilon, which
            // in practice means exact equality.
            return false;
        }

        // Проверка TP
        if (slOrders.Any() == false && 
            tpOrders.Count == 1 && 
            Math.Abs(tpOrders.First().RemainingQuantity - position.Quantity) < double.Epsilon)
        {
            // Mirror case: a single take-profit covering the full position and no stop-loss.
            return false;
        }

        // Проверка "Adjust TP and SL to Complete" OCO
        if (slOrders.Count == 1 && 
            tpOrders.Count == 1 &&
            !string.IsNullOrEmpty(slOrders.First().GroupId) &&
            !string.IsNullOrEmpty(tpOrders.First().GroupId) &&
            slOrders.First().GroupId == tpOrders.First().GroupId && 
            Math.Abs(slOrders.First().RemainingQuantity - position.Quantity) < double.Epsilon && 
            Math.Abs(tpOrders.First().RemainingQuantity - position.Quantity) < double.Epsilon)
        {
            // One stop-loss and one take-profit that share a non-empty GroupId and each cover the
            // full position are already a complete linked pair.
            return false;
        }

        // Any other mix, such as two stop-losses or partial quantities, leaves the button enabled.
        return true;
    }
}
