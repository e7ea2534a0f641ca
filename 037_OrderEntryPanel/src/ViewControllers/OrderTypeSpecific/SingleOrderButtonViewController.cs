namespace OrderEntryPanel.ViewControllers.OrderTypeSpecific.StockOrderTypeSpecific;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

/// <summary>
/// The single order toolbar's button: it follows the panel's symbol and the "depth of book" choice kept for the panel,
/// and is shown on each update only while there is a symbol and the depth of book is to be shown.
/// </summary>
internal sealed class SingleOrderButtonViewController : ButtonViewController
{
    public SingleOrderButtonViewController(IHtmlBindable bindedObject, string elementId)
        : base(bindedObject, elementId)
    {
    }

    [Bindable("symbol")]
    public Symbol Symbol { get; set; }

    [Bindable("showDepthOfBookStorage")]
    public bool ShowDepthOfBook { get; set; }

    public void Update()
    {
        this.Visible = this.Symbol != null && this.ShowDepthOfBook;
    }
}
