/*
 * Adds a numeric quantity field to the position screen and labels its action button "Close".
 * Initialize creates the quantity controller on the window's browser. BindContext ties the
 * controller's visibility, value and status properties to the view context. Localize sets the
 * controller's translated label. Initialize has to run before BindContext and Localize, because
 * both dereference the controller that Initialize creates.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OrderEntryPanel.Views.ModifyScreens;

public class ClosePositionScreenView : PositionScreenView
{
    /// <summary>
    /// Stays null until Initialize runs.
    /// </summary>
    private TradingNumericViewController quantityController;

    
    private protected override string ButtonText => "Close";
    /// <summary>
    /// Virtual so a derived screen can relabel the quantity field; Localize translates the text
    /// through loc._.
    /// </summary>
    private protected virtual string QuantityText => "Quantity";
    
    public override void Initialize(INativeWindow window)
    {
        base.Initialize(window);
        quantityController = new TradingNumericViewController(window.Browser, "quantity");
        quantityController.Initialize();
        quantityController.Populate();
    }

    protected override void BindContext()
    {
        base.BindContext();

        Bind(quantityController, "Visible", "quantityVisible")
            .ApplyValue();
        Bind(quantityController, "marketClosed")
            .ApplyValue();
        Bind(quantityController, "language")
            .ApplyValue();
        Bind(quantityController, "executionPingAvg")
            .ApplyValue();
        Bind(quantityController, "executionPing")
            .ApplyValue();
        // The field's Value is bound to the context's "quantity" property, while the status
        // bindings above use the same name on both sides.
        Bind(quantityController, "Value", "quantity")
            .ApplyValue();

        // Unlike the other bindings in this method, no ApplyValue call follows this one.
        Bind(quantityController, "AutoResizeOrderEntryWindowEnabled");
    }
    
    public override void Localize()
    {
        base.Localize();
        quantityController.Label = loc._(QuantityText);
    }
}
