/*
 * Sell-at-ask button, linked through RelatedButtonAction to the buy-at-ask button's show setting.
 * It is enabled when trading is allowed and a limit order type is available.
 */
using System;
using OrderEntryPanel.ViewModels;
using TradingPlatform.BusinessLayer;

namespace OrderEntryPanel.Business.ButtonActions;

public class SellAskButtonAction : RelatedButtonAction
{
    public SellAskButtonAction(Action<object> action)
        : base(nameof(SellAskButtonAction), nameof(BuyAskButtonAction), action)
    {
        ContextMenuName = "Buy Ask Button";
        SettingsText = ".Settings Buy Ask Button";

        FullText = "Buy Ask Button";
        SlimText = "Buy Ask";
        Tooltip = "Sell Ask (If Different to Buy Ask) Button";
    }

    private protected override bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return base.Enability(e) && e.GetOrderType(OrderTypeBehavior.Limit) != null;
    }
}
