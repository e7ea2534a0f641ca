/*
 * Builds the order-modification screen on top of ModifyScreenView. Initialize adds read-only info
 * rows for account, order, connection, symbol, type and side. It then adds a type drop-down, a
 * settings container, a Market/Limit switcher, a multiple-brackets panel, single stop-loss and
 * take-profit brackets and a separator. BindContext links each controller's properties to context
 * properties, with converters turning accounts, orders and symbols into display text. The switcher
 * and the three bracket controllers report changes to one handler that keeps the separator in step
 * with their visibility, and timer ticks and localization are passed on to the single brackets.
 */
using OrderEntryPanel.ViewControllers.Brackets.Multiple;
using OrderEntryPanel.ViewControllers.Brackets.Single;
using OrderEntryPanel.ViewControllers.Brackets.Single.BracketViewController;
using OrderEntryPanel.ViewControllers.ModifyScreens;
using OrderEntryPanel.ViewModels;
using OrderEntryPanel.ViewModels.ModifyScreens;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OrderEntryPanel.Views.ModifyScreens
{
    public class ModifyOrderScreenView : ModifyScreenView
    {
        /// <summary>
        /// The six info rows only display context values; they get data through the bindings in
        /// BindContext and have no event handlers attached.
        /// </summary>
        private InfoViewController accountScreenVC;
        private InfoViewController orderScreenVC;
        private InfoViewController connectionScreenVC;
        private InfoViewController symbolScreenVC;
        private InfoViewController orderTypeScreenVC;
        private InfoViewController sideScreenVC;
        private DropDownViewController dropDownVC;
        private SettingItemContainerViewController itemContainerVC;
        private RadioButtonSwitcherViewController orderLimitStrategy;
        private MultipleBracketsViewController bracketsVC;
        private BracketViewController stopLossVC;
        private BracketViewController takeProfitVC;
        private SeparatorViewController inputSeparatorVC;

        /// <summary>
        /// Read only in Localize, where it is handed to the drop-down controller.
        /// </summary>
        public string PluginFolder { get; set; }
        
        public override void Initialize(INativeWindow window)
        {
            // The base screen is initialized first, so its own setup is in place before these
            // controllers are added.
            base.Initialize(window);
            
            this.accountScreenVC = this.AddInfoController(window.Browser, L10n.Strings.Account);
            this.orderScreenVC = this.AddInfoController(window.Browser, L10n.Strings.Order);
            this.connectionScreenVC = this.AddInfoController(window.Browser, L10n.Strings.Connection);
            this.symbolScreenVC = this.AddInfoController(window.Browser, L10n.Strings.Symbol);
            this.orderTypeScreenVC = this.AddInfoController(window.Browser, L10n.Strings.Type);
            this.sideScreenVC = this.AddInfoController(window.Browser, L10n.Strings.Side);
            
            // Each controller follows the same order: construct with the window's browser,
            // Initialize, then Populate; the settings container below skips Populate.
            this.dropDownVC = new DropDownViewController(window.Browser, L10n.Strings.DropDownOrderEntry);
            this.dropDownVC.Initialize();
            this.dropDownVC.Populate();
            
            this.itemContainerVC = new SettingItemContainerViewController(window.Browser, L10n.Strings.NumericUpDownButtonLabel);
            this.itemContainerVC.Initialize();
            
            this.orderLimitStrategy = new RadioButtonSwitcherViewController(window.Browser, L10n.Strings.NumericUpDownButtonId);
            this.orderLimitStrategy.Initialize();
            // Items are set after Initialize and before Populate, with value 0 for Market and 1
            // for Limit; the SetLabel calls relabel the options by these same indices.
            this.orderLimitStrategy.Items = new List<SelectItem>()
            {
                new SelectItem(L10n.Strings.Market, 0),
                new SelectItem(L10n.Strings.Limit, 1)
            };
            this.orderLimitStrategy.SetLabel(0, L10n.Strings.RadioButtonMarketLabel);
            this.orderLimitStrategy.SetLabel(1, L10n.Strings.Limit);
            this.orderLimitStrategy.Populate();
            // Each subscription here is paired with an unsubscription in Dispose, so a newly
            // subscribed controller needs both.
            this.orderLimitStrategy.PropertyChanged += this.ViewController_PropertyChanged;
            
            this.bracketsVC = new MultipleBracketsViewController(window.Browser);
            this.bracketsVC.Initialize();
            this.bracketsVC.Populate();
            this.bracketsVC.PropertyChanged += this.ViewController_PropertyChanged;
            
            // Stop-loss and take-profit use the same controller type and differ only in title and
            // the strategy object passed in.
            this.stopLossVC = new BracketViewController(window.Browser, L10n.Strings.StopLoss, new StopLossBracketStrategy());
            this.stopLossVC.Initialize();
            this.stopLossVC.Populate();
            this.stopLossVC.PropertyChanged += this.ViewController_PropertyChanged;
            
            this.takeProfitVC = new BracketViewController(window.Browser, L10n.Strings.TakeProfit, new TakeProfitBracketStrategy());
            this.takeProfitVC.Initialize();
            this.takeProfitVC.Populate();
            this.takeProfitVC.PropertyChanged += this.ViewController_PropertyChanged;
            
            // No handler is attached to the separator; its Visible is set from
            // ViewController_PropertyChanged.
            this.inputSeparatorVC = new SeparatorViewController(window.Browser, L10n.Strings.Separator);
            this.inputSeparatorVC.Initialize();
            this.inputSeparatorVC.Populate();
        }

        /// <summary>
        /// Separator visibility is recomputed from all four controllers rather than from the
        /// sender, so the outcome does not depend on which one raised the event. Example: if the
        /// brackets panel hides while stop-loss stays visible, the separator stays shown; it hides
        /// only once all four are hidden.
        /// </summary>
        private void ViewController_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the change named by the Visible string matters here; all other property
            // notifications return at once.
            if (e.PropertyName != L10n.Strings.Visible)
                return;
            
            this.inputSeparatorVC.Visible = this.orderLimitStrategy.Visible || this.bracketsVC.Visible || this.stopLossVC.Visible
                                            || this.takeProfitVC.Visible;
        }

        protected override void BindContext()
        {
            // The base bindings are made before this screen's own bindings.
            base.BindContext();
            
            // The account row shows the account's current name; a null account passes through as
            // null.
            this.Bind(this.accountScreenVC, L10n.Strings.Value, L10n.Strings.AccountProperty)
                .WithConvertor(new ValueConverter<Account>(value => value?.GetCurrentName()))
                .ApplyValue();
            // The order row shows only the order's Id.
            this.Bind(this.orderScreenVC, L10n.Strings.Value, L10n.Strings.OrderProperty)
                .WithConvertor(new ValueConverter<IOrder>(value => value?.Id))
                .ApplyValue();
            // The connection row reads the symbol property and shows the name of that symbol's
            // connection; a null symbol or connection gives null.
            this.Bind(this.connectionScreenVC, L10n.Strings.Value, L10n.Strings.SymbolProperty)
                .WithConvertor(new ValueConverter<Symbol>(value => value?.Connection?.Name))
                .ApplyValue();
            this.Bind(this.symbolScreenVC, L10n.Strings.Value, L10n.Strings.SymbolProperty)
                .WithConvertor(new ValueConverter<Symbol>(value => value?.Name))
                .ApplyValue();
            // Unlike the rows above, a null order yields an empty string here instead of null;
            // otherwise OrderType.Format supplies the text.
            this.Bind(this.orderTypeScreenVC, L10n.Strings.Value, L10n.Strings.OrderProperty)
                .WithConvertor(new ValueConverter<IOrder>(value =>
                {
                    if (value == null)
                        return string.Empty;
                    
                    return OrderType.Format(value);
                }))
                .ApplyValue();
            
            // The side row is bound twice: Value gets the enum name, and SideValue gets a
            // localized Buy or Sell word.
            this.Bind(this.sideScreenVC, L10n.Strings.Value, L10n.Strings.SideProperty)
                .WithConvertor(new ValueConverter<Side>(value => value.ToString()))
                .ApplyValue();
            this.Bind(this.sideScreenVC, L10n.Strings.SideValue, L10n.Strings.SideProperty)
                .WithConvertor(new ValueConverter<Side>(value =>
                {
                    // Any side other than Buy is shown with the Sell text.
                    if (value != Side.Buy)
                        return L10n.Strings.Sell;
                    
                    return L10n.Strings.Buy;
                }))
                .ApplyValue();
            
            this.Bind(this.dropDownVC, L10n.Strings.IsEnabled, L10n.Strings.AllowModify)
                .ApplyValue();
            // These two drop-down bindings carry no ApplyValue call, unlike the bindings around
            // them.
            this.Bind(this.dropDownVC, L10n.Strings.IsAvailable, L10n.Strings.SymbolInfo)
                .WithConvertor(new SymbolConverter());
            this.Bind(this.dropDownVC, L10n.Strings.SelectedItem, L10n.Strings.OrderSide)
                .WithConvertor(new OrderSideConverter());
            
            this.Bind(this.itemContainerVC, L10n.Strings.Item, L10n.Strings.OrderSettings)
                .ApplyValue();
            this.Bind(this.itemContainerVC, L10n.Strings.Settings, L10n.Strings.AdditionalSettings)
                .ApplyValue();
            
            // The switcher is enabled by CanChangeOrderType, and its availability is derived from
            // account info through AccountMarginTypeConverter.
            this.Bind(this.orderLimitStrategy, L10n.Strings.IsEnabled, L10n.Strings.CanChangeOrderType)
                .ApplyValue();
            this.Bind(this.orderLimitStrategy, L10n.Strings.IsAvailable, L10n.Strings.AccountInfo)
                .WithConvertor(new AccountMarginTypeConverter())
                .ApplyValue();
            
            // The multiple-brackets panel is enabled through BracketsMode.Multiple, while the
            // single bracket controllers use BracketsMode.Single for IsActive in BindBracket.
            this.Bind(this.bracketsVC, L10n.Strings.IsEnabled, L10n.Strings.AccountInfo)
                .WithConvertor(new BracketModeConverter(BracketsMode.Multiple))
                .ApplyValue();
            this.Bind(this.bracketsVC, L10n.Strings.SymbolProperty)
                .ApplyValue();
            // The quantity is picked from the OrderSettings combo under the OrderQuantity key.
            this.Bind(this.bracketsVC, L10n.Strings.Quantity, L10n.Strings.OrderSettings)
                .WithConvertor(new ComboBindingConverter<double>(L10n.Strings.OrderQuantity))
                .ApplyValue();
            // Both bracket bindings on the panel use a predicate that checks the panel's own
            // Visible and ignores its argument.
            this.Bind(this.bracketsVC, L10n.Strings.StopLossProperty)
                .WithPredicate(m => this.bracketsVC.Visible)
                .ApplyValue();
            this.Bind(this.bracketsVC, L10n.Strings.TakeProfitProperty)
                .WithPredicate(m => this.bracketsVC.Visible)
                .ApplyValue();
            
            // Each single bracket is bound through the shared helper to its own context property.
            this.BindBracket(this.stopLossVC, L10n.Strings.StopLossProperty);
            this.BindBracket(this.takeProfitVC, L10n.Strings.TakeProfitProperty);
        }

        /// <summary>
        /// Ties one single-bracket controller to the context: active state from account info, the
        /// order converted to a bracket, and side, quantity, open price and trigger price read from
        /// the order settings combo.
        /// </summary>
        private void BindBracket(IBracketViewController sender, string propertyName)
        {
            this.Bind(sender, L10n.Strings.IsActive, L10n.Strings.AccountInfo)
                .WithConvertor(new BracketModeConverter(BracketsMode.Single))
                .ApplyValue();
            
            this.Bind(sender, L10n.Strings.SymbolProperty);
            this.Bind(sender, L10n.Strings.AccountProperty);
            // The order is turned into a bracket by OrderToBracketConverter, and the binding is
            // gated on this controller's own Visible, matching the predicates on the
            // multiple-brackets panel.
            this.Bind(sender, L10n.Strings.Bracket, propertyName)
                .WithConvertor(new OrderToBracketConverter())
                .WithPredicate(m => sender.Visible);
            this.Bind(sender, L10n.Strings.SymbolInfo);
            
            // These four bindings differ only in target property, value type and combo key; side
            // is read as Side, the three prices and quantity as double.
            this.Bind(sender, L10n.Strings.SideProperty, L10n.Strings.OrderSettings)
                .WithConvertor(new ComboBindingConverter<Side>(L10n.Strings.Side));
            
            this.Bind(sender, L10n.Strings.Quantity, L10n.Strings.OrderSettings)
                .WithConvertor(new ComboBindingConverter<double>(L10n.Strings.OrderQuantity));
            
            this.Bind(sender, L10n.Strings.OpenPrice, L10n.Strings.OrderSettings)
                .WithConvertor(new ComboBindingConverter<double>(L10n.Strings.OrderPrice));
            
            this.Bind(sender, L10n.Strings.TriggerPrice, L10n.Strings.OrderSettings)
                .WithConvertor(new ComboBindingConverter<double>(L10n.Strings.OrderTriggerPrice));
        }

        /// <summary>
        /// After the base tick, only the two single-bracket controllers receive the tick; the other
        /// controllers get none here.
        /// </summary>
        public override void OnTimerTick()
        {
            base.OnTimerTick();
            
            this.stopLossVC.OnTimerTick();
            this.takeProfitVC.OnTimerTick();
        }

        /// <summary>
        /// The drop-down label is set from the localized Type string in LocalizationGroup before
        /// the drop-down localizes its own content with PluginFolder.
        /// </summary>
        public override void Localize()
        {
            base.Localize();
            
            this.dropDownVC.Label = loc._(L10n.Strings.Type, null, L10n.Strings.LocalizationGroup);
            this.dropDownVC.Localize(this.PluginFolder);
            this.stopLossVC.Localize();
            this.takeProfitVC.Localize();
        }

        /// <summary>
        /// Each handler is removed before its controller is disposed, and base.Dispose runs last,
        /// after all of this screen's controller disposals.
        /// </summary>
        public override void Dispose()
        {
            this.dropDownVC.Dispose();
            this.itemContainerVC.Dispose();
            this.orderLimitStrategy.PropertyChanged -= this.ViewController_PropertyChanged;
            this.orderLimitStrategy.Dispose();
            this.bracketsVC.PropertyChanged -= this.ViewController_PropertyChanged;
            this.bracketsVC.Dispose();
            this.stopLossVC.PropertyChanged -= this.ViewController_PropertyChanged;
            this.stopLossVC.Dispose();
            this.takeProfitVC.PropertyChanged -= this.ViewController_PropertyChanged;
            this.takeProfitVC.Dispose();
            
            base.Dispose();
        }
    }
}
