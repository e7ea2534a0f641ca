/*
 * Button for cancelling all sell entry orders. Its slim label equals its full label, and it is
 * enabled by the EnableCancelSell flag on top of the base trading check.
 */
using System;
using OrderEntryPanel.ViewModels;

namespace OrderEntryPanel.Business.ButtonActions;

public class CancelSellButtonAction : ButtonAction
{
    public CancelSellButtonAction(Action<object> action)
        : base(nameof(CancelSellButtonAction), action)
    {
        ContextMenuName = "Cancel All entry Sell Orders Button";
        SettingsText = ".Settings Cancel Sell Button";

        FullText = "Cancel All entry Sell Orders Button";
        SlimText = FullText;
        Tooltip = "Cancel All entry Sell Orders Button";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) && e.AllowedOperations.EnableCancelSell;
    }
}
