/*
 * Buy-at-ask button, enabled when trading is allowed and the view model can supply a limit order
 * type; a null from GetOrderType(Limit) keeps it disabled.
 */
using System;
using OrderEntryPanel.ViewModels;
using TradingPlatform.BusinessLayer;

namespace OrderEntryPanel.Business.ButtonActions;

public class BuyAskButtonAction : ButtonAction
{
    public BuyAskButtonAction(Action<object> action)
        : base(nameof(BuyAskButtonAction), action)
    {
        ContextMenuName = "Buy Ask Button";
        SettingsText = ".Settings Buy Ask Button";

        FullText = "Buy Ask Button";
        SlimText = "Buy Ask";
        Tooltip = "Buy Ask Button";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) && e.GetOrderType(OrderTypeBehavior.Limit) != null;
    }
}
