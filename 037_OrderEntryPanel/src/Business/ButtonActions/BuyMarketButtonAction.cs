/*
 * Buy-at-market button, enabled when trading is allowed and the view model can supply a market
 * order type; a null from GetOrderType(Market) keeps it disabled.
 */
using System;
using OrderEntryPanel.ViewModels;
using TradingPlatform.BusinessLayer;

namespace OrderEntryPanel.Business.ButtonActions;

public class BuyMarketButtonAction : ButtonAction
{
    public BuyMarketButtonAction(Action<object> action)
        : base(nameof(BuyMarketButtonAction), action)
    {
        ContextMenuName = "Buy Market Button";
        SettingsText = ".Settings Buy Market Button";

        FullText = "Buy Market Button";
        SlimText = "Buy Market";
        Tooltip = "Buy Market Button";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) && e.GetOrderType(OrderTypeBehavior.Market) != null;
    }
}
