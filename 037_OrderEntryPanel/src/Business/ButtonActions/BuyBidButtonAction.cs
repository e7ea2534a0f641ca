/*
 * Buy-at-bid button, enabled when trading is allowed and the view model can supply a limit order
 * type; a null from GetOrderType(Limit) keeps it disabled.
 */
using System;
using OrderEntryPanel.ViewModels;
using TradingPlatform.BusinessLayer;

namespace OrderEntryPanel.Business.ButtonActions;

public class BuyBidButtonAction : ButtonAction
{
    public BuyBidButtonAction(Action<object> action)
        : base(nameof(BuyBidButtonAction), action)
    {
        ContextMenuName = "Buy Bid Button";
        SettingsText = ".Settings Buy Bid Button";

        FullText = "Buy Bid Button";
        SlimText = "Buy Bid";
        Tooltip = "Buy Bid Button";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) && e.GetOrderType(OrderTypeBehavior.Limit) != null;
    }
}
