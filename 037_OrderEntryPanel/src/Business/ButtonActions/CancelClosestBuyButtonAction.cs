/*
 * Button for cancelling the buy stop order closest to the current price. It shares the
 * EnableCancelBuy flag with the other buy-cancel buttons, and its slim label equals its full
 * label.
 */
using System;
using OrderEntryPanel.ViewModels;

namespace OrderEntryPanel.Business.ButtonActions;

public class CancelClosestBuyButtonAction : ButtonAction
{
    public CancelClosestBuyButtonAction(Action<object> action)
        : base(nameof(CancelClosestBuyButtonAction), action)
    {
        ContextMenuName = "Cancel Barest Buy Stop Order";
        SettingsText = ".Settings Cancel Closest Buy Button";
      
        FullText = "Cancel All entry Buy Orders Button";
        SlimText = FullText;
        Tooltip = "Cancel Closest Buy Stop Order to Current Price";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) && e.AllowedOperations.EnableCancelBuy;
    }
}
