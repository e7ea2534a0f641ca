/*
 * Close-positions button, enabled only when trading is allowed and AllowedOperations reports open
 * positions; its labels are fixed in the constructor.
 */
using System;
using OrderEntryPanel.ViewModels;

namespace OrderEntryPanel.Business.ButtonActions;

public class ClosePositionsButtonAction : ButtonAction
{
    public ClosePositionsButtonAction(Action<object> action)
        : base(nameof(ClosePositionsButtonAction), action)
    {
        ContextMenuName = "Close Positions Button";
        SettingsText = ".Settings Close Positions Button";

        FullText = "Close Positions Button";
        SlimText = "Close Positions";
        Tooltip = "Close Positions Button";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) && e.AllowedOperations.HaveOpenPositions;
    }
}
