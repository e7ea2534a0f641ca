/*
 * Cancel-all-orders button, enabled only while trading is allowed and AllowedOperations reports
 * open orders; the click goes to the action passed to the constructor.
 */
using System;
using OrderEntryPanel.ViewModels;

namespace OrderEntryPanel.Business.ButtonActions;

public class CancelAllOrdersButtonAction : ButtonAction
{
    public CancelAllOrdersButtonAction(Action<object> action)
        : base(nameof(CancelAllOrdersButtonAction), action)
    {
        ContextMenuName = "Cancel All Orders Button";
        SettingsText = ".Settings Cancel All Orders Button";

        FullText = "Cancel All Orders Button";
        SlimText = "Cancel All";
        Tooltip = "Cancel All Button";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) && e.AllowedOperations.HaveOpenOrders;
    }
}
