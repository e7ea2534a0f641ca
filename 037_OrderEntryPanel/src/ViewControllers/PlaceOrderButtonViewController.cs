/*
 * A button whose CSS class follows a bound order side, holding exactly one of the buy or sell
 * classes so the markup can style it.
 */
namespace OrderEntryPanel.ViewControllers;

using System.Diagnostics.CodeAnalysis;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

public class PlaceOrderButtonViewController : ButtonViewController
{
    private const string BuyButtonClass = "buyButton";
    private const string SellButtonClass = "sellButton";

    [Bindable("side")]
    public Side Side
    {
        // The property can only be written. Each branch removes the opposite class before adding
        // its own, so switching sides never leaves both classes. Any side other than Buy gets the
        // sell class.
        set
        {
            if (value == Side.Buy)
            {
                this.BindedObject.UpdateHtml(this.MainElementId, HtmlAction.RemoveClass, SellButtonClass);
                this.BindedObject.UpdateHtml(this.MainElementId, HtmlAction.AddClass, BuyButtonClass);
            }
            else
            {
                this.BindedObject.UpdateHtml(this.MainElementId, HtmlAction.RemoveClass, BuyButtonClass);
                this.BindedObject.UpdateHtml(this.MainElementId, HtmlAction.AddClass, SellButtonClass);
            }
        }
    }

    public PlaceOrderButtonViewController(IHtmlBindable bindedObject, string elementId)
        : base(bindedObject, elementId)
    {
    }
}
