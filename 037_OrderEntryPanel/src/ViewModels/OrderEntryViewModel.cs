/*
 * Abstract view model behind an order entry panel: it holds the chosen symbol and account,
 * stop-loss and take-profit lists kept per brackets mode, and the order's additional settings, and
 * turns them into order request parameters. It is filled from an OrderEntryModel or a saved
 * template through Populate, which runs PopulateSettings, rebuilds the balance calculator for the
 * default order type, refreshes SL/TP settings and recomputes the trading lock, in that order.
 * While IsPopulatingNow is set, the property setters store values without those side effects.
 * Placing an order validates, asks for confirmation through message-box callbacks and then places
 * on a background task, directly or through a placing strategy. The constructor subscribes to Core
 * events that keep the lock state current, and Dispose must be called to detach them and release
 * the calculator.
 */
#pragma warning disable CS8618
namespace OrderEntryPanel.ViewModels
{
    using OrderEntryPanel.ViewControllers;
    using OrderEntryPanel.Views;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.DataBinding;
    using TradingPlatform.BusinessLayer.DataBinding.Commands;
    using TradingPlatform.BusinessLayer.Modules;
    using TradingPlatform.BusinessLayer.Modules.PlaceOrderStrategies;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.BusinessLayer.Utils.Extensions;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.OrderEntry;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using Application = TradingPlatform.PresentationLayer.Plugins.Application;

    /// <summary>
    /// Derived panels supply market data subscription, the check for whether an order type allows
    /// multiple brackets, and the default order type; the calculator is rebuilt from that default
    /// type whenever the symbol, account or model changes.
    /// </summary>
    public abstract class OrderEntryViewModel : BindableEntity, IOrderEntryViewModel, IBindableEntity, ICustomizable
    {
        #region Fields

        /// <summary>
        /// Texts written to LockTradingText by SetLockTradingStatus, one for each reason trading
        /// can be locked.
        /// </summary>
        private const string LOCKED_TEXT = "Trading is locked";
        private const string NO_CONNECTION_TEXT = "No connection";
        private const string CAN_NOT_TRADE_TEXT = "Trading is not available for this symbol";

        #pragma warning disable S4487
        /// <summary>
        /// Backing fields for Symbol and Account; their setters run SetSymbol and SetAccount unless
        /// IsPopulatingNow is set.
        /// </summary>
        private Symbol symbol;
        private Account account;
        #pragma warning restore S4487
        /// <summary>
        /// Selects which entry of bracketsSettingsByMode the StopLossItems and TakeProfitItems
        /// lists are read from and saved into.
        /// </summary>
        private BracketsMode bracketsMode;
        private bool isMultiBracketAllowed;
        private IList<SlTpHolder> stopLossItems;
        private IList<SlTpHolder> takeProfitItems;
        private IList<SettingItem> additionalParameters;
        private bool displayQuantityInLots;
        private OrderPlacingStrategyInfo placingStrategyInfo;
        private PlaceOrderSettingsStrategyWrapper strategySettingsWrapper;
        private string error;
        private bool showAccountLookup;
        private bool resetQuantityAfterPlacingOrder;
        private bool isTradingLocked;
        private string lockTradingText;

        private readonly ICommand orderSettingsChangedCommand;
        private readonly ICommand executeCommand;

        /// <summary>
        /// Shortcuts into AdditionalParameters, looked up again by
        /// UpdateAdditionalParametersShortcuts each time that list is assigned.
        /// </summary>
        private protected SettingItem quantitySetting;
        private protected SettingItem slTypeSetting;
        private protected SettingItem tPTypeSetting;
        /// <summary>
        /// Captured from the quantity setting at the end of Populate and written back into it after
        /// an order when quantity reset is enabled.
        /// </summary>
        private double defaultQuantity;
        /// <summary>
        /// Kept here as well as in the calculator so ApplyOrderType can hand it to each newly
        /// created calculator.
        /// </summary>
        private string quantityDefiningSettingName;
        /// <summary>
        /// Replaced on every ApplyOrderType and may be null when the order type has no calculator
        /// factory, so every use goes through a null check.
        /// </summary>
        private protected IBalanceCalculator balanceCalculator;
        private bool isTradingLockedManually;
        /// <summary>
        /// Set by callers around bulk updates; setters, OnTimerTick and the setting-change handler
        /// skip their work while it is true.
        /// </summary>
        private bool isPopulatingNow;

        private PriceApplyingBehavior priceApplyingBehavior;
        private string sendingSource;

        /// <summary>
        /// Static, so once the local protected orders warning is accepted in any panel it is not
        /// asked again in any other for the life of the process.
        /// </summary>
        private static bool localOrdersApplied = false;
        /// <summary>
        /// Filled in the constructor with one BracketsSettings for every BracketsMode value, which
        /// is why the indexer lookups by mode elsewhere never miss.
        /// </summary>
        private readonly IDictionary<BracketsMode, BracketsSettings> bracketsSettingsByMode;

        /// <summary>
        /// Static and shared by all panels; replaced through SetDefaultTemplateFrom and read by
        /// SetSymbol when a real symbol is chosen.
        /// </summary>
        private static OrderEntryTemplate defaultTemplate;

        #endregion

        #region Capabilities

        private protected abstract void SubscribeMarketData();
        private protected abstract bool CheckOrderType(Symbol symbol, Account account, OrderType orderType);
        private protected abstract OrderType GetDefaultOrderType();
        #endregion

        #region Properties

        /// <summary>
        /// Setting a symbol first moves the account to one on the symbol's connection when needed,
        /// then runs SetSymbol.
        /// </summary>
        [Bindable("symbol")]
        public virtual Symbol Symbol
        {
            get => symbol;
            set
            {
                if (!SetValue(ref symbol, value))
                {
                    return;
                }

                if (IsPopulatingNow)
                {
                    return;
                }

                if (Symbol != null)
                {
                    // Example: with an account on connection A and a new symbol on connection B,
                    // the account is replaced by the symbol's default account; that assignment
                    // goes through the Account setter and so also runs SetAccount before
                    // SetSymbol.
                    if (Account == null || Account.ConnectionId != Symbol.ConnectionId)
                    {
                        Account = Symbol.GetDefaultAccount(Account);
                    }
                }

                SetSymbol();
            }
        }

        /// <summary>
        /// Assigning a different account resubscribes market data, rebuilds the calculator and
        /// recomputes the lock through SetAccount.
        /// </summary>
        [Bindable("account")]
        public Account Account
        {
            get
            {
                return account;
            }
            set
            {
                if (!SetValue(ref account, value))
                {
                    return;
                }

                if (IsPopulatingNow)
                {
                    return;
                }
                SetAccount();
            }
        }

        [Bindable("bracketMode")]
        public BracketsMode BracketsMode
        {
            get => bracketsMode;
            set
            {
                if (!SetValue(ref bracketsMode, value))
                {
                    return;
                }

                // Switching mode swaps in the lists stored for the new mode; because these setters
                // save a new copy back into the dictionary, the shown list and the stored one
                // become separate objects.
                this.StopLossItems = this.BracketsSettingsByMode[this.BracketsMode].StopLossItems;
                this.TakeProfitItems = this.BracketsSettingsByMode[this.BracketsMode].TakeProfitItems;
            }
        }

        [Bindable("isMultiBracketAllowed")]
        protected bool IsMultiBracketAllowed
        {
            get => isMultiBracketAllowed;
            set => SetValue(ref isMultiBracketAllowed, value);
        }

        [Bindable("stopLossItems")]
        public IList<SlTpHolder> StopLossItems
        {
            get => stopLossItems;
            set
            {
                if (!SetValue(ref stopLossItems, value))
                {
                    return;
                }

                // The dictionary keeps a snapshot taken at assignment, so later in-place edits of
                // the shown list do not reach it; only assigning a new list updates it, and
                // GetModel saves that snapshot.
                BracketsSettingsByMode[BracketsMode].StopLossItems = new List<SlTpHolder>(StopLossItems);
                UpdateSLTPValues();
            }
        }

        [Bindable("takeProfitItems")]
        public IList<SlTpHolder> TakeProfitItems
        {
            get => takeProfitItems;
            set
            {
                if (!SetValue(ref takeProfitItems, value))
                {
                    return;
                }

                // Same snapshot rule as for stop-loss items; this setter does not refresh SL/TP
                // values.
                BracketsSettingsByMode[BracketsMode].TakeProfitItems = new List<SlTpHolder>(TakeProfitItems);
            }
        }

        [Bindable("additionalParameters")]
        public virtual IList<SettingItem> AdditionalParameters
        {
            get => additionalParameters;
            set
            {
                if (!SetValue(ref additionalParameters, value))
                {
                    return;
                }

                // The shortcuts are refreshed even while populating, since Populate reads
                // quantitySetting afterwards to capture the default quantity.
                UpdateAdditionalParametersShortcuts();
                if (IsPopulatingNow)
                {
                    return;
                }
                SetAdditionalParameters();
            }
        }

        [Bindable("displayQuantityInLots")]
        public bool DisplayQuantityInLots
        {
            get => displayQuantityInLots;
            set
            {
                if (!SetValue(ref displayQuantityInLots, value))
                {
                    return;
                }

                if (IsPopulatingNow)
                {
                    return;
                }
                // Passes the lots display mode on to the current calculator; ApplyOrderType does
                // the same for a new one.
                UpdateDisplayQuantityInLots();
            }
        }

        [Bindable("orderPlacingStrategy")]
        public OrderPlacingStrategyInfo PlacingStrategyInfo
        {
            get => placingStrategyInfo;
            set
            {
                // The previous value is kept so the confirmation callback can restore it if the
                // user declines.
                var oldPlacingStrategyInfo = placingStrategyInfo;
                SetValue(ref placingStrategyInfo, value);

                if (placingStrategyInfo == null)
                {
                    return;
                }

                // The question is asked only for the strategy with this name and only until
                // someone answers Yes in any panel; the answer arrives through the callback, so
                // the new value stays in effect until then.
                if (!LocalOrdersApplied && value != null && value.Name == "LocalProtectedOrders")
                {
                    MessageBoxParameters messageBoxParameters = new MessageBoxParameters
                    {
                        Message = $"\"LocalProtectedOrders\" will not work on NinjaTrader servers!{Environment.NewLine}Do you want to use it?",
                        Buttons = MessageBoxButton.YesNo,
                        AllowShowNextTime = false,
                        NotShowNextTime = false,
                        Callback = message =>
                        {
                            if(message != MessageBoxResult.Yes)
                            {
                                this.SetValue(ref placingStrategyInfo, oldPlacingStrategyInfo);
                                return;
                            }
                            LocalOrdersApplied = true;
                        }
                    };

                    Application.Instance.Notifications.ShowMessageBox(messageBoxParameters);
                }

                // Runs whatever the answer to the question above, and before it, since the message
                // box does not block.
                ShowStrategyObsoleteWarning(placingStrategyInfo);
            }
        }

        [Bindable("orderPlacingStrategySettingsWrapper")]
        public PlaceOrderSettingsStrategyWrapper StrategySettingsWrapper
        {
            get => strategySettingsWrapper;
            set => SetValue(ref strategySettingsWrapper, value);
        }

        [Bindable("error")]
        private string Error
        {
            get => error;
            set => SetValue(ref error, value);
        }

        [Bindable("showAccountLookup")]
        public bool ShowAccountLookup
        {
            get => showAccountLookup;
            set => SetValue(ref showAccountLookup, value);
        }

        [Bindable("resetQuantity")]
        private bool ResetQuantityAfterPlacingOrder
        {
            get => resetQuantityAfterPlacingOrder;
            set => SetValue(ref resetQuantityAfterPlacingOrder, value);
        }

        [Bindable("isTradingLocked")]
        public bool IsTradingLocked
        {
            get => isTradingLocked;
            set => SetValue(ref isTradingLocked, value);
        }

        /// <summary>
        /// Quantity restored into the quantity setting by UpdateDefaultQuantity after an order is
        /// placed.
        /// </summary>
        internal double DefaultQuantity
        {
            get => defaultQuantity;
            set => defaultQuantity = value;
        }

        public string QuantityDefiningSettingName
        {
            // Reads from the calculator, so it yields null whenever no calculator exists, even
            // after a value was set; the setter stores the value for the next ApplyOrderType as
            // well.
            get => balanceCalculator?.QuantityDefiningSettingName;
            private set
            {
                quantityDefiningSettingName = value;
                if (balanceCalculator != null)
                {
                    balanceCalculator.QuantityDefiningSettingName = quantityDefiningSettingName;
                }
            }
        }

        /// <summary>
        /// Recomputes the lock state only when the value actually changes.
        /// </summary>
        internal bool IsTradingLockedManually
        {
            get => isTradingLockedManually;
            set
            {
                if (isTradingLockedManually == value)
                {
                    return;
                }
                isTradingLockedManually = value;          
                SetLockTradingStatus();
            }
        }

        [Bindable("tradingLockedText")]
        public string LockTradingText
        {
            get => lockTradingText;
            set => SetValue(ref lockTradingText, value);
        }

        /// <inheritdoc/>
        public bool IsPopulatingNow
        {
            get => isPopulatingNow;
            set => isPopulatingNow = value;
        }

        [Bindable("orderSettingsChangedCommand")]
        private ICommand OrderSettingsChangedCommand => orderSettingsChangedCommand;

        [Bindable("command")]
        private ICommand ExecuteCommand => executeCommand;

        /// <summary>
        /// The getter builds a new list with two boolean items on each call, so editing that list
        /// has no effect; only assigning Settings applies values.
        /// </summary>
        public virtual IList<SettingItem> Settings
        {
            get => new List<SettingItem>
            {
                new SettingItemBoolean(OrderEntryViewModelExtensions.ShowAccountLookup, ShowAccountLookup)
                {
                    Text = loc._(OrderEntryViewModelExtensions.ShowAccountLookupText),
                    SortIndex = 1000,
                },
                new SettingItemBoolean(OrderEntryViewModelExtensions.ResetQuantityAfterPlaceOrder, ResetQuantityAfterPlacingOrder)
                {
                    Text = loc._(OrderEntryViewModelExtensions.ResetQuantityText),
                    SortIndex = 1200,
                },
            };
            set
            {
                // The current value is passed as the fallback, so a setting missing from the
                // assigned list leaves the property unchanged.
                ShowAccountLookup = value.GetValueOrDefault(ShowAccountLookup, OrderEntryViewModelExtensions.ShowAccountLookup);
                ResetQuantityAfterPlacingOrder = value.GetValueOrDefault(ResetQuantityAfterPlacingOrder, OrderEntryViewModelExtensions.ResetQuantityAfterPlaceOrder);
            }
        }

        internal PriceApplyingBehavior PriceApplyingBehavior
        {
            get => this.priceApplyingBehavior;
            set => this.priceApplyingBehavior = value;
        }

        public string SendingSource
        {
            get => this.sendingSource;
            set => this.sendingSource = value;
        }

        internal static bool LocalOrdersApplied
        {
            get { return localOrdersApplied; }
            set { localOrdersApplied = value; }
        }

        /// <summary>
        /// Gets the <see cref="BracketsSettings"/>for all <see cref="BracketsMode"/>.
        /// </summary>
        internal IDictionary<BracketsMode, BracketsSettings> BracketsSettingsByMode
        {
            get
            {
                return this.bracketsSettingsByMode;
            }
        }

        internal static bool IsDefaultTemplateExists => defaultTemplate != null;

        /// <summary>
        /// Hands out a new OrderEntryTemplate built from the default one so callers can change it;
        /// the caller must check IsDefaultTemplateExists first.
        /// </summary>
        internal static OrderEntryTemplate CreateDefaultTemplate()
        {
            return new OrderEntryTemplate(defaultTemplate);
        }

        /// <summary>
        /// Before storing the template as the new default, empty quick-button fields are filled
        /// from the previous default; the passed template itself is changed. Example: if the old
        /// default has QuantityQuickButtons set and the new template has it empty, the new one
        /// inherits it. With no previous default, the template is stored as given.
        /// </summary>
        internal static void SetDefaultTemplateFrom(OrderEntryTemplate template)
        {
            // old templates can have invalid quantity quick buttons or quick buttons mode settings - need to check it
            if (defaultTemplate is not null)
            {
                if (string.IsNullOrEmpty(template.QuantityQuickButtons) && !string.IsNullOrEmpty(defaultTemplate.QuantityQuickButtons))
                {
                    template.QuantityQuickButtons = defaultTemplate.QuantityQuickButtons;
                }

                if (string.IsNullOrEmpty(template.QuickButtonsMode) && !string.IsNullOrEmpty(defaultTemplate.QuickButtonsMode))
                {
                    template.QuickButtonsMode = defaultTemplate.QuickButtonsMode;
                }
            }

            defaultTemplate = template;
        }

        #endregion

        /// <summary>
        /// init internal fields and subscribe events
        /// </summary>
        protected OrderEntryViewModel()
        {
            // The dictionary must exist before StopLossItems and TakeProfitItems are assigned
            // below, because their setters write into it.
            this.bracketsSettingsByMode = new Dictionary<BracketsMode, BracketsSettings>();
            foreach (BracketsMode bracketsMode in Enum.GetValues<BracketsMode>())
            {
                this.BracketsSettingsByMode[bracketsMode] = new BracketsSettings();
            }

            // Binds the setting-changed command to the object overload of SettingItemChanged and
            // the execute command to the object overload of PlaceOrder.
            orderSettingsChangedCommand = new BindingCommand(SettingItemChanged);
            executeCommand = new BindingCommand(PlaceOrder);

            // Going through the setters also stores empty lists for the current brackets mode.
            StopLossItems = new List<SlTpHolder>();
            TakeProfitItems = new List<SlTpHolder>();

            ShowAccountLookup = true;
            this.SendingSource = SendingSources.Internal;

            this.PriceApplyingBehavior = PriceApplyingBehavior.Monotone;

            // These subscriptions hold this instance from the Core singleton until Dispose removes
            // them.
            Core.Instance.OnTradingStatusChanged += Instance_OnTradingStatusChanged;
            Core.Instance.CustomAccountPropertiesProvider.ParametersChanged += SetLockTradingStatus;
            }

            #region Methods

            /// <inheritdoc/>
            public void Populate(OrderEntryModel model)
            {
                // Every exception, including the argument checks below, is caught and logged, so a
                // null model or null order parameters only leaves a log entry.
                try
                {
                    if (model == null)
                        throw new ArgumentNullException("OrderEntryModel");

                    if (model.OrderParameters == null)
                        throw new ArgumentNullException("OrderEntryModel.OrderParameters");

                    // Example: a saved symbol on connection A with an account on connection B gets
                    // the symbol's default account instead, before any setting is applied.
                    if (model.OrderParameters.Symbol != null && model.OrderParameters.Account != null &&
                        model.OrderParameters.Symbol.ConnectionId != model.OrderParameters.Account.ConnectionId)
                    {
                        model.OrderParameters.Account = model.OrderParameters.Symbol.GetDefaultAccount();
                    }
                    // Settings are applied first so the calculator built next uses the new symbol
                    // and account.
                    PopulateSettings(model);
                    ApplyOrderType(GetDefaultOrderType());

                    UpdateSLTPValues();

                    // The cast throws for a value that is not a boxed double; that is caught by
                    // the handler below and the lock state is then not recomputed.
                    if (quantitySetting?.Value != null)
                        DefaultQuantity = (double)quantitySetting.Value;

                    SetLockTradingStatus();
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
            }

            /// <summary>
            /// Copies symbol, account, brackets and strategy from the model; it stops after the
            /// symbol and account when either of them is null.
            /// </summary>
            private protected virtual void PopulateSettings(OrderEntryModel source)
            {
                try
                {
                    var orderParameters = source.OrderParameters;
                    // Unless IsPopulatingNow is set, these setters also run SetSymbol and
                    // SetAccount.
                    Symbol = orderParameters.Symbol;
                    Account = orderParameters.Account;

                    if (Symbol == null || Account == null)
                        return;

                    if (source.BracketsParameters != null)
                    {
                        // Multi mode is accepted only when CheckOrderType allows it for the
                        // model's symbol, account and order type; otherwise the current mode
                        // stays.
                        if (source.BracketsParameters.BracketsMode == BracketsMode.Multi)
                        {
                            if (CheckOrderType(orderParameters.Symbol, orderParameters.Account, orderParameters.OrderType))
                            {
                                BracketsMode = source.BracketsParameters.BracketsMode;
                            }
                        }
                        else
                        {
                            BracketsMode = source.BracketsParameters.BracketsMode;
                        }
                    }

                    // Saved per-mode lists are loaded only when the order's own items pass
                    // CheckBrackets; otherwise the items are cleared from the model and from both
                    // modes. Example: two stop-loss items where multiple brackets are not allowed
                    // fail the check, so all stop losses are dropped.
                    if (source.BracketsParameters != null && CheckBrackets(orderParameters, orderParameters.StopLossItems, "StopLossItems"))
                    {
                        if (source.BracketsParameters.SingleBracketsSettings?.StopLossItems != null)
                        {
                            BracketsSettingsByMode[BracketsMode.Single].StopLossItems = new List<SlTpHolder>(source.BracketsParameters.SingleBracketsSettings.StopLossItems);
                        }
                        if (source.BracketsParameters.MultipleBracketsSettings?.StopLossItems != null)
                        {
                            BracketsSettingsByMode[BracketsMode.Multi].StopLossItems = new List<SlTpHolder>(source.BracketsParameters.MultipleBracketsSettings.StopLossItems);
                        }
                    }
                    else
                    {
                        // This clears the list inside the caller's model, not a copy.
                        orderParameters.StopLossItems.Clear();

                        BracketsSettingsByMode[BracketsMode.Single].StopLossItems.Clear();
                        BracketsSettingsByMode[BracketsMode.Multi].StopLossItems.Clear();
                    }

                    if (source.BracketsParameters != null && CheckBrackets(orderParameters, orderParameters.TakeProfitItems, "TakeProfitItems"))
                    {
                        if (source.BracketsParameters.SingleBracketsSettings?.TakeProfitItems != null)
                        {
                            BracketsSettingsByMode[BracketsMode.Single].TakeProfitItems = new List<SlTpHolder>(source.BracketsParameters.SingleBracketsSettings.TakeProfitItems);
                        }
                        if (source.BracketsParameters.MultipleBracketsSettings?.TakeProfitItems != null)
                        {
                            BracketsSettingsByMode[BracketsMode.Multi].TakeProfitItems = new List<SlTpHolder>(source.BracketsParameters.MultipleBracketsSettings.TakeProfitItems);
                        }
                    }
                    else
                    {
                        orderParameters.TakeProfitItems.Clear();

                        BracketsSettingsByMode[BracketsMode.Single].TakeProfitItems.Clear();
                        BracketsSettingsByMode[BracketsMode.Multi].TakeProfitItems.Clear();
                    }

                    // When the reference differs, the setters replace the active mode's entry with
                    // a copy of the order's own list, overriding what was loaded for that mode
                    // above.
                    StopLossItems = orderParameters.StopLossItems;
                    TakeProfitItems = orderParameters.TakeProfitItems;

                    // A null strategy stops the setter early; a non-null one may ask the local
                    // orders question and show an obsolete warning.
                    PlacingStrategyInfo = source.PlacingStrategyParameters?.PlacingStrategyInfo;
                    if (StrategySettingsWrapper != null)
                    {
                        // Strategy settings are applied only when a wrapper already exists; a
                        // model without them gives an empty list.
                        StrategySettingsWrapper.Settings = source.PlacingStrategyParameters?.PlacingStrategySettings ?? new List<SettingItem>();
                    }
                }
                catch (Exception ex)
                {
                    Core.Instance.Loggers.Log(ex);
                }
            }

            /// <summary>
            /// Resolves a saved template to live objects and then populates from it; the template's
            /// parameters are changed in place.
            /// </summary>
            internal virtual void ApplyTemplate(OrderEntryTemplate template)
            {
                var parameters = template?.OrderEntryModel?.OrderParameters;
                if (parameters?.Symbol == null)
                    return;

                // The panel's current account wins over the template's; if it is on another
                // connection, Populate later swaps it for the symbol's default account.
                parameters.Account = Account ?? parameters.Symbol?.GetDefaultAccount(parameters.Account);

                IList<SettingItem> settings;

                // Fake symbols and accounts are replaced by live ones looked up through Core from
                // their info.
                if (parameters.Symbol?.State == BusinessObjectState.Fake)
                    parameters.Symbol = Core.Instance.GetSymbol(parameters.Symbol.CreateInfo());

                if (parameters.Account?.State == BusinessObjectState.Fake)
                    parameters.Account = Core.Instance.GetAccount(parameters.Account.CreateInfo());

                settings = CreateOrderSettings(parameters);

                if (settings is null)
                {
                    //the order type wasn't supported by the symbol; falling back to the first order type of the connection
                    parameters.OrderTypeId = parameters.Symbol?.Connection?.BusinessObjects?.OrderTypes?.FirstOrDefault()?.Id;
                    // Example: a template saved with an order type the connection does not offer
                    // gets the connection's first order type and a second attempt to build
                    // settings.
                    settings = CreateOrderSettings(parameters);
                }

                // Saved values are copied onto the freshly built settings, which then replace the
                // saved list; with null or empty settings the saved list is kept as is.
                if (settings != null && settings.Any())
                {
                    settings.UpdateValues(parameters.AdditionalParameters);
                    parameters.AdditionalParameters = settings;
                }

                // An empty name in the template leaves the current quantity-defining setting name.
                if (!string.IsNullOrEmpty(template.QuantityDefiningSettingName))
                {
                    QuantityDefiningSettingName = template.QuantityDefiningSettingName;
                }

                Populate(template.OrderEntryModel);
            }

            /// <summary>
            /// Returns null when the parameters name no order type or the type cannot be found;
            /// ApplyTemplate uses that to try a fallback type. Crypto symbols use the OrderType
            /// already on the parameters instead of a lookup by id.
            /// </summary>
            private protected virtual IList<SettingItem> CreateOrderSettings(OrderRequestParameters orderParameters)
            {
                if (string.IsNullOrEmpty(orderParameters.OrderTypeId))
                    return null;

                var orderType = orderParameters.Symbol.SymbolType == SymbolType.Crypto ? orderParameters.OrderType : Core.Instance.GetOrderType(orderParameters.OrderTypeId, orderParameters.Symbol.ConnectionId);
                if (orderType == null)
                    return null;

                var settings = orderType.GetOrderSettings(orderParameters, new FormatSettings { DisplayQuantityInLots = DisplayQuantityInLots });
                return settings;
            }

            /// <inheritdoc/>
            public virtual void OnTimerTick()
            {
                // Timer updates to the calculator are skipped while a populate is running.
                if (IsPopulatingNow)
                    return;

                balanceCalculator?.OnTimerTick();
            }

            /// <inheritdoc/>
            public OrderEntryModel GetModel()
            {
                // The brackets settings objects are stored by reference, so the model and this
                // view model share them.
                var model = new OrderEntryModel
                {
                    OrderParameters = GetOrderParameters(),
                    BracketsParameters = new OrderEntryBracketsParameters
                    {
                        BracketsMode = BracketsMode,
                        SingleBracketsSettings = BracketsSettingsByMode[BracketsMode.Single],
                        MultipleBracketsSettings = BracketsSettingsByMode[BracketsMode.Multi],
                    },
                };

                if (this.PlacingStrategyInfo != null)
                {
                    model.PlacingStrategyParameters = new OrderEntryPlacingStrategyParameters
                    {
                        PlacingStrategyInfo = this.PlacingStrategyInfo,
                        PlacingStrategySettings = this.StrategySettingsWrapper?.Settings?.DeepCopy()?.ToList(),
                    };
                }

                return model;
            }

            /// <summary>
            /// Builds the request from the current state; subclasses add their own fields by
            /// overriding this or CreateOrderRequestParameters.
            /// </summary>
            public virtual OrderRequestParameters GetOrderParameters()
            {
                var parameters = CreateOrderRequestParameters();
                parameters.Symbol = Symbol;
                parameters.Account = Account;
                parameters.AdditionalParameters = AdditionalParameters?.DeepCopy()?.ToList() ?? new List<SettingItem>();
                parameters.SendingSource = SendingSource;
                parameters.QuantityDefinitionSettingName = QuantityDefiningSettingName;

                if (StopLossItems != null)
                {
                    // A new list each call, holding the same SlTpHolder instances as the view
                    // model.
                    parameters.StopLossItems.AddRange(StopLossItems);
                }

                if (TakeProfitItems != null)
                {
                    parameters.TakeProfitItems.AddRange(TakeProfitItems);
                }

                if (!DisplayQuantityInLots && Symbol != null)
                {
                    // When quantity is not shown in lots it is divided by the symbol's lot size;
                    // for example 500 with a lot size of 100 becomes 5.
                    parameters.Quantity = parameters.Quantity / Symbol.LotSize;
                }

                return parameters;
            }

            private protected virtual OrderRequestParameters CreateOrderRequestParameters()
            {
                return new PlaceOrderRequestParameters();
            }

            /// <inheritdoc/>
            public virtual void Dispose()
            {
                // Detaches the handlers added in the constructor and releases the calculator; the
                // field is cleared so later calls skip it.
                Core.Instance.OnTradingStatusChanged -= Instance_OnTradingStatusChanged;
                Core.Instance.CustomAccountPropertiesProvider.ParametersChanged -= SetLockTradingStatus;
                this.balanceCalculator?.Dispose();
                this.balanceCalculator = null;
            }

            private protected virtual void SetSymbol()
        {
            // A default template is applied only for a real symbol; its account is replaced by the
            // symbol's default account, preferring the template's own one.
            if (IsDefaultTemplateExists && Symbol != null && Symbol.State != BusinessObjectState.Fake)
            {
                var template = CreateDefaultTemplate();
                template.OrderEntryModel.OrderParameters.Symbol = this.Symbol;
                template.OrderEntryModel.OrderParameters.Account = this.Symbol.GetDefaultAccount(template.OrderEntryModel.OrderParameters.Account);
                ApplyTemplate(template);
            }

            // This runs even after the template path, whose Populate has already rebuilt the
            // calculator, so the calculator is rebuilt once more for the same symbol and account.
            SubscribeMarketData();
            ApplyOrderType(GetDefaultOrderType());
            UpdateSLTPValues();
            SetLockTradingStatus();
        }

        private protected virtual void SetAccount()
        {
            SubscribeMarketData();
            ApplyOrderType(GetDefaultOrderType());
            UpdateSLTPValues();
            SetLockTradingStatus();
        }

        private protected virtual void SetAdditionalParameters()
        {
            UpdateSLTPValues();
        }

        /// <summary>
        /// Handles the bound settings command; parameters that are not a setting view controller
        /// are ignored.
        /// </summary>
        private protected virtual void SettingItemChanged(object param)
        {
            if (param is not SettingItemViewController controller)
                return;

            var settingItem = controller.SettingItem;

            object value = settingItem.Value;

            // Expiration times are converted from the selected time zone to UTC before being
            // stored.
            if (settingItem.Name == OrderEntryViewModelExtensions.ExpirationTime && settingItem.Value is DateTime dt)
                value = dt.FromSelectedTimeZoneToUtc();

            // The calculator is told about the change before the property change is raised.
            AdditionalParameters?.UpdateItemValue(settingItem.Name, value);
            SettingItemChanged(settingItem.Name);
            SettingItemChanged(settingItem);

        }

        private protected virtual void SettingItemChanged(SettingItem settingItem)
        {
            // Changes made by a script do not raise the AdditionalParameters change notification.
            if (settingItem.ValueChangingReason != SettingItemValueChangingReason.ChangeByScript)
            {
                OnPropertyChanged(OrderEntryViewModelExtensions.AdditionalParameters);

            }
        }

        private protected virtual void UpdateDisplayQuantityInLots()
        {
            if (this.balanceCalculator != null)
            {
                this.balanceCalculator.DisplayQuantityInLots = this.DisplayQuantityInLots;
            }
        }

        private void Instance_OnTradingStatusChanged(TradingStatus obj)
        {
            SetLockTradingStatus();
        }

        private void PlaceOrder(object obj)
        {
            // A non-empty Error blocks placing and is shown to the user instead.
            if (!string.IsNullOrEmpty(Error))
            {
                Application.Instance.Notifications.ShowError(Error);
                return;
            }
            var orderParameters = GetOrderParameters();
            PlaceOrder(orderParameters);
        }

        /// <summary>
        /// Check if order parameters valid and ask to continue
        /// </summary>
        /// <param name="resultCallback">A callback method to execute when all validations has been successfully passed</param>
        internal virtual bool PlaceOrder(OrderRequestParameters orderParameters, Action resultCallback = null)
        {
            // The return value reflects validation only: true is returned once the confirmation is
            // shown, before the user answers and before any order is sent.
            if (!orderParameters.IsValid())
            {
                return false;
            }

            var message = orderParameters.OrderType.GetConfirmMessage(orderParameters, new FormatSettings { DisplayQuantityInLots = DisplayQuantityInLots });
            // An empty confirmation message makes ConfirmPlaceOrder return without calling back,
            // so no order is placed.
            ConfirmPlaceOrder(message, message =>
            {
                if (message != MessageBoxResult.Yes)
                    return;

                var enabledLiquidationStrategies = GetAllEnabledLiquidationStrategies();
                // A second confirmation is asked when running strategies of the same kind already
                // trade this symbol and account.
                if (enabledLiquidationStrategies > 0)
                {
                    Application.Instance.Notifications.ShowConfirmation(
                        $"There are {enabledLiquidationStrategies} Liquidation strategies in TradingPlatform for this account. Are you sure you want to proceed?",
                        message =>
                        {
                            if (message == MessageBoxResult.Yes) RunPlaceOrder();
                        }
                    );
                }
                else RunPlaceOrder();

                void RunPlaceOrder()
                {
                    // The order is sent on a pool thread; the callback runs right after
                    // scheduling, not after the order completes.
                    Task.Run(() => { PlaceOrder(orderParameters as PlaceOrderRequestParameters); }, orderParameters.CancellationToken);
                    resultCallback?.Invoke();
                }
            });

            return true;
        }

        /// <summary>
        /// Sends the order through a new instance of the selected placing strategy, or straight to
        /// Core when none is selected; failures are shown as trading errors and exceptions are
        /// logged.
        /// </summary>
        private void PlaceOrder(PlaceOrderRequestParameters orderParameters)
        {
            try
            {
                if (PlacingStrategyInfo != null)
                {
                    var placeOrderAllowed = Core.Instance.RulesManager.IsAllowedBySymbol(Symbol, "allowPlaceOnlyWithOrderStrategy")
                                            || Core.Instance.RulesManager.IsAllowedBySymbol(Symbol, "allowPlaceWithOrderStrategy");

                    ShowStrategyObsoleteWarning(PlacingStrategyInfo);
                    var strategy = Core.Instance.OrderPlacingStrategies.CreateStrategy(PlacingStrategyInfo);
                    strategy.Settings = StrategySettingsWrapper?.Settings ?? new List<SettingItem>();
                    var tradingOperationResult = strategy.PlaceOrder(orderParameters);
                    if (tradingOperationResult != null && tradingOperationResult.Status == TradingOperationResultStatus.Failure)
                    {
                        Application.Instance.Notifications.ShowTradingError(tradingOperationResult.Message);
                    }
                }
                else
                {
                    var tradingOperationResult = Core.Instance.PlaceOrder(orderParameters);
                    if (tradingOperationResult != null && tradingOperationResult.Status == TradingOperationResultStatus.Failure)
                    {
                        Application.Instance.Notifications.ShowTradingError(tradingOperationResult.Message);
                    }
                }

                if (ResetQuantityAfterPlacingOrder)
                {
                    // The quantity is reset about half a second after the order call returns, as a
                    // continuation task.
                    Task.Delay(500).ContinueWith(UpdateDefaultQuantity);
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        /// <summary>
        /// Counts created strategies with the selected strategy's name that are running and whose
        /// last request used this symbol and account; with no strategy selected the count is 0.
        /// Example: two such running strategies give 2, which triggers the extra prompt.
        /// </summary>
        private int GetAllEnabledLiquidationStrategies()
        {
            if (this.PlacingStrategyInfo == null) return 0;

            return Core.Instance.OrderPlacingStrategies.Created.Count(strategy =>
                    strategy.Name == this.PlacingStrategyInfo.Name &&
                    strategy.State == OrderPlacingStrategyState.Running &&
                    strategy.LastPlaceRequest.Symbol == Symbol &&
                    strategy.LastPlaceRequest.Account == Account);
        }

        private void SetLockTradingStatus()
        {
            // With no connection at all, All returns true for the empty set, so the panel also
            // shows No connection.
            if (Core.Instance.Connections.All.All(c => c.State != ConnectionState.Connected))
            {
                IsTradingLocked = true;
                LockTradingText = NO_CONNECTION_TEXT;
                return;
            }

            // The locked text takes precedence over the missing-account text when both apply.
            if (Core.Instance.TradingStatus != TradingStatus.Running
                || IsTradingLockedManually
                || Account.IsLocked())
            {
                IsTradingLocked = true;
                LockTradingText = LOCKED_TEXT;
            }
            else if (Account == null)
            {
                IsTradingLocked = true;
                LockTradingText = CAN_NOT_TRADE_TEXT;
            }
            else
            {
                IsTradingLocked = false;
                LockTradingText = string.Empty;
            }
        }

        /// <summary>
        /// Shows a Yes/No confirmation and passes the answer to the action; an empty message does
        /// nothing, and if showing the box throws, the error is logged and the action is not
        /// called.
        /// </summary>
        internal void ConfirmPlaceOrder(string message, MessageBoxCallback action, string setting = null)
        {
            if (string.IsNullOrEmpty(message))
                return;

            if (string.IsNullOrEmpty(setting))
            {
                try
                {
                    var messageBoxParameters = new MessageBoxParameters
                    {
                        Message = message,
                        Buttons = MessageBoxButton.YesNo,
                        AllowShowNextTime = false,
                        NotShowNextTime = false,
                        Callback = action
                    };

                    Application.Instance.Notifications.ShowMessageBox(messageBoxParameters);
                }
                catch (Exception ex)
                {
                    Core.Instance.Loggers.Log(ex);
                }
            }
            else
            {
                // With a setting name, the prompt appears only while that setting holds boolean
                // true; any other value runs the action at once as if Yes were chosen.
                object setValue = Application.Instance.Settings.GetSettingValue(setting);

                if (setValue is bool b &&b)
                {
                    try
                    {
                        var messageBoxParameters = new MessageBoxParameters
                        {
                            Message = message,
                            Buttons = MessageBoxButton.YesNo,
                            AllowShowNextTime = true,
                            NotShowNextTime = false
                        };

                        messageBoxParameters.Callback = fromActionMessage =>
                        {
                            // The setting stores the inverse of the checkbox. Example: ticking not
                            // to show again stores false, so later calls skip the box and answer
                            // Yes.
                            Application.Instance.Settings.SetSettingValue(setting, !messageBoxParameters.NotShowNextTime);
                            action?.Invoke(fromActionMessage);
                        };
                        Application.Instance.Notifications.ShowMessageBox(messageBoxParameters);
                    }
                    catch (Exception ex)
                    {
                        Core.Instance.Loggers.Log(ex);
                    }

                }
                else
                {
                    action.Invoke(MessageBoxResult.Yes);
                }
            }
        }

        private void SettingItemChanged(string settingName)
        {
            // Calculator updates are skipped while populating; exceptions from the calculator are
            // logged, not thrown.
            if (this.IsPopulatingNow)
            {
                return;
            }

            try
            {
                this.balanceCalculator?.OnOrderSettingChanged(settingName, this.GetCalculationOrderParameters());
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        /// <summary>
        /// Whenever AdditionalParameters is assigned, these shortcuts are looked up again.
        /// </summary>
        private protected virtual void UpdateAdditionalParametersShortcuts()
        {
            quantitySetting = AdditionalParameters.GetItemByName(OrderEntryViewModelExtensions.Quantity);
            slTypeSetting = AdditionalParameters.GetItemByName(OrderEntryViewModelExtensions.StopLossType);
            tPTypeSetting = AdditionalParameters.GetItemByName(OrderEntryViewModelExtensions.TakeProfitType);
        }

        /// <summary>
        /// Shows the SL and TP type settings only when the built parameters carry a stop loss or
        /// take profit, then refreshes the calculator with the current settings.
        /// </summary>
        private protected virtual void UpdateSLTPValues()
        {
            var orderParameters = GetCalculationOrderParameters();
            if (orderParameters == null)
                return;

            var slType = AdditionalParameters?.GetItemByName(OrderEntryViewModelExtensions.StopLossType);
            var tpType = AdditionalParameters?.GetItemByName(OrderEntryViewModelExtensions.TakeProfitType);
            if (slType != null)
            {
                slType.Visible = orderParameters.StopLoss != null;
            }

            if (tpType != null)
            {
                tpType.Visible = orderParameters.TakeProfit != null;
            }

            this.balanceCalculator?.Populate(this.AdditionalParameters.ToArray(), orderParameters);
        }

        /// <summary>
        /// The old calculator is disposed before the new one is created for the current symbol and
        /// account; Symbol and Account must be set before this is called.
        /// </summary>
        private protected void ApplyOrderType(OrderType orderType)
        {
            this.balanceCalculator?.Dispose();
            this.balanceCalculator = orderType?.BalanceCalculatorFactory?.Invoke(this.Symbol, this.Account);

            if (this.balanceCalculator != null)
            {
                this.balanceCalculator.DisplayQuantityInLots = this.DisplayQuantityInLots;
                // The stored name is reapplied only when non-empty, so a new calculator keeps its
                // own value otherwise.
                if (!string.IsNullOrEmpty(this.quantityDefiningSettingName))
                {
                    this.balanceCalculator.QuantityDefiningSettingName = this.quantityDefiningSettingName;
                }
            }
        }

        /// <summary>
        /// Parameters used for calculations; by default the same as those used for placing.
        /// </summary>
        private protected virtual OrderRequestParameters GetCalculationOrderParameters()
        {
            return GetOrderParameters();
        }

        /// <summary>
        /// Passes no order type, so the rules check uses the overload without one and
        /// CheckOrderType receives null.
        /// </summary>
        private protected virtual bool CheckBrackets(OrderRequestParameters source, IList<SlTpHolder> slpItems, string propertyName)
        {
            return CheckBrackets(source.Symbol, source.Account, null, slpItems, propertyName);
        }

        /// <summary>
        /// An empty list passes without any rules check. Otherwise the rules must allow the
        /// property, more than one item needs multiple brackets to be allowed, and every item must
        /// use the price measurement of the symbol's first order type allowed for creation when it
        /// defines one. Any exception counts as a failure.
        /// </summary>
        private protected bool CheckBrackets(Symbol symbol, Account account, OrderType orderType, IList<SlTpHolder> slpItems, string propertyName)
        {
            try
            {
                // Zero bracket items. No need in additional checking
                if (slpItems.Count == 0)
                {
                    return true;
                }

                if ((orderType != null ? Core.Instance.RulesManager.IsAllowed(propertyName, account, symbol, orderType) : Core.Instance.RulesManager.IsAllowed(propertyName, account, symbol)).Status !=
                    TradingOperationStatus.Success)
                {
                    return false;
                }

                bool allowedMultipleBracketMode = CheckOrderType(symbol, account, orderType);

                // If for this symbol order with multiple brackets can not be created - check SLTP items count. Return true if SLTP items count is zero or one
                if (!allowedMultipleBracketMode && slpItems.Count > 1)
                {
                    return false;
                }
                // When no measurement is found, items of any measurement pass.
                var priceMeasurement = symbol?.GetAlowedOrderTypes(OrderTypeUsage.Create)?.FirstOrDefault()?.SLTPPriceMeasurement;

                if (priceMeasurement != null)
                {
                    foreach (var slpItem in slpItems)
                    {
                        if (slpItem.PriceMeasurement != priceMeasurement)
                        {
                            return false;
                        }
                    }
                    return true;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        private void ShowStrategyObsoleteWarning(OrderPlacingStrategyInfo strategyInfo)
        {
            // Callers pass a non-null strategy info; the error is shown only when obsolete text is
            // present.
            if (!string.IsNullOrEmpty(strategyInfo.ObsoleteText))
            {
                Application.Instance.Notifications.ShowError(strategyInfo.Name + " strategy. " + strategyInfo.ObsoleteText);
            }
        }

        /// <summary>
        /// Used as a task continuation, so it runs off the caller's thread; it writes
        /// DefaultQuantity back into the quantity setting.
        /// </summary>
        private SettingItem UpdateDefaultQuantity(Task _)
        {
            return AdditionalParameters.UpdateItemValue(OrderEntryViewModelExtensions.Quantity, DefaultQuantity);
        }

        #endregion
    }
}
