/*
 * Reverse button, enabled only when the base trading check passes and AllowedOperations reports
 * open positions; its labels are fixed in the constructor.
 */
using System;
using OrderEntryPanel.ViewModels;

namespace OrderEntryPanel.Business.ButtonActions;

public class ReverseButtonAction : ButtonAction
{
    public ReverseButtonAction(Action<object> action)
        : base(nameof(ReverseButtonAction), action)
    {
        ContextMenuName = "Reverse Button";
        SettingsText = ".Settings Reverse Button";

        FullText = "Reverse Button";
        SlimText = "Reverse";
        Tooltip = "Reverse Button";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) && e.AllowedOperations.HaveOpenPositions;
    }
}
