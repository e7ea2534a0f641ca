/*
 * Break-even button with fixed labels, enabled only when the base trading check passes and the
 * view model reports open positions.
 */
using System;
using OrderEntryPanel.ViewModels;

namespace OrderEntryPanel.Business.ButtonActions;

public class BreakEvenButtonAction : ButtonAction
{
    public BreakEvenButtonAction(Action<object> action)
        : base(nameof(BreakEvenButtonAction), action)
    {
        ContextMenuName = "Break-Even Button";
        SettingsText = ".Settings Break Even Button";

        FullText = "Break-Even Button";
        SlimText = "Break-Even";
        Tooltip = "Break-Even Button";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) && e.AllowedOperations.HaveOpenPositions;
    }
}
