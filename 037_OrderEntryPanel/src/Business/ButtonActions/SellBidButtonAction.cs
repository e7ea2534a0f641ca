/*
 * Sell-at-bid button, linked through RelatedButtonAction to the buy-at-bid button's show setting.
 * It is enabled when trading is allowed and a limit order type is available.
 */
using System;
using OrderEntryPanel.ViewModels;
using TradingPlatform.BusinessLayer;

namespace OrderEntryPanel.Business.ButtonActions;

public class SellBidButtonAction : RelatedButtonAction
{
    public SellBidButtonAction(Action<object> action)
        : base(nameof(SellBidButtonAction), nameof(BuyBidButtonAction), action)
    {
        ContextMenuName = "Buy Bid Button";
        SettingsText = ".Settings Buy Bid Button";

        FullText = "Buy Bid Button";
        SlimText = "Buy Bid";
        Tooltip = "Sell Bid (If Different to Buy Bid) Button";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) && e.GetOrderType(OrderTypeBehavior.Limit) != null;
    }
}
