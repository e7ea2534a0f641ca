/*
 * Cancel-and-reverse button, enabled when trading is allowed and there is either an open position
 * or an open order; one of the two is enough.
 */
using System;
using OrderEntryPanel.ViewModels;

namespace OrderEntryPanel.Business.ButtonActions;

public class ReverseAndCancelButtonAction : ButtonAction
{
    public ReverseAndCancelButtonAction(Action<object> action)
        : base(nameof(ReverseAndCancelButtonAction), action)
    {
        ContextMenuName = "Cancel and Reverse";
        SettingsText = ".Settings Cancel and Reverse Button";

        FullText = "Cancel and Reverse";
        SlimText = FullText;
        Tooltip = "Cancel and Reverse";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) &&
               (e.AllowedOperations.HaveOpenPositions || e.AllowedOperations.HaveOpenOrders);
    }
}
