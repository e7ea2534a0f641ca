/*
 * Button for cancelling all buy entry orders. SlimText reuses FullText, so slim mode shows the
 * same label. It is enabled by the EnableCancelBuy flag on top of the base trading check.
 */
using System;
using OrderEntryPanel.ViewModels;

namespace OrderEntryPanel.Business.ButtonActions;

public class CancelBuyButtonAction : ButtonAction
{
    public CancelBuyButtonAction(Action<object> action)
        : base(nameof(CancelBuyButtonAction), action)
    {
        ContextMenuName = "Cancel All entry Buy Orders Button";
        SettingsText = ".Settings Cancel Buy Button";

        FullText = "Cancel All entry Buy Orders Button";
        SlimText = FullText;
        Tooltip = "Cancel All entry Buy Orders Button";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) && e.AllowedOperations.EnableCancelBuy;
    }
}
