/*
 * Cancel-and-close button, enabled by the EnableFlatten flag on top of the base trading check; its
 * slim label is shorter than the full one.
 */
using System;
using OrderEntryPanel.ViewModels;

namespace OrderEntryPanel.Business.ButtonActions;

public class FlattenButtonAction : ButtonAction
{
    public FlattenButtonAction(Action<object> action)
        : base(nameof(FlattenButtonAction), action)
    {
        ContextMenuName = "Cancell and Close Button";
        SettingsText = ".Settings Cancell and Close Button";

        FullText = "Cancell and Close Button";
        SlimText = "Cancel and Close";
        Tooltip = "Cancell All orders and Close Position Button";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) && e.AllowedOperations.EnableFlatten;
    }
}
