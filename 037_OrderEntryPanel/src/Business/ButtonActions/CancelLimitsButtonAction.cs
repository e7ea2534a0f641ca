/*
 * Cancel-limits button, enabled only when the base trading check passes and AllowedOperations sets
 * EnableCancelLimits; its labels and tooltip are fixed in the constructor.
 */
using System;
using OrderEntryPanel.ViewModels;

namespace OrderEntryPanel.Business.ButtonActions;

public class CancelLimitsButtonAction : ButtonAction
{
    public CancelLimitsButtonAction(Action<object> action)
        : base(nameof(CancelLimitsButtonAction), action)
    {
        ContextMenuName = "Cancel Limits Button";
        SettingsText = ".Settings Cancel Limits Button";

        FullText = "Cancel Limits Button";
        SlimText = "Cancel Limits";
        Tooltip = "Cancel Limits Button";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) && e.AllowedOperations.EnableCancelLimits;
    }
}
