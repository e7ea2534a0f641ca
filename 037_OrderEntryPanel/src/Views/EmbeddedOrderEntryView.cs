/*
 * Builds an embedded order-entry view on top of OrderEntryView. Initialize creates label, button
 * and separator controllers over the window's browser. BindContext then gives each button its own
 * action from an EmbeddedOrderEntryViewModel as binding context. The buttons form three groups
 * (trade, position and cancel), and a group's separator is shown or hidden from its buttons'
 * visibility whenever one of their actions raises a matching PropertyChanged; the trade group's
 * two labels follow the same rule. Initialize must run before BindContext, Localize and Dispose,
 * because those use the controllers it creates without null checks.
 */
using System.ComponentModel;
using OrderEntryPanel.Business.ButtonActions;
using OrderEntryPanel.ViewControllers.Brackets.Single.Behaviors;
using OrderEntryPanel.ViewControllers.QuickButtons;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OrderEntryPanel.Views;

/// <summary>
/// Every override here calls the base member first (Initialize, BindContext, Localize, Dispose) and
/// then works on the controllers this class adds.
/// </summary>
public class EmbeddedOrderEntryView : OrderEntryView
{
    /// <summary>
    /// Exposed for binding under the name given in the attribute, so bound data can click a quick
    /// button by its position rather than through the mouse.
    /// </summary>
    [TradingPlatform.BusinessLayer.DataBinding.Bindable("index")]
    private int ButtonIndexToExecute
    {
        get => buttonIndexToExecute;
        set
        {
            // When SetValue returns false, the method leaves before the click, so only a write
            // that SetValue accepts reaches the quick buttons.
            if (!SetValue(ref buttonIndexToExecute, value, null, a.bm.쓴쓡())) return;
            // quickButtonsController is only assigned by CreateSettingItemViewController, so until
            // the settings container has created a quick-buttons item the index is stored but
            // nothing is clicked.
            quickButtonsController?.ClickButton(ButtonIndexToExecute);
        }
    }

    public override void Initialize(INativeWindow window)
    {
        base.Initialize(window);
        // Labels and separators follow the same construct, Initialize, Populate sequence that
        // CreateButton wraps for buttons, each against window.Browser with its own id.
        primaryTradeLabel = new LabelViewController(window.Browser, a.bm.쓴쓒());
        primaryTradeLabel.Initialize();
        primaryTradeLabel.Populate();
        secondaryTradeLabel = new LabelViewController(window.Browser, a.bm.쓴쓹());
        secondaryTradeLabel.Initialize();
        secondaryTradeLabel.Populate();
        CreateButton(out buyAskButton, window.Browser, a.bm.쓀쒕());
        CreateButton(out sellAskButton, window.Browser, a.bm.쓴쓪());
        CreateButton(out buyBidButton, window.Browser, a.bm.쓀쒃());
        CreateButton(out sellBidButton, window.Browser, a.bm.쓴쓘());
        CreateButton(out buyMarketButton, window.Browser, a.bm.쓀쓁());
        CreateButton(out sellMarketButton, window.Browser, a.bm.쓴쓜());
        CreateButton(out flattenButton, window.Browser, a.bm.쓴쓞());
        CreateButton(out closePositionsButton, window.Browser, a.bm.쓴쓧());
        CreateButton(out reverseButton, window.Browser, a.bm.쓴쓑());
        CreateButton(out reverseAndCancelButton, window.Browser, a.bm.쓴쒫());
        CreateButton(out breakEvenButton, window.Browser, a.bm.쓀쒼());
        CreateButton(out adjustSlTpButton, window.Browser, a.bm.쓀쓇());
        CreateButton(out cancelAllOrdersButton, window.Browser, a.bm.쓀쓉());
        CreateButton(out cancelBuyButton, window.Browser, a.bm.쓀쓕());
        CreateButton(out cancelSellButton, window.Browser, a.bm.쓴쒥());
        CreateButton(out cancelLimitsButton, window.Browser, a.bm.쓴쓮());
        CreateButton(out cancelStopsButton, window.Browser, a.bm.쓴쓈());
        // All eleven position and cancel buttons skip mouse double clicks; the six trade buttons
        // keep their default behavior.
        flattenButton.SkipMouseDoubleClick = true;
        closePositionsButton.SkipMouseDoubleClick = true;
        breakEvenButton.SkipMouseDoubleClick = true;
        adjustSlTpButton.SkipMouseDoubleClick = true;
        reverseButton.SkipMouseDoubleClick = true;
        reverseAndCancelButton.SkipMouseDoubleClick = true;
        cancelAllOrdersButton.SkipMouseDoubleClick = true;
        cancelBuyButton.SkipMouseDoubleClick = true;
        cancelSellButton.SkipMouseDoubleClick = true;
        cancelLimitsButton.SkipMouseDoubleClick = true;
        cancelStopsButton.SkipMouseDoubleClick = true;
        tradeSeparator = new SeparatorViewController(window.Browser, a.bm.쓴쒻());
        tradeSeparator.Initialize();
        tradeSeparator.Populate();
        positionSeparator = new SeparatorViewController(window.Browser, a.bm.쓴쒗());
        positionSeparator.Initialize();
        positionSeparator.Populate();
        cancelSeparator = new SeparatorViewController(window.Browser, a.bm.쓴쒳());
        cancelSeparator.Initialize();
        cancelSeparator.Populate();
        // From here on, the container builds its setting items through
        // CreateSettingItemViewController, which is the only place quickButtonsController gets
        // assigned.
        OrderTypeSettingsContainer.CustomFactory = CreateSettingItemViewController;
    }

    /// <summary>
    /// Stop loss and take profit both use BracketButtonViewController; only the behavior object and
    /// the id differ between the two factories.
    /// </summary>
    private protected override ViewControllers.Brackets.Single.IBracketViewController CreateStopLossController(IHtmlBindable e)
    {
        return new ViewControllers.Brackets.Single.BracketButtonViewController(new StopLossBehavior(), e, a.bm.쓴쒴());
    }

    private protected override ViewControllers.Brackets.Single.IBracketViewController CreateTakeProfitController(IHtmlBindable e)
    {
        return new ViewControllers.Brackets.Single.BracketButtonViewController(new TakeProfitBehavior(), e, a.bm.쓴쒸());
    }

    /// <summary>
    /// The out parameter lets each call in Initialize write the new, initialized and populated
    /// controller straight into its field.
    /// </summary>
    private void CreateButton(out ButtonViewController button, IHtmlBindable browser, string id)
    {
        button = new ButtonViewController(browser, id);
        button.Initialize();
        button.Populate();
    }

    private SettingItemViewController CreateSettingItemViewController(IHtmlBindable browser, SettingItem settingItem, string id)
    {
        // For a SettingItemQuickButtons item this returns a new QuickButtonsViewController and
        // stores it in the same expression; any other item yields null. If more than one
        // quick-buttons item is created, the field keeps the last.
        return settingItem is ViewControllers.QuickButtons.SettingItemQuickButtons settingItemQuickButtons ? quickButtonsController = new QuickButtonsViewController(browser, settingItemQuickButtons) : null;
    }

    protected override void BindContext()
    {
        base.BindContext();
        Bind(AccountLookup, a.bm.쓴쒋()).ApplyValue();
        Bind(OrderTypeSettingsContainer, a.bm.쓴쒋()).ApplyValue();
        Bind(BracketsModeSwitcher, a.bm.쓴쒋()).ApplyValue();
        Bind(MultipleSlTpButton, a.bm.쓴쒋()).ApplyValue();
        Bind(StopLossController, a.bm.쓴쒋()).ApplyValue();
        Bind(TakeProfitController, a.bm.쓴쒋()).ApplyValue();
        Bind(a.bm.쓴쒆()).ApplyValue();
        // The as cast leaves viewModel null when the context is another type; then no button gets
        // an action or handler, and Dispose later skips the unsubscribe block.
        viewModel = BindingContext as ViewModels.EmbeddedOrderEntryViewModel;
        if (viewModel != null)
        {
            // BindButton must run before any visibility handler fires, because the handlers read
            // the buttons' Visible values that these bindings supply.
            BindButton(buyAskButton, viewModel.BuyAskAction);
            BindButton(sellAskButton, viewModel.SellAskAction);
            BindButton(buyBidButton, viewModel.BuyBidAction);
            BindButton(sellBidButton, viewModel.SellBidAction);
            BindButton(buyMarketButton, viewModel.BuyMarketAction);
            BindButton(sellMarketButton, viewModel.SellMarketAction);
            BindButton(flattenButton, viewModel.FlattenAction);
            BindButton(closePositionsButton, viewModel.ClosePositionsAction);
            BindButton(reverseButton, viewModel.ReverseAction);
            BindButton(breakEvenButton, viewModel.BreakEventAction);
            BindButton(adjustSlTpButton, viewModel.AdjustSlTpAction);
            BindButton(reverseAndCancelButton, viewModel.ReverseAndCancelAction);
            BindButton(cancelAllOrdersButton, viewModel.CancelAllOrdersAction);
            BindButton(cancelBuyButton, viewModel.CancelBuyAction);
            BindButton(cancelSellButton, viewModel.CancelSellAction);
            BindButton(cancelLimitsButton, viewModel.CancelLimitsAction);
            BindButton(cancelStopsButton, viewModel.CancelStopsAction);
            // The handlers are split by group: six trade actions, six position actions and five
            // cancel actions, matching the buttons each IsAny method checks.
            viewModel.BuyAskAction.PropertyChanged += OnTradeActionPropertyChanged;
            viewModel.SellAskAction.PropertyChanged += OnTradeActionPropertyChanged;
            viewModel.BuyBidAction.PropertyChanged += OnTradeActionPropertyChanged;
            viewModel.SellBidAction.PropertyChanged += OnTradeActionPropertyChanged;
            viewModel.BuyMarketAction.PropertyChanged += OnTradeActionPropertyChanged;
            viewModel.SellMarketAction.PropertyChanged += OnTradeActionPropertyChanged;
            viewModel.FlattenAction.PropertyChanged += OnPositionActionPropertyChanged;
            viewModel.ClosePositionsAction.PropertyChanged += OnPositionActionPropertyChanged;
            viewModel.ReverseAction.PropertyChanged += OnPositionActionPropertyChanged;
            viewModel.ReverseAndCancelAction.PropertyChanged += OnPositionActionPropertyChanged;
            viewModel.BreakEventAction.PropertyChanged += OnPositionActionPropertyChanged;
            viewModel.AdjustSlTpAction.PropertyChanged += OnPositionActionPropertyChanged;
            viewModel.CancelAllOrdersAction.PropertyChanged += OnCancelActionPropertyChanged;
            viewModel.CancelBuyAction.PropertyChanged += OnCancelActionPropertyChanged;
            viewModel.CancelSellAction.PropertyChanged += OnCancelActionPropertyChanged;
            viewModel.CancelLimitsAction.PropertyChanged += OnCancelActionPropertyChanged;
            viewModel.CancelStopsAction.PropertyChanged += OnCancelActionPropertyChanged;
        }

        // The bracket controllers get this view's binding context instead of a per-button action,
        // and only when they are ViewController instances.
        if (StopLossController is ViewController viewController)
            viewController.BindingContext = BindingContext;
        if (TakeProfitController is ViewController viewController2)
            viewController2.BindingContext = BindingContext;
    }

    /// <summary>
    /// Finds a double-valued number editor in the settings container by id; if it is absent or of
    /// another type, the call does nothing. Otherwise it focuses that editor and keeps editing,
    /// starting from initialValue.
    /// </summary>
    public void ActivateQuantity(decimal initialValue)
    {
        if (!OrderTypeSettingsContainer.TryGetViewController<SettingItemNumberViewController<double>>(a.bm.쒢(), out SettingItemNumberViewController<double> viewController)) return;
        viewController.FocusAndContinueEditing(initialValue);
    }

    private void BindButton(BindableView button, IBindableEntity action)
    {
        // The action becomes the button's context, so each following button.Bind reads from that
        // action; two bindings pass through ButtonVisibleConverter and one through
        // StringToLocalizedStringConverter before the value is applied.
        button.BindingContext = action;
        button.Bind(a.bm.쓢쓗()).WithConvertor(new ButtonVisibleConverter()).ApplyValue();
        button.Bind(a.bm.쓢쓗(), a.bm.쓴쒱()).WithConvertor(new ButtonVisibleConverter()).ApplyValue();
        button.Bind(a.bm.쓢쓍()).ApplyValue();
        button.Bind(a.bm.쓢쒟()).WithConvertor(new StringToLocalizedStringConverter()).ApplyValue();
        button.Bind(a.bm.쓴쓩()).ApplyValue();
        button.Bind(a.bm.쓢쒿()).ApplyValue();
        // This last call binds the button itself into the view, the same way BindContext binds the
        // account lookup, the settings container and the bracket controls.
        Bind(button, a.bm.쓴쒋()).ApplyValue();
    }

    public override void Localize()
    {
        base.Localize();
        // Both labels are localized with the same third argument; they must already exist, so
        // Localize depends on Initialize having run.
        primaryTradeLabel.Text = loc._(a.bm.쓴쒅(), null, a.bm.쓴쓭());
        secondaryTradeLabel.Text = loc._(a.bm.쓴쒖(), null, a.bm.쓴쓭());
    }

    public override void Dispose()
    {
        // Every controller field is disposed without a null check, so this assumes Initialize
        // completed.
        base.Dispose();
        primaryTradeLabel.Dispose();
        secondaryTradeLabel.Dispose();
        buyAskButton.Dispose();
        sellAskButton.Dispose();
        buyBidButton.Dispose();
        sellBidButton.Dispose();
        buyMarketButton.Dispose();
        sellMarketButton.Dispose();
        flattenButton.Dispose();
        closePositionsButton.Dispose();
        reverseButton.Dispose();
        reverseAndCancelButton.Dispose();
        breakEvenButton.Dispose();
        adjustSlTpButton.Dispose();
        cancelAllOrdersButton.Dispose();
        cancelBuyButton.Dispose();
        cancelSellButton.Dispose();
        cancelLimitsButton.Dispose();
        cancelStopsButton.Dispose();
        tradeSeparator.Dispose();
        positionSeparator.Dispose();
        cancelSeparator.Dispose();
        // Unsubscribing happens only when BindContext found a view model. Clearing viewModel
        // afterwards means a later call skips this block instead of detaching the handlers again.
        if (viewModel != null)
        {
            viewModel.BuyAskAction.PropertyChanged -= OnTradeActionPropertyChanged;
            viewModel.SellAskAction.PropertyChanged -= OnTradeActionPropertyChanged;
            viewModel.BuyBidAction.PropertyChanged -= OnTradeActionPropertyChanged;
            viewModel.SellBidAction.PropertyChanged -= OnTradeActionPropertyChanged;
            viewModel.BuyMarketAction.PropertyChanged -= OnTradeActionPropertyChanged;
            viewModel.SellMarketAction.PropertyChanged -= OnTradeActionPropertyChanged;
            viewModel.FlattenAction.PropertyChanged -= OnPositionActionPropertyChanged;
            viewModel.ClosePositionsAction.PropertyChanged -= OnPositionActionPropertyChanged;
            viewModel.ReverseAction.PropertyChanged -= OnPositionActionPropertyChanged;
            viewModel.ReverseAndCancelAction.PropertyChanged -= OnPositionActionPropertyChanged;
            viewModel.BreakEventAction.PropertyChanged -= OnPositionActionPropertyChanged;
            viewModel.AdjustSlTpAction.PropertyChanged -= OnPositionActionPropertyChanged;
            viewModel.CancelAllOrdersAction.PropertyChanged -= OnCancelActionPropertyChanged;
            viewModel.CancelBuyAction.PropertyChanged -= OnCancelActionPropertyChanged;
            viewModel.CancelSellAction.PropertyChanged -= OnCancelActionPropertyChanged;
            viewModel.CancelLimitsAction.PropertyChanged -= OnCancelActionPropertyChanged;
            viewModel.CancelStopsAction.PropertyChanged -= OnCancelActionPropertyChanged;
            viewModel = null;
        }
    }

    private void OnTradeActionPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only one property name triggers a recount; other property changes on the action are
        // ignored.
        if (e.PropertyName != a.bm.쓀쒵()) return;
        // Visibility is recomputed from all six trade buttons, not only the sender. For example,
        // with buyAsk hidden but sellMarket shown the result is still true, so the separator and
        // both labels stay; they hide only when every trade button is hidden.
        bool visible = IsAnyTradeButtonVisible();
        tradeSeparator.Visible = visible;
        primaryTradeLabel.Visible = visible;
        secondaryTradeLabel.Visible = visible;
    }

    private void OnPositionActionPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != a.bm.쓀쒵()) return;
        // The position separator stays visible while at least one of the six position buttons is
        // visible.
        positionSeparator.Visible = IsAnyPositionButtonVisible();
    }

    private void OnCancelActionPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != a.bm.쓀쒵()) return;
        // The cancel separator stays visible while at least one of the five cancel buttons is
        // visible.
        cancelSeparator.Visible = IsAnyCancelButtonVisible();
    }

    private bool IsAnyTradeButtonVisible()
    {
        // Evaluation stops at the first visible button; the order of the checks does not change
        // the result.
        return buyAskButton.Visible || sellAskButton.Visible || buyBidButton.Visible || sellBidButton.Visible || sellMarketButton.Visible || buyMarketButton.Visible;
    }

    private bool IsAnyPositionButtonVisible()
    {
        return flattenButton.Visible || closePositionsButton.Visible || reverseButton.Visible || reverseAndCancelButton.Visible || breakEvenButton.Visible || adjustSlTpButton.Visible;
    }

    private bool IsAnyCancelButtonVisible()
    {
        return cancelAllOrdersButton.Visible || cancelBuyButton.Visible || cancelSellButton.Visible || cancelLimitsButton.Visible || cancelStopsButton.Visible;
    }

    /// <summary>
    /// Backing value for ButtonIndexToExecute; it starts at zero and is only changed through that
    /// property.
    /// </summary>
    private int buttonIndexToExecute;
    /// <summary>
    /// primaryTradeLabel and secondaryTradeLabel have their visibility tied to the trade group, and
    /// their text is set in Localize.
    /// </summary>
    private LabelViewController primaryTradeLabel;
    private LabelViewController secondaryTradeLabel;
    private ButtonViewController buyAskButton;
    private ButtonViewController sellAskButton;
    private ButtonViewController buyBidButton;
    private ButtonViewController sellBidButton;
    private ButtonViewController buyMarketButton;
    private ButtonViewController sellMarketButton;
    private ButtonViewController flattenButton;
    private ButtonViewController closePositionsButton;
    private ButtonViewController reverseButton;
    private ButtonViewController breakEvenButton;
    private ButtonViewController adjustSlTpButton;
    private ButtonViewController reverseAndCancelButton;
    private ButtonViewController cancelAllOrdersButton;
    private ButtonViewController cancelBuyButton;
    private ButtonViewController cancelSellButton;
    private ButtonViewController cancelLimitsButton;
    private ButtonViewController cancelStopsButton;
    /// <summary>
    /// The three separators divide the trade, position and cancel groups, and each is shown only
    /// while its group has a visible button.
    /// </summary>
    private SeparatorViewController tradeSeparator;
    private SeparatorViewController positionSeparator;
    private SeparatorViewController cancelSeparator;
    /// <summary>
    /// Holds the view model whose actions carry this view's PropertyChanged handlers; it is set in
    /// BindContext and cleared in Dispose.
    /// </summary>
    private ViewModels.EmbeddedOrderEntryViewModel viewModel;
    /// <summary>
    /// Null until the settings container creates a quick-buttons item; while null,
    /// ButtonIndexToExecute stores values without clicking.
    /// </summary>
    private QuickButtonsViewController quickButtonsController;
}
