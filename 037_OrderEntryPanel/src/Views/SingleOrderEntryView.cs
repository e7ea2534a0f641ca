/*
 * Extends the regular order entry form with a single-order toolbar section. The section holds
 * titled separators, a container of toolbar setting items, a single-order button and a depth of
 * book checkbox. BindContext drives the section's visibility from two context flags. The toolbar
 * container and the "SHOW MORE" separator follow singleOrderToolbarVisible. The "SHOW" separator
 * and the toolbar separator follow singleOrderSettingsVisible. On each timer tick the single-order
 * button is updated after the base view's own tick work.
 */
using OrderEntryPanel.ViewControllers;
using OrderEntryPanel.ViewControllers.OrderTypeSpecific.StockOrderTypeSpecific;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OrderEntryPanel.Views;

public class SingleOrderEntryView : RegularOrderEntryView
{
    private SeparatorViewController singleOrderToolbarSeparatorViewController;
    private SettingItemContainerViewController singleOrderToolbarContainerViewController;
    private SingleOrderButtonViewController singleOrderButtonViewController;
    
    private ViewController showCheckBoxSeparatorViewController;
    private CheckBoxViewController showDepthOfBookViewController;
    private ViewController showCheckBoxSeparatorViewController2;

    public override void Initialize(INativeWindow window)
    {
        base.Initialize(window);

        singleOrderToolbarSeparatorViewController = new SeparatorViewController(window.Browser, "SINGLE ORDER TOOLBAR ELEMENTS");
        singleOrderToolbarSeparatorViewController.Initialize();
        singleOrderToolbarSeparatorViewController.Populate();
        
        // Only initialized here; it is the one controller in this method that does not get a
        // Populate call.
        singleOrderToolbarContainerViewController = new SettingItemContainerViewController(window.Browser, "Single order toolbar");
        singleOrderToolbarContainerViewController.Initialize();

        singleOrderButtonViewController = new SingleOrderButtonViewController(window.Browser, "Single order button");
        singleOrderButtonViewController.Initialize();
        singleOrderButtonViewController.Populate();
        
        showCheckBoxSeparatorViewController = new SeparatorViewController(window.Browser, "SHOW");
        showCheckBoxSeparatorViewController.Initialize();
        showCheckBoxSeparatorViewController.Populate();

        showCheckBoxSeparatorViewController2 = new SeparatorViewController(window.Browser, "SHOW MORE");
        showCheckBoxSeparatorViewController2.Initialize();
        showCheckBoxSeparatorViewController2.Populate();

        showDepthOfBookViewController = new CheckBoxViewController(window.Browser, "Depth of book");
        showDepthOfBookViewController.Initialize();
        showDepthOfBookViewController.Populate();
    }
    
    protected override void BindContext()
    {
        base.BindContext();

        Bind(singleOrderToolbarContainerViewController, "Visible", "singleOrderToolbarVisible")
            .ApplyValue();
        
        // The container's items come from the context's "singleOrderToolbarSettings" collection.
        Bind(singleOrderToolbarContainerViewController, "SettingItems", "singleOrderToolbarSettings")
            .ApplyValue();

        Bind(showCheckBoxSeparatorViewController, "Visible", "singleOrderSettingsVisible")
            .ApplyValue();
        Bind(singleOrderToolbarSeparatorViewController, "Visible", "singleOrderSettingsVisible")
            .ApplyValue();

        Bind(showDepthOfBookViewController, "Checked", "showDepthOfBook")
            .ApplyValue();
        Bind(showCheckBoxSeparatorViewController2, "Visible", "singleOrderToolbarVisible")
            .ApplyValue();

        // The symbol binding has no ApplyValue call, while the storage binding after it does.
        Bind(singleOrderButtonViewController, "symbol");
        Bind(singleOrderButtonViewController, "showDepthOfBookStorage")
            .ApplyValue();
    }

    public override void OnTimerTick()
    {
        base.OnTimerTick();
        // Runs after base.OnTimerTick, so the base error refresh has already happened by the time
        // the button updates.
        singleOrderButtonViewController.Update();
    }

    public override void Dispose()
    {
        // Here the base view is disposed first and this view's controllers afterwards, which is
        // the reverse of the order RegularOrderEntryView uses for its own controllers.
        base.Dispose();
        singleOrderToolbarSeparatorViewController.Dispose();
        showCheckBoxSeparatorViewController.Dispose();
        showCheckBoxSeparatorViewController2.Dispose();
        showDepthOfBookViewController.Dispose();
        singleOrderToolbarContainerViewController.Dispose();
        singleOrderButtonViewController.Dispose();
    }
}
