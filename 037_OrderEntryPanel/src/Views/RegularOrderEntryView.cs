/*
 * Builds the standard order entry form on top of the base order entry view. Initialize creates the
 * symbol lookup, the order type dropdown and three buttons: place order, buy and sell. It also
 * installs a factory that draws the "Side" setting as a radio control. BindContext wires these
 * controllers to context properties, including the bracket controllers that the base view creates
 * through the two factory overrides. On every timer tick, the settings container's error text is
 * copied into a bindable property. Localize and Dispose depend on Initialize having run, since
 * they use the controllers it creates without null checks.
 */
using System;
using OrderEntryPanel.ViewControllers;
using OrderEntryPanel.ViewControllers.Brackets.Single;
using OrderEntryPanel.ViewControllers.Brackets.Single.BracketViewController;
using OrderEntryPanel.ViewControllers.Brackets.Single.Behaviors;
using OrderEntryPanel.ViewControllers.OrderTypeSpecific.StockOrderTypeSpecific;
using OrderEntryPanel.ViewModels;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OrderEntryPanel.Views;

public class RegularOrderEntryView : OrderEntryView
{
    private string error;

    /// <summary>
    /// Exposed to bindings as "error". SetValue stores the new text and reports the change to the
    /// binding layer.
    /// </summary>
    [Bindable("error")]
    private string Error
    {
        get => error;
        set => SetValue(ref error, value);
    }

    private SymbolLookupViewController symbolLookupViewController;
    private DropDownViewController orderTypeDropDownViewController;

    private protected PlaceOrderButtonViewController placeOrderButtonViewController;
    private protected ButtonViewController buyButtonViewController;
    private protected ButtonViewController sellButtonViewController;

    private string pluginFolder;
    /// <summary>
    /// Read only in Localize, so it needs to be set before Localize runs; otherwise the dropdown
    /// receives null.
    /// </summary>
    public string PluginFolder
    {
        get => pluginFolder;
        set => pluginFolder = value;
    }

    /// <summary>
    /// Reads the symbol lookup, so this must not be evaluated before Initialize has assigned it.
    /// </summary>
    private protected override bool IsLookupSeparatorVisible => base.IsLookupSeparatorVisible || symbolLookupViewController.Visible;
    
    public override void Initialize(INativeWindow window)
    {
        base.Initialize(window);

        symbolLookupViewController = new SymbolLookupViewController(window.Browser, "symbolLookup");
        symbolLookupViewController.Initialize();
        symbolLookupViewController.Populate();
        // This handler is detached in Dispose, so the lookup's event no longer holds a reference
        // to the view after disposal.
        symbolLookupViewController.PropertyChanged += OnAccountLookupOnPropertyChanged;
        orderTypeDropDownViewController = new DropDownViewController(window.Browser, "orderTypeDropDown");
        orderTypeDropDownViewController.Initialize();
        orderTypeDropDownViewController.Populate();

        placeOrderButtonViewController = new PlaceOrderButtonViewController(window.Browser, "placeOrderButton");
        placeOrderButtonViewController.Initialize();
        placeOrderButtonViewController.Populate();
        // Set to false so that double clicks on the place order button are not skipped.
        placeOrderButtonViewController.SkipMouseDoubleClick = false;
        buyButtonViewController = new ButtonViewController(window.Browser, "buyButton");
        buyButtonViewController.Initialize();
        buyButtonViewController.Populate();
        sellButtonViewController = new ButtonViewController(window.Browser, "sellButton");
        sellButtonViewController.Initialize();
        sellButtonViewController.Populate();
        
        // Every setting item created through the container now goes through SettingItemFactory
        // first.
        OrderTypeSettingsContainer.CustomFactory = SettingItemFactory;
    }

    /// <summary>
    /// Returns a localized radio controller only for the setting named "Side", with CSS classes for
    /// the combined radio and its left and right halves. For any other setting it returns null.
    /// </summary>
    private static SettingItemViewController SettingItemFactory(IHtmlBindable browser, SettingItem settingItem, string id)
    {
        if (settingItem.Name == "Side")
        {
            return new SettingItemRadioLocalizedViewController(browser, settingItem, id)
            {
                ComboRadioClass = "combo-radio",
                LeftRadioClass = "left-radio",
                RightRadioClass = "right-radio"
            };
        }

        return null;
    }

    /// <summary>
    /// Both bracket factories build the same controller class; only the element id and the behavior
    /// object differ.
    /// </summary>
    private protected override IBracketViewController CreateTakeProfitController(IHtmlBindable e)
    {
        return new BracketViewController(e, "takeProfitBracket", new TakeProfitBehavior());
    }

    private protected override IBracketViewController CreateStopLossController(IHtmlBindable e)
    {
        return new BracketViewController(e, "stopLossBracket", new StopLossBehavior());
    }

    protected override void BindContext()
    {
        // These two symbol lookup bindings are made before base.BindContext; all the other
        // bindings come after it.
        Bind(symbolLookupViewController, "Visible", "SymbolLookupValue")
            .ApplyValue();

        Bind(symbolLookupViewController, nameof(symbolLookupViewController.SelectedSymbol), "symbol");

        base.BindContext();

        Bind(orderTypeDropDownViewController, "SelectedItem", "orderType")
            .WithConvertor(new OrderTypeConveter())
            .ApplyValue();

        Bind(orderTypeDropDownViewController, "Items", "orderTypes")
            .WithConvertor(new OrderTypeListConverter())
            .ApplyValue();
        
        Bind(placeOrderButtonViewController, "command")
            .ApplyValue();

        // The place order button and the buy and sell buttons use opposite tests on the same
        // property. For example, when onResumeOrder is null, place order is shown and buy and sell
        // are hidden; once a callback is set, the buy and sell buttons show and place order hides.
        Bind(placeOrderButtonViewController, "Visible", "onResumeOrder")
            .WithConvertor(new ValueConverter<Action<OrderEntryModel>>(callback => callback == null))
            .ApplyValue();

        Bind(placeOrderButtonViewController, "Enabled", "canPlaceOrder")
            .ApplyValue();

        // ComboBindingConverter picks the value of the setting named "Side" out of the additional
        // parameters.
        Bind(placeOrderButtonViewController, "side", "additionalParameters")
            .WithConvertor(new ComboBindingConverter<Side>("Side"));

        Bind(buyButtonViewController, "Visible", "onResumeOrder")
            .WithConvertor(new ValueConverter<Action<OrderEntryModel>>(callback => callback != null))
            .ApplyValue();

        Bind(buyButtonViewController, "Enabled", "canPlaceOrder")
            .ApplyValue();

        Bind(buyButtonViewController, "client")
            .ApplyValue();

        Bind(sellButtonViewController, "Visible", "onResumeOrder")
            .WithConvertor(new ValueConverter<Action<OrderEntryModel>>(callback => callback != null))
            .ApplyValue();

        // The sell button reads "sellClient", while the buy button reads "client".
        Bind(sellButtonViewController, "client", "sellClient")
            .ApplyValue();

        // Binds a property of this view itself rather than of a child controller.
        Bind(this, "AutoResizeOrderEntryWindowEnabled")
            .ApplyValue();
    }

    /// <summary>
    /// The take-profit and stop-loss bindings are the same; both read side, quantity, absolute and
    /// ticks from "additionalParameters" by setting name.
    /// </summary>
    private protected override void BindBracketController2(IBracketViewController controller)
    {
        base.BindBracketController2(controller);
        Bind(controller, "orderType");
        Bind(controller, "side", "additionalParameters")
            .WithConvertor(new ComboBindingConverter<Side>("Side"));
        
        Bind(controller, "quantity", "additionalParameters")
            .WithConvertor(new ComboBindingConverter<double>("Quantity"));
        
        Bind(controller, "absolute", "additionalParameters")
            .WithConvertor(new ComboBindingConverter<double>("Absolute"));
        
        Bind(controller, "ticks", "additionalParameters")
            .WithConvertor(new ComboBindingConverter<double>("Ticks"));
    }

    /// <summary>
    /// Applies the same four additional-parameter bindings as BindBracketController2, after the
    /// base bindings for this hook.
    /// </summary>
    private protected override void BindBracketController(IBracketViewController controller)
    {
        base.BindBracketController(controller);
        Bind(controller, "orderType");
        Bind(controller, "side", "additionalParameters")
            .WithConvertor(new ComboBindingConverter<Side>("Side"));
        
        Bind(controller, "quantity", "additionalParameters")
            .WithConvertor(new ComboBindingConverter<double>("Quantity"));
        
        Bind(controller, "absolute", "additionalParameters")
            .WithConvertor(new ComboBindingConverter<double>("Absolute"));
        
        Bind(controller, "ticks", "additionalParameters")
            .WithConvertor(new ComboBindingConverter<double>("Ticks"));
    }

    public override void OnTimerTick()
    {
        base.OnTimerTick();
        // Refreshed on every tick. The null-conditional sets Error to null when no settings
        // container exists.
        Error = OrderTypeSettingsContainer?.Error;
    }

    public override void Localize()
    {
        base.Localize();
        symbolLookupViewController.Label = loc._("Symbol");
        symbolLookupViewController.Localize();
        orderTypeDropDownViewController.Label = loc._("Order type");
        // Unlike the other controllers, the dropdown localizes against the plugin folder.
        orderTypeDropDownViewController.Localize(PluginFolder);
        placeOrderButtonViewController.Text = loc._("Account");
        buyButtonViewController.Text = loc._("buy");
        sellButtonViewController.Text = loc._("sell");
    }
    
    public override void Dispose()
    {
        // The event handler is removed before the lookup is disposed. The base view is disposed
        // last, after its child controllers.
        symbolLookupViewController.PropertyChanged -= OnAccountLookupOnPropertyChanged;
        symbolLookupViewController.Dispose();
        orderTypeDropDownViewController.Dispose();
        placeOrderButtonViewController.Dispose();
        buyButtonViewController.Dispose();
        sellButtonViewController.Dispose();
        base.Dispose();
    }
}
