/*
 * Button for cancelling the buy stop order furthest from the current price. It shares the
 * EnableCancelBuy flag with the other buy-cancel buttons, and its slim label equals its full
 * label.
 */
using System;
using OrderEntryPanel.ViewModels;

namespace OrderEntryPanel.Business.ButtonActions;

public class CancelFurthestBuyButtonAction : ButtonAction
{
    public CancelFurthestBuyButtonAction(Action<object> action)
        : base(nameof(CancelFurthestBuyButtonAction), action)
    {
        ContextMenuName = "Cancel Bestest Buy Stop Order";
        SettingsText = ".Settings Cancel Furthest Buy Button";

        FullText = "Cancel All entry Buy Orders Button";
        SlimText = FullText;
        Tooltip = "Cancel Furthest Buy Stop Order from Current Price";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) && e.AllowedOperations.EnableCancelBuy;
    }
}
