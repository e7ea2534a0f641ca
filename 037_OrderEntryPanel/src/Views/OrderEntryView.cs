/*
 * Builds the order entry panel's shared controls inside a browser-hosted window and keeps them in
 * step with a view model through data binding. Initialize must run first: it creates every
 * sub-controller, then BindContext wires their properties to view model names, and later
 * OnTimerTick and Localize forward to the created controllers. Visibility events from the
 * sub-controllers feed two handlers that show or hide the separators. Subclasses supply the stop
 * loss and take profit controllers through two abstract factory methods. Dispose unhooks those
 * events and disposes each controller.
 */
namespace OrderEntryPanel.Views
{
    using OrderEntryPanel.ViewControllers.Brackets;
    using OrderEntryPanel.ViewControllers.Brackets.Multiple;
    using OrderEntryPanel.ViewControllers.Brackets.Single;
    using OrderEntryPanel.ViewModels;
    using System;
    using System.ComponentModel;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.DataBinding;
    using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.OrderEntry;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers.Reducers;

    /// <summary>
    /// Abstract base for order entry views; a subclass must implement the two bracket controller
    /// factories before Initialize can finish.
    /// </summary>
    public abstract class OrderEntryView : BindableView, IOrderEntryView, ILocalizable
    {
        /// <summary>
        /// Element's id in DOM tree for specifying namespace in which to put element.
        /// </summary>
        private const string BUTTONS_ID = "buttons";
        /// <summary>
        /// Element id whose inner HTML is replaced with LockTradingText.
        /// </summary>
        private const string BUTTONS_TEXT_ID = "buttons_text";
        /// <summary>
        /// CSS class added to the buttons element while trading is locked and removed when
        /// unlocked.
        /// </summary>
        private const string BLOCKED_CLASS = "blocked";

        /// <summary>
        /// Backing field for IsTradingLocked, written only through SetValue so change notification
        /// is raised.
        /// </summary>
        private bool isTradingLocked;

        private string lockTradingText;

        #region UI declaration
        /// <summary>
        /// Created in Initialize and bound to the view model's account list, selected account and
        /// lookup visibility.
        /// </summary>
        protected AccountLookupViewController AccountLookup;

        /// <summary>
        /// Separator under the account lookup; its visibility follows IsLookupSeparatorVisible
        /// whenever the lookup's Visible changes.
        /// </summary>
        private SeparatorViewController accountLookupSeparator;

        /// <summary>
        /// Holds the order-type-specific settings, which are bound to the view model's
        /// additionalParameters.
        /// </summary>
        protected SettingItemContainerViewController OrderTypeSettingsContainer;

        /// <summary>
        /// A radio selector that shows the available brackets modes for the <see cref="MultipleSlTpButton"/> and its associated <see cref="StopLossController"/> and <see cref="TakeProfitController"/>.
        /// </summary>
        protected RadioButtonSwitcherViewController BracketsModeSwitcher;

        /// <summary>
        /// Shown only in stop-loss-then-take-profit mode, through the BracketsModeConverter binding
        /// in BindContext.
        /// </summary>
        protected MultipleBracketsViewController MultipleSlTpButton;

        /// <summary>
        /// Created by the subclass through CreateStopLossController, so its concrete type varies
        /// per view.
        /// </summary>
        protected IBracketViewController StopLossController;

        /// <summary>
        /// Created by the subclass through CreateTakeProfitController.
        /// </summary>
        protected IBracketViewController TakeProfitController;

        /// <summary>
        /// Shown whenever at least one bracket-related control is visible; see
        /// Container_OnPropertyChanged.
        /// </summary>
        private SeparatorViewController bracketsSeparator;

        /// <summary>
        /// Receives the trading lock state and text and is ticked from OnTimerTick.
        /// </summary>
        private UIElementsContainerReducerViewController elementsContainerReducer;

        /// <summary>
        /// Kept so the lock properties can push HTML updates; null before Initialize and after
        /// Dispose, in which case those updates are skipped.
        /// </summary>
        private IHTMLNativeControl htmlContainer;
        #endregion

        /// <summary>
        /// Each controller is created on the window's browser and then Initialized and Populated;
        /// most also get a PropertyChanged handler so separator visibility can be recalculated.
        /// </summary>
        public virtual void Initialize(INativeWindow window)
        {
            // Stored before any controller exists so later IsTradingLocked and LockTradingText
            // sets can reach the DOM.
            this.htmlContainer = window.Browser;
            this.AccountLookup = new AccountLookupViewController(window.Browser, "account_lookup");


            this.AccountLookup.Initialize();
            this.AccountLookup.Populate();
            this.AccountLookup.PropertyChanged += this.OnAccountLookupOnPropertyChanged;

            this.accountLookupSeparator = new SeparatorViewController(window.Browser, "lookup_separator");
            this.accountLookupSeparator.Initialize();
            this.accountLookupSeparator.Populate();

            this.OrderTypeSettingsContainer = new SettingItemContainerViewController(window.Browser, "settingItemContainer");
            this.OrderTypeSettingsContainer.Initialize();

            this.BracketsModeSwitcher = new RadioButtonSwitcherViewController(window.Browser, "brackets_mode");
            this.BracketsModeSwitcher.Initialize();
            // The item values are the integer values of BracketsMode, so the switcher's selection
            // maps back to the enum through BracketsModeComboConverter.
            this.BracketsModeSwitcher.Items = [new SelectItem(MultilanguageField.BracketsModeTPSL, (int)BracketsMode.TakeProfitStopLoss), new SelectItem(MultilanguageField.BracketsModeSLTP, (int)BracketsMode.StopLossTakeProfit)];
            this.BracketsModeSwitcher.SetLabel((int)BracketsMode.TakeProfitStopLoss, MultilanguageField.BracketsModeTPSL);
            this.BracketsModeSwitcher.SetLabel((int)BracketsMode.StopLossTakeProfit, MultilanguageField.BracketsModeSLTP);
            this.BracketsModeSwitcher.Populate();
            this.BracketsModeSwitcher.PropertyChanged += this.Container_OnPropertyChanged;

            this.MultipleSlTpButton = new MultipleBracketsViewController(window.Browser);
            this.MultipleSlTpButton.Initialize();
            this.MultipleSlTpButton.Populate();
            this.MultipleSlTpButton.PropertyChanged += this.Container_OnPropertyChanged;

            // The factory is called here, so a subclass must not depend on state it sets up after
            // calling base Initialize.
            this.StopLossController = this.CreateStopLossController(window.Browser);
            this.StopLossController.Initialize();
            this.StopLossController.Populate();
            this.StopLossController.PropertyChanged += this.Container_OnPropertyChanged;

            this.TakeProfitController = this.CreateTakeProfitController(window.Browser);
            this.TakeProfitController.Initialize();
            this.TakeProfitController.Populate();
            this.TakeProfitController.PropertyChanged += this.Container_OnPropertyChanged;

            this.bracketsSeparator = new SeparatorViewController(window.Browser, "brackets_separator");
            this.bracketsSeparator.Initialize();
            this.bracketsSeparator.Populate();

            this.elementsContainerReducer = new UIElementsContainerReducerViewController(window.Browser);
            this.elementsContainerReducer.Initialize();
            this.elementsContainerReducer.Populate();
        }

        #region Data binding

        /// <summary>
        /// Gets or sets a value indicating whether trading in entry panel is locked.
        /// </summary>
        [TradingPlatform.BusinessLayer.DataBinding.Bindable("isTradingLocked")]
        public bool IsTradingLocked
        {
            get => this.isTradingLocked;
            set
            {
                // The HTML update runs on every set, even when SetValue sees no change, so the
                // blocked class always matches the value just assigned.
                this.SetValue(ref this.isTradingLocked, value, null, nameof(this.IsTradingLocked));

                // True adds the blocked class to the buttons element and false removes it.
                this.htmlContainer?.UpdateHtml(BUTTONS_ID, value ? HtmlAction.AddClass : HtmlAction.RemoveClass, BLOCKED_CLASS);
            }
        }

        [TradingPlatform.BusinessLayer.DataBinding.Bindable("tradingLockedText")]
        public string LockTradingText
        {
            get => this.lockTradingText;
            set
            {
                // The new text is written as inner HTML of the buttons text element; a null value
                // is passed through as is.
                this.SetValue(ref this.lockTradingText, value, null, nameof(this.LockTradingText));
                this.htmlContainer?.UpdateHtml(BUTTONS_TEXT_ID, HtmlAction.InnerHtml, value);
            }
        }

        protected override void BindContext()
        {
            // The base bindings run first, then each binding applies the current view model value
            // immediately where ApplyValue is called.
            base.BindContext();

            this.Bind(nameof(this.IsTradingLocked)).ApplyValue();
            this.Bind(nameof(this.LockTradingText)).ApplyValue();

            this.Bind(this.AccountLookup, nameof(this.AccountLookup.AccountsList), "Accounts").ApplyValue();
            this.Bind(this.AccountLookup, nameof(this.AccountLookup.SelectedAccount), "account").ApplyValue();
            // The lookup's Visible is bound to the view model's IsLookupVisible through
            // BooleanMultiplyRuleEngine instead of being copied directly.
            this.Bind(this.AccountLookup, nameof(this.AccountLookup.IsLookupVisible), nameof(this.AccountLookup.Visible)).WithConvertor(new BooleanMultiplyRuleEngine()).ApplyValue();

            // Bind container to VM's OrderTypeParameters
            this.Bind(this.OrderTypeSettingsContainer, nameof(this.OrderTypeSettingsContainer.Visible), "IsOrderTypeSpecificVisible").ApplyValue();
            this.Bind(this.OrderTypeSettingsContainer, nameof(this.OrderTypeSettingsContainer.Settings), "additionalParameters").ApplyValue();

            // Bind brackets mode selector's visibility to controller's visibility.
            this.Bind(this.BracketsModeSwitcher, nameof(this.BracketsModeSwitcher.Visible), "IsBracketsModeSwitchVisible").ApplyValue();
            // The switcher's SelectedValue is an int, so the converter translates between it and
            // the view model's BracketsMode.
            this.Bind(this.BracketsModeSwitcher, "SelectedValue", "BracketsMode").WithConvertor(new BracketsModeComboConverter()).ApplyValue();

            // Bind "Add SL & TP" button to controller's visibility and mode.
            this.Bind(this.MultipleSlTpButton, nameof(this.MultipleSlTpButton.Visible), "BracketsMode").WithConvertor(new BracketsModeConverter(BracketsMode.StopLossTakeProfit)).ApplyValue();
            this.Bind(this.MultipleSlTpButton, nameof(this.MultipleSlTpButton.Visible)).ApplyValue();
            this.Bind(this.MultipleSlTpButton, "IsStopLossEnabled").ApplyValue();
            this.Bind(this.MultipleSlTpButton, "IsTakeProfitEnabled").ApplyValue();
            // Quantity is read out of additionalParameters by ComboBindingConverter, so the button
            // sees the order's current quantity.
            this.Bind(this.MultipleSlTpButton, "Quantity", "additionalParameters").WithConvertor(new ComboBindingConverter<double>("Quantity")).ApplyValue();
            // The button's screen needs the symbol, and the brackets it sets are the order's while the button shows.
            this.Bind(this.MultipleSlTpButton, "symbol").ApplyValue();
            // The predicate lets a value from the button through only while the button is visible,
            // while values from any other source always pass; no initial value is applied here.
            this.Bind(this.MultipleSlTpButton, "stopLossItems").WithPredicate(binding => binding == this.MultipleSlTpButton ? this.MultipleSlTpButton.Visible : true);
            this.Bind(this.MultipleSlTpButton, "takeProfitItems").WithPredicate(binding => binding == this.MultipleSlTpButton ? this.MultipleSlTpButton.Visible : true);


            // The two bracket controllers are bound by separate methods because they target
            // different view model lists.
            this.BindBracketController(this.StopLossController);
            this.BindBracketController2(this.TakeProfitController);

            // The reducer gets the same lock state and text as the view, bound by name.
            this.Bind(this.elementsContainerReducer, nameof(this.IsTradingLocked)).ApplyValue();
            this.Bind(this.elementsContainerReducer, nameof(this.LockTradingText)).ApplyValue();
        }

        /// <summary>
        /// Binds the stop loss controller to the view model.
        /// </summary>
        /// <param name="controller"></param>
        private protected virtual void BindBracketController(IBracketViewController controller)
        {
            // Show is true only when BracketsMode is TakeProfitStopLoss, so in the other mode the
            // multiple brackets button takes over.
            this
                .Bind(controller, nameof(controller.Show), "BracketsMode")
                .WithConvertor(new BracketsModeConverter(BracketsMode.TakeProfitStopLoss))
                .ApplyValue();

            this.Bind(controller, nameof(controller.Visible));
            this.Bind(controller, "symbol").ApplyValue();
            this.Bind(controller, "account").ApplyValue();
            // The controller's bracket maps onto the view model's stopLossItems through
            // SlTpHolderConverter; the predicate blocks values from this controller while it is
            // hidden, and no initial value is applied.
            this
                .Bind(controller, "bracket", "stopLossItems")
                .WithConvertor(new SlTpHolderConverter())
                .WithPredicate(binding => binding == controller ? controller.Visible : true);//FIX for smoke test
        }

        /// <summary>
        /// Binds the take profit controller to the view model.
        /// </summary>
        /// <param name="controller"></param>
        private protected virtual void BindBracketController2(IBracketViewController controller)
        {
            // Same mode rule as the stop loss controller: shown only for TakeProfitStopLoss.
            this
                .Bind(controller, nameof(controller.Show), "BracketsMode")
                .WithConvertor(new BracketsModeConverter(BracketsMode.TakeProfitStopLoss))
                .ApplyValue();

            this.Bind(controller, nameof(controller.Visible));
            this.Bind(controller, "symbol").ApplyValue();
            this.Bind(controller, "account").ApplyValue();
            // Identical to the stop loss binding except that the bracket maps onto
            // takeProfitItems.
            this
                .Bind(controller, "bracket", "takeProfitItems")
                .WithConvertor(new SlTpHolderConverter())
                .WithPredicate(binding => binding == controller ? controller.Visible : true);//FIX for smoke test
        }

        #endregion

        /// <summary>
        /// Forwards the tick to the two bracket controllers and the reducer; the other controllers
        /// receive no ticks.
        /// </summary>
        public virtual void OnTimerTick()
        {
            this.StopLossController.OnTimerTick();
            this.TakeProfitController.OnTimerTick();
            this.elementsContainerReducer.OnTimerTick();
        }

        public virtual void Localize()
        {
            // If the localized label is empty, the label falls back to "Account".
            this.AccountLookup.Label = MultilanguageField.AccountSelectorLabel.@_(null, valueIfEmpty: "Account");

            this.StopLossController.Localize();
            this.TakeProfitController.Localize();
        }

        private protected abstract IBracketViewController CreateStopLossController(IHtmlBindable browser);

        private protected abstract IBracketViewController CreateTakeProfitController(IHtmlBindable browser);

        /// <summary>
        /// Handlers are removed before each controller is disposed, so a late Visible change cannot
        /// reach a disposed separator.
        /// </summary>
        public override void Dispose()
        {
            this.AccountLookup.PropertyChanged -= this.OnAccountLookupOnPropertyChanged;
            this.AccountLookup.Dispose();
            this.accountLookupSeparator.Dispose();
            this.OrderTypeSettingsContainer.Dispose();

            this.BracketsModeSwitcher.PropertyChanged -= this.Container_OnPropertyChanged;
            this.BracketsModeSwitcher.Dispose();

            this.MultipleSlTpButton.PropertyChanged -= this.Container_OnPropertyChanged;
            this.MultipleSlTpButton.Dispose();

            this.StopLossController.PropertyChanged -= this.Container_OnPropertyChanged;
            this.StopLossController.Dispose();

            this.TakeProfitController.PropertyChanged -= this.Container_OnPropertyChanged;
            this.TakeProfitController.Dispose();

            this.bracketsSeparator.Dispose();
            this.elementsContainerReducer.Dispose();

            // Clearing the browser reference makes any later lock property set skip its HTML
            // update instead of touching the old window.
            this.htmlContainer = null;
            base.Dispose();
        }

        /// <summary>
        /// Gets a value indicating whether the separator between account lookup and settings must be visible.
        /// </summary>
        private protected virtual bool IsLookupSeparatorVisible => this.AccountLookup.Visible;

        #region Private and protected methods

        /// <summary>
        /// Only Visible changes matter; every other property name returns without touching the
        /// separator.
        /// </summary>
        private protected void OnAccountLookupOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(ViewController.Visible))
            {
                return;
            }

            this.accountLookupSeparator.Visible = this.IsLookupSeparatorVisible;
        }

        /// <summary>
        /// Shared by the switcher, the multiple brackets button and both bracket controllers, and
        /// reacts only to their Visible changes.
        /// </summary>
        private void Container_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(ViewController.Visible))
            {
                return;
            }

            // The separator shows if any of the four is visible; for example, with the switcher
            // and button hidden but the stop loss controller visible, it stays shown, and it hides
            // only when all four are hidden.
            this.bracketsSeparator.Visible = this.BracketsModeSwitcher.Visible || this.MultipleSlTpButton.Visible || this.StopLossController.Visible || this.TakeProfitController.Visible;
        }
        #endregion
    }
}
