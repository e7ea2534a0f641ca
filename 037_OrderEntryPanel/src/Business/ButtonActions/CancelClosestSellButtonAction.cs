/*
 * Button for cancelling the sell stop order closest to the current price. It shares the
 * EnableCancelSell flag with the other sell-cancel buttons, and its slim label equals its full
 * label.
 */
using System;
using OrderEntryPanel.ViewModels;

namespace OrderEntryPanel.Business.ButtonActions;

public class CancelClosestSellButtonAction : ButtonAction
{
    public CancelClosestSellButtonAction(Action<object> action)
        : base(nameof(CancelClosestSellButtonAction), action)
    {
        ContextMenuName = "Cancel Barest Sell Stop Order";
        SettingsText = ".Settings Cancel Closest Sell Button";

        FullText = "Cancel All entry Sell Orders Button";
        SlimText = FullText;
        Tooltip = "Cancel Closest Sell Stop Order to Current Price";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) && e.AllowedOperations.EnableCancelSell;
    }
}
