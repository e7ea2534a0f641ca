/*
 * Shared base for order-entry panels. It fills the model at start-up, offers a template menu and
 * takes part in order-parameter linking. PopulateOrderEntry first tries PopulateFromTemplate,
 * which declines whenever the plugin parameters carry a model, a signal or a rename entry.
 * GetOrderEntryData then uses a passed model, converts a TradingSignal, or builds fresh request
 * parameters. A browser event opens the settings menu, which lists save actions and every cached
 * template in natural name order, each with load, rename and remove. Linking exchanges the model's
 * additional parameters, and IsPopulatingNow stays true while incoming values are applied.
 */
using OrderEntryPanel.Integration;
using OrderEntryPanel.L10n;
using OrderEntryPanel.ViewModels;
using OrderEntryPanel.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;

namespace OrderEntryPanel
{
    /// <summary>
    /// The panel for configuring and placing orders.
    /// </summary>
    /// <typeparam name="TViewModel"><see cref="OrderEntryViewModel"/> or derrived type.</typeparam>
    /// <typeparam name="TView"><see cref="IOrderEntryView"/> or derrived type.</typeparam>
    public abstract class OrderEntryPanel<TViewModel, TView> : OrderEntry<TViewModel, TView>, ILinkingArgumentProvider, ILinkingArgumentHandler
        where TViewModel : OrderEntryViewModel, new()
        where TView : IOrderEntryView, new()
    {
        #region Overrides
        /// <summary>
        /// The currently selected instrument.
        /// </summary>
        public override Symbol? CurrentSymbol
        {
            // The getter returns null when there is no model yet; the setter assumes a model
            // exists.
            get => orderEntryModel?.Symbol;
            set => orderEntryModel.Symbol = value;
        }

        /// <summary>
        /// The currently selected account.
        /// </summary>
        public override Account? CurrentAccount {
            get => orderEntryModel?.Account;
            set => orderEntryModel.Account = value;
        }

        /// <summary>
        /// Panel settings.
        /// </summary>
        public override IList<SettingItem> Settings {
            get
            {
                var settings = base.Settings;
                // Model settings are appended after the panel's own, so one list carries both.
                settings.AddRange(orderEntryModel.Settings);
                return settings;
            }
            set
            {
                // The same incoming list goes to the base first and then to the model, and each
                // reads its own items.
                base.Settings = value;
                orderEntryModel.Settings = value;
            }
        }


        /// <summary>
        /// Initializes the panel.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Connects the browser's settings trigger to OnSettingsMenu once the base has
            // initialized the window.
            Window.Browser.AddEventHandler(Constants.DIALOG_TRIGGERS_SETTINGS, Constants.CONTEXT_MENU, OnSettingsMenu, throwOnError: true, CommonId.OrderEntry);
        }
        #endregion Overrides

        #region Overrides

        /// <summary>
        /// Populates control with data. Useful when creating duplicate panel.
        /// </summary>
        /// <param name="parameters">Plugin parameters.</param>
        private protected override void PopulateOrderEntry(PluginParameters? parameters = null)
        {
            // Set before either branch runs, so both template and parameter population format
            // quantities with this lot setting.
            orderEntryModel.DisplayQuantityInLots = GetDisplayQuantityInLots();
            // A default template takes priority. Plugin parameters are turned into a model only
            // when no template is applied.
            if (!PopulateFromTemplate(parameters))
            {
                var model = GetOrderEntryData(parameters);
                orderEntryModel.Populate(model);
            }

            Localize();
        }

        /// <summary>
        /// Populates control with data basing on the template and additional data and replications.
        /// </summary>
        /// <param name="parameters">Plugin parameters.</param>
        private bool PopulateFromTemplate(PluginParameters? parameters = null)
        {
            // Each early false hands population to GetOrderEntryData. That happens for a rename
            // entry, a model under either key, a TradingSignal under the duplicate key, no default
            // template, or a removed current symbol.
            if (parameters is not null && parameters.ContainsKey(Constants.RENAME_COMMAND_ID))
                return false;
            if (parameters is not null && parameters.TryGetValue(Constants.ORDER_ENTRY_MODEL_PARAMETERS_KEY, out OrderEntryModel? orderParameters))
                return false;
            if (parameters is not null && parameters.TryGetValue(Constants.DUPLICATED_ORDER_ENTRY_MODEL_PARAMETERS_KEY, out orderParameters))
                return false;
            if (parameters is not null && parameters.TryGetValue(Constants.DUPLICATED_ORDER_ENTRY_MODEL_PARAMETERS_KEY, out TradingSignal? _))
                return false;
            if (!OrderEntryViewModel.IsDefaultTemplateExists)
                return false;

            Symbol? symbol = orderEntryModel.Symbol;
            if (symbol is not null && symbol.State == BusinessObjectState.Removed)
                return false;

            // Only the remaining case applies a freshly created default template and reports
            // success.
            TryPopulateFromExistingTemplate(OrderEntryViewModel.CreateDefaultTemplate(), parameters);
            return true;
        }

        /// <summary>
        /// Populates the appearance of the order entry panel basing on the template and additional data and replications.
        /// </summary>
        /// <param name="template">The template to apply.</param>
        /// <param name="parameters">Plugin parameters.</param>
        private void TryPopulateFromExistingTemplate(OrderEntryTemplate template, PluginParameters? parameters = null)
        {
            // Writes into the given template object. The current or default symbol comes first,
            // and linked values from the parameters override it.
            template.OrderEntryModel.OrderParameters.Symbol = orderEntryModel.Symbol ?? DefaultSymbol;

            if (parameters is not null)
            {
                if (parameters.TryGetValue(SymbolLinkingKey, out Symbol? symbol))
                {
                    template.OrderEntryModel.OrderParameters.Symbol = symbol;
                }

                if (parameters.TryGetValue(AccountLinkingKey, out Account? account))
                {
                    template.OrderEntryModel.OrderParameters.Account = account;
                }
            }

            // The template is applied only after its symbol and account have been adjusted.
            orderEntryModel.ApplyTemplate(template);
        }


        /// <summary>
        /// Tries to get OrderEntryModel from plugin parameters
        /// </summary>
        private protected override OrderEntryModel GetOrderEntryData(PluginParameters? parameters = null)
        {
            // Order of lookup: a model under the main key, then a model under the duplicate key,
            // then a signal under the duplicate key, then fresh parameters.
            var model = parameters?.GetParam(Constants.ORDER_ENTRY_MODEL_PARAMETERS_KEY) as OrderEntryModel;
            if (model is not null)
                return model;

            model = parameters?.GetParam(Constants.DUPLICATED_ORDER_ENTRY_MODEL_PARAMETERS_KEY) as OrderEntryModel;
            if (model is not null)
                return model;

            var options = parameters?.GetParam(Constants.DUPLICATED_ORDER_ENTRY_MODEL_PARAMETERS_KEY) as TradingSignal;
            // A signal that fails conversion falls through to the fresh-parameters path instead of
            // returning null.
            if (options is not null && TryConvert(options, out model))
                return model;

            // Parameters under the rename key serve as a seed order. Their presence also switches
            // price applying to NearestToClearNumber.
            var orderParameters = parameters?.GetParam(Constants.RENAME_COMMAND_ID) as PlaceOrderRequestParameters;
            if (orderParameters is not null)
                orderEntryModel.PriceApplyingBehavior = PriceApplyingBehavior.NearestToClearNumber;

            // Symbol precedence is the seed order, then the current symbol, then the linked symbol
            // value, with DefaultSymbol given as the fallback.
            var symbol = orderParameters?.Symbol
                ?? CurrentSymbol
                ?? parameters.GetValue<Symbol>(SymbolLinkingKey, DefaultSymbol);
            // The object starts from the seed when one exists, or empty otherwise; Symbol, Account
            // and OrderTypeId are then set below.
            var result = orderParameters is not null
                ? new PlaceOrderRequestParameters(orderParameters)
                : new PlaceOrderRequestParameters();
            result.Symbol = symbol;
            // Account precedence mirrors the symbol: seed, current account, linked account, then
            // the chosen symbol's default account.
            result.Account = orderParameters?.Account
                ?? CurrentAccount
                ?? parameters.GetValue<Account>(AccountLinkingKey, symbol?.GetDefaultAccount());
            // Falls back to the first order type allowed for manual creation. The result is null
            // when there is no symbol or no such type.
            result.OrderTypeId = orderParameters?.OrderTypeId
                ?? symbol?.GetAlowedOrderTypes(OrderTypeUsage.ManuallyCreation)?.FirstOrDefault()?.Id;
            // Only fresh parameters get settings generated from their order type; a seed order
            // skips this step.
            if (orderParameters is null && result.OrderType != null)
            {
                result.AdditionalParameters = result.OrderType.GetOrderSettings(result, new FormatSettings { DisplayQuantityInLots = orderEntryModel.DisplayQuantityInLots});
            }

            return new OrderEntryModel
            {
                OrderParameters = result,
            };
        }

        /// <summary>
        /// Gets the default symbol object.
        /// </summary>
        /// <returns>The default symbol object.</returns>
        private static Symbol? DefaultSymbol => Application.Instance.Settings.GetDefaultSymbol() is Symbol defaultSymbol
            ? Core.Instance.GetSymbol(defaultSymbol.CreateInfo())
            : Core.Instance.Symbols.FirstOrDefault();


        /// <summary>
        /// Get duplicate parameters.
        /// </summary>
        /// <returns>Duplicate parameters.</returns>
        public override object? GetDuplicateParameters() => orderEntryModel.GetModel();


        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            // Hides the layout item, when there is one, before the base shows the menu.
            if (LayoutItem is not null)
                LayoutItem.Visible = false;
            base.ShowContextMenu(contextMenu);
        }
        #endregion Overrides

        #region Private methods

        /// <summary>
        /// Displays the context menu.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="data">The data.</param>
        private void OnSettingsMenu(string action, object? data = null)
        {
            // Each request builds a new menu, so the template list matches the cache at that
            // moment.
            NativeContextMenu contextMenu = new()
            {
                Items = GetSettingsMenu(),
            };

            ShowContextMenu(contextMenu);
        }

        /// <summary>
        /// Generates context menu.
        /// </summary>
        /// <returns>List of menu items.</returns>
        private protected virtual List<NativeMenuItem> GetSettingsMenu()
        {
            // Starts with save-as-default and save-as-template, then a separator, followed by one
            // submenu per cached template.
            List<NativeMenuItem> menuItems = new()
            {
                new()
                {
                    Text = loc._(Strings.SaveGlobalTemplate, default, CommonId.OrderEntry),
                    Action = e => {
                        OrderEntryTemplate tempalte = new(orderEntryModel);
                        OrderEntryViewModel.SetDefaultTemplateFrom(tempalte);
                        // Saving the default template also makes its quantity the model's default
                        // quantity.
                        orderEntryModel.DefaultQuantity = tempalte.OrderEntryModel.OrderParameters.Quantity;
                    },
                },
                new()
                {
                    Text = loc._(Strings.SaveTemplate, default, CommonId.OrderEntry),
                    Enabled = OrderTemplatesCache.Instance.AllowToAddItems,
                    Action = e =>
                    {
                        if (!OrderTemplatesCache.Instance.HasItems) // show message about creating a new item if it's the first one
                        {
                            // Opens a rename dialog prefilled with the default template name. The
                            // accepted name goes to SaveTemplate(IRenamable).
                            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
                            {
                                Name = Constants.AssociatedPluginFullName,
                                Marker = ID,
                                Parameters = new PluginParameters(Constants.DUPLICATED_ORDER_ENTRY_MODEL_PARAMETERS_KEY, new Renamable()
                                {
                                    AllowEmptyName = false,
                                    Name = Strings.DefalutTemplateName,
                                })
                                .Add(Constants.DIALOG_WINDOW_TITLE, loc._(Strings.CreateNewItem, default, CommonId.OrderEntry))
                                .Add(Constants.DIALOG_WINDOW_ACCEPT_TEXT, loc._(Strings.Create, default, CommonId.OrderEntry))
                                .Add(Constants.RENAME_COMMAND_ID, (Action<IRenamable>)SaveTemplate),
                            });
                        }
                        else
                        {
                            // Opens the associated panel with the existing names and the item
                            // limit. A new name calls SaveTemplate(string); the remove-command
                            // slot receives ReplaceTemplate, which overwrites the named template
                            // with the current state.
                            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
                            {
                                Name = Constants.ASSOCIATED_PLANEL_FULLCLASS_NAME,
                                Marker = ID,
                                Parameters = new PluginParameters()
                                .Add(Constants.DIALOG_WINDOW_TITLE, loc._(Strings.CreateNewItem, default, CommonId.OrderEntry))
                                .Add(Constants.TEMPLATE_NAMES_KEY, (OrderTemplatesCache.Instance.Cache.Keys.ToList()))
                                .Add(Constants.LIMIT_ITEMS_KEY, OrderTemplatesCache.Instance.MaxLimitItems)
                                .Add(Constants.LIMIT_ITEM_EXCEEDED_SHOW_MESSAGE_KEY, Strings.LimitIsExceeded)
                                .Add(Constants.RENAME_COMMAND_ID, new Action<string>(SaveTemplate))
                                .Add(Constants.REMOVE_COMMAND_ID, new Action<string>(ReplaceTemplate))
                            });
                        }
                    },
                },
                new NativeMenuSeparator(),
            };

            var templates = OrderTemplatesCache.Instance.Cache.Values.ToList();
            // Sorts naturally and ignores case, so "Tpl2" comes before "tpl10" and "a" and "A"
            // compare equal.
            var comparer = new DotNetNaturalSortComparer(StringComparison.InvariantCultureIgnoreCase);
            templates.Sort((x, y) => comparer.Compare(x.Name, y.Name)); // sort items by the name

            foreach (var item in templates) // add templates
            {
                menuItems.Add(new()
                {
                    Text = item.Name,
                    Items = new List<NativeMenuItem>
                    {
                        new()
                        {
                            // No plugin parameters are passed here, so
                            // TryPopulateFromExistingTemplate replaces the template's symbol with
                            // the panel's current symbol, or DefaultSymbol.
                            Text = loc._(Strings.LoadTemplate, default, CommonId.OrderEntry),
                            Action = e => TryPopulateFromExistingTemplate(new OrderEntryTemplate(item)),
                        },
                        new NativeMenuSeparator(),
                        new()
                        {
                            Text = loc._(Strings.Rename, default, CommonId.OrderEntry),
                            Action = e =>
                            {
                                // The dialog opens with the template's current name. On accept,
                                // the cache renames that entry to the name entered.
                                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
                                {
                                    Name = Constants.AssociatedPluginFullName,
                                    Marker = ID,
                                    Parameters = new PluginParameters(Constants.DUPLICATED_ORDER_ENTRY_MODEL_PARAMETERS_KEY, new Renamable()
                                    {
                                        AllowEmptyName = false,
                                        Name = item.Name,
                                    })
                                    .Add(Constants.DIALOG_WINDOW_TITLE, loc._(Strings.CreateNewItem, default, CommonId.OrderEntry))
                                    .Add(Constants.DIALOG_WINDOW_ACCEPT_TEXT, loc._(Strings.Create, default, CommonId.OrderEntry))
                                    .Add(Constants.RENAME_COMMAND_ID, (Action<IRenamable>)(template => OrderTemplatesCache.Instance.Rename(item.Name, template.Name))),
                                });
                            },
                        },
                        new()
                        {
                            Text = loc._(Strings.Remove, default, CommonId.OrderEntry),
                            Action = e => OrderTemplatesCache.Instance.Remove(item.Name),
                        },
                    },
                });
            }

            return menuItems;
        }

        /// <summary>
        /// Saves the current state as a new template with the given name.
        /// </summary>
        /// <param name="renamable">The item holding the template name.</param>
        private void SaveTemplate(IRenamable renamable)
        {
            // Used by the first-template dialog, which returns an IRenamable.
            OrderTemplatesCache.Instance.Add(new OrderEntryTemplate(orderEntryModel, renamable.Name));
        }

        /// <summary>
        /// Saves the current state as a new template with the given name.
        /// </summary>
        /// <param name="name">The template name.</param>
        private void SaveTemplate(string name)
        {
            // Used by the template-list dialog, which returns a plain name.
            OrderTemplatesCache.Instance.Add(new OrderEntryTemplate(orderEntryModel, name));
        }

        /// <summary>
        /// Replaces the template with the given name by the current state.
        /// </summary>
        /// <param name="name">The template name.</param>
        private void ReplaceTemplate(string name)
        {
            // Keeps the name and replaces the cached content with the current model state.
            OrderTemplatesCache.Instance.Update(name, new OrderEntryTemplate(orderEntryModel, name));
        }
        #endregion Private methods









        #region ILinkingArgumentHandler implementations

        /// <summary>
        /// Try to get linking argument.
        /// </summary>
        /// <param name="scope">The linking scope</param>
        /// <param name="argument">The linking argument.</param>
        /// <returns><c>true</c> if argument was found and it can be linked, otherwise - <c>false</c></returns>
        public bool TryGetLinkingArgument(LinkingScope scope, out object argument)
        {
            // The argument is null for every scope this panel does not serve.
            argument = null;
            switch (scope)
            {
                // Only the order-parameters scope is served, and it always reports success with a
                // new argument.
                case OrderParametersLinkingScope:
                    argument = GetLinkingArgument();
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Carry out new sawe of linking argument throw the linking scope. This method is initiated by the panel that started the linking.
        /// </summary>
        /// <param name="scope">The linking scope.</param>
        /// <param name="argument">The linking argument.</param>
        /// <returns><c>true</c> if argument was handled, otherwise - <c>false</c></returns>
        public bool HandleLinkingArgument(LinkingScope scope, object argument)
        {
            switch (scope)
            {
                case OrderParametersLinkingScope:
                    // An argument of the wrong type still returns true, so it counts as handled
                    // while nothing is applied.
                    if (argument is not OrderEntryLinkingArgument orderEntryLinkingArgument)
                        return true;
                    try
                    {
                        // IsPopulatingNow stays true during the update and is reset in finally,
                        // even if SetLinkingArgument throws.
                        orderEntryModel.IsPopulatingNow = true;
                        SetLinkingArgument(orderEntryLinkingArgument);
                    }
                    finally
                    {
                        orderEntryModel.IsPopulatingNow = false;
                    }
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets linking argument.
        /// </summary>
        /// <returns>Linking argument with local data.</returns>
        private protected virtual OrderEntryLinkingArgument GetLinkingArgument() => new OrderEntryLinkingArgument
        {
            OrderParameters = orderEntryModel.AdditionalParameters?.DeepCopy()?.ToList(),
        };

        /// <summary>
        /// Sets linking argument.
        /// </summary>
        /// <param name="linkingArgument">The argument to set.</param>
        private protected virtual void SetLinkingArgument(OrderEntryLinkingArgument linkingArgument)
        {
            if (linkingArgument.OrderParameters is null)
                return;

            // The incoming list is passed to UpdateValues on the model's existing additional
            // parameters.
            orderEntryModel.AdditionalParameters!.UpdateValues(linkingArgument.OrderParameters);
        }
        #endregion ILinkingArgumentHandler mplementations


        #region Trading signal conversion

        /// <summary>
        /// Converts <see cref="TradingSignal"/> to <see cref="OrderEntryModel"/>
        /// </summary>
        /// <param name="tradingSignal">The trading signal to convert.</param>
        /// <param name="model">The converted model.</param>
        /// <returns>Returns true if the tradingSignal was successfully converted</returns>
        private static bool TryConvert(TradingSignal tradingSignal, out OrderEntryModel? model)
        {
            // The model stays null on every failure path.
            model = null;

            try
            {
                var parameters = Convert(tradingSignal);

                if (parameters == null)
                {
                    return false;
                }

                // Single when there is at most one stop loss and one take profit. For example, one
                // SL and no TP gives Single, and two SLs give Multiple.
                var bracketsMode = parameters.StopLossItems.Count <= 1 && parameters.TakeProfitItems.Count <= 1
                 ? BracketsMode.Single
                 : BracketsMode.Multiple;

                // Single and multiple bracket settings get the same lists, so either mode sees the
                // signal's brackets.
                model = new OrderEntryModel
                {
                    OrderParameters = parameters,
                    BracketsParameters = new OrderEntryBracketsParameters()
                    {
                        BracketsMode = bracketsMode,
                        SingleBracketsSettings = new BracketsSettings()
                        {
                            StopLossItems = parameters.StopLossItems,
                            TakeProfitItems = parameters.TakeProfitItems,
                        },
                        MultipleBracketsSettings = new BracketsSettings()
                        {
                            StopLossItems = parameters.StopLossItems,
                            TakeProfitItems = parameters.TakeProfitItems,
                        },
                    },
                };

                return true;
            }
            catch (Exception ex)
            {
                // Exceptions thrown by Convert are shown as an error notification and reported as
                // false.
                Application.Instance.Notifications.ShowError(ex.GetFullMessageRecursive());
                return false;
            }
        }

        private static PlaceOrderRequestParameters? Convert(TradingSignal tradingSignal)
        {
            // Throws instead of returning null, and TryConvert turns the exception into a
            // notification.
            if (!tradingSignal.TryFindSymbol(out Symbol? symbol))
            {
                throw new InvalidOperationException($"SignalToOrderEntry converter: Cannot find symbol for tradingSignal={tradingSignal}");
            }

            // Picks the first manual-creation order type whose behavior matches the signal. A null
            // list also leads to the exception below.
            var orderType = symbol.GetAlowedOrderTypes(OrderTypeUsage.ManuallyCreation)?
                .FirstOrDefault(e => e.Behavior == tradingSignal.OrderTypeBehavior);

            if (orderType == null)
            {
                throw new InvalidOperationException($"SignalToOrderEntry converter: Cannot find OrderType for tradingSignal with OrderType Behavior={tradingSignal.OrderTypeBehavior}");
            }

            var parameters = new PlaceOrderRequestParameters
            {
                Symbol = symbol,
                Account = Application.Instance.Settings.GetDefaultAccount(symbol),
                OrderTypeId = orderType.Id,
            };

            // Settings are generated before Side and the prices are set, using the global
            // lot-display setting.
            parameters.AdditionalParameters = orderType.GetOrderSettings(parameters, new FormatSettings { DisplayQuantityInLots = (bool)Application.Instance.Settings.GetSettingValue(Constants.DisplayQuantityInLotsSettings) });

            parameters.Side = tradingSignal.Side;
            // A Limit signal puts its entry into Price; any other behavior puts it into
            // TriggerPrice.
            if (tradingSignal.OrderTypeBehavior == OrderTypeBehavior.Limit)
                parameters.Price = tradingSignal.EntryPrice;
            else
                parameters.TriggerPrice = tradingSignal.EntryPrice;

            // Skipped when the stop is NaN or default. In absolute measurement the raw price is
            // used; otherwise the tick distance from entry is made positive, so -8 becomes 8.
            if (!tradingSignal.StopPrice.IsNanOrDefault())
            {
                double takeProfitValue = orderType.SLTPPriceMeasurement == PriceMeasurement.Absolute
                    ? tradingSignal.StopPrice
                    : Math.Abs(symbol.CalculateTicks(tradingSignal.EntryPrice, tradingSignal.StopPrice));

                parameters.StopLoss = SlTpHolder.CreateSL(takeProfitValue, orderType.SLTPPriceMeasurement, false, double.NaN, double.NaN);
            }

            // The target follows the same rules as the stop and becomes the take profit.
            if (!tradingSignal.TargetPrice.IsNanOrDefault())
            {
                double takeProfitValue = orderType.SLTPPriceMeasurement == PriceMeasurement.Absolute
                    ? tradingSignal.TargetPrice
                    : Math.Abs(symbol.CalculateTicks(tradingSignal.EntryPrice, tradingSignal.TargetPrice));

                parameters.TakeProfit = SlTpHolder.CreateTP(takeProfitValue, orderType.SLTPPriceMeasurement, double.NaN, double.NaN);
            }

            return parameters;
        }
        #endregion
    }
}
