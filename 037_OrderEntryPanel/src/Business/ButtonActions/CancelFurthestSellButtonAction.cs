/*
 * Button for cancelling the sell stop order furthest from the current price. It is enabled by the
 * same EnableCancelSell flag as the other sell-cancel buttons, and its slim label equals its full
 * label.
 */
using System;
using OrderEntryPanel.ViewModels;

namespace OrderEntryPanel.Business.ButtonActions;

public class CancelFurthestSellButtonAction : ButtonAction
{
    public CancelFurthestSellButtonAction(Action<object> action)
        : base(nameof(CancelFurthestSellButtonAction), action)
    {
        ContextMenuName = "Cancel Bestest Sell Stop Order";
        SettingsText = ".Settings Cancel Furthest Sell Button";

        FullText = "Cancel All entry Sell Orders Button";
        SlimText = FullText;
        Tooltip = "Cancel Furthest Sell Stop Order from Current Price";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) && e.AllowedOperations.EnableCancelSell;
    }
}
