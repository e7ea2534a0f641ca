/*
 * Builds a depth-of-market ladder panel on top of ScalperLikePanelBase and wires toolbar items, a
 * context menu, hotkey commands and settings to a single DOMControl created over a rendering
 * control from the window. Initialize creates that control and the toolbar items, then subscribes
 * to the control's change events so the toolbar follows the control's state. Menu actions, toolbar
 * clicks and hotkey commands all write the same DOMControl properties, so the control is the one
 * place that state lives. Settings are cached per Symbol in a static dictionary that every panel
 * instance shares; entries are written when the symbol changes and on Dispose, and read back after
 * a symbol switch. The close-confirmation flag is also static, so changing it on one panel changes
 * it for all of them. Visibility flags saved by the table-only toggle and the window-shift flag
 * are persisted through hidden setting items.
 */
namespace LadderViewPanelPlugins
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
    using TradingPlatform.PresentationLayer.Renderers;
    using TradingPlatform.PresentationLayer.Renderers.LadderView;
    using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.PositionIfoRenderer;
    using TradingPlatform.PresentationLayer.Renderers.Scalper;
    using TradingPlatform.PresentationLayer.Renderers.Scalper.Controls;
    using TradingPlatform.PresentationLayer.Renderers.Scalper.Model;
    using TradingPlatform.PresentationLayer.Renderers.Scalper.Renderers.LiqidationChangesRenderers;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;
    using k = a.k;

    public sealed partial class LadderViewPanel : ScalperLikePanelBase,
        ISupportAutocentering,
        ILadderViewHotkeyCommands,
        IScalperTradingCommands,
        ISupportDomReset,
        ISupportGlobalRefreshAndReloadHistory
    {
        #region Plugin info

        /// <summary>
        /// Builds the registration metadata for the panel type. It starts from the
        /// NativeWindowParameters.Panel value, enables drop and sets the browser usage type to
        /// Settings, then places the plugin in the Panels group with sort index 30 and two boolean
        /// custom properties set to true.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            // The value from NativeWindowParameters.Panel is changed in place on the next two
            // lines and then stored in the returned PluginInfo.
            var windowParameters = NativeWindowParameters.Panel;
            windowParameters.AllowDrop = true;
            windowParameters.BrowserUsageType = BrowserUsageType.Settings;

            return new PluginInfo()
            {
                Name = k.쓢쒍(),
                Title = loc.key(k.쓢쑽()),
                ShortName = k.쓢쓈(),
                Group = PluginGroup.Panels,
                FolderName = k.쓢쒍(),
                TemplateName = k.쓢쓛(),
                IconName = k.쓢쓸(),
                SortIndex = 30,
                WindowParameters = windowParameters,
                HelpURL = k.쓢쒄(),
                CustomProperties = new Dictionary<string, object> { { k.쓢쒓(), true }, { k.쓢쒦(), true } }
            };
        }
        #endregion Plugin info

        /// <summary>
        /// Static per-symbol settings cache shared by every LadderViewPanel instance.
        /// SymbolController_ValueChanged and Dispose store SettingsForSymbol under the current
        /// symbol, and SymbolController_ValueChanged reads an entry back to reapply it. Nothing in
        /// this class removes entries, so the dictionary holds one entry for each distinct symbol
        /// that has been shown.
        /// </summary>
        private static Dictionary<Symbol, IList<SettingItem>> settingsForSymbolCache = new Dictionary<Symbol, IList<SettingItem>>();

        /// <summary>
        /// Exposes the same static dictionary; assigning it replaces the cache for every panel
        /// instance at once, not only for the panel that makes the assignment.
        /// </summary>
        public static Dictionary<Symbol, IList<SettingItem>> SettingsForSymbolCache
        {
            get => settingsForSymbolCache;
            set => settingsForSymbolCache = value;
        }

        /// <summary>
        /// Default window size in grid units: two units wide and three high. For example, a
        /// UnitSize of 100 by 120 gives 200 by 360.
        /// </summary>
        public override Size DefaultSize => new(UnitSize.Width * 2, UnitSize.Height * 3);

        /// <summary>
        /// Backing flag for close confirmation, false until a setting changes it. It is static, so
        /// GeneralSettings, ShowConfirmationOnClosePanel and UseCloseConfirmation on any instance
        /// all read and write this one value.
        /// </summary>
        private static bool showConfirmationOnClosePanel = false;

        #region panel properties

        /// <summary>
        /// Getter returns a new list on each call holding one hidden boolean item with the current
        /// flag. Setter looks that item up by name through SettingsHolder and changes the flag only
        /// when the item is present, so a list without it leaves the flag unchanged. The value is
        /// cast to bool, which throws if the item holds anything else.
        /// </summary>
        public static IList<SettingItem> GeneralSettings
        {
            get => new List<SettingItem>()
                {
                     new SettingItemBoolean(k.쓢쓧(), ShowConfirmationOnClosePanel) { VisibilityMode = VisibilityMode.Hidden },
                };
            set
            {
                SettingsHolder settingsHolder = new(value);

                if (settingsHolder.TryGetValue(k.쓢쓧(), out SettingItem settingItem))
                {
                    ShowConfirmationOnClosePanel = (bool)settingItem.Value;
                }
            }
        }

        /// <summary>
        /// returns value of a property and used feature of confirmation
        /// </summary>
        private static bool ShowConfirmationOnClosePanel
        {
            get => showConfirmationOnClosePanel;
            set => showConfirmationOnClosePanel = value;
        }

        /// <summary>
        /// Forwards to the static flag rather than to per-instance state, so setting it on one
        /// panel also changes the confirmation behaviour of every other open ladder panel.
        /// </summary>
        public override bool UseCloseConfirmation
        {
            get => ShowConfirmationOnClosePanel;
            set => ShowConfirmationOnClosePanel = value;
        }

        protected override string OESendingSource => k.쓢쓗();

        #endregion panel properties

        /// <summary>
        /// Switch-mode toolbar button that mirrors DOMControl.CollapseSpread. Clicks flip the
        /// property through MouseClickSwithSpreadHandler, and DomControl_CollapseSpreadChanged
        /// copies the property back into Checked.
        /// </summary>
        private ToolBarRendererButtonItem enabledCollapsedSpreadButton;
        /// <summary>
        /// Toolbar combobox whose three items carry AutoCenteringMode values. It is kept in step
        /// with the control through AutoCenteringCombobox_ValueChanged in one direction and
        /// DomControl_AutocenteringModeChanged in the other.
        /// </summary>
        private ToolbarRendererComboBoxItem autoCenteringCombobox;
        /// <summary>
        /// Toolbar combobox whose three items carry ImplicitOrderBookType values.
        /// SymbolController_ValueChanged shows it only while the control reports
        /// SupportImpliedBook.
        /// </summary>
        private ToolbarRendererComboBoxItem bookTabeTypeCombobox;
        /// <summary>
        /// Created in Initialize and null before that. Most handlers here dereference it without a
        /// check, so they rely on Initialize having run.
        /// </summary>
        private DOMControl domControl;
        /// <summary>
        /// Last hotkey that toggled reduce-only mode. OnKeyUp compares released keys against it to
        /// turn the mode off. It is set again on each toggle and is not cleared afterwards.
        /// </summary>
        private HotkeyInformation activeReduceOnlyHotkey;
        /// <summary>
        /// Holds the element visibility flags saved by ToggleTableOnlyView. It is created in
        /// Initialize and round-trips through a hidden group in Settings, so a saved table-only
        /// state survives saving and reloading the panel.
        /// </summary>
        private global::LadderViewPanel.PanelLayoutSettings stateCache;
        /// <summary>
        /// True while AdjustWindowSizeByColumnsSizes has moved the window left by OeWidth. It makes
        /// the move happen once and be undone once, and it is persisted as a hidden setting so a
        /// reloaded panel does not repeat the shift.
        /// </summary>
        private bool needChangeWidthFlag;

        #region Panel properties

        /// <summary>
        /// Static hotkey definitions built once for the type and shared by all instances. The nine
        /// quantity entries pair the number keys D1 to D9 with zero-based indexes 0 to 8, so D1
        /// goes with index 0 and D9 with index 8.
        /// </summary>
        private static readonly List<Hotkey> hotkeys = new()
        {
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateCenterDomHotkey(),
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateOrderEntryShowHideHotkey(),
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateAlternateActionHotkey(),
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateResetBidAskTradeSizeHotkey(),
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateResetLiquidityChangesHotkey(),
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateResetNumberOfChangesHotkey(),
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateToggleTableOnlyViewHotkey(),
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateResetVolumeAnalysisHotkey(),
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateRestoreVolumeAnalysisHotkey(),
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateQuantityButtonHotkey(NativeKey.D1, 0),
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateQuantityButtonHotkey(NativeKey.D2, 1),
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateQuantityButtonHotkey(NativeKey.D3, 2),
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateQuantityButtonHotkey(NativeKey.D4, 3),
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateQuantityButtonHotkey(NativeKey.D5, 4),
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateQuantityButtonHotkey(NativeKey.D6, 5),
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateQuantityButtonHotkey(NativeKey.D7, 6),
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateQuantityButtonHotkey(NativeKey.D8, 7),
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateQuantityButtonHotkey(NativeKey.D9, 8),
            global::LadderViewPanel.ScalperHotkey.CreateSellMarket(),
            global::LadderViewPanel.ScalperHotkey.CreateSellBid(),
            global::LadderViewPanel.ScalperHotkey.CreateSellAsk(),
            global::LadderViewPanel.ScalperHotkey.CreateBuyMarket(),
            global::LadderViewPanel.ScalperHotkey.CreateBuyBid(),
            global::LadderViewPanel.ScalperHotkey.CreateBuyAsk(),
            global::LadderViewPanel.ScalperHotkey.CreateCancelAllOrders(),
            global::LadderViewPanel.ScalperHotkey.CreateCancelBuyOrders(),
            global::LadderViewPanel.ScalperHotkey.CreateCancelClosestBuyOrder(),
            global::LadderViewPanel.ScalperHotkey.CreateCancelFurthestBuyOrder(),
            global::LadderViewPanel.ScalperHotkey.CreateCancelSellOrders(),
            global::LadderViewPanel.ScalperHotkey.CreateCancelClosestSellOrder(),
            global::LadderViewPanel.ScalperHotkey.CreateCancelFurthestSellOrder(),
            global::LadderViewPanel.ScalperHotkey.CreateCloseAllPositions(),
            global::LadderViewPanel.ScalperHotkey.CreateFlatten(),
            global::LadderViewPanel.ScalperHotkey.CreateReversePosition(),
            global::LadderViewPanel.ScalperHotkey.CreateBreakeven(),
            global::LadderViewPanel.ScalperHotkey.CreateAdjustSlTp(),
            global::LadderViewPanel.ScalperHotkey.CreateReverseAndCancel(),
            global::LadderViewPanel.ScalperHotkey.CreateCancelLimitOrders(),
            global::LadderViewPanel.ScalperHotkey.CreateCancelStopOrders(),
            global::LadderViewPanel.ScalperHotkey.CreateOrderSizeToMatchPositionSize(),
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateToggleReduceOnlyHotkey(),
            global::LadderViewPanel.ScalperHotkey.CreateToggleKeyboardTrading(),
            global::LadderViewPanel.ScalperHotkey.CreateToggleTradingToolbar(),
            TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin.LadderViewPanelHotkey.CreateFitAllColumnsWidthHotkey()
        };

        /// <summary>
        /// Returns the static list itself, not a copy, so any change made through this property is
        /// seen by every instance.
        /// </summary>
        public static List<Hotkey> Hotkeys => hotkeys;

        /// <summary>
        /// Stores SettingsForSymbol under whatever CurrentSymbol is before the base handler runs,
        /// except while PluginState is TerminateInProgress. After the base handler, it reapplies
        /// the cached entry for CurrentSymbol if one exists. The order matters: saving after the
        /// base call would file the settings under the symbol the base handler leaves in
        /// CurrentSymbol.
        /// </summary>
        protected override void SymbolController_ValueChanged()
        {
            if (CurrentSymbol is not null && PluginState != PluginState.TerminateInProgress)
            {
                settingsForSymbolCache[CurrentSymbol] = SettingsForSymbol;
            }

            base.SymbolController_ValueChanged();

            if (CurrentSymbol is not null && settingsForSymbolCache.ContainsKey(CurrentSymbol))
            {
                Settings = settingsForSymbolCache[CurrentSymbol];
            }

            // The mouse-trading lock button shows only for a non-null symbol whose SymbolType is
            // not Unknown, and the keyboard-trading button copies that same visibility on the next
            // line.
            LockMouseTradingButtonViewController.Visible = CurrentSymbol is not null && CurrentSymbol.SymbolType != SymbolType.Unknown;

            enabledKeyBoardTradingButtonItem.Visible = LockMouseTradingButtonViewController.Visible;

            // The combobox is created in Initialize together with domControl, so this null check
            // also guarantees domControl exists before SupportImpliedBook is read.
            if (bookTabeTypeCombobox is not null)
            {
                bookTabeTypeCombobox.Visible = domControl.SupportImpliedBook;
            }
        }

        #endregion Panel properties

        #region IPluginHotkeyable members

        /// <summary>
        /// Ends reduce-only mode when a key-up event matches either the stored hotkey's modifiers
        /// or its key, so releasing any one part of the combination is enough. Releasing Left Alt
        /// ends the mark-price mode that OnKeyDown turned on, which gives hold-to-use behaviour.
        /// Base handling runs after both checks.
        /// </summary>
        public override void OnKeyUp(NativeKeyEventArgs ev)
        {
            if (activeReduceOnlyHotkey is not null)
            {
                if (activeReduceOnlyHotkey.Modifiers == ev.Modifiers || activeReduceOnlyHotkey.Key == ev.Key)
                {
                    domControl.ReduceOnlyMode = false;
                }
            }

            if (ev.Key == NativeKey.LeftAlt)
            {
                domControl.MarkPriceMode = false;
            }

            base.OnKeyUp(ev);
        }

        /// <summary>
        /// Only Left Alt turns on mark-price mode; the mode stays on until OnKeyUp sees Left Alt
        /// released or the window loses focus.
        /// </summary>
        public override void OnKeyDown(NativeKeyEventArgs ev)
        {
            if (ev.Key == NativeKey.LeftAlt)
            {
                domControl.MarkPriceMode = true;
            }

            base.OnKeyDown(ev);
        }

        /// <summary>
        /// When the native window loses focus, both hold-style modes are cleared. This keeps a mode
        /// started by a held key from staying on after focus has moved away from the window. Each
        /// property is written only if it is currently true.
        /// </summary>
        protected override void OnFocusChanged()
        {
            if (!Window.FocusedNative)
            {
                if (domControl.ReduceOnlyMode)
                {
                    domControl.ReduceOnlyMode = false;
                }

                if (domControl.MarkPriceMode)
                {
                    domControl.MarkPriceMode = false;
                }
            }

            base.OnFocusChanged();
        }

        #endregion IPluginHotkeyable members

        /// <summary>
        /// Sets up the panel after base initialization. It builds the DOMControl over a new
        /// rendering control and subscribes to its events, points ScalperControlBase at the same
        /// object, then adds the toolbar separator, the collapse-spread button and the two
        /// comboboxes, each synced to the control's current values. It finishes by creating
        /// stateCache and registering a Level1 bar item. Settings, Localize and the handlers below
        /// all depend on fields assigned here.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            domControl = new DOMControl(
                Window.CreateRenderingControl(k.쓢쒷()),
                this,
                Window,
                FormattedValueProvider);

            domControl.Initialize();
            // CollapseSpread is set before the CollapseSpreadChanged subscription on the next
            // line, so no handler of this panel runs for it. That handler dereferences
            // enabledCollapsedSpreadButton, which is still null at this point.
            domControl.CollapseSpread = false;
            domControl.CollapseSpreadChanged += DomControl_CollapseSpreadChanged;
            // Both autocentering events go to one handler, which re-selects the combobox item from
            // the control's current AutoCenteringMode whichever event fired.
            domControl.AutocenterChanged += DomControl_AutocenteringModeChanged;
            domControl.AutocenterBehaviourChanged += DomControl_AutocenteringModeChanged;
            domControl.BookTypeChanged += DomControl_BookTypeChanged;
            domControl.OnLayoutRenderers += DomControl_OnLayoutRenderers;
            domControl.ContextMenuReady += ShowContextMenu;
            domControl.ContextMenuRequested += ScalperInWindow_ContextMenuRequested;

            // ScalperControlBase and domControl refer to the same object from here on. Members of
            // the base class and this class therefore act on one control. The two subscriptions
            // below are removed again in Dispose.
            ScalperControlBase = domControl;
            ScalperControlBase.IsMouseTradingLockedChanged += MouseTradingLockedChanged;
            ScalperControlBase.IsKeyBoardTradingActiveChanged += KeyBoardTradingActiveChanged;

            ScalperControlBase.OnThemeChanged();

            CustomPluginTitle = new SymbolInPluginTitle(this);

            ToolBarRenderer.AddItem(new ToolBarRendererSeparatorItem() { Padding = 5, Size = 20, StartCoord = 5 });

            // The button is created and added in one expression so the field is assigned before
            // its click handler and Checked state are set on the following lines.
            ToolBarRenderer.AddItem(enabledCollapsedSpreadButton = new ToolBarRendererButtonItem()
            {
                Width = 20,
                Height = 20,
                Glyph = k.쓢쓝(),
                GlyphFont = TradingPlatform.PresentationLayer.Plugins.Resources.Fonts.IconsFont16,
                Mode = ToolBarRendererImageButtonItemMode.Switch,
                Padding = 5
            });
            enabledCollapsedSpreadButton.OnMouseClick += this.MouseClickSwithSpreadHandler;
            enabledCollapsedSpreadButton.Checked = domControl.CollapseSpread;
            // Initial toolbar states are copied from the control. After this point the
            // MouseTradingLockedChanged and KeyBoardTradingActiveChanged handlers keep them in
            // step.
            LockMouseTradingButtonViewController.Checked = ScalperControlBase.IsTradingAllowed;
            enabledKeyBoardTradingButtonItem.Checked = ScalperControlBase.IsKeyBoardTradingActive;

            // Autocentering combobox, 120 wide, with one item for each of None, Fast and
            // Precision.
            ToolBarRenderer.AddItem(autoCenteringCombobox = new ToolbarRendererComboBoxItem()
            {
                Width = 120,
                Height = 20,
                TextCorrectionY = -2,
                Padding = 5
            });

            autoCenteringCombobox.ValueChanged += AutoCenteringCombobox_ValueChanged;
            autoCenteringCombobox.Items = new List<TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem>
            {
                new(loc._(k.쓢쒙(), null, k.쓢쓍()), AutoCenteringMode.None),
                new(loc._(k.쓢쓞(), null, k.쓢쓍()), AutoCenteringMode.Fast),
                new(loc._(k.쓢쓐(), null, k.쓢쓍()), AutoCenteringMode.Precision),
            };

            // FirstOrDefault leaves the selection null if the control's mode matches none of the
            // three items.
            autoCenteringCombobox.SelectedItem = autoCenteringCombobox.Items.FirstOrDefault(q => (AutoCenteringMode)q.Value == domControl.AutoCenteringMode);

            // Book type combobox, 90 wide, with items for No, Implied and Limit.
            // SymbolController_ValueChanged controls whether it is visible.
            ToolBarRenderer.AddItem(bookTabeTypeCombobox = new ToolbarRendererComboBoxItem()
            {
                Width = 90,
                Height = 20,
                TextCorrectionY = -2,
                Padding = 5
            });

            bookTabeTypeCombobox.ValueChanged += BookTabeTypeCombobox_ValueChanged;

            bookTabeTypeCombobox.Items = new List<TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem>
            {
                new(loc._(k.쓢쓄(), null, k.쓢쓍()), ImplicitOrderBookType.No),
                new(loc._(k.쓢쒲(), null, k.쓢쓍()), ImplicitOrderBookType.Implied),
                new(loc._(k.쓢쒟(), null, k.쓢쓍()), ImplicitOrderBookType.Limit),
            };

            bookTabeTypeCombobox.SelectedItem = bookTabeTypeCombobox.Items.FirstOrDefault(q => (ImplicitOrderBookType)q.Value == domControl.BookType);

            // The Settings getter and setter both read stateCache, so they rely on this assignment
            // having run.
            this.stateCache = new global::LadderViewPanel.PanelLayoutSettings();

            // Registers a Level1 bar item whose value comes from a delegate. The delegate returns
            // a null value and an empty tooltip when domControl is null or VWAPValue is NaN or
            // default. Otherwise it returns the VWAP value and that value's string form as the
            // tooltip.
            level1BarManager.AddItem(k.쓢쒫(), () =>
            {
                string toolTip = string.Empty;
                object value = null;

                if (domControl is not null && !domControl.VWAPValue.IsNanOrDefault())
                {
                    value = domControl.VWAPValue;
                    toolTip = value.ToString();
                }
                return new TradingPlatform.PresentationLayer.Plugins.Renderers.Level1Bar.ToolbarRendererLevel1DataItem(value, toolTip);

            });
        }

        /// <summary>
        /// Runs the width adjustment through Window.Invoke rather than directly, and does nothing
        /// when Window is null.
        /// </summary>
        private void DomControl_OnLayoutRenderers()
        {
            Window?.Invoke(this.AdjustWindowSizeByColumnsSizes);
        }

        #region handlers

        /// <summary>
        /// Handler for UI change: change BookType property
        /// </summary>
        private void BookTabeTypeCombobox_ValueChanged()
        {
            // Casts the selected item's value. This requires an item to be selected; a null
            // SelectedItem throws here.
            domControl.BookType = (ImplicitOrderBookType)bookTabeTypeCombobox.SelectedItem.Value;
        }

        /// <summary>
        /// Handler for UI change of autocentering: change AutoCenteringMode property
        /// </summary>
        private void AutoCenteringCombobox_ValueChanged()
        {
            // Same pattern as the book type handler: the selected ComboItem's value is cast to
            // AutoCenteringMode and written to the control.
            domControl.AutoCenteringMode = (AutoCenteringMode)autoCenteringCombobox.SelectedItem.Value;
        }

        /// <summary>
        /// Show context menu
        /// </summary>
        private IEnumerable<NativeMenuItem> ScalperInWindow_ContextMenuRequested(ScalperMouseNativeEventArgs e)
        {
            // Builds a new menu list on each request, so each Checked and Enabled value reflects
            // the control's state at the moment the menu opens. The first entry opens symbol
            // lookup and is followed by a separator.
            List<NativeMenuItem> menuItems = new()
            {
                new NativeMenuItem()
                {
                    Text = loc._(k.쓢쓳(), null, k.쓢쓍()),
                    Action = (menuItem) => SymbolController.ShowLookup()
                },
                new NativeMenuSeparator()
            };

            // The rollover submenu is filled lazily through ItemsInitizalizationFunc, so the
            // rollover symbol list is fetched only when the submenu is opened. If that call
            // returns null, the function returns null as well.
            if (CurrentSymbol.IsAllowedForRollover())
            {
                menuItems.Add(new NativeMenuItem()
                {
                    Text = loc._(k.쓢쒑(), null, k.쓢쓍()),
                    ItemsInitizalizationFunc = () =>
                    {
                        // Each rollover item is disabled for the symbol already shown. Its action
                        // reads CurrentSymbol again at click time and maps it to the chosen symbol
                        // in a one-entry RolloverParameters map, passing CancellationToken.None.
                        var symbols = TradingPlatform.BusinessLayer.Core.Instance.GetSymbolsForRollover(CurrentSymbol);

                        return symbols?.Select(symbol =>
                            new NativeMenuItem()
                            {
                                Text = symbol.Name + k.쓀쒒() + symbol.ExpirationDate.ToString(k.쓀쓕()) + k.쓀쒞(),
                                Enabled = !symbol.Equals(CurrentSymbol),
                                Action = (menuItem) => this.Rollover(new RolloverParameters() { SymbolsMap = new Dictionary<Symbol, Symbol>() { [CurrentSymbol] = symbol } }, CancellationToken.None)
                            }).ToList();
                    }
                });

                menuItems.Add(new NativeMenuSeparator());
            }

            // context menu elements
            menuItems.Add(new NativeMenuItem()
            {
                Text = loc._(k.쓢쓌(), null, k.쓢쓍()),
                Enabled = domControl.CenterDirection != default,
                Action = (menuItem) => domControl.ResetScale()
            });

            // Flips the same CollapseSpread property as the toolbar button;
            // DomControl_CollapseSpreadChanged then updates the button to match.
            menuItems.Add(new NativeMenuItem()
            {
                Text = loc._(k.쓢쓑(), null, k.쓢쓍()),
                IsCheckable = true,
                Checked = domControl.CollapseSpread,
                Action = (menuItem) => domControl.CollapseSpread = !domControl.CollapseSpread
            });

            // Radio submenu for the three autocentering modes. The item matching the control's
            // current mode is checked, and each action writes its mode directly.
            menuItems.Add(new NativeMenuItem()
            {
                Text = loc._(k.쓢쒐(), null, k.쓢쓍()),
                Items = new List<NativeMenuItem>()
                {
                    new NativeMenuItem()
                    {
                        Text = loc._(k.쓢쒙(), null, k.쓢쓍()),
                        IsCheckable = true,
                        Checked = domControl.AutoCenteringMode == AutoCenteringMode.None,
                        ClickType = NativeMenuClickType.Radio,
                        Action = (menuItem) => domControl.AutoCenteringMode = AutoCenteringMode.None,
                    },
                    new NativeMenuItem()
                    {
                        Text = loc._(k.쓢쓞(), null, k.쓢쓍()),
                        IsCheckable = true,
                        Checked = domControl.AutoCenteringMode == AutoCenteringMode.Fast,
                        ClickType = NativeMenuClickType.Radio,
                        Action = (menuItem) => domControl.AutoCenteringMode = AutoCenteringMode.Fast,
                    },
                    new NativeMenuItem()
                    {
                        Text = loc._(k.쓢쓐(), null, k.쓢쓍()),
                        IsCheckable = true,
                        Checked = domControl.AutoCenteringMode == AutoCenteringMode.Precision,
                        ClickType = NativeMenuClickType.Radio,
                        Action = (menuItem) => domControl.AutoCenteringMode = AutoCenteringMode.Precision,
                    }
                }
            });

            // Book type choices appear only when SupportImpliedBook is true, the same condition
            // that makes the toolbar combobox visible.
            if (domControl.SupportImpliedBook)
            {
                menuItems.Add(new NativeMenuItem()
                {
                    Text = loc._(k.쓢쓷(), null, k.쓢쓍()),
                    Items = new List<NativeMenuItem>()
                    {
                         new NativeMenuItem()
                         {
                             Text = loc._(k.쓢쓄(), null, k.쓢쓍()),
                             IsCheckable = true,
                             Checked = domControl.BookType == ImplicitOrderBookType.No,
                             ClickType = NativeMenuClickType.Radio,
                             Action = (menuItem) => domControl.BookType = ImplicitOrderBookType.No,
                         },
                         new NativeMenuItem()
                         {
                             Text = loc._(k.쓢쒲(), null, k.쓢쓍()),
                             IsCheckable = true,
                             Checked = domControl.BookType == ImplicitOrderBookType.Implied,
                             ClickType = NativeMenuClickType.Radio,
                             Action = (menuItem) => domControl.BookType = ImplicitOrderBookType.Implied,
                         },
                         new NativeMenuItem()
                         {
                             Text = loc._(k.쓢쒟(), null, k.쓢쓍()),
                             IsCheckable = true,
                             Checked = domControl.BookType == ImplicitOrderBookType.Limit,
                             ClickType = NativeMenuClickType.Radio,
                             Action = (menuItem) => domControl.BookType = ImplicitOrderBookType.Limit,
                         }
                    }
                });
            }

            menuItems.Add(new NativeMenuSeparator());

            // Nine switches, each flipping one Split* flag on the control. The same flags decide
            // which visual group each column setting joins in ProcessSettingsVisualGroups, so
            // toggling one here changes how the settings screen is grouped.
            var splitColumnsItems = new List<NativeMenuItem>()
            {
                new NativeMenuItem()
                {
                    Text = loc._(k.쓢쓵(), null, k.쓢쓍()),
                    IsCheckable = true,
                    Checked = domControl.SplitSizeColumns,
                    ClickType = NativeMenuClickType.Switch,
                    Action = (menuItem) => domControl.SplitSizeColumns = !domControl.SplitSizeColumns,
                },
                new NativeMenuItem()
                {
                    Text = loc._(k.쓢쒢(), null, k.쓢쓍()),
                    IsCheckable = true,
                    Checked = domControl.SplitCountColumns,
                    ClickType = NativeMenuClickType.Switch,
                    Action = (menuItem) => domControl.SplitCountColumns = !domControl.SplitCountColumns,
                },
                new NativeMenuItem()
                {
                    Text = loc._(k.쓢쓡(), null, k.쓢쓍()),
                    IsCheckable = true,
                    Checked = domControl.SplitMoneyColumns,
                    ClickType = NativeMenuClickType.Switch,
                    Action = (menuItem) => domControl.SplitMoneyColumns = !domControl.SplitMoneyColumns,
                },
                new NativeMenuItem()
                {
                    Text = loc._(k.쓢쓒(), null, k.쓢쓍()),
                    IsCheckable = true,
                    Checked = domControl.SplitCumulativeSizeColumns,
                    ClickType = NativeMenuClickType.Switch,
                    Action = (menuItem) => domControl.SplitCumulativeSizeColumns = !domControl.SplitCumulativeSizeColumns,
                },
                new NativeMenuItem()
                {
                    Text = loc._(k.쓢쓹(), null, k.쓢쓍()),
                    IsCheckable = true,
                    Checked = domControl.SplitCumulativeCountColumns,
                    ClickType = NativeMenuClickType.Switch,
                    Action = (menuItem) => domControl.SplitCumulativeCountColumns = !domControl.SplitCumulativeCountColumns,
                },
                new NativeMenuItem()
                {
                    Text = loc._(k.쓢쓪(), null, k.쓢쓍()),
                    IsCheckable = true,
                    Checked = domControl.SplitCumulativeMoneyColumns,
                    ClickType = NativeMenuClickType.Switch,
                    Action = (menuItem) => domControl.SplitCumulativeMoneyColumns = !domControl.SplitCumulativeMoneyColumns,
                },
                new NativeMenuItem()
                {
                    Text = loc._(k.쓢쓘(), null, k.쓢쓍()),
                    IsCheckable = true,
                    Checked = domControl.SplitBuySellColumns,
                    ClickType = NativeMenuClickType.Switch,
                    Action = (menuItem) => domControl.SplitBuySellColumns = !domControl.SplitBuySellColumns,
                },
                new NativeMenuItem()
                {
                    Text = loc._(k.쓢쓜(), null, k.쓢쓍()),
                    IsCheckable = true,
                    Checked = domControl.SplitLiquidityChangesColumns,
                    ClickType = NativeMenuClickType.Switch,
                    Action = (menuItem) => domControl.SplitLiquidityChangesColumns = !domControl.SplitLiquidityChangesColumns,
                },
                new NativeMenuItem()
                {
                    Text = loc._(k.쓢쒻(), null, k.쓢쓍()),
                    IsCheckable = true,
                    Checked = domControl.SplitLiquidityChangesNumbersColumns,
                    ClickType = NativeMenuClickType.Switch,
                    Action = (menuItem) => domControl.SplitLiquidityChangesNumbersColumns = !domControl.SplitLiquidityChangesNumbersColumns,
                }
            };

            menuItems.Add(new NativeMenuItem()
            {
                Text = loc._(k.쓢쒗(), null, k.쓢쓍()),
                Items = splitColumnsItems

            });

            menuItems.Add(new NativeMenuSeparator());

            // AutoSizeColumns also feeds checkAdjustPanelWidthEnabled below, so turning it on
            // disables the adjust-width entry.
            menuItems.Add(new NativeMenuItem()
            {
                Text = loc._(k.쓢쒳(), null, k.쓢쓍()),
                IsCheckable = true,
                Checked = domControl.AutoSizeColumns,
                Action = (menuItem) => domControl.AutoSizeColumns = !domControl.AutoSizeColumns,
            });

            // Same condition as AdjustWindowSizeByColumnsSizes uses, without the AdjustPanelWidth
            // flag itself. Auto-sized columns, child mode, or a window that is not in Normal state
            // each make width adjustment inapplicable.
            bool checkAdjustPanelWidthEnabled = !domControl.AutoSizeColumns && !ChildMode && Window.WindowState == NativeWindowState.Normal;

            // Checked is the stored flag ANDed with applicability. The entry therefore shows
            // unchecked while disabled even if AdjustPanelWidth is stored as true; the action
            // still flips the stored flag.
            menuItems.Add(new NativeMenuItem()
            {
                Text = loc._(k.쓢쒴(), null, k.쓢쓍()),
                IsCheckable = true,
                Checked = domControl.AdjustPanelWidth & checkAdjustPanelWidthEnabled,
                Enabled = checkAdjustPanelWidthEnabled,
                Action = (menuItem) => domControl.AdjustPanelWidth = !domControl.AdjustPanelWidth
            });

            menuItems.Add(new NativeMenuSeparator());

            // Mouse-trading lock entry; it is enabled only while trading is allowed.
            menuItems.Add(new NativeMenuItem()
            {
                Text = loc._(k.쓢쒸(), null, k.쓢쓍()),
                IsCheckable = true,
                Checked = ScalperControlBase.IsMouseTradingLocked,
                Enabled = ScalperControlBase.IsTradingAllowed,
                Action = (menuItem) => ScalperControlBase.IsMouseTradingLocked = !ScalperControlBase.IsMouseTradingLocked
            });

            // Items supplied by the renderer under the pointer are appended only when
            // GetHoverRendererContextMenu returns a non-null sequence.
            var hoverMenu = domControl.GetHoverRendererContextMenu(e);
            if (hoverMenu != null)
            {
                menuItems.AddRange(hoverMenu);
            }

            // context menu elements

            menuItems.Add(new NativeMenuItem()
            {
                Text = loc._(k.쓢쒋(), null, k.쓢쓍()),
                Items = new List<NativeMenuItem>()
                {
                    new NativeMenuItem()
                    {
                        // The order-entry switch and the position-bar switch both depend on
                        // IsTradingAllowed. The position-bar switch is also disabled and shown
                        // unchecked while PositionInfoDisplayMode is ProfitLossCurrency. The other
                        // switches in this submenu reflect and flip a single flag each.
                        Text = loc._(k.쓙(), null, k.쓢쓍()),
                        IsCheckable = true,
                        Checked = ShowOeBtnController.Checked & ScalperControlBase.IsTradingAllowed,
                        Enabled = ScalperControlBase.IsTradingAllowed,
                        ClickType= NativeMenuClickType.Switch,
                        Action = (menuItem) => ShowOe = !ShowOe
                    },
                    new NativeMenuItem()
                    {
                        Text = loc._(k.쒔(), null, k.쓢쓍()),
                        IsCheckable = true,
                        Checked = ShowTsBtnController.Checked,
                        ClickType= NativeMenuClickType.Switch,
                        Action = (menuItem) => ShowTS = !ShowTS
                    },
                    new NativeMenuItem()
                    {
                        Text = loc._(k.쓢쒆(), null, k.쓢쓍()),
                        IsCheckable = true,
                        Checked = ShowToolbar,
                        ClickType= NativeMenuClickType.Switch,
                        Action = (menuItem) => ShowToolbar = !ShowToolbar
                    },
                    new NativeMenuItem()
                    {
                        Text = loc._(k.쓢쒱(), null, k.쓢쓍()),
                        IsCheckable = true,
                        Checked = domControl.ShowTableHeader,
                        ClickType=  NativeMenuClickType.Switch,
                        Action = (menuItem) => domControl.ShowTableHeader = !domControl.ShowTableHeader
                    },
                    new NativeMenuItem()
                    {
                        Text = loc._(k.쓢쓩(), null, k.쓢쓍()),
                        IsCheckable = true,
                        Checked = Level1PanelVisible,
                        ClickType=  NativeMenuClickType.Switch,
                        Action = (menuItem) => Level1PanelVisible = !Level1PanelVisible
                    },
                    new NativeMenuItem()
                    {
                        Text = loc._(k.쓢쒅(), null, k.쓢쓍()),
                        ClickType= NativeMenuClickType.Switch,
                        IsCheckable =true,
                        Checked = domControl.ShowPositionBar & ScalperControlBase.IsTradingAllowed & !(ScalperControlBase.PositionInfoDisplayMode == PositionInfoDisplayMode.ProfitLossCurrency),
                        Enabled = ScalperControlBase.IsTradingAllowed & !(ScalperControlBase.PositionInfoDisplayMode == PositionInfoDisplayMode.ProfitLossCurrency),
                        Action = (menuItem) => domControl.ShowPositionBar = !domControl.ShowPositionBar
                    },
                    new NativeMenuItem()
                    {
                        Text = loc._(k.쓢쓭(), null, k.쓢쓍()),
                        IsCheckable = true,
                        Checked = domControl.DayMapVisible,
                        ClickType= NativeMenuClickType.Switch,
                        Action = (menuItem) => domControl.DayMapVisible = !domControl.DayMapVisible
                    },
                    new NativeMenuItem()
                    {
                        Text = loc._(k.쓢쒖(), null, k.쓢쓍()),
                        IsCheckable = true,
                        Checked = domControl.DayHighLowVisible,
                        ClickType= NativeMenuClickType.Switch,
                        Action = (menuItem) => domControl.DayHighLowVisible = !domControl.DayHighLowVisible
                    },
                    new NativeMenuItem()
                    {
                        Text = loc._(k.쓢쓶(), null, k.쓢쓍()),
                        IsCheckable = true,
                        Checked = domControl.DayHighLowZoneVisible,
                        ClickType= NativeMenuClickType.Switch,
                        Action = (menuItem) => domControl.DayHighLowZoneVisible = !domControl.DayHighLowZoneVisible
                    },
                    new NativeMenuItem()
                    {
                        Text = loc._(k.쓢쓂(), null, k.쓢쓍()),
                        IsCheckable = true,
                        Checked = domControl.ShowTotalBar,
                        ClickType= NativeMenuClickType.Switch,
                        Action = (menuItem) => domControl.ShowTotalBar = !domControl.ShowTotalBar
                    },
                }
            });

            // The last entry opens the panel settings with the same key string used for the volume
            // analysis visual group title.
            menuItems.Add(new NativeMenuItem()
            {
                Text = loc._(k.쓢쒽(), null, k.쓢쓍()),
                Action = (menuItem) => ShowPanelSettings(k.쓢쒋(), null)
            });

            return menuItems;
        }

        /// <summary>
        /// Fits the window width to the columns when adjustment applies. Width is TotalColumnsWidth
        /// + 6, plus OeWidth when order entry is shown, plus the time-and-sales window width + 6
        /// when that is shown. For example, 400 of columns with a 150 order entry and no
        /// time-and-sales gives 556; height is kept. Otherwise width resizing and the vertical
        /// splitter are re-enabled.
        /// </summary>
        private void AdjustWindowSizeByColumnsSizes()
        {
            var size = Window.Size;
            var location = Window.Position;

            if (domControl.AdjustPanelWidth && !domControl.AutoSizeColumns && !ChildMode && Window.WindowState == NativeWindowState.Normal)
            {
                size = new Size(domControl.TotalColumnsWidth + 6 + (ShowOe ? OeWidth : 0) + (ShowTS ? tsPlugin.Window.Size.Width + 6 : 0), Window.Size.Height);
                // User width resizing is turned off while the width follows the columns. The else
                // branch below turns it back on.
                Window.DisableWidthResizing = true;

                // With OeAlignment 0 and order entry shown, the window moves left by OeWidth once,
                // guarded by needChangeWidthFlag. Once that case no longer holds, it moves right
                // once. For example, X=500 with OeWidth=150 becomes 350 on the first call, stays
                // 350 on later calls, and returns to 500 after order entry is hidden.
                if (OeAlignment == 0 && ShowOe)
                {
                    if (!needChangeWidthFlag)
                    {
                        location = new Point(Window.Position.X - OeWidth, Window.Position.Y);
                        needChangeWidthFlag = true;
                    }
                }
                else
                {
                    if (needChangeWidthFlag)
                    {
                        location = new Point(Window.Position.X + OeWidth, Window.Position.Y);
                        needChangeWidthFlag = false;
                    }
                }
                Window.Bounds = new Rectangle(location, size);

                // AdjustPanelWidth is true inside this branch, so this disables the splitter when
                // it is currently enabled.
                if (verticalSplitter.IsEnabled == domControl.AdjustPanelWidth)
                {
                    verticalSplitter.IsEnabled = !domControl.AdjustPanelWidth;
                }
            }
            else
            {
                Window.DisableWidthResizing = false;
                if (!verticalSplitter.IsEnabled)
                {
                    verticalSplitter.IsEnabled = true;
                }
            }
        }

        #endregion handlers

        #region Settings

        public override void ProcessSettingsVisualGroups(IList<SettingItem> settings)
        {
            // After the base grouping, creates visual groups with sort indexes, most of them
            // children of useClosingVisualGroup, and applies them to setting paths. For several
            // column types, a pair of if blocks on the same Split* flag puts the related settings
            // into one group when split and into a different one when not, so the layout follows
            // the current column mode.
            base.ProcessSettingsVisualGroups(settings);

            SettingItemVisualGroup volumeAnalysisVisualGroup = new(loc._(k.쓢쒋(), null, k.쓢쓍()), 10);
            SettingItemVisualGroup useClosingVisualGroup = new(loc._(k.쓢쓨(), null, k.쓢쓍()), 12);
            SettingItemVisualGroup showVisualGroup = new(loc._(k.쒩(), null, k.쓢쓍()), 13);
            SettingItemVisualGroup settingsVisualGroup = new(loc._(k.쓢쒫(), null, k.쓢쓍()), 15);

            // When size columns are split, an ask-size group with index 10 is applied to one
            // top-level item and to one item nested under the parent path that recurs throughout
            // this method.
            if (domControl.SplitSizeColumns)
            {
                SettingItemVisualGroup askSizeVisualGroup = new(loc._(k.쓢쒎(), null, k.쓢쓍()), 10, useClosingVisualGroup);

                settings.ApplyVisualGroup(askSizeVisualGroup, k.쓢쓔());
                settings.ApplyVisualGroup(askSizeVisualGroup, k.쓢쓨(), k.쓢쓓());
            }

            // Created whatever the split flags are; it is applied near the end of the method
            // together with the unconditional groups.
            SettingItemVisualGroup askSizeCyclingVisualGroup = new(loc._(k.쓢쓫(), null, k.쓢쓍()), 20, useClosingVisualGroup);

            if (!domControl.SplitSizeColumns)
            {
                SettingItemVisualGroup askVisualGroup = new(loc._(k.쓢쑼(), null, k.쓢쓍()), 30, useClosingVisualGroup);

                settings.ApplyVisualGroup(askVisualGroup, k.쓢쒬());
                settings.ApplyVisualGroup(askVisualGroup, k.쓢쓨(), k.쓢쒨());
            }

            if (domControl.SplitSizeColumns)
            {
                SettingItemVisualGroup askCountVisualGroup = new(loc._(k.쓢쓱(), null, k.쓢쓍()), 40, useClosingVisualGroup);

                settings.ApplyVisualGroup(askCountVisualGroup, k.쓢쓃());
                settings.ApplyVisualGroup(askCountVisualGroup, k.쓢쓨(), k.쓢쒡());
            }

            if (domControl.SplitCountColumns)
            {
                SettingItemVisualGroup askCountCyclingVisualGroup = new(loc._(k.쓢쒪(), null, k.쓢쓍()), 9, useClosingVisualGroup);

                settings.ApplyVisualGroup(askCountCyclingVisualGroup, k.쓢쓟());
                settings.ApplyVisualGroup(askCountCyclingVisualGroup, k.쓢쓨(), k.쓢쒣());

                SettingItemVisualGroup askMoneyVisualGroup = new(loc._(k.쓢쓆(), null, k.쓢쓍()), 41, useClosingVisualGroup);

                settings.ApplyVisualGroup(askMoneyVisualGroup, k.쓢쓲());
                settings.ApplyVisualGroup(askMoneyVisualGroup, k.쓢쓨(), k.쓢쓥());
            }

            if (!domControl.SplitCountColumns)
            {
                SettingItemVisualGroup askMovingCountVisualGroup = new(loc._(k.쓢쒺(), null, k.쓢쓍()), 31, useClosingVisualGroup);

                settings.ApplyVisualGroup(askMovingCountVisualGroup, k.쓢쒧());
                settings.ApplyVisualGroup(askMovingCountVisualGroup, k.쓢쓨(), k.쓢쓚());
            }

            if (domControl.SplitMoneyColumns)
            {
                SettingItemVisualGroup askMoneyCyclingVisualGroup = new(loc._(k.쓢쓣(), null, k.쓢쓍()), 8, useClosingVisualGroup);

                settings.ApplyVisualGroup(askMoneyCyclingVisualGroup, k.쓢쒭());
                settings.ApplyVisualGroup(askMoneyCyclingVisualGroup, k.쓢쓨(), k.쓢쓇());

                SettingItemVisualGroup askCumulativeSizeVisualGroup = new(loc._(k.쓢쒚(), null, k.쓢쓍()), 42, useClosingVisualGroup);

                settings.ApplyVisualGroup(askCumulativeSizeVisualGroup, k.쓢쓊());
                settings.ApplyVisualGroup(askCumulativeSizeVisualGroup, k.쓢쓨(), k.쓢쒈());
            }

            if (!domControl.SplitMoneyColumns)
            {
                SettingItemVisualGroup askMovingMoneyVisualGroup = new(loc._(k.쓢쒼(), null, k.쓢쓍()), 32, useClosingVisualGroup);

                settings.ApplyVisualGroup(askMovingMoneyVisualGroup, k.쓢쓰());
                settings.ApplyVisualGroup(askMovingMoneyVisualGroup, k.쓢쓨(), k.쓢쒶());
            }

            if (domControl.SplitCumulativeSizeColumns)
            {
                SettingItemVisualGroup cumulativeSizeVisualGroup = new(loc._(k.쓢쒛(), null, k.쓢쓍()), 32, useClosingVisualGroup);

                settings.ApplyVisualGroup(cumulativeSizeVisualGroup, k.쓢쒕());
                settings.ApplyVisualGroup(cumulativeSizeVisualGroup, k.쓢쓨(), k.쓢쓙());

                SettingItemVisualGroup cumulativeSize2VisualGroup = new(loc._(k.쓢쒔(), null, k.쓢쓍()), 33, useClosingVisualGroup);

                settings.ApplyVisualGroup(cumulativeSize2VisualGroup, k.쓢쒾());
                settings.ApplyVisualGroup(cumulativeSize2VisualGroup, k.쓢쓨(), k.쓢쒃());
            }

            if (!domControl.SplitCumulativeSizeColumns)
            {
                SettingItemVisualGroup movingCumulativeSizeVisualGroup = new(loc._(k.쓢쓅(), null, k.쓢쓍()), 34, useClosingVisualGroup);

                settings.ApplyVisualGroup(movingCumulativeSizeVisualGroup, k.쓢쓬());
                settings.ApplyVisualGroup(movingCumulativeSizeVisualGroup, k.쓢쓨(), k.쓢쒰());
            }

            if (domControl.SplitCumulativeCountColumns)
            {
                SettingItemVisualGroup cumulativeCountVisualGroup = new(loc._(k.쓢쓁(), null, k.쓢쓍()), 35, useClosingVisualGroup);

                settings.ApplyVisualGroup(cumulativeCountVisualGroup, k.쓢쒝());
                settings.ApplyVisualGroup(cumulativeCountVisualGroup, k.쓢쓨(), k.쓢쓦());

                SettingItemVisualGroup cumulativeCountCyclingVisualGroup = new( loc._(k.쓢쒂(), null, k.쓢쓍()), 36, useClosingVisualGroup);

                settings.ApplyVisualGroup(cumulativeCountCyclingVisualGroup, k.쓢쒩());
                settings.ApplyVisualGroup(cumulativeCountCyclingVisualGroup, k.쓢쓨(), k.쓢쓉());
            }

            if (!domControl.SplitCumulativeCountColumns)
            {
                SettingItemVisualGroup movingCumulativeCountVisualGroup = new(loc._(k.쓢쒘(), null, k.쓢쓍()), 37, useClosingVisualGroup);

                settings.ApplyVisualGroup(movingCumulativeCountVisualGroup, k.쓢쑿());
                settings.ApplyVisualGroup(movingCumulativeCountVisualGroup, k.쓢쓨(), k.쓢쒠());
            }

            if (domControl.SplitCumulativeMoneyColumns)
            {
                SettingItemVisualGroup cumulativeMoneyVisualGroup = new(loc._(k.쓢쒯(), null, k.쓢쓍()), 38, useClosingVisualGroup);

                settings.ApplyVisualGroup(cumulativeMoneyVisualGroup, k.쓢쒒());
                settings.ApplyVisualGroup(cumulativeMoneyVisualGroup, k.쓢쓨(), k.쓢쓕());

                SettingItemVisualGroup cumulativeMoney2VisualGroup = new(loc._(k.쓢쒞(), null, k.쓢쓍()), 39, useClosingVisualGroup);

                settings.ApplyVisualGroup(cumulativeMoney2VisualGroup, k.쓢쓋());
                settings.ApplyVisualGroup(cumulativeMoney2VisualGroup, k.쓢쓨(), k.쓀쒵());
            }

            if (!domControl.SplitCumulativeMoneyColumns)
            {
                SettingItemVisualGroup movingCumulativeMoneyVisualGroup = new(loc._(k.쓀쓢(), null, k.쓢쓍()), 40, useClosingVisualGroup);

                settings.ApplyVisualGroup(movingCumulativeMoneyVisualGroup, k.쓀쓀());
                settings.ApplyVisualGroup(movingCumulativeMoneyVisualGroup, k.쓢쓨(), k.쓀쓴());
            }

            if (!domControl.SplitBuySellColumns)
            {
                SettingItemVisualGroup bidAskVisualGroup = new(loc._(k.쓀쒇(), null, k.쓢쓍()), 6, useClosingVisualGroup);

                settings.ApplyVisualGroup(bidAskVisualGroup, k.쓢쓨(), k.쓀쑻());
                settings.ApplyVisualGroup(bidAskVisualGroup, k.쓀쒁());
            }

            if (domControl.SplitBuySellColumns)
            {
                SettingItemVisualGroup bidAskMoneyVisualGroup = new(loc._(k.쓀쓺(), null, k.쓢쓍()), 6, useClosingVisualGroup);

                settings.ApplyVisualGroup(bidAskMoneyVisualGroup, k.쓢쓨(), k.쓀쓠());
                settings.ApplyVisualGroup(bidAskMoneyVisualGroup, k.쓀쒤());
            }

            if (domControl.SplitBuySellColumns)
            {
                SettingItemVisualGroup bidAskCyclingVisualGroup = new(loc._(k.쓀쓖(), null, k.쓢쓍()), 45, useClosingVisualGroup);

                settings.ApplyVisualGroup(bidAskCyclingVisualGroup, k.쓢쓨(), k.쓀쓯());
                settings.ApplyVisualGroup(bidAskCyclingVisualGroup, k.쓀쒉());
            }

            if (domControl.SplitLiquidityChangesColumns)
            {
                SettingItemVisualGroup changesVisualGroup = new(loc._(k.쓀쒊(), null, k.쓢쓍()), 7, useClosingVisualGroup);

                settings.ApplyVisualGroup(changesVisualGroup, k.쓀쓏());
                settings.ApplyVisualGroup(changesVisualGroup, k.쓢쓨(), k.쓀쒹());
            }

            if (!domControl.SplitLiquidityChangesColumns)
            {
                SettingItemVisualGroup movingChangesVisualGroup = new(loc._(k.쓀쒜(), null, k.쓢쓍()), 10, useClosingVisualGroup);

                settings.ApplyVisualGroup(movingChangesVisualGroup, k.쓀쒌());
                settings.ApplyVisualGroup(movingChangesVisualGroup, k.쓢쓨(), k.쓀쒿());
            }

            if (domControl.SplitLiquidityChangesColumns)
            {
                SettingItemVisualGroup changesCyclingVisualGroup = new(loc._(k.쓀쓮(), null, k.쓢쓍()), 15, useClosingVisualGroup);

                settings.ApplyVisualGroup(changesCyclingVisualGroup, k.쓀쑾());
                settings.ApplyVisualGroup(changesCyclingVisualGroup, k.쓢쓨(), k.쓀쓎());
            }

            if (domControl.SplitLiquidityChangesNumbersColumns)
            {
                SettingItemVisualGroup changesNumbersVisualGroup = new(loc._(k.쓀쓤(), null, k.쓢쓍()), 7, useClosingVisualGroup);

                settings.ApplyVisualGroup(changesNumbersVisualGroup, k.쓀쒮());
                settings.ApplyVisualGroup(changesNumbersVisualGroup, k.쓢쓨(), k.쓀쒏());
            }

            if (!domControl.SplitLiquidityChangesNumbersColumns)
            {
                SettingItemVisualGroup movingChangesNumberVisualGroup = new(loc._(k.쓀쒥(), null, k.쓢쓍()), 10, useClosingVisualGroup);

                settings.ApplyVisualGroup(movingChangesNumberVisualGroup, k.쓀쒀());
                settings.ApplyVisualGroup(movingChangesNumberVisualGroup, k.쓢쓨(), k.쓀쒍());
            }

            if (domControl.SplitLiquidityChangesNumbersColumns)
            {
                SettingItemVisualGroup changesNumbersCyclingVisualGroup = new(loc._(k.쓀쑽(), null, k.쓢쓍()), 15, useClosingVisualGroup);

                settings.ApplyVisualGroup(changesNumbersCyclingVisualGroup, k.쓀쓈());
                settings.ApplyVisualGroup(changesNumbersCyclingVisualGroup, k.쓢쓨(), k.쓀쓛());
            }

            SettingItemVisualGroup miscColsVisualGroup = new(loc._(k.쓀쓸(), null, k.쓢쓍()), 80, useClosingVisualGroup);
            SettingItemVisualGroup autosizeColsVisualGroup = new(loc._(k.쓀쒄(), null, k.쓢쓍()), 90, useClosingVisualGroup);
            SettingItemVisualGroup columnsVisualGroup = new(loc._(k.쓀쒓(), null, k.쓢쓍()), 100, useClosingVisualGroup);
            SettingItemVisualGroup displayColumnsVisualGroup = new(loc._(k.쓀쒦(), null, k.쓢쓍()), 110, useClosingVisualGroup);
            SettingItemVisualGroup historicalDataVisualGroup = new(loc._(k.쓀쓧(), null, k.쓢쓍()), 130, useClosingVisualGroup);
            SettingItemVisualGroup colorVisualGroup = new(loc._(k.쓀쓗(), null, k.쓢쓍()), 135, useClosingVisualGroup);
            SettingItemVisualGroup alignmentVisualGroup = new(loc._(k.쓀쒷(), null, k.쓢쓍()), 140, useClosingVisualGroup);
            SettingItemVisualGroup autoCenteringVisualGroup = new(loc._(k.쓀쓝(), null, k.쓢쓍()), 150, useClosingVisualGroup);
            SettingItemVisualGroup mouseTradingVisualGroup = new(loc._(k.쓀쒙(), null, k.쓢쓍()), 160, useClosingVisualGroup);
            SettingItemVisualGroup miscVisualGroup = new(loc._(k.쓀쓍(), null, k.쓢쓍()), 170, useClosingVisualGroup);
            SettingItemVisualGroup levelVisualGroup = new(loc._(k.쓀쓞(), null, k.쓢쓍()), 180, useClosingVisualGroup);

            // These three groups have no parent argument, unlike the column groups above, and use
            // indexes 40, 50 and 60.
            SettingItemVisualGroup columnControlVisualGroup = new(loc._(k.쓀쓐(), null, k.쓢쓍()), 40);
            SettingItemVisualGroup histDataVisualGroup = new(loc._(k.쓢쒅(), null, k.쓢쓍()), 50);
            SettingItemVisualGroup levelControlVisualGroup = new(loc._(k.쓢쒵(), null, k.쓢쓍()), 60);

            // Unconditional group assignments follow. Several calls target the same group with
            // different paths, placing a top-level item and items nested one or more levels below
            // it in one visual group.
            settings.ApplyVisualGroup(volumeAnalysisVisualGroup, k.쓀쓄());
            settings.ApplyVisualGroup(volumeAnalysisVisualGroup, k.쓀쒲());
            settings.ApplyVisualGroup(volumeAnalysisVisualGroup, k.쓂());
            settings.ApplyVisualGroup(volumeAnalysisVisualGroup, k.쓂(), k.쓀쒟());
            settings.ApplyVisualGroup(volumeAnalysisVisualGroup, k.쓂(), k.쓀쒫());
            settings.ApplyVisualGroup(volumeAnalysisVisualGroup, k.쓂(), k.쓀쓳());
            settings.ApplyVisualGroup(volumeAnalysisVisualGroup, k.쒆());
            settings.ApplyVisualGroup(volumeAnalysisVisualGroup, k.쓀쒑());
            settings.ApplyVisualGroup(columnControlVisualGroup, k.쓀쓐());
            settings.ApplyVisualGroup(histDataVisualGroup, k.쓀쓌());
            settings.ApplyVisualGroup(historicalDataVisualGroup, k.쓀쓑());
            settings.ApplyVisualGroup(historicalDataVisualGroup, k.쓢쓨(), k.쓀쒐());
            settings.ApplyVisualGroup(miscColsVisualGroup, k.쓀쓷());
            settings.ApplyVisualGroup(miscColsVisualGroup, k.쓢쓨(), k.쓀쓵());
            settings.ApplyVisualGroup(autosizeColsVisualGroup, k.쓀쒢());
            settings.ApplyVisualGroup(autosizeColsVisualGroup, k.쓀쓡());
            settings.ApplyVisualGroup(autosizeColsVisualGroup, k.쓢쓨(), k.쓀쓒());
            settings.ApplyVisualGroup(columnsVisualGroup, k.쓀쓹());
            settings.ApplyVisualGroup(columnsVisualGroup, k.쓢쓨(), k.쓀쓪());
            settings.ApplyVisualGroup(displayColumnsVisualGroup, k.쓀쓘());
            settings.ApplyVisualGroup(displayColumnsVisualGroup, k.쓢쓨(), k.쓀쓜());
            settings.ApplyVisualGroup(askSizeCyclingVisualGroup, k.쓢쓨(), k.쓀쒻());
            settings.ApplyVisualGroup(askSizeCyclingVisualGroup, k.쓀쒗());
            settings.ApplyVisualGroup(colorVisualGroup, k.쓢쓨(), k.쓀쒳());
            settings.ApplyVisualGroup(colorVisualGroup, k.쓀쒴());
            settings.ApplyVisualGroup(alignmentVisualGroup, k.쓢쓨(), k.쓀쒸());
            settings.ApplyVisualGroup(autoCenteringVisualGroup, k.쓢쓨(), k.쓀쒋());
            settings.ApplyVisualGroup(mouseTradingVisualGroup, k.쓢쓨(), k.쓀쒆());
            settings.ApplyVisualGroup(miscVisualGroup, k.쓢쓨(), k.쓀쒱());
            settings.ApplyVisualGroup(levelVisualGroup, k.쓢쓨(), k.쓀쓩());
            settings.ApplyVisualGroup(showVisualGroup, k.쓑());
            settings.ApplyVisualGroup(showVisualGroup, k.쓀쒅());
            settings.ApplyVisualGroup(showVisualGroup, k.쒱());
            settings.ApplyVisualGroup(showVisualGroup, k.쒱(), k.쓀쓭());
            settings.ApplyVisualGroup(showVisualGroup, k.쒱(), k.쓀쓭(), k.쒎(), k.쓀쒖());
            settings.ApplyVisualGroup(showVisualGroup, k.쒱(), k.쓀쓭(), k.쓨(), k.쓀쓶());
            settings.ApplyVisualGroup(showVisualGroup, k.쒱(), k.쓀쓭(), k.쒽(), k.쓀쓂());
            settings.ApplyVisualGroup(showVisualGroup, k.쒱(), k.쓀쓭(), k.쓫(), k.쓀쒽());
            settings.ApplyVisualGroup(showVisualGroup, k.쒱(), k.쓀쓭(), k.쓓(), k.쓀쓨());
            settings.ApplyVisualGroup(showVisualGroup, k.쒱(), k.쓀쓭(), k.쓔(), k.쓀쒎());
            settings.ApplyVisualGroup(showVisualGroup, k.쒱(), k.쓀쓭(), k.쒣(), k.쓀쓔());
            settings.ApplyVisualGroup(showVisualGroup, k.쒱(), k.쓀쓭(), k.쓥(), k.쓀쓓());
            settings.ApplyVisualGroup(showVisualGroup, k.쒱(), k.쓀쓭(), k.쓟(), k.쓀쓫());
            settings.ApplyVisualGroup(showVisualGroup, k.쒱(), k.쓀쓭(), k.쓆(), k.쓀쑼());
            settings.ApplyVisualGroup(showVisualGroup, k.쒱(), k.쓀쓭(), k.쑼(), k.쓀쒬());
            settings.ApplyVisualGroup(showVisualGroup, k.쒱(), k.쓀쓭(), k.쒬(), k.쓀쒨());
            settings.ApplyVisualGroup(showVisualGroup, k.쒱(), k.쓀쓭(), k.쓃(), k.쓀쓱());
            settings.ApplyVisualGroup(showVisualGroup, k.쒱(), k.쓀쓭(), k.쒧(), k.쓀쓃());
            settings.ApplyVisualGroup(showVisualGroup, k.쒱(), k.쓀쓭(), k.쓚(), k.쓀쒡());
            settings.ApplyVisualGroup(settingsVisualGroup, k.쓂(), k.쓀쒪());
            settings.ApplyVisualGroup(settingsVisualGroup, k.쓂(), k.쓀쒪(), k.쓀쓟());
            settings.ApplyVisualGroup(settingsVisualGroup, k.쓂(), k.쓀쒪(), k.쓀쒣());
            settings.ApplyVisualGroup(settingsVisualGroup, k.쓂(), k.쓀쒪(), k.쓀쓆());
            settings.ApplyVisualGroup(settingsVisualGroup, k.쓢쓨(), k.쓀쒻(), k.쓀쓲());
            settings.ApplyVisualGroup(levelControlVisualGroup, k.쒅());

            // Separator groups are ordered by their second argument, from 0 to 41. Three of them
            // have empty captions, and one caption is built the same way as the visual group
            // titles above.
            SettingItemSeparatorGroup emptySep = new(string.Empty, 0);
            SettingItemSeparatorGroup showSep = new(string.Empty, 10);
            SettingItemSeparatorGroup historicalDataSep = new(k.쓀쓥(), 20);
            SettingItemSeparatorGroup deletingColumnsCycledDataSep = new(k.쓀쒺(), 25);
            SettingItemSeparatorGroup settingsSep = new(string.Empty, 30);
            SettingItemSeparatorGroup autocenteringSep = new(k.쓀쒧(), 32);
            SettingItemSeparatorGroup mltiLevelPanelSep = new(loc._(k.쓀쓚(), null, k.쓢쓍()), 39);
            SettingItemSeparatorGroup generalSep = new(string.Empty, 41);

            // Recursively gives generalSep to every item that has no separator group, and descends
            // into an item's value when that value is itself a list of settings. Items that
            // already have a group are skipped entirely, so their children are not visited either.
            void RechargeSettings(IEnumerable<SettingItem> items)
            {
                foreach (var item in items)
                {
                    if (item.SeparatorGroup is null)
                    {
                        item.SeparatorGroup = generalSep;
                        var settingItems = item.Value as IEnumerable<SettingItem>;

                        if (settingItems is not null)
                        {
                            RechargeSettings(settingItems);
                        }
                    }
                }
            }

            // Runs before the specific assignments below, so those replace generalSep on the items
            // they find. Each lookup is null-checked because which items exist depends on the
            // settings passed in.
            RechargeSettings(settings);

            var colorsetting = settings.GetItemByPath(k.쓀쒭());

            if (colorsetting is not null)
            {
                colorsetting.SeparatorGroup = emptySep;
            }

            var cyclingAskSetting = settings.GetItemByName(k.쓀쓇());

            if (cyclingAskSetting is not null)
            {
                cyclingAskSetting.SeparatorGroup = historicalDataSep;
            }

            var askCyclingCountSetting = settings.GetItemByName(k.쓀쓄());

            if (askCyclingCountSetting is not null)
            {
                askCyclingCountSetting.SeparatorGroup = historicalDataSep;
            }

            var askCyclingCountSetting2 = settings.GetItemByPath(k.쓀쒚(), k.쓀쓊());

            if (askCyclingCountSetting2 is not null)
            {
                askCyclingCountSetting2.SeparatorGroup = historicalDataSep;
            }

            var askMoneyCyclingSetting = settings.GetItemByPath(k.쓀쒚(), k.쓀쒈());

            if (askMoneyCyclingSetting is not null)
            {
                askMoneyCyclingSetting.SeparatorGroup = historicalDataSep;
            }

            var askMovingCountSetting2 = settings.GetItemByPath(k.쓂(), k.쓀쒼());

            if (askMovingCountSetting2 is not null)
            {
                askMovingCountSetting2.SeparatorGroup = showSep;
            }

            var askMovingCountSetting = settings.GetItemByPath(k.쓂(), k.쓀쓰());

            if (askMovingCountSetting is not null)
            {
                askMovingCountSetting.SeparatorGroup = showSep;
            }

            var askMovingMoneySetting = settings.GetItemByPath(k.쓂(), k.쓀쒶());

            if (askMovingMoneySetting is not null)
            {
                askMovingMoneySetting.SeparatorGroup = showSep;
            }

            var askMovingMoneySetting2 = settings.GetItemByPath(k.쓂(), k.쓀쒛());

            if (askMovingMoneySetting2 is not null)
            {
                askMovingMoneySetting2.SeparatorGroup = showSep;
            }

            var cyclingAskSetting2 = settings.GetItemByPath(k.쓂(), k.쓀쒕());

            if (cyclingAskSetting2 is not null)
            {
                cyclingAskSetting2.SeparatorGroup = showSep;
            }

            var cyclingAskMoneySetting2 = settings.GetItemByPath(k.쓀쒚(), k.쓀쓙());

            if (cyclingAskMoneySetting2 is not null)
            {
                cyclingAskMoneySetting2.SeparatorGroup = showSep;
            }

            var cyclingAskMoneySetting = settings.GetItemByPath(k.쓀쒚(), k.쓀쒔());

            if (cyclingAskMoneySetting is not null)
            {
                cyclingAskMoneySetting.SeparatorGroup = showSep;
            }

            var miscShowSetting = settings.GetItemByPath(k.쓂(), k.쓀쒾());

            if (miscShowSetting is not null)
            {
                miscShowSetting.SeparatorGroup = showSep;
            }

            var showSetting = settings.GetItemByPath(k.쓀쒃());

            if (showSetting is not null)
            {
                showSetting.SeparatorGroup = settingsSep;
            }

            var showSetting3 = settings.GetItemByPath(k.쓂(), k.쓀쓅());

            if (showSetting3 is not null)
            {
                showSetting3.SeparatorGroup = settingsSep;
            }

            var showSetting2 = settings.GetItemByPath(k.쓂(), k.쓀쓬());

            if (showSetting2 is not null)
            {
                showSetting2.SeparatorGroup = autocenteringSep;
            }

            var showSetting4 = settings.GetItemByPath(k.쓂(), k.쓀쒰());

            if (showSetting4 is not null)
            {
                showSetting4.SeparatorGroup = autocenteringSep;
            }

            var showSetting5 = settings.GetItemByPath(k.쓂(), k.쓀쒟());

            if (showSetting5 is not null)
            {
                showSetting5.SeparatorGroup = mltiLevelPanelSep;
            }

            var autocentering = settings.GetItemByPath(k.쓂(), k.쓀쒫());

            if (autocentering is not null)
            {
                autocentering.SeparatorGroup = mltiLevelPanelSep;
            }

            var autocentering2 = settings.GetItemByPath(k.쓂(), k.쓀쓳());

            if (autocentering2 is not null)
            {
                autocentering2.SeparatorGroup = mltiLevelPanelSep;
            }

            // Runs last, so items whose names start with the given prefix end up in
            // deletingColumnsCycledDataSep even if a step above had placed them elsewhere. Only
            // top-level items are matched.
            foreach (var item in settings.Where(q => q.Name.StartsWith(k.쓴쑾())))
            {
                item.SeparatorGroup = deletingColumnsCycledDataSep;
            }
        }

        /// <summary>
        /// Relocalizes base text, then the collapse-spread tooltip, then the control and the title.
        /// The tooltip line dereferences a button created in Initialize, so this method relies on
        /// Initialize having run.
        /// </summary>
        public override void Localize()
        {
            base.Localize();

            enabledCollapsedSpreadButton.Tooltip = loc._(k.쓢쓑(), null, k.쓢쓍());

            ScalperControlBase?.Localize();
            this.UpdateTitle();
        }

        public override IList<SettingItem> Settings
        {
            get
            {
                // Appends three items to the base settings: a visible close-confirmation switch
                // with sort index 100, the hidden stateCache group and the hidden window-shift
                // flag. The setter reads these same three items back.
                var settings = base.Settings;

                settings.Add(new SettingItemBoolean(k.쓢쓧(), UseCloseConfirmation, 100) { Text = loc._(k.쓀쓁(), null, k.쓢쓍()) });
                settings.Add(new SettingItemGroup(k.쓀쒝(), stateCache.Settings) { VisibilityMode = VisibilityMode.Hidden });
                settings.Add(new SettingItemBoolean(k.쓀쓦(), needChangeWidthFlag) { VisibilityMode = VisibilityMode.Hidden });

                return settings;
            }

            set
            {
                var dict = new SettingsHolder(value);


                // Base settings are applied first; the values specific to this panel are then read
                // from the same incoming list.
                base.Settings = value;

                if (dict.TryGetValue(k.쒆(), out SettingItem item))
                {
                    if (item.Value is IList<SettingItem> formatProviderSettings)
                    {
                        FormattedValueProvider.Settings = formatProviderSettings;
                    }
                }

                // The close-confirmation value is taken only when it changed through user input. A
                // value loaded any other way leaves the static flag, shared by all panels,
                // untouched.
                if (dict.TryGetValue(k.쓢쓧(), out item) &&
                    item.ValueChangingReason == SettingItemValueChangingReason.UserInput)
                {
                    UseCloseConfirmation = (bool)item.Value;
                }

                if (dict.TryGetValue(k.쓀쒝(), out item))
                {
                    if (item.Value is IList<SettingItem> stateCacheSettings)
                    {
                        stateCache.Settings = stateCacheSettings;
                    }
                }

                // Restoring needChangeWidthFlag tells the next AdjustWindowSizeByColumnsSizes call
                // that the window position already includes the OeWidth shift. The cast throws if
                // the stored value is not a bool.
                if (dict.TryGetValue(k.쓀쓦(), out item))
                {
                    needChangeWidthFlag = (bool)item.Value;
                }
            }

        }

        #endregion Settings

        #region Settings cycling

        private void MouseClickSwithSpreadHandler(ToolBarRendererBaseItem item)
        {
            // Only flips the property; the button's Checked state is updated by
            // DomControl_CollapseSpreadChanged when the control raises its event.
            domControl.CollapseSpread = !domControl.CollapseSpread;
        }

        /// <summary>
        /// Re-selects the combobox item matching the control's mode, or null if none matches, and
        /// calls BGisDirty on the toolbar renderer so the changed state is drawn. The null check
        /// covers events raised before the combobox exists.
        /// </summary>
        private void DomControl_AutocenteringModeChanged()
        {
            if (autoCenteringCombobox is not null)
            {
                autoCenteringCombobox.SelectedItem = autoCenteringCombobox.Items.FirstOrDefault(q => (AutoCenteringMode)q.Value == domControl.AutoCenteringMode);
            }

            ToolBarRenderer.BGisDirty();
        }

        /// <summary>
        /// Same pattern as the autocentering handler, matching on ImplicitOrderBookType.
        /// </summary>
        private void DomControl_BookTypeChanged()
        {
            if (bookTabeTypeCombobox is not null)
            {
                bookTabeTypeCombobox.SelectedItem = bookTabeTypeCombobox.Items.FirstOrDefault(q => (ImplicitOrderBookType)q.Value == domControl.BookType);
            }

            ToolBarRenderer.BGisDirty();
        }

        private void DomControl_CollapseSpreadChanged()
        {
            // Unlike the two handlers above, this one dereferences enabledCollapsedSpreadButton
            // without a null check.
            enabledCollapsedSpreadButton.Checked = domControl.CollapseSpread;

            ToolBarRenderer.BGisDirty();
        }

        #endregion Settings cycling

        #region Configure oe wind

        public override void UpdateSettings()
        {
            // After base settings are updated, PresentMultiLevelPanels checks whether the
            // control's time zone has changed since the last call.
            base.UpdateSettings();
            PresentMultiLevelPanels();
        }

        #endregion Configure oe wind

        #region technical

        public override void Dispose()
        {
            // Saves settings for the current symbol as SymbolController_ValueChanged does,
            // skipping this while termination is in progress. It then removes the two handlers
            // attached in Initialize before base disposal.
            if (CurrentSymbol is not null && PluginState != PluginState.TerminateInProgress)
            {
                settingsForSymbolCache[CurrentSymbol] = SettingsForSymbol;
            }

            if (ScalperControlBase is not null)
            {
                ScalperControlBase.IsMouseTradingLockedChanged -= MouseTradingLockedChanged;
                ScalperControlBase.IsKeyBoardTradingActiveChanged -= KeyBoardTradingActiveChanged;
            }

            base.Dispose();
        }

        #endregion technical

        #region new functionality

        #region containers logic

        /// <summary>
        /// represents timezone used for container
        /// </summary>
        private TradingPlatform.BusinessLayer.TimeZone containersTimezone;

        /// <summary>
        /// Refreshes timezone for container data calculation
        /// </summary>
        private void PresentMultiLevelPanels()
        {
            // Does nothing until domControl exists. The first call only records the control's time
            // zone. Later calls compare it using != and, when it differs, request a refresh of the
            // volume analysis columns and record the new zone. For example, with A stored and B
            // current, the columns refresh and B is stored; the next call with B does nothing.
            if (domControl is null)
            {
                return;
            }

            if (containersTimezone is null)
            {
                containersTimezone = domControl.CurrentTimeZone;
            }

            if (containersTimezone != domControl.CurrentTimeZone)
            {
                domControl.RequestRefreshVolumeAnalysisColumns();

                containersTimezone = domControl.CurrentTimeZone;
            }
        }

        #endregion containers logic

        private void ConfigureMultiLevelPanel()
        {
            // Create modal window on panel in order to set OE settings
            // set paramters for modal
            var height = 25; // default height
            // The editor is 125 by 25 and is centred over the control, 20 lower than the centre.
            // For a 400 by 600 control, x = 200 - 62.5 = 137.5, truncated to 137, and y = 300 -
            // 12.5 + 20 = 307.5, truncated to 307, before conversion to screen coordinates.
            var width = 125; // default width

            var location = domControl.PointToScreen((int)(domControl.Bounds.Width / 2d - width / 2d), (int)(domControl.Bounds.Height / 2d - height / 2d + 20d));

            var multiplexor = ScalperRendererBase.DisplayQuantityInLots ? (decimal)1 : (decimal)CurrentSymbol.LotSize; // calculate multiplexor from lot to qty or notional

            // The increment follows the display unit: LotStep when quantities are shown in lots,
            // otherwise NotionalValueStep. DecimalPlaces comes from that step's precision.
            var step = (double)(ScalperRendererBase.DisplayQuantityInLots ? (decimal)CurrentSymbol.LotStep : (decimal)CurrentSymbol.NotionalValueStep);

            // The editor works in displayed units. The starting value, minimum and maximum are
            // OeQuantity, MinLot and MaxLot multiplied by the multiplexor, all computed in decimal
            // and then converted to double.
            var settings = new SettingItemDouble(k.쓀쒂(), (double)((decimal)OeQuantity * multiplexor))
            {
                Minimum = (double)((decimal)CurrentSymbol.MinLot * multiplexor),
                Maximum = (double)((decimal)CurrentSymbol.MaxLot * multiplexor),
                Increment = step,
                DecimalPlaces = CoreMath.GetValuePrecision((decimal)step),
                UseTradingNumeric = true,
            };

            PluginParameters parameters = new PluginParameters();
            parameters.Add(k.쓀쓉(), settings);
            parameters.Add(k.쓀쒘(), location);
            parameters.Add(k.쓀쑿(), new Size(width, height));
            parameters.Add(k.쓀쒠(), false);
            // Converts the edited value back by dividing by the same multiplexor. For example,
            // with LotSize 100 and quantities not shown in lots, an entry of 250 sets OeQuantity
            // to 2.5. Values that are not doubles are ignored.
            parameters.Add(k.쓀쒯(), new Action<object>((val) =>
                {
                    if (val is double df)
                    {
                        var value = (decimal)df;

                        OeQuantity = (double)(value / multiplexor);
                    }
                }));

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = k.쓀쒩(),
                Parameters = parameters,
                CommandCallback = (plugin) =>
                {
                    // Edit mode is turned on once the editor plugin is open, and the window's
                    // visibility handler is attached to turn it off again.
                    domControl.InEditQuantityMode = true;

                    plugin.Window.VisibleChangedNative += QuantityEditorWindow_VisibleChanged;
                }
            });
        }

        private void QuantityEditorWindow_VisibleChanged(INativeWindow window)
        {
            // Any visibility change of the editor window ends edit mode, and the handler removes
            // itself so it runs at most once per opened editor.
            domControl.InEditQuantityMode = false;
            window.VisibleChangedNative -= QuantityEditorWindow_VisibleChanged;
        }

        #region hotkey actions

        /// <summary>
        /// Re-centres the ladder by resetting its scale; does nothing when domControl is null.
        /// </summary>
        void ILadderViewHotkeyCommands.CenterDom() => domControl?.ResetScale();

        /// <summary>
        /// Opens the quantity editor through Window.Invoke; does nothing when Window is null.
        /// </summary>
        void ILadderViewHotkeyCommands.OpenQuantityEditor() => Window?.Invoke(ConfigureMultiLevelPanel);

        void ILadderViewHotkeyCommands.PressOrderEntryQuantityButton(int index)
        {
            // Any exception from the quantity button call is logged and not rethrown, so a failing
            // quantity index does not escape the hotkey handler.
            try
            {
                this.InvokePredefinedQtyButton(index);
            }
            catch (Exception ex)
            {
                TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log(ex);
            }
        }

        public void ResetRecentBidAskCumulativeTradeSize()
        {
            // Resets recent cumulative size columns only for the BidAsk level type.
            domControl?.ResetRecentCumulativeSizeColumns(RecentCumulativeLevelType.BidAsk);
        }

        public void ResetLiquidityChanges()
        {
            // Resets liquidity changes for the BidAsk data type; the next method does the same for
            // the number of changes.
            domControl?.ResetLiquidityChanges(ScalperLiquidityChangesDataType.BidAsk);
        }

        public void ResetLiquidityNumberOfChanges()
        {
            domControl?.ResetLiquidityNumberOfChanges(ScalperLiquidityChangesDataType.BidAsk);
        }

        void ILadderViewHotkeyCommands.ToggleOrderEntry() => ShowOe = !ShowOe;

        /// <summary>
        /// Stores the triggering hotkey before toggling, so OnKeyUp can end reduce-only mode when
        /// that hotkey is released. Pressing it again while the mode is on also turns it off.
        /// </summary>
        void ILadderViewHotkeyCommands.ToggleReduceOnly(TradingPlatform.PresentationLayer.Plugins.Hotkeys.HotkeyInformation hotkey)
        {
            activeReduceOnlyHotkey = hotkey;
            domControl.ReduceOnlyMode = !domControl.ReduceOnlyMode;
        }

        void ILadderViewHotkeyCommands.ToggleTableOnlyView()
        {
            // This handler toggles between two states. When a saved state exists, each element
            // whose saved flag is true is shown again and the cache is then cleared through Reset.
            // Otherwise the current flags are stored and every element is hidden.
            if (stateCache.HasSavedState)
            {
                // Only flags saved as true cause an element to be shown. An element saved as
                // hidden is left as it currently is, so anything the user turned on while in
                // table-only view stays on.
                if (stateCache.ShowOE)
                {
                    ShowOe = true;
                }

                if (stateCache.ShowBottomTotalBar)
                {
                    domControl.ShowTotalBar = true;
                }

                if (stateCache.ShowLevel1ToolBar)
                {
                    Level1PanelVisible = true;
                }

                if (stateCache.ShowTableHeader)
                {
                    domControl.ShowTableHeader = true;
                }

                if (stateCache.ShowTopToolBar)
                {
                    ShowToolbar = true;
                }

                if (stateCache.ShowPositionBar)
                {
                    domControl.ShowPositionBar = true;
                }

                if (stateCache.DayMapVisible)
                {
                    domControl.DayMapVisible = true;
                }

                stateCache.Reset();
            }
            else
            {
                // The saved flags are part of the hidden settings group, so a panel saved in
                // table-only view can restore its elements after a reload.
                stateCache.Save(ShowOe, domControl.ShowTotalBar, Level1PanelVisible, ShowToolbar, domControl.ShowTableHeader, domControl.ShowPositionBar, domControl.DayMapVisible);

                ShowOe = false;
                domControl.ShowTotalBar = false;
                Level1PanelVisible = false;
                domControl.ShowTableHeader = false;
                ShowToolbar = false;
                domControl.ShowPositionBar = false;
                domControl.DayMapVisible = false;
            }
        }

        void ILadderViewHotkeyCommands.ResetVolumeAnalysis()
        {
            // Resets the control's volume analysis; the next hotkey command calls the matching
            // restore method on the same control.
            domControl.ResetVolumeAnalysis();
        }

        void ILadderViewHotkeyCommands.RestoreVolumeAnalysis()
        {
            domControl.RestoreVolumeAnalysis();
        }

        /// <summary>
        /// Refresh and reload map to two separate control requests, refresh also being what a time
        /// zone change triggers in PresentMultiLevelPanels.
        /// </summary>
        public void RefreshHistory() => domControl.RequestRefreshVolumeAnalysisColumns();

        public void ReloadHistory() => domControl.RequestReloadhVolumeAnalysisColumns();

        #endregion hotkey actions

        public void Autocenter()
        {
            // ScalperControlBase is the same object as domControl after Initialize. The scale is
            // reset first and the buffer redrawn afterwards, and both calls are skipped while it
            // is null.
            ScalperControlBase?.ResetScale();
            ScalperControlBase?.RedrawBuffer();
        }

        public void FitAllColumnsWidth()
        {
            // Asks the control to fit every column's width; does nothing before Initialize has
            // created domControl.
            domControl?.FitAllColumnsWidth();
        }

        #endregion new functionality
    }
}
