/*
 * Cancel-stops button, enabled only when trading is allowed and AllowedOperations sets
 * EnableCancelStops; its labels are fixed in the constructor.
 */
using System;
using OrderEntryPanel.ViewModels;

namespace OrderEntryPanel.Business.ButtonActions;

public class CancelStopsButtonAction : ButtonAction
{
    public CancelStopsButtonAction(Action<object> action)
        : base(nameof(CancelStopsButtonAction), action)
    {
        ContextMenuName = "Cancel Stops Button";
        SettingsText = ".Settings Cancel Stops Button";

        FullText = "Cancel Stops Button";
        SlimText = "Cancel Stops";
        Tooltip = "Cancel Stops Button";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) && e.AllowedOperations.EnableCancelStops;
    }
}
