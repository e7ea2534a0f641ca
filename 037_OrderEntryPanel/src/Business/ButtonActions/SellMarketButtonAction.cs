/*
 * Sell-at-market button, linked through RelatedButtonAction to the buy-at-market button's show
 * setting. It is enabled when trading is allowed and GetOrderType(Market) returns a type.
 */
using System;
using OrderEntryPanel.ViewModels;
using TradingPlatform.BusinessLayer;

namespace OrderEntryPanel.Business.ButtonActions;

public class SellMarketButtonAction : RelatedButtonAction
{
    public SellMarketButtonAction(Action<object> action)
        : base(nameof(SellMarketButtonAction), nameof(BuyMarketButtonAction), action)
    {
        ContextMenuName = "Buy Market Button";
        SettingsText = ".Settings Buy Market Button";

        FullText = "Buy Market Button";
        SlimText = "Buy Market";
        Tooltip = "Sell Market (If Different to Buy Market) Button";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) && e.GetOrderType(OrderTypeBehavior.Market) != null;
    }
}
