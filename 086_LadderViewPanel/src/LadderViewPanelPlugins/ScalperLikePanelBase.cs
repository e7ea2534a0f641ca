/*
 * Hosts a scalper ladder control inside a plugin window and attaches two child plugins to it: an
 * order table ("OrderTablePlugin") and an embedded time and sales panel
 * ("ScalperTimeSalesEmbedded"). Initialize builds the grid, toolbar and level1 bar; once the
 * plugin reaches the Loaded state, OnPluginStateChanged either creates fresh child plugins or
 * leaves them to OnAsyncTimer, which looks up saved child ids until the restore callbacks clear
 * them. The symbol, account, quantity and trading lock are shared with the order table through its
 * shared properties and events, and keyboard shortcuts are forwarded to it as string commands.
 * OnLayoutUpdated recomputes every margin from the visibility flags (ShowOe, ShowTS, ShowToolbar,
 * level1 bar) and is rerun on the window thread after each change. Settings round-trips all of
 * this state, including the child plugins' own settings and their ids.
 */
namespace LadderViewPanelPlugins
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Text;
	using System.Linq;

	using TradingPlatform.BusinessLayer;
	using TradingPlatform.BusinessLayer.Utils;
	using TradingPlatform.PresentationLayer.Plugins;
	using TradingPlatform.PresentationLayer.Plugins.Renderers;
	using TradingPlatform.PresentationLayer.Plugins.Resources;
	using TradingPlatform.PresentationLayer.Plugins.Resources.Icons.enums;
	using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
	using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
	using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
	using TradingPlatform.PresentationLayer.Plugins.Services.SymbolsMapping;
	using TradingPlatform.PresentationLayer.Renderers.CaptionToolbar;
	using TradingPlatform.PresentationLayer.Renderers.Chart;
	using TradingPlatform.PresentationLayer.Renderers.Level1Bar;
	using TradingPlatform.PresentationLayer.Renderers.LadderView;
	using TradingPlatform.PresentationLayer.Renderers.Scalper;
	using TradingPlatform.PresentationLayer.Renderers.Toolbar;

	using Application = TradingPlatform.PresentationLayer.Plugins.Application;
	using EventArgs = System.EventArgs;

	/// <summary>
	/// Base panel for scalper-style plugins; subclasses supply ScalperControlBase, which most
	/// members here use without a null check, so it must be assigned before Initialize and Populate
	/// run.
	/// </summary>
	public class ScalperLikePanelBase : Plugin, IGetOrderParameters, ISymbolsMappingDependency, ILinkable, ILinkingArgumentProvider, ILinkingArgumentHandler, IKeyboardTradingActions
	{
		protected ToolBarRenderer ToolBarRenderer;

		protected ScalperControlBase ScalperControlBase;

		protected ToolBarRendererSymbolItem SymbolController;

		public IFormattedValueProvider FormattedValueProvider { get; private set; }

		protected ToolBarRendererButtonItem LockMouseTradingButtonViewController;

		protected ToolBarRendererButtonItem enabledKeyBoardTradingButtonItem;

		protected ToolBarRendererButtonItem ShowOeBtnController;

		protected ToolBarRendererButtonItem ShowTsBtnController;

		protected Level1BarManager level1BarManager;

		protected INativeControl verticalSplitter;

		/// <summary>
		/// Read-only and never assigned here, so OESendingSource returns null unless a subclass
		/// overrides it.
		/// </summary>
		private readonly string m_oeSendingSource;

		/// <summary>
		/// Tracks data latency for the current symbol; its state changes are turned into
		/// UpdateDelayState calls.
		/// </summary>
		private DataLatencyObserver m_pnlLatencyObserver;

		/// <summary>
		/// The attached order table plugin, or null until OnOePluginResolved runs.
		/// </summary>
		private IPlugin m_plugin;

		/// <summary>
		/// Order table settings loaded before the plugin existed; applied in OnOePluginResolved.
		/// </summary>
		private IList<SettingItem> m_oeWindowSavedSettings;

		/// <summary>
		/// Backing field of ShowOe, also read directly by OnLayoutUpdated when choosing the scalper
		/// margins.
		/// </summary>
		private bool m_orderEntrySettingSaved;

		/// <summary>
		/// Quantity cached by the OeQuantity setter; pushed into the order table on attach only
		/// when it is non-zero.
		/// </summary>
		private double m_OrderEntryQuantity;

		/// <summary>
		/// Lock state cached by the OeIsTradingLocked setter so that it can be replayed into an
		/// order table attached later.
		/// </summary>
		private bool m_ordertableTradingLocked;

		protected IPlugin tsPlugin;

		/// <summary>
		/// Time and sales settings loaded before the child plugin existed; applied in OnTsResolved.
		/// </summary>
		private IList<SettingItem> m_tsWindowSavedSettings;

		private bool m_TSsWindowVisible_saved;

		private Symbol m_CurrentSymbol;

		public override Symbol CurrentSymbol
		{
			get => m_CurrentSymbol;
			// The field is always stored first, so the getter reflects the value even before
			// Initialize has created SymbolController.
			set
			{
				m_CurrentSymbol = value;

				if (SymbolController == null)
					return;

				// An unchanged symbol is not pushed again, except for CryptoFutures symbols, which
				// are always reassigned to the toolbar item.
				if (SymbolController.CurrentSymbol == value && SymbolController.CurrentSymbol.SymbolType != SymbolType.CryptoFutures)
					return;

				// Pushes the symbol into the toolbar item, the same item whose ValueChanged event
				// is handled by SymbolController_ValueChanged.
				SymbolController.CurrentSymbol = value;

				if (m_pnlLatencyObserver != null)
					m_pnlLatencyObserver.CurrentSymbol = value;
			}
		}

		private Account m_currentAccount;

		public override Account CurrentAccount
		{
			// Falls back to the order table's own account when none has been set on this panel.
			get => m_currentAccount ?? (m_plugin as ICurrentAccount)?.CurrentAccount;
			// Mirrors the account into the order table and the scalper control, re-evaluates the
			// trading buttons, then publishes the account to linked panels.
			set
			{
				m_currentAccount = value;

				if (m_plugin is ICurrentAccount plugin)
					plugin.CurrentAccount = value;

				ScalperControlBase.Account = value;
				EnableDisableTrading();

				this.PublishLinking(LinkingScope.Account, CurrentAccount);
			}
		}

		protected bool Level1PanelVisible
		{
			get => level1BarManager.Visible;

			set
			{
				// Changes the layout, so margins are recomputed on the window thread.
				level1BarManager.Visible = value;
				Window.Invoke(OnLayoutUpdated);
			}
		}

		private bool m_ShowToolbar = true;

		protected bool ShowToolbar
		{
			get => m_ShowToolbar;
			set
			{
				// Returning early on an unchanged value avoids a layout pass on every settings
				// load.
				if (m_ShowToolbar == value)
					return;

				m_ShowToolbar = value;

				if (ToolBarRenderer != null)
					ToolBarRenderer.Visible = value;

				Window.Invoke(OnLayoutUpdated);
			}
		}

		/// <summary>
		/// Sent to the order table as its "OESendingSource" shared property when it is attached.
		/// </summary>
		protected virtual string OESendingSource => m_oeSendingSource;

		public string PluginShortName => PluginInfo?.ShortName;

		public override IList<SettingItem> Settings
		{
			get
			{
				// Builds the full saved state: the panel's own items, then the scalper control,
				// format, level1 bar and child plugin groups, plus a hidden width factor.
				var settings = base.Settings;

				// Save & Restore OE Tabl Panel GUID
				string oeId = null;
				// A child id that is still waiting to be restored is saved as-is, so saving before
				// the child is reattached does not lose the link to it.
				if (m_plugin != null)
				{
					oeId = m_plugin.ID;
				}
				else if (!string.IsNullOrEmpty(RestoreOeId))
				{
					oeId = RestoreOeId;
				}

				settings.Add(new SettingItemString("OETablGuid", oeId) { VisibilityMode = VisibilityMode.HiddenExtended });

				// The order table switch is visible only while the scalper control allows trading;
				// otherwise it stays in the saved data but is hidden.
				settings.Add(new SettingItemBoolean("Toolbar.OESwitch", ShowOe) { Text = loc._("Show Order Entry Table"), VisibilityMode = ScalperControlBase.IsTradingAllowed ? VisibilityMode.Default : VisibilityMode.HiddenExtended, SortIndex = 10 });

				// Save & Restore TS-Trader Plugin Panel GUID
				string tsId = null;
				if (tsPlugin != null)
				{
					tsId = tsPlugin.ID;
				}
				else if (!string.IsNullOrEmpty(TSPluginRestoreId))
				{
					tsId = TSPluginRestoreId;
				}

				settings.Add(new SettingItemString("TSTraderPanelGuid", tsId) { VisibilityMode = VisibilityMode.HiddenExtended });

				settings.Add(new SettingItemBoolean("Toolbar.TSSwitch", ShowTS) { Text = loc._("Show Trading & Signals"), SortIndex = 51 });

				if (ScalperControlBase != null)
					settings.AddRange(ScalperControlBase.Settings);

				settings.Add(new SettingItemBoolean("Toolbar.Switch", ShowToolbar) { Text = loc._("Show Toolbar"), SortIndex = 50 });
				settings.Add(new SettingItemDouble("Toolbar.OeQuantity", OeQuantity) { VisibilityMode = VisibilityMode.HiddenExtended, SortIndex = 70 });

				settings.Add(new SettingItemGroup("Format", FormattedValueProvider.GetSettings(10)));

				// Each visible order table setting that has no relation yet is tied to the
				// Toolbar.OESwitch item, so the switch governs the whole group in the settings UI.
				if (m_plugin != null)
				{
					var otSettings = m_plugin.Settings;
					var pluginSettings = new SettingItemRelationEnability("Toolbar.OESwitch", true);
					var expandedSettings = otSettings.ExpandGroups();
					if (expandedSettings != null)
					{
						foreach (var settingItem in expandedSettings)
						{
							if (settingItem.VisibilityMode == VisibilityMode.Default && settingItem.Relation == null)
							{
								settingItem.Relation = pluginSettings;
							}
						}
					}

					settings.Add(new SettingItemGroup("Order Table Settings", otSettings));
				}

				// Any exception from the time and sales settings is swallowed, and the group is
				// then left out.
				try
				{
					if (tsPlugin != null)
						settings.Add(new SettingItemGroup("TSTrader Panel", tsPlugin.Settings) { VisibilityMode = VisibilityMode.HiddenExtended });
				}
				catch
				{
				}

				settings.Add(new SettingItemGroup("Level1Bar", level1BarManager.Settings));

				try
				{
					// The ratio of the order table plus the scalper width to the time and sales
					// width, e.g. (113 + 287) / 200 = 2.0. If either child plugin is absent the
					// computation throws and the Factor item is not added.
					var factor = 2.0;

					factor = (m_plugin.Window.Size.Width + ScalperControlBase.Width) / (double)tsPlugin.Window.Size.Width;

					settings.Add(new SettingItemDouble("Factor", factor) { VisibilityMode = VisibilityMode.HiddenExtended });
				}
				catch
				{
				}

				return settings;
			}
			set
			{
				// Base settings are applied first so that CurrentAccount is available; the scalper
				// control's account is replaced when it has none or its name differs.
				try
				{
					base.Settings = value;

					if (ScalperControlBase.Account == null || (CurrentAccount != null && CurrentAccount.Name != ScalperControlBase.Account.Name))
						ScalperControlBase.Account = CurrentAccount;
				}
				catch (Exception ex)
				{
					Core.Instance.Loggers.Log(ex);
				}

				try
				{
					ScalperControlBase.Settings = value;
				}
				catch (Exception ex)
				{
					Core.Instance.Loggers.Log(ex);
				}

				// The remaining items are looked up by name, so any of them can be missing from
				// older or partial settings.
				var settingsHolder = new SettingsHolder(value);

				// Stored ids are not resolved here; OnAsyncTimer picks them up once the plugin
				// state is past Loaded.
				if (settingsHolder.TryGetValue("OETablGuid", out SettingItem idItem))
				{
					RestoreOeId = (string)idItem.Value;
				}

				if (settingsHolder.TryGetValue("TSTraderPanelGuid", out idItem))
				{
					TSPluginRestoreId = (string)idItem.Value;
				}

				if (settingsHolder.TryGetValue("Format", out SettingItem item))
				{
					if (item?.Value is IList<SettingItem> fmt)
					{
						FormattedValueProvider.Settings = fmt;
					}
				}

				if (settingsHolder.TryGetValue("Toolbar.OESwitch", out item))
				{
					ShowOe = (bool)item.Value;
				}

				if (settingsHolder.TryGetValue("Toolbar.TSSwitch", out item))
				{
					ShowTS = (bool)item.Value;
				}

				if (settingsHolder.TryGetValue("Toolbar.Switch", out item))
				{
					ShowToolbar = (bool)item.Value;
				}

				if (settingsHolder.TryGetValue("Toolbar.OeQuantity", out item))
				{
					// Goes through the OeQuantity setter, which caches the value for a later
					// attach and also forwards it to an already attached order table.
					OeQuantity = (double)item.Value;
				}

				if (settingsHolder.TryGetValue("Order Table Settings", out item))
				{
					if (item.Value is IList<SettingItem> otSettings)
					{
						// Without an attached order table the settings are kept and applied in
						// OnOePluginResolved.
						if (m_plugin == null)
						{
							m_oeWindowSavedSettings = otSettings;
						}
						else
						{
							m_plugin.Settings = otSettings;

							// A saved alignment or width changes the order table's placement, so
							// the layout is refreshed.
							if (otSettings.GetItemByName("Toolbar.Alignment") != null || otSettings.GetItemByName("Width") != null) // oe snapping restore
								Window.Invoke(OnLayoutUpdated);
						}
					}
				}

				if (settingsHolder.TryGetValue("TSTrader Panel", out item))
				{
					if (item.Value is IList<SettingItem> tsSettings)
					{
						if (tsPlugin == null)
						{
							m_tsWindowSavedSettings = tsSettings;
						}

						else
						{
							tsPlugin.Settings = tsSettings;
						}
					}
				}

				if (settingsHolder.TryGetValue("Level1Bar", out item))
				{
					if (item.Value is IList<SettingItem> settings)
					{
						level1BarManager.Settings = settings;
						Window.Invoke(OnLayoutUpdated);
					}
				}

				try
				{

					// The factor sets the width of the order table column; see Resize.
					if (value.GetItemByName("Factor") is SettingItemDouble factor)
					{
						Resize((double)factor.Value);
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Layout settings drop the child plugin ids, so a panel restored from them finds no
		/// RestoreOeId or TSPluginRestoreId and creates its own fresh child plugins.
		/// </summary>
		public override IList<SettingItem> SettingsToLayout
		{
			get
			{
				var settingsByName = new Dictionary<string, SettingItem>(new SettingsHolder(base.SettingsToLayout));
				settingsByName.Remove("OETablGuid");
				settingsByName.Remove("TSTraderPanelGuid");

				return settingsByName.Values.ToList();
			}
		}

		/// <summary>
		/// Same removal as SettingsToLayout, so a duplicated panel gets new child plugins instead
		/// of sharing the original's.
		/// </summary>
		protected override IList<SettingItem> FilterSettingsForDublicate(IList<SettingItem> settings)
		{
			settings = base.FilterSettingsForDublicate(settings);

			var settingsByName = new Dictionary<string, SettingItem>(new SettingsHolder(settings));
			settingsByName.Remove("OETablGuid");
			settingsByName.Remove("TSTraderPanelGuid");

			return settingsByName.Values.ToList();
		}


		/// <summary>
		/// Settings that are saved per symbol: only the Quantity and QtyButtons entries of the
		/// keyboard bindings group, plus the order table quantity and Toolbar.Type. Any exception
		/// gives an empty list.
		/// </summary>
		public override IList<SettingItem> SettingsForSymbol
		{
			get
			{
				try
				{
					var allowedItems = new List<SettingItem>();
					var settings = Settings;
					var keyBoardBindingsGroupSetting = settings.GetItemByName("Toolbar.KeyBoardBindings") as SettingItemGroup;

					if (keyBoardBindingsGroupSetting != null)
					{
						// Narrows the group in the copy returned by Settings, keeping the group
						// itself so that its structure survives.
						keyBoardBindingsGroupSetting.Value = ((List<SettingItem>)keyBoardBindingsGroupSetting.Value).Where(p => p.Name == "Quantity" || p.Name == "QtyButtons").ToList();
						allowedItems.Add(keyBoardBindingsGroupSetting);
					}

					allowedItems.AddRange(settings.Where(p =>
						p.Name == "Toolbar.OeQuantity" ||
						p.Name == "Toolbar.Type"
					).ToList());

					return allowedItems;
				}
				catch (Exception ex)
				{
					Core.Instance.Loggers.Log(ex);
					return new List<SettingItem>();
				}
			}
		}

		// KeyBoard Trading Action Handlers
		void IKeyboardTradingActions.LOnRightArrowKeyDown()
		{
			// Each keyboard action below has the same gate: trading must be allowed and keyboard
			// trading switched on, and the action id is then sent to the order table as a
			// "BTCommand". Nothing happens when no order table is attached.
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("ToggleKeyboardTradingAction");
			}
		}

		void IKeyboardTradingActions.LOnRightArrowKeyDown_ControlKeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("RemoveStopLimitsOrdersAction");
			}
		}

		void IKeyboardTradingActions.LOnLeftArrowKeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("ShowOrderEntryTableAction");
			}
		}

		void IKeyboardTradingActions.LOnLeftArrowKeyDown_ControlKeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("RemoveTakeProfitOrdersAction");
			}
		}

		void IKeyboardTradingActions.LOnClosePositionKeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("ClosePositionAction");
			}
		}

		void IKeyboardTradingActions.LPredefinedQtyButton1KeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("PredefinedQtyButton1Action");
			}
		}

		void IKeyboardTradingActions.LPredefinedQtyButton2KeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("PredefinedQtyButton2Action");
			}
		}

		void IKeyboardTradingActions.LPredefinedQtyButton3KeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("PredefinedQtyButton3Action");
			}
		}

		void IKeyboardTradingActions.LPredefinedQtyButton4KeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("PredefinedQtyButton4Action");
			}
		}

		void IKeyboardTradingActions.LPredefinedQtyButton5KeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("PredefinedQtyButton5Action");
			}
		}

		void IKeyboardTradingActions.LOnUpArrowKeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("QuantityIncrementAction");
			}
		}

		void IKeyboardTradingActions.LOnQuantityDecrementKeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("QuantityDecrementAction");
			}
		}

		void IKeyboardTradingActions.LOnSendOrderKeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("SendOrderAction");
			}
		}

		void IKeyboardTradingActions.LOnPlus_KeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("ToggleBTOSTOActiveAction");
			}
		}

		void IKeyboardTradingActions.LOnMinus_KeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("ToggleOCOActiveAction");
			}
		}

		void IKeyboardTradingActions.LPredefinedQtyButton6KeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("PredefinedQtyButton6Action");
			}
		}

		void IKeyboardTradingActions.LPredefinedQtyButton7KeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("PredefinedQtyButton7Action");
			}
		}

		void IKeyboardTradingActions.LPredefinedQtyButton8KeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("PredefinedQtyButton8Action");
			}
		}

		void IKeyboardTradingActions.LPredefinedQtyButton9KeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("PredefinedQtyButton9Action");
			}
		}

		void IKeyboardTradingActions.LPredefinedQtyButton10KeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("PredefinedQtyButton10Action");
			}
		}

		void IKeyboardTradingActions.LOnSellKeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("PlaceOrderSellAction");
			}
		}

		/// <summary>
		/// Turning keyboard trading on or off needs trading to be allowed, but not the
		/// keyboard-active flag that gates the other actions.
		/// </summary>
		public void ToggleKeyboardTrading()
		{
			if (ScalperControlBase.IsTradingAllowed)
			{
				ScalperControlBase.IsKeyBoardTradingActive = !ScalperControlBase.IsKeyBoardTradingActive;
			}
		}

		public void ToggleTradingToolbar()
		{
			// The ShowOe setter also updates the toolbar button and the order table window.
			ShowOe = !ShowOe;
		}

		void IKeyboardTradingActions.LOnBuyKeyDown()
		{
			if (ScalperControlBase.IsTradingAllowed && ScalperControlBase.IsKeyBoardTradingActive)
			{
				InvokeOeTradingOperation("PlaceOrderBuyAction");
			}
		}

		public override void Initialize()
		{
			// Order matters: the grid must exist before the splitter is placed in column 1, and
			// each toolbar button must be created before its ShowOe or ShowTS assignment, because
			// those setters write the button's Checked state.
			base.Initialize();

			// Builds the three-column grid with the default factor; a saved Factor later calls
			// Resize again.
			Resize();
			verticalSplitter = Window.CreateSplitterControl(NativeSplitterType.Vertical);
			verticalSplitter.Layout.Column = 1;
			verticalSplitter.Layout.Margin = new NativeThickness(0, 0, 0, 0);
			// The splitter stays hidden until OnLayoutUpdated shows it along with the time and
			// sales panel.
			verticalSplitter.Layout.Visible = false;

			SymbolController = new ToolBarRendererSymbolItem();
			SymbolController.ValueChanged += new System.Action(SymbolController_ValueChanged);
			SymbolController.OnDoDragDrop += new System.Action<object[]>(SymbolController_OnDoDragDrop);
			SymbolController.Padding = 5;

			m_pnlLatencyObserver = new DataLatencyObserver
			{
				IsActive = true,
			};

			m_pnlLatencyObserver.OnStateChanged += m_pnlLatencyObserver_OnStateChanged;

			FormattedValueProvider = new TradingPlatform.PresentationLayer.Plugins.ViewControllers.FormatProviders.FormattedValueProvider();

			LockMouseTradingButtonViewController = new ToolBarRendererButtonItem
			{
				Width = 20,
				Height = 20,
				Glyph = Glyph.iconfont_TargetMouseTrading,
				GlyphFont = Fonts.IconsFont16,
				Mode = ToolBarRendererImageButtonItemMode.Checkbox,
				HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right,
				Padding = 5,
			};
			LockMouseTradingButtonViewController.OnMouseClick += LockMouseTradingButtonViewController_OnMouseClick;

			// KeyBoard Bindings Switch Button
			enabledKeyBoardTradingButtonItem = new ToolBarRendererButtonItem
			{
				Width = 20,
				Height = 20,
				Glyph = Glyph.iconfont_BoardKeys,
				GlyphFont = Fonts.IconsFont16,
				Mode = ToolBarRendererImageButtonItemMode.Checkbox,
				HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right,
				Padding = 5,
			};
			enabledKeyBoardTradingButtonItem.OnMouseClick += enabledKeyBoardTradingButtonItemt_OnMouseClick;

			// Order Table Switch Button
			ShowOeBtnController = new ToolBarRendererButtonItem
			{
				Width = 20,
				Height = 20,
				Glyph = Glyph.iconfont_Panel,
				GlyphFont = Fonts.IconsFont16,
				Mode = ToolBarRendererImageButtonItemMode.Checkbox,
				HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right,
				Padding = 5,
			};
			ShowOeBtnController.OnMouseClick += ShowOeBtnController_OnMouseClick;
			// The order table is shown by default; a saved Toolbar.OESwitch can override this
			// later. With no plugin attached yet, only the button state changes.
			ShowOe = true;

			// TS-Trader Plugin Panel Switch Button
			ShowTsBtnController = new ToolBarRendererButtonItem
			{
				Width = 20,
				Height = 20,
				Glyph = Glyph.iconfont_Connected,
				GlyphFont = Fonts.IconsFont16,
				Mode = ToolBarRendererImageButtonItemMode.Checkbox,
				HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right,
				Padding = 5,
			};
			ShowTsBtnController.OnMouseClick += ShowTsBtnController_OnMouseClick;
			ShowTS = false;

			// Global trading status changes re-run EnableDisableTrading; the handler is removed in
			// Dispose.
			TradingPlatform.BusinessLayer.Core.Instance.OnTradingStatusChanged += ShowOeBtnController_OnTradingLockedChanged;

			ToolBarRenderer = new ToolBarRenderer(Window.CreateRenderingControl(CaptionToolbarRenderer.CaptionToolbarRendererPluginID));

			ToolBarRenderer.AddItem(SymbolController);
			ToolBarRenderer.AddItem(LockMouseTradingButtonViewController);
			ToolBarRenderer.AddItem(enabledKeyBoardTradingButtonItem);
			ToolBarRenderer.AddItem(ShowOeBtnController);
			ToolBarRenderer.AddItem(ShowTsBtnController);

			// The toolbar and caption span all three grid columns.
			ToolBarRenderer.Layout.ColumnSpan = 3;
			CaptionRenderer.Layout.ColumnSpan = 3;

			level1BarManager = new Level1BarManager(Window)
			{
				FormattedValueProvider = FormattedValueProvider,
			};

			level1BarManager.Initialize();

			// The level1 bar asks this panel to open its settings group and to recompute the
			// layout.
			level1BarManager.OpenSettings = OnOpenSettings;
			level1BarManager.LayoutUpdateRequest = OnLayoutUpdateRequest;

			if (ScalperControlBase != null)
			{
				ScalperControlBase.NoDataGlyph = Glyph.iconfont_TargetMouseTrading;
				ScalperControlBase.Layout.Row = 1;
			}

			// Assigned a second time after the toolbar renderer exists, so that the toolbar is
			// marked for repaint as well.
			ShowTS = false;
			RegisterService<SymbolsMappingPluginService>();

			// Linking is limited to symbol, account and order parameters; TryGetLinkingArgument
			// and HandleLinkingArgument answer the order parameters scope.
			RegisterService<LinkingPluginService>(ls => { ls.AllowedScopes = new[] { LinkingScope.Symbol, LinkingScope.Account, LinkingScope.OrderParameters, }; });
		}

		public override void Populate(PluginParameters args = null)
		{
			base.Populate(args);

			// Trading buttons are re-evaluated before the controls repopulate, then all texts are
			// localized again.
			EnableDisableTrading();
			SymbolController?.Populate();
			ScalperControlBase.Populate();

			Localize();
		}

		public override void UpdateSettings()
		{
			base.UpdateSettings();

			// These values come from the application-wide settings; the two ScalperRendererBase
			// properties are set through the type name, not through this panel's control.
			VolumeAnalysisUtils.AbbreviateVolume = level1BarManager.AbrreviateVolumes = (bool)Application.Instance.Settings.GetSettingValue("VolumeAnalysisSettings.AbbreviateLargeNumbers");
			m_pnlLatencyObserver.DataLatencyLimitMs = (int)Application.Instance.Settings.GetSettingValue("General.DataLatencyWarningLimitMs");
			level1BarManager.DisplayQuantityInLots = (bool)Application.Instance.Settings.GetSettingValue("General.LotsConversion_ShowLots");
			ScalperRendererBase.DisplayQuantityInLots = (bool)Application.Instance.Settings.GetSettingValue("General.LotsConversion_ShowLots");
			ScalperRendererBase.AbbreviateVolumes = (bool)Application.Instance.Settings.GetSettingValue("VolumeAnalysisSettings.AbbreviateLargeNumbers");
		}

		private void Resize(double factor = 2.0)
		{
			// A NaN or default factor falls back to 2.0, giving an order table column of 100 * 2.0
			// = 200.
			if (factor.IsNanOrDefault())
				factor = 2.0;
			var defaultOrderEntryWidth = 100;

			// Column 0 holds the order table, column 1 stretches and carries the splitter, and
			// column 2 is a fixed 200-wide column for the time and sales panel.
			Window.ReinitializeGridStructure(new NativeGridDefinition
			{
				Rows = new List<NativeGridItemDefinitionDefinition>
				{
					new NativeGridItemDefinitionDefinition(false, 100),
				},
				Columns = new List<NativeGridItemDefinitionDefinition>
				{
					new NativeGridItemDefinitionDefinition(false, (int)(defaultOrderEntryWidth * factor)), // OE colomn width
					new NativeGridItemDefinitionDefinition(true, 100), // Empty colomn width
					new NativeGridItemDefinitionDefinition(false, 200) { SizeType = NativeGridItemDefinitionSizeType.Absolute }, // DTS Colomn fixed width
				},
			});
		}

		protected override void OnLayoutUpdated()
		{
			base.OnLayoutUpdated();

			// Everything is derived from current visibility, so this can be rerun at any time;
			// each setter that changes visibility triggers it through Window.Invoke.
			var level1BarVisibleHeight = level1BarManager.Visible ? level1BarManager.PanelHeight : 0;
			var toolbarHeight = ShowToolbar ? 30 : 0;
			var oeWindowWidth = ShowOe ? OeWidth : 0;
			// With time and sales hidden the scalper spans all 3 columns; otherwise it keeps
			// column 0 and column 2 is left to the time and sales panel.
			var tsView = !ShowTS ? 3 : 1;
			var tsRightMargin = ShowTS ? 0 : NonClientMargin.Right;

			// The scalper is pushed aside by the order table width on the side the table is docked
			// to. Example: table shown, alignment 1 (right), width 113, time and sales hidden
			// gives left = NonClientMargin.Left and right = NonClientMargin.Right + 113; with the
			// table hidden the width term is 0.
			var orderEntryLeftMargin = m_orderEntrySettingSaved ? OeAlignment == 0 ? NonClientMargin.Left + oeWindowWidth : NonClientMargin.Left : NonClientMargin.Left;
			var orderEntryRightMargin = m_orderEntrySettingSaved ? OeAlignment == 1 ? tsRightMargin + oeWindowWidth : tsRightMargin : tsRightMargin;

			if (ScalperControlBase != null && level1BarManager != null)
			{
				// The 2-unit top margin applies only while the level1 bar is visible.
				ScalperControlBase.TopMargin = level1BarManager.Visible ? 2 : 0; // Remove Spreadrow padding on level1BarVisible
				ScalperControlBase.Layout.ColumnSpan = tsView;
				ScalperControlBase.Layout.Margin = new NativeThickness(orderEntryLeftMargin, NonClientMargin.Top + toolbarHeight + level1BarVisibleHeight, orderEntryRightMargin, NonClientMargin.Bottom);
			}

			if (verticalSplitter != null)
			{
				verticalSplitter.Layout.Visible = ShowTS;
				verticalSplitter.Layout.Margin = new NativeThickness(0, NonClientMargin.Top, 0, NonClientMargin.Bottom);
			}

			// The order table sits below the toolbar, not the level1 bar, and hugs the left or
			// right edge according to OeAlignment.
			if (m_plugin?.Window?.Layout != null)
			{
				m_plugin.Window.Layout.ColumnSpan = tsView;

				var oeAlignLeftMargin = OeAlignment == 0 ? NonClientMargin.Left : 0;
				var oeAlignRightMargin = OeAlignment == 1 ? tsRightMargin : 0;

				m_plugin.Window.Layout.HorizontalAlignment = OeAlignment == 0 ? NativeHorizontalAlignment.Left : NativeHorizontalAlignment.Right;
				m_plugin.Window.Layout.Margin = new NativeThickness(oeAlignLeftMargin, NonClientMargin.Top + toolbarHeight, oeAlignRightMargin, NonClientMargin.Bottom);
			}

			if (ToolBarRenderer != null)
			{
				ToolBarRenderer.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
				ToolBarRenderer.Layout.Margin = NonClientMargin;
				ToolBarRenderer.Layout.Height = 30;
				ToolBarRenderer.Padding = new NativeThickness(5, 5, 5, 0);
				ToolBarRenderer.Layout.ColumnSpan = 3;
			}

			// The time and sales panel always uses column 2 and takes the outer right margin
			// itself.
			if (tsPlugin?.Window?.Layout != null)
			{
				tsPlugin.Window.Layout.Column = 2;
				tsPlugin.Window.Layout.Margin = new NativeThickness(0, NonClientMargin.Top + toolbarHeight, NonClientMargin.Right, NonClientMargin.Bottom);
			}

			// The level1 bar receives the same horizontal margins and column span as the scalper,
			// so it lines up above it.
			level1BarManager?.OnLayoutUpdated(new NativeThickness(orderEntryLeftMargin, NonClientMargin.Top + toolbarHeight, orderEntryRightMargin, NonClientMargin.Bottom), tsView, level1BarVisibleHeight);
		}

		public override void Localize()
		{
			base.Localize();

			LockMouseTradingButtonViewController.Tooltip = loc._("Lock Trading");
			enabledKeyBoardTradingButtonItem.Tooltip = loc._("Key Board Trading");
			ShowOeBtnController.Tooltip = loc._("Switch on/off Order Table");
			ShowTsBtnController.Tooltip = loc._("Switch on /off TS-Trader");
			ScalperControlBase.Localize();
			level1BarManager.Localize();
		}

		public override void OnThemeChanged()
		{
			base.OnThemeChanged();
			level1BarManager?.OnThemeChanged();
		}

		public override void OnAsyncTimer()
		{
			base.OnAsyncTimer();

			// The level1 bar takes the scalper's font on every tick, so font changes in the
			// scalper carry over to it.
			ScalperControlBase?.OnTimerTick();
			level1BarManager?.OnTimerTick();

			if (ScalperControlBase != null)
			{
				level1BarManager.DefaultFont = ScalperControlBase.DefaultFont;
			}

			// Restoration is retried on each tick until the lookup callback accepts a loaded
			// plugin and clears the id.
			if (!string.IsNullOrEmpty(RestoreOeId))
			{
				if (PluginState > PluginState.Loaded)
				{
					var pluginGetCommand = new ApplicationCommandGetPluginByID
					{
						ID = RestoreOeId,
						CallerPlugin = this,
						CommandCallback = OnOePluginRestored
					};

					Application.Instance.SendCommand(pluginGetCommand);
				}
			}

			if (!string.IsNullOrEmpty(TSPluginRestoreId))
			{
				if (PluginState > PluginState.Loaded)
				{
					var pluginGetCommand = new ApplicationCommandGetPluginByID
					{
						ID = TSPluginRestoreId,
						CallerPlugin = this,
						CommandCallback = OnTsPluginRestored
					};

					Application.Instance.SendCommand(pluginGetCommand);
				}
			}
		}

		public override void Dispose()
		{
			// The global trading status handler is removed here as well, because it would
			// otherwise keep this panel subscribed after disposal.
			level1BarManager?.Dispose();

			if (m_pnlLatencyObserver != null)
			{
				m_pnlLatencyObserver.OnStateChanged -= m_pnlLatencyObserver_OnStateChanged;
				m_pnlLatencyObserver.Dispose();
			}

			if (ScalperControlBase != null)
			{
				ScalperControlBase.Dispose();
				ScalperControlBase = null;
			}

			if (ShowTsBtnController != null)
			{
				ShowTsBtnController.OnMouseClick -= ShowTsBtnController_OnMouseClick;
			}

			// Removes the order table event handlers that were added in OnOePluginResolved.
			m_plugin?.UnSubscribeEvent("SymbolChanged", OnOESymbolChanged);
			m_plugin?.UnSubscribeEvent("TradingLockedStatusChanged", OnOeAccountChanged);
			m_plugin?.UnSubscribeEvent("TradeConfirmed", OnOeCommand);
			TradingPlatform.BusinessLayer.Core.Instance.OnTradingStatusChanged -= ShowOeBtnController_OnTradingLockedChanged;

			base.Dispose();
		}

		protected override List<Type> DragDropSupportedTypes
		{
			get
			{
				// Adds symbol and account sources to the drag and drop types accepted by the base
				// panel.
				var types = base.DragDropSupportedTypes;
				types.Add(typeof(ICurrentSymbol));
				types.Add(typeof(ICurrentAccount));
				return types;
			}
		}

		public override void OnKeyDown(NativeKeyEventArgs ev)
		{
			// The scalper control sees keys first; a key it handles goes no further.
			if (ScalperControlBase != null && ScalperControlBase.ProcessKeyDown(ev))
			{
				return;
			}

			base.OnKeyDown(ev);
			
			// Unhandled digit keys from the main row or the numpad go to the visible order table,
			// e.g. for typing a quantity.
			if (!ev.Handled && ShowOe && m_plugin != null) //redirect digits to oe
			{
				// Numbers or Numpad
				if ((ev.Key >= NativeKeyCode.N0 && ev.Key <= NativeKeyCode.N9) || (ev.Key >= NativeKeyCode.Numeric0 && ev.Key <= NativeKeyCode.Numeric9))
					m_plugin.OnKeyDown(ev);
			}
		}

		protected override IHTMLNativeControl GetActiveBrowser()
		{
			// While an order table is attached, its browser is the active browser, even when its
			// window is null.
			if (m_plugin != null)
				return m_plugin.Window?.Browser;

			return base.GetActiveBrowser();
		}

		protected override void OnPluginStateChanged()
		{
			base.OnPluginStateChanged();
			// Child plugins are created only on reaching Loaded, and only when no saved id is
			// waiting to be restored.
			if (PluginState == PluginState.Loaded)
			{
				InitializeOrderTableFromTemplate();
				InitializeTsTraderFromTemplate();
			}
		}

		public override void ReplaceGUID(Dictionary<string, string> guidMaps)
		{
			base.ReplaceGUID(guidMaps);

			// When a template is loaded with new panel ids, the stored child ids are remapped so
			// the restore lookup finds the copies.
			if (!string.IsNullOrEmpty(RestoreOeId) && guidMaps.TryGetValue(RestoreOeId, out string newOeRestoreId))
			{
				RestoreOeId = newOeRestoreId;
			}

			if (!string.IsNullOrEmpty(TSPluginRestoreId) && guidMaps.TryGetValue(TSPluginRestoreId, out string newTsPluginRestoreId))
			{
				TSPluginRestoreId = newTsPluginRestoreId;
			}
		}

		public override List<IPlugin> GetPanelsForSaveTemplate()
		{
			// Child panels are listed first so that they get their new ids before this panel; see
			// the comment below.
			var list = new List<IPlugin>();

			if (m_plugin != null)
			{
				list.Add(m_plugin);
			}

			if (tsPlugin != null)
			{
				list.Add(tsPlugin);
			}

			// Join(template) new Ids AFTER tspanel and oe panel
			list.AddRange(base.GetPanelsForSaveTemplate());

			return list;
		}

		private void m_pnlLatencyObserver_OnStateChanged()
		{
			// Reports the delay in whole milliseconds while data is delayed, and 0 otherwise.
			UpdateDelayState(m_pnlLatencyObserver.HasDataDelay ? (int)m_pnlLatencyObserver.DataLatency.TotalMilliseconds : 0);
		}

		#region OE integration

		protected bool ShowOe
		{
			// Setting this also drives the toolbar button and the order table window through
			// SetOeVisibility.
			get => m_orderEntrySettingSaved;
			set
			{
				m_orderEntrySettingSaved = value;
				SetOeVisibility(m_orderEntrySettingSaved);
			}
		}

		/// <summary>
		/// Read live from the order table; without one, the width is 113 and the alignment is 1
		/// (right).
		/// </summary>
		protected int OeWidth => (int?)m_plugin?.GetSharedPropertyValue("Toolbar.OeWidth") ?? 113;
		// OeAlignment 0 Left, 1 Right
		protected int OeAlignment => (int?)m_plugin?.GetSharedPropertyValue("Toolbar.Alignment") ?? 1;
		
		protected double OeQuantity
		{
			// Returns 0 while no order table is attached, even after the setter has cached a
			// value; the cache is used only when the table attaches.
			get => (double?)m_plugin?.GetSharedPropertyValue("Toolbar.OeQuantity") ?? 0;
			set
			{
				m_OrderEntryQuantity = value;
				m_plugin?.SetSharedPropertyValue("Toolbar.OeQuantity", value);
			}
		}

		protected bool OeIsTradingLocked
		{
			// False while no order table is attached; the setter's cached value is replayed in
			// OnOePluginResolved.
			get => (bool?)m_plugin?.GetSharedPropertyValue("IsTradingLocked") ?? false;
			set
			{
				m_ordertableTradingLocked = value;
				m_plugin?.SetSharedPropertyValue("IsTradingLocked", value);
			}
		}

		private string RestoreOeId { get; set; }

		void InitializeOrderTableFromTemplate()
		{
			// A pending restore id means an existing order table will be reattached, so no new one
			// is opened.
			if (!string.IsNullOrEmpty(RestoreOeId))
			{
				return;
			}

			// The plugin is opened with a top bound of -3000 and a width of OeWidth before
			// OnOePluginResolved re-parents it into this window.
			var initialInfo = new CreatePluginInitialInfo()
			{
				Bounds = new System.Drawing.Rectangle(100, -3000, OeWidth /*width*/, 200),
			};

			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = "OrderTablePlugin",
				CreatePluginInitialInfo = initialInfo,
				CommandCallback = OnOePluginResolved
			});
		}

		/// <summary>
		/// Attaches the order table, whether freshly created or restored: the plugin is stored at
		/// once and the rest runs on the window thread.
		/// </summary>
		void OnOePluginResolved(IPlugin plugin)
		{
			if (plugin == null)
			{
				Core.Instance.Loggers.Log("OrderTabel Plugin cant created - " + Title, LoggingLevel.Error);
				return;
			}

			try
			{
				m_plugin = plugin;
				// Steps run in order: re-parent the plugin, apply saved settings, push symbol,
				// quantity, account, lock and sending source, then set up its window, layout,
				// events and the trading buttons.
				Window.Invoke(() =>
				{
					// Restore / Migrate OE plugin settings
					Application.Instance.SendCommand(new ApplicationCommandSetParent() { Plugin = m_plugin, Parent = this });

					if (m_oeWindowSavedSettings != null)
						m_plugin.Settings = m_oeWindowSavedSettings;

					((ISharedProperties)plugin).SetSharedPropertyValue("Common.Symbol.New", SymbolController.CurrentSymbol);

					// A zero quantity is not pushed, so the table keeps its own quantity.
					if (m_OrderEntryQuantity != 0)
						((ISharedProperties)plugin).SetSharedPropertyValue("Toolbar.OeQuantity", m_OrderEntryQuantity);

					if (CurrentAccount != null)
						((ISharedProperties)plugin).SetSharedPropertyValue("OE.Account.Save", CurrentAccount);

					((ISharedProperties)m_plugin).SetSharedPropertyValue("IsTradingLocked", m_ordertableTradingLocked);
					((ISharedProperties)m_plugin).SetSharedPropertyValue("OESendingSource", OESendingSource);
					m_plugin.Window.Layout.VerticalAlignment = NativeVerticalAlignment.Stretch;
					// The table window follows the ShowOe switch and runs without its own header.
					m_plugin.Window.Layout.Visible = ShowOe;
					((Plugin)m_plugin).HeaderVisible = false;

					m_plugin.Window.Browser.UpdateHtml("LoadOrderTableScript_Address", HtmlAction.AddOrUpdate, "https://scripts.example/ordertable/src/app.js");
					OnLayoutUpdated();

					// Each of these events is routed back to this panel; only the first three are
					// removed again in Dispose.
					m_plugin.SubscribeEvent("SymbolChanged", OnOESymbolChanged);
					m_plugin.SubscribeEvent("TradingLockedStatusChanged", OnOeAccountChanged);
					m_plugin.SubscribeEvent("TradeConfirmed", OnOeCommand);
					m_plugin.SubscribeEvent("ResizePanelRequest", OnOe_OnOrderTableVisibilityChanged);
					m_plugin.SubscribeEvent("StartCrossOver", OnOeSettingsRequested);

					EnableDisableTrading();
				});
			}
			catch (Exception ex)
			{
				Core.Instance.Loggers.Log(ex);
			}
		}

		protected void OnOESymbolChanged(IPlugin plugin, object[] args)
		{
			// Ignores events with no Symbol as their first argument; the comparison keeps an
			// unchanged symbol from being set again.
			if (args.Length == 0 || !(args[0] is Symbol) || ScalperControlBase == null)
				return;

			if (CurrentSymbol != (Symbol)args[0])
			{
				CurrentSymbol = (Symbol)args[0];
			}
		}

		/// <summary>
		/// Uses the same "BTCommand" shared property as the keyboard actions, but sends a numeric
		/// button index instead of an action id.
		/// </summary>
		protected void InvokePredefinedQtyButton(int buttonIndex)
		{
			try
			{
				m_plugin?.SetSharedPropertyValue("BTCommand", buttonIndex);
			}
			catch (Exception ex)
			{
				Core.Instance.Loggers.Log(ex);
			}
		}

		protected void InvokeOeTradingOperation(string oeTradingOperationId)
		{
			try
			{
				// The string is an action name for the order table, e.g. "SendOrderAction";
				// exceptions thrown while setting it are logged and not rethrown.
				m_plugin?.SetSharedPropertyValue("BTCommand", oeTradingOperationId);
			}
			catch (Exception ex)
			{
				Core.Instance.Loggers.Log(ex);
			}
		}

		private void OnOeSettingsRequested(IPlugin plugin, object[] objects)
		{
			ShowPanelSettings("Order Table Settings");
		}

		/// <summary>
		/// Handles the table's "ResizePanelRequest" event; its first argument is taken as the new
		/// visibility of the order table.
		/// </summary>
		private void OnOe_OnOrderTableVisibilityChanged(IPlugin plugin, object[] objects)
		{
			if (objects.Length == 0 || ScalperControlBase == null)
				return;
			ShowOe = (bool)objects[0];
		}

		#endregion

		#region TS-Trader integration

		private string TSPluginRestoreId { get; set; }

		protected bool ShowTS
		{
			// Setting this also drives the toolbar button and the time and sales window through
			// SetTsVisibility.
			get => m_TSsWindowVisible_saved;
			set
			{
				m_TSsWindowVisible_saved = value;
				SetTsVisibility(m_TSsWindowVisible_saved);
			}
		}

		void InitializeTsTraderFromTemplate()
		{
			// As for the order table: a pending restore id means the existing panel is reattached
			// instead of a new one being opened.
			if (!string.IsNullOrEmpty(TSPluginRestoreId))
			{
				return;
			}

			var initialInfo = new CreatePluginInitialInfo()
			{
				Bounds = new System.Drawing.Rectangle(100, -3000, 200 /*width*/, 200),
			};

			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = "ScalperTimeSalesEmbedded",
				CreatePluginInitialInfo = initialInfo,
				CommandCallback = OnTsPluginResolved
			});
		}

		/// <summary>
		/// Stores the plugin at once so that layout and settings code can see it, and does the
		/// window work on the window thread.
		/// </summary>
		private void OnTsPluginResolved(IPlugin plugin)
		{
			if (plugin == null)
			{
				Core.Instance.Loggers.Log("TSTrader Panel Plugin cant created - " + Title, LoggingLevel.Error);
				return;
			}

			try
			{
				tsPlugin = plugin;
				Window.Invoke(() => OnTsResolved());
			}
			catch (Exception ex)
			{
				Core.Instance.Loggers.Log(ex);
			}
		}

		private void RaiseTsSymbolUpdate()
		{
			// Notifies the time and sales panel that its symbol has been set.
			tsPlugin.RizeEvent("UpdateSymbol", Array.Empty<object>());
		}

		private void OnTsResolved()
		{
			// Re-parents the panel, applies any saved settings, shows it according to ShowTS and
			// places it in grid column 2, row 1 with the current symbol.
			Application.Instance.SendCommand(new ApplicationCommandSetParent() { Plugin = tsPlugin, Parent = this });

			if (m_tsWindowSavedSettings != null)
				tsPlugin.Settings = m_tsWindowSavedSettings;

			tsPlugin.Window.Layout.Visible = ShowTS;

			((Plugin)tsPlugin).HeaderVisible = false;
			((Plugin)tsPlugin).BorderVisible = false;
			((Plugin)tsPlugin).CurrentSymbol = CurrentSymbol;
			tsPlugin.Window.Layout.HorizontalAlignment = NativeHorizontalAlignment.Stretch;
			tsPlugin.Window.Layout.Column = 2;
			tsPlugin.Window.Layout.Row = 1;

			RaiseTsSymbolUpdate();
			OnLayoutUpdated();
		}

		#endregion

		#region Order parameters

		public PlaceOrderRequestParameters CurrentPlaceOrderParameters(OrderType orderType)
		{
			// Forwarded by name to the order table; null when no table is attached or the result
			// has another type.
			return m_plugin?.InvokeMethod("CurrentPlaceOrderParameters", new object[] { orderType }) as PlaceOrderRequestParameters;
		}

		/// <summary>
		/// The panel title, which is separate from the OESendingSource value passed to the order
		/// table.
		/// </summary>
		public string SendingSource => Title;

		public bool TryPlaceOrder(OrderRequestParameters requestParameters, Action onSuccessCallback = null)
		{
			// False when no order table is attached or the call returns no bool.
			return ((bool?)m_plugin?.InvokeMethod("TryPlaceOrder", new object[] { requestParameters, onSuccessCallback })).GetValueOrDefault();
		}

		public void ChartVisualTrading(IOrder parentOrder, ChartTradingOperation tradingOperation, ChartTradingOperationValues tradingOperationValues = null)
		{
		}

		#endregion

		#region ScalperExtentedPanel

		/// <summary>
		/// Fan-out after the toolbar symbol changes: scalper control, linked panels, order table,
		/// account, level1 bar and time and sales, then the trading buttons and the title.
		/// </summary>
		protected virtual void SymbolController_ValueChanged()
		{
			// Writes the field directly instead of going through the CurrentSymbol setter, so the
			// symbol is not pushed back into SymbolController.
			m_CurrentSymbol = SymbolController.CurrentSymbol;
			ScalperControlBase.Symbol = m_CurrentSymbol;
			this.PublishLinking(LinkingScope.Symbol, m_CurrentSymbol);

			// Update OE plugin symbol
			if (m_plugin is ICurrentSymbol symbolPlugin)
				symbolPlugin.CurrentSymbol = SymbolController.CurrentSymbol;

			// Account precedence: the order table's account, then this panel's account, then the
			// default account for the new symbol.
			if (m_plugin is ICurrentAccount accountPlugin)
				ScalperControlBase.Account = accountPlugin.CurrentAccount;
			else if (CurrentAccount != null)
				ScalperControlBase.Account = CurrentAccount;
			else if (CurrentSymbol != null)
			{
				CurrentAccount = Application.Instance.Settings.GetDefaultAccount(CurrentSymbol);
				ScalperControlBase.Account = CurrentAccount;
			}

			// Update O-L1 Symbol
			if (level1BarManager != null && SymbolController != null)
				level1BarManager.Symbol = SymbolController.CurrentSymbol;

			// Update TS-Trader Plugin panel symbol
			if (tsPlugin != null)
				((ICurrentSymbol)tsPlugin).CurrentSymbol = SymbolController.CurrentSymbol;

			EnableDisableTrading();
			UpdateTitle();
		}

		protected virtual void SymbolController_OnDoDragDrop(object[] obj)
		{
			DoDragDrop(obj);
		}

		/// <summary>
		/// Handles the table's "TradingLockedStatusChanged" event; a first argument that is not an
		/// Account gives a null account.
		/// </summary>
		private void OnOeAccountChanged(IPlugin plugin, object[] args)
		{
			if (args.Length == 0 || ScalperControlBase == null)
				return;

			var account = args[0] as Account;

			ScalperControlBase.Account = account;

			// Going through the setter republishes the account, so it is done only when the
			// account has changed.
			if (CurrentAccount != account)
			{
				CurrentAccount = account;
			}
		}

		/// <summary>
		/// A confirmed trade in the order table shares its order parameters with linked panels.
		/// </summary>
		private void OnOeCommand(IPlugin plugin, object[] args)
		{
			if (!args.Any() || !(args.First() is IList<SettingItem> orderParameters))
				return;

			this.PublishLinking(LinkingScope.OrderParameters, new OrderEntryLinkingArgument
			{
				OrderParameters = orderParameters,
			});
		}

		void ShowOeBtnController_OnMouseClick(ToolBarRendererBaseItem item)
		{
			ShowOe = !ShowOe;
		}

		void ShowTsBtnController_OnMouseClick(ToolBarRendererBaseItem item)
		{
			ShowTS = !ShowTS;
		}

		private void ShowOeBtnController_OnTradingLockedChanged(TradingStatus obj)
		{
			EnableDisableTrading();
		}

		void LockMouseTradingButtonViewController_OnMouseClick(ToolBarRendererBaseItem item)
		{
			ScalperControlBase.IsMouseTradingLocked = !ScalperControlBase.IsMouseTradingLocked;
		}

		void enabledKeyBoardTradingButtonItemt_OnMouseClick(ToolBarRendererBaseItem item)
		{
			ToggleKeyboardTrading();
		}

		protected void KeyBoardTradingActiveChanged()
		{
			// Syncs the toolbar button, a trading log line and the caption's keyboard indicator
			// with the scalper control's flag.
			enabledKeyBoardTradingButtonItem.Checked = ScalperControlBase.IsKeyBoardTradingActive;
			TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log((TitleWithDetails ?? PluginShortName) + " Keyboard - ", $"{(ScalperControlBase.IsKeyBoardTradingActive ? "Activated" : "Deactivated")}, Symbol: {CurrentSymbol}", LoggingLevel.Trading);
			ToolBarRenderer.BGisDirty();
			CaptionRenderer.IsKeyboardTrading = ScalperControlBase.IsKeyBoardTradingActive;
			CaptionRenderer.BGisDirty();
		}

		protected void MouseTradingLockedChanged()
		{
			LockMouseTradingButtonViewController.Checked = ScalperControlBase.IsMouseTradingLocked;
			// Mouse trading lock is mirrored into the order table, so both controls stay locked
			// together.
			OeIsTradingLocked = ScalperControlBase.IsMouseTradingLocked;
			ToolBarRenderer.BGisDirty();
		}

		protected void SetOeVisibility(bool visibility)
		{
			ShowOeBtnController.Checked = visibility;
			ShowOeAndSetSettings();
			ToolBarRenderer?.BGisDirty();
		}

		/// <summary>
		/// No order table means only the button state changes; the table's visibility is applied
		/// when it attaches.
		/// </summary>
		private void ShowOeAndSetSettings()
		{
			if (m_plugin != null)
			{
				Window.Invoke(() =>
				{
					m_plugin.Window.Layout.Visible = ShowOe;
					OnLayoutUpdated();
				});
			}
		}

		protected void SetTsVisibility(bool visibility)
		{
			ShowTsBtnController.Checked = visibility;
			if (tsPlugin != null)
			{
				Window.Invoke(() =>
				{
					tsPlugin.Window.Layout.Visible = ShowTS;
					OnLayoutUpdated();
				});
			}
			ToolBarRenderer?.BGisDirty();
		}

		private void EnableDisableTrading()
		{
			// Both lock buttons are enabled only when the scalper control allows trading and the
			// global trading status is Allowed; the keyboard button copies the mouse button.
			var enableTrading = ScalperControlBase.IsTradingAllowed;
			if (LockMouseTradingButtonViewController != null)
				LockMouseTradingButtonViewController.Enabled = enableTrading && Core.Instance.TradingStatus == TradingStatus.Allowed;

			enabledKeyBoardTradingButtonItem.Enabled = LockMouseTradingButtonViewController.Enabled;
			ScalperControlBase.UpdateTradingEnability();

			ShowOeAndSetSettings();
			ToolBarRenderer?.BGisDirty();
		}

		#endregion

		#region Symbols mapping & linking

		public void UpdateSymbols(params Symbol[] symbols)
		{
			// The symbol arguments are not used; the whole panel is repopulated.
			Populate(null);
		}

		public LinkingState LinkingState => GetService<LinkingPluginService>().LinkingState;

		public event EventHandler<LinkingEntityEventArgs> LinkingStateChanged
		{
			add => GetService<LinkingPluginService>().LinkingStateChanged += value;
			remove => GetService<LinkingPluginService>().LinkingStateChanged -= value;
		}

		public bool TryGetLinkingArgument(LinkingScope scope, out object argument)
		{
			argument = null;
			// Order parameters are always reported as available, even when the order table has
			// none to give and the argument is null.
			if (scope is OrderParametersLinkingScope)
			{
				argument = GetOrderEntryLinkingArgument();
				return true;
			}

			return false;
		}

		public bool HandleLinkingArgument(LinkingScope scope, object argument)
		{
			// Order parameters are passed on to the order table; with no handling table, true is
			// returned.
			if (scope is OrderParametersLinkingScope)
			{
				var handler = m_plugin as ILinkingArgumentHandler;
				return handler == null || handler.HandleLinkingArgument(scope, argument);
			}

			return false;
		}

		private OrderEntryLinkingArgument GetOrderEntryLinkingArgument()
		{
			if (m_plugin is ILinkingArgumentProvider provider && provider.TryGetLinkingArgument(LinkingScope.OrderParameters, out object argument) && argument is OrderEntryLinkingArgument orderEntryArgument)
				return orderEntryArgument;

			return null;
		}

		#endregion

		#region OE & TS switch and OE snapping integration

		private void OnOpenSettings()
		{
			ShowPanelSettings("Level1Bar");
		}

		private void OnLayoutUpdateRequest()
		{
			Window.Invoke(OnLayoutUpdated);
		}

		private void OnOePluginRestored(IPlugin plugin)
		{
			// Only a plugin past Loaded is accepted; otherwise the id is kept and OnAsyncTimer
			// asks again on the next tick.
			if (plugin == null || ((Plugin)plugin).PluginState <= PluginState.Loaded)
				return;

			// Clearing the id first stops further lookups from OnAsyncTimer before the attach runs
			// asynchronously.
			RestoreOeId = null;
			Window.InvokeAsync(() =>
			{
				OnOePluginResolved(plugin);
				return true;
			});
		}

		private void OnTsPluginRestored(IPlugin plugin)
		{
			// Same rule as the order table restore: only a plugin past Loaded is attached, and the
			// id is cleared so polling stops.
			if (plugin != null && ((Plugin)plugin).PluginState > PluginState.Loaded)
			{
				TSPluginRestoreId = null;
				Window.InvokeAsync(() =>
				{
					OnTsPluginResolved(plugin);
					return true;
				});
			}
		}

		#endregion
	}
}
