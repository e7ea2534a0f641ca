/*
 * Runs a market-depth ladder panel on top of the shared scalper-like panel base. GetInfo tells the
 * host how to list and open the panel. Initialize creates the MarketDepthControl that draws the
 * ladder and hooks up its context-menu, theme and trading-state events, and Dispose detaches the
 * menu-ready and trading-state handlers before base cleanup. The other overrides keep the control
 * in step with application settings, layout, symbol changes and language changes, sort the
 * settings into visual groups, and build the right-click menu on demand. A static list holds the
 * hotkeys the panel accepts.
 */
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
using TradingPlatform.PresentationLayer.Renderers.Scalper.Controls;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using static LadderViewPanelPlugins.Hotkeys;

namespace LadderViewPanelPlugins
{
    public partial class MarketDepthPanel : ScalperLikePanelBase, IVerticalRegression, ILadderViewPanel
    {
        /// <summary>
        /// Builds the descriptor the host uses to register the panel under the summary-panels
        /// group; the two custom properties mark it as supporting both keyboard and mouse trading.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            var windowParameters = NativeWindowParameters.Panel;
            windowParameters.AllowDrop = true;
            windowParameters.BrowserUsageType = BrowserUsageType.Static;

            return new PluginInfo()
            {
                Name = LadderViewConstants.MarketDepthPanelName,
                Title = loc.key(LadderViewConstants.MarketDepth),
                ShortName = LadderViewConstants.MarketDepthPanel,
                Group = PluginGroup.SummaryPanels,
                FolderName = LadderViewConstants.Types,
                TemplateName = LadderViewConstants.MarketDepthPanelTemplate,
                IconName = LadderViewConstants.MarketDepthPanelIcon,
                SortIndex = 40,
                WindowParameters = windowParameters,
                HelpURL = LadderViewConstants.MarketDepthPanelHelpLink,
                CustomProperties = new Dictionary<string, object>
                {
                    { PluginCustomPropertiesKeys.SupportsKeyboardTrading, true },
                    { PluginCustomPropertiesKeys.SupportsMouseTrading, true }
                }
            };
        }

        /// <summary>
        /// Width is always two units. Height starts at two units and gets a third only if two fall
        /// below 420. For example, a unit height of 200 gives 400, so the panel uses 3 rows and
        /// 600; a unit height of 250 gives 500 and stays at 2 rows. Only one row is ever added, so
        /// a unit height of 100 still ends at 300.
        /// </summary>
        public override Size DefaultSize
        {
            get
            {
                var rows = 2;
                if (UnitSize.Height * rows < 420)
                    rows++;

                return new Size(UnitSize.Width * 2, UnitSize.Height * rows);
            }
        }

        /// <summary>
        /// Supplies the market-depth constant as the sending source for orders placed from this
        /// panel.
        /// </summary>
        protected override string OESendingSource
        {
            get
            {
                return LadderViewConstants.MarketDepthSendingSource;
            }
        }
       
        public override void Initialize()
        {
            // The base runs first; the code below reads Window, FormattedValueProvider and the
            // toolbar controllers through it.
            base.Initialize();

            //ScalperControlBase
            ScalperControlBase = new MarketDepthControl(Window.CreateRenderingControl(LadderViewConstants.MarketDepthPanel), this, FormattedValueProvider);
            // The control is built on a rendering surface taken from the host window and given
            // this panel and the value formatter; it has to exist before any of the handlers below
            // can be attached.
            ScalperControlBase.Initialize();
            // The menu is not stored: each right-click asks OnLoadContextMenuItemsRequested for a
            // fresh item list, and the control raises ContextMenuReady when it should be shown.
            ScalperControlBase.ContextMenuRequested += OnLoadContextMenuItemsRequested;
            ((IRenderer)ScalperControlBase).ContextMenuReady += ShowContextMenu;


            // The toolbar toggles are set from the control's current state before the change
            // events are subscribed, so they start in sync; later changes reach them through the
            // two handlers below.
            LockMouseTradingButtonViewController.Checked = ScalperControlBase.IsTradingAllowed;
            enabledKeyBoardTradingButtonItem.Checked = ScalperControlBase.IsKeyBoardTradingActive;

            ScalperControlBase.IsMouseTradingLockedChanged += MouseTradingLockedChanged;
            ScalperControlBase.IsKeyBoardTradingActiveChanged += KeyBoardTradingActiveChanged;
            ((IRenderer)ScalperControlBase).OnThemeChanged();

            // The title includes the current symbol; UpdateTitle refreshes it after symbol changes
            // and relocalization.
            CustomPluginTitle = new SymbolInPluginTitle(this);
        }

        public override void Dispose()
        {
            // The null check lets Dispose run even if Initialize never created the control.
            if (ScalperControlBase != null)
            {
                ((IRenderer)ScalperControlBase).ContextMenuReady -= ShowContextMenu;
                ScalperControlBase.IsMouseTradingLockedChanged -= MouseTradingLockedChanged;
                ScalperControlBase.IsKeyBoardTradingActiveChanged -= KeyBoardTradingActiveChanged;
            }

            base.Dispose();
        }

        public override void UpdateSettings()
        {
            base.UpdateSettings();

            var getSetting = Application.Instance.Settings.GetSettingValue(LadderViewConstants.AbbreviateVolumes);
            // The cast expects the setting to hold a bool; a null or non-bool value throws here,
            // before the control is touched.
            var abbreviateVolumes = (bool) getSetting;

            ScalperControlBase.AbbreviateVolumes = abbreviateVolumes;
            // The buffer is redrawn at once so volumes switch between abbreviated and full form
            // without waiting for the next data update.
            ScalperControlBase.RedrawBuffer();
        }
        
        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();
            // Toolbar visibility is copied onto the symbol selector; the null check covers layout
            // passes that run before the selector exists.
            if (SymbolController != null)
                SymbolController.Visible = ShowToolbar;
        }

        public override void ProcessSettingsVisualGroups(IList<SettingItem> settings)
        {
            base.ProcessSettingsVisualGroups(settings);

            // Five visual groups are created, and each ApplyVisualGroup call below moves the
            // setting found at the given name path into one of them.
            var mainSettings = new SettingItemVisualGroup(loc._(LadderViewConstants.MainSettings), 10, null);
            var layersSettings = new SettingItemVisualGroup(loc._(LadderViewConstants.LayersSettings), 13, null);
            var ordersSettings = new SettingItemVisualGroup(loc._(LadderViewConstants.OrdersSettings), 20, null);
            var limitOrderSettings = new SettingItemVisualGroup(loc._(LadderViewConstants.LimitOrderSettings), 30, null);
            var indicatorsSettings = new SettingItemVisualGroup(loc._(LadderViewConstants.IndicatorsSettings), 40, null);


            //Orders
            settings.ApplyVisualGroup(ordersSettings, LadderViewConstants.CommonGroup);
            // The whole Common group goes under orders; the later call with the CommonGroup,
            // GeneralGroup path moves only that general child into main settings.
            settings.ApplyVisualGroup(ordersSettings, LadderViewConstants.POGroup);
            settings.ApplyVisualGroup(ordersSettings, LadderViewConstants.PCGroup);

            settings.ApplyVisualGroup(limitOrderSettings, LadderViewConstants.LimitOrdersGroup);
            
            //Common
            settings.ApplyVisualGroup(mainSettings, LadderViewConstants.CommonGroup, LadderViewConstants.GeneralGroup);

            //MarketDepth
            settings.ApplyVisualGroup(mainSettings, LadderViewConstants.MarketDepthGroup);

            // Only the general and visual parts of the volume-profile settings go into main
            // settings; its depth and per-symbol items get the separate visibility handling at the
            // end.
            settings.ApplyVisualGroup(mainSettings, LadderViewConstants.VolumeProfileSettings, LadderViewConstants.VPGeneralGroup);
            settings.ApplyVisualGroup(mainSettings, LadderViewConstants.VolumeProfileSettings, LadderViewConstants.VPVisualGroup);
            settings.ApplyVisualGroup(mainSettings, LadderViewConstants.OrderOverlayGroup);

            //Layers
            settings.ApplyVisualGroup(layersSettings, LadderViewConstants.ADR);
            settings.ApplyVisualGroup(layersSettings, LadderViewConstants.VDR);
            settings.ApplyVisualGroup(layersSettings, LadderViewConstants.VolumeProfile);
            // Every volume-profile column gets its own settings block, reached by VolumeProfile,
            // then VPColumns, then the column name, then its group name. All of them are placed
            // under Layers, so a new column needs a matching line here.
            settings.ApplyVisualGroup(layersSettings, LadderViewConstants.VolumeProfile, LadderViewConstants.VPColumns);
            settings.ApplyVisualGroup(layersSettings, LadderViewConstants.VolumeProfile, LadderViewConstants.VPColumns, LadderViewConstants.IndicatorPrice, LadderViewConstants.IndPriceGroup);
            settings.ApplyVisualGroup(layersSettings, LadderViewConstants.VolumeProfile, LadderViewConstants.VPColumns, LadderViewConstants.Volumes, LadderViewConstants.VolumesGroup);
            settings.ApplyVisualGroup(layersSettings, LadderViewConstants.VolumeProfile, LadderViewConstants.VPColumns, LadderViewConstants.VolumeDetailed, LadderViewConstants.VolDetailedGroup);
            settings.ApplyVisualGroup(layersSettings, LadderViewConstants.VolumeProfile, LadderViewConstants.VPColumns, LadderViewConstants.Delta, LadderViewConstants.DeltaGroup);
            settings.ApplyVisualGroup(layersSettings, LadderViewConstants.VolumeProfile, LadderViewConstants.VPColumns, LadderViewConstants.DeltaPercentage, LadderViewConstants.DeltaPercentageGroup);
            settings.ApplyVisualGroup(layersSettings, LadderViewConstants.VolumeProfile, LadderViewConstants.VPColumns, LadderViewConstants.BidAsk, LadderViewConstants.BidAskGroup);
            settings.ApplyVisualGroup(layersSettings, LadderViewConstants.VolumeProfile, LadderViewConstants.VPColumns, LadderViewConstants.VolumeProfileColumn, LadderViewConstants.VolumeProfileGroup);
            settings.ApplyVisualGroup(layersSettings, LadderViewConstants.VolumeProfile, LadderViewConstants.VPColumns, LadderViewConstants.Trades, LadderViewConstants.TradesGroup);
            settings.ApplyVisualGroup(layersSettings, LadderViewConstants.VolumeProfile, LadderViewConstants.VPColumns, LadderViewConstants.VPCVWAP, LadderViewConstants.VPCVWAPGroup);
            settings.ApplyVisualGroup(layersSettings, LadderViewConstants.VolumeProfile, LadderViewConstants.VPColumns, LadderViewConstants.VWAP, LadderViewConstants.VWAPGroup);
            settings.ApplyVisualGroup(layersSettings, LadderViewConstants.VolumeProfile, LadderViewConstants.VPColumns, LadderViewConstants.POI, LadderViewConstants.POIGroup);
            settings.ApplyVisualGroup(layersSettings, LadderViewConstants.VolumeProfile, LadderViewConstants.VPColumns, LadderViewConstants.BuyVolume, LadderViewConstants.BuyVolumeGroup);
            settings.ApplyVisualGroup(layersSettings, LadderViewConstants.VolumeProfile, LadderViewConstants.VPColumns, LadderViewConstants.SellVolume, LadderViewConstants.SellVolumeGroup);
            settings.ApplyVisualGroup(layersSettings, LadderViewConstants.VolumeProfile, LadderViewConstants.VPColumns, LadderViewConstants.AverageTradeSize, LadderViewConstants.AverageTradeSizeGroup);
            settings.ApplyVisualGroup(layersSettings, LadderViewConstants.VolumeProfile, LadderViewConstants.VPColumns, LadderViewConstants.MaxTradeSize, LadderViewConstants.MaxTradeSizeGroup);

            //Indicators
            settings.ApplyVisualGroup(indicatorsSettings, LadderViewConstants.HistogramsSettings);

            // GetItemByPath returns null when the item is absent, so each lookup is checked before
            // its visibility is changed to Simple.
            var depths = settings.GetItemByPath(LadderViewConstants.VolumeProfileSettings, LadderViewConstants.VPDepths);
            if (depths != null)
                depths.VisibilityMode = VisibilityMode.Simple;

            var VPPerSymbol = settings.GetItemByPath(LadderViewConstants.VolumeProfileSettings, LadderViewConstants.VPPerSymbol);
            if (VPPerSymbol != null)
                VPPerSymbol.VisibilityMode = VisibilityMode.Simple;
        }
        /// <summary>
        /// The base handles the symbol switch first, then the title is rebuilt to show the new
        /// symbol.
        /// </summary>
        protected override void SymbolController_ValueChanged()
        {
            base.SymbolController_ValueChanged();
            UpdateTitle();
        }
        public override void Localize()
        {
            base.Localize();
            // The control is relocalized along with the panel, and the title is rebuilt so every
            // visible text follows the new language.
            ScalperControlBase.Localize();
            UpdateTitle();
        }
        
        /// <summary>
        /// Builds the menu from scratch on every request and ignores the mouse arguments. The order
        /// is: symbol lookup, a separator, an optional expiration submenu with its own separator,
        /// another separator, the panel-visibility submenu, and the settings entry.
        /// </summary>
        private IEnumerable<NativeMenuItem> OnLoadContextMenuItemsRequested(ScalperMouseNativeEventArgs _)
        {
            var menuItems = new List<NativeMenuItem>();

            //Symbol
            menuItems.Add(new NativeMenuItem()
            {
                Text = loc._(LadderViewConstants.SelectSymbol),
                Action = (item) => SymbolController.ShowLookup(),
            });

            menuItems.Add(new NativeMenuSeparator());

            // The expiration submenu appears only for symbols that allow rollover. Its children
            // are built lazily by ItemsInitizalizationFunc, so the rollover list is fetched only
            // when the submenu opens; if the list is null, the submenu has no children.
            if (CurrentSymbol.IsAllowedForRollover())
            {
                menuItems.Add(new NativeMenuItem()
                {
                    Text = loc._(LadderViewConstants.ChangeExpiration),
                    ItemsInitizalizationFunc = () =>
                    {
                        var symbols = Core.Instance.GetSymbolsForRollover(CurrentSymbol);
                        if (symbols == null) return null;
                        return symbols.Select(symbol =>
                        {
                            // Each contract is labelled with its name and its expiration as
                            // dd/MM/yy. The current symbol is shown but disabled, so the panel
                            // cannot roll over to itself. Clicking an entry maps the current
                            // symbol to the chosen one and calls Rollover with no cancellation.
                            return new NativeMenuItem()
                            {
                                Text = $"{symbol.Name} [{symbol.ExpirationDate:dd/MM/yy}]",
                                Enabled = !symbol.Equals(CurrentSymbol),
                                Action = (item) =>
                                {
                                    Rollover(new RolloverParameters()
                                    {
                                        SymbolsMap = new Dictionary<Symbol, Symbol>() { { this.CurrentSymbol, symbol} }
                                    }, CancellationToken.None);
                                }
                            };
                        }).ToList();
                    }
                });

                menuItems.Add(new NativeMenuSeparator());
            }

            //Separator
            menuItems.Add(new NativeMenuSeparator());

            //Settings

            menuItems.Add(new NativeMenuItem()
            {
                Text = loc._(LadderViewConstants.MainSettings),
                Items = new List<NativeMenuItem>()
                {
                    new NativeMenuItem()
                    {
                        // The order-entry item is checked only when its toolbar button is on and
                        // trading is allowed, and it is disabled while trading is not allowed.
                        // Like its siblings, it flips a panel property and closes the menu on
                        // click.
                        Text = loc._(LadderViewConstants.OrderEntryPanel),
                        IsCheckable = true,
                        Checked = ShowOeBtnController.Checked && ScalperControlBase.IsTradingAllowed,
                        Enabled = ScalperControlBase.IsTradingAllowed,
                        ClickType = NativeMenuClickType.HideMenu,
                        Action = (item) => ShowOe = !ShowOe
                    },
                    new NativeMenuItem()
                    {
                        Text = loc._(LadderViewConstants.LimitOrdersPanel),
                        IsCheckable = true,
                        Checked = ShowTsBtnController.Checked,
                        ClickType = NativeMenuClickType.HideMenu,
                        Action = (item) => ShowTS = !ShowTS
                    },
                    new NativeMenuItem()
                    {
                        Text = loc._(LadderViewConstants.ToolbarContextMenu),
                        IsCheckable = true,
                        Checked = ShowToolbar,
                        ClickType = NativeMenuClickType.HideMenu,
                        Action = (item) => ShowToolbar = !ShowToolbar
                    },
                    new NativeMenuItem()
                    {
                        Text = loc._(LadderViewConstants.Level1Panel),
                        IsCheckable = true,
                        Checked = Level1PanelVisible,
                        ClickType = NativeMenuClickType.HideMenu,
                        Action = (item) => Level1PanelVisible = !Level1PanelVisible
                    }
                }
            });

            //Settings
            menuItems.Add(new NativeMenuItem()
            {
                Text = loc._(LadderViewConstants.SettingsContextMenu),
                Action = (item) => { ShowPanelSettings(LadderViewConstants.MainSettings, null); }
            });

            return menuItems;
        }


        #region Hotkeys

        /// <summary>
        /// Built once when the type is first used, from 24 hotkey factories imported through the
        /// using static for Hotkeys; these are the hotkeys the panel exposes for keyboard trading,
        /// order-entry quantity and flatten/reverse actions.
        /// </summary>
        public static List<Hotkey> Hotkeys { get; } = new List<Hotkey>
        {
            SetBuyLimitOrderHotkey.GetHotkey(),
            BuyMarketHotkey.GetHotkey(),
            BuyBracketHotkey.GetHotkey(),
            CancelAllHotkey.GetHotkey(),
            CenterPriceHotkey.GetHotkey(),
            RiskProfileHotkey.GetHotkey(),
            SetSellLimitOrderHotkey.GetHotkey(),
            SellMarketHotkey.GetHotkey(),
            SellBracketHotkey.GetHotkey(),
            TriggerFlattenGoFlatPosition.GetHotkey(),
            TriggerFlattenGoneFlatAnyPosition.GetHotkey(),
            TriggerFlattenReverseAnyPosition.GetHotkey(),
            TriggerFlattenReversePosition.GetHotkey(),
            TriggerFlattenTips.GetHotkey(),
            FocusOrderEntry.GetHotkey(),
            RefreshOrderEntry.GetHotkey(),
            DisableMouseTrading.GetHotkey(),
            EnableKeyboardTrading.GetHotkey(),
            AddQuantityToOrderEntry.GetHotkey(),
            ResetOrderEntryQuantity.GetHotkey(),
            SubtractQuantityFromOrderEntry.GetHotkey(),
            XPlusOrderEntryQuantity.GetHotkey(),
            NPlusOrderEntryQuantity.GetHotkey(),
            NPlus2OrderEntryQuantity.GetHotkey()
        };

        #endregion
    }
}
