/*
 * Hosts the market heat map panel: a toolbar of symbol, view, source and data-mode controls above
 * a cell storage that draws each tracked symbol through a grid or a tree renderer. Tracked symbols
 * live in aSymbols, keyed by cache key, and each add or remove is mirrored into cellStorage, the
 * title and the button state. The Source, View and DataMode setters keep the toolbar combos, the
 * symbols and the cells in step, so combo events, menus and restored settings all pass through
 * them. Initialize must run before Populate and the settings setter, because it creates the
 * controls, storage, dictionary and processor they use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using TradingPlatform.PresentationLayer.Renderers;

namespace MarketHeatMapPanel
{
    public sealed partial class MaketHeatMapPanel : Plugin, ILinkable
    {
		/// <summary>
		/// Tag given to the progress tracker; OnIterationProcessReport shows progress text only for
		/// reports carrying this tag.
		/// </summary>
		private const string LoadDataDescription = "LOADING HISTORY";
		/// <summary>
		/// OnAsyncTimer refreshes the cells when refreshTimer is 0 and then resets it. Starting
		/// from 0, the counter runs 3, 2, 1, 0 over the next ticks, so the cells update on the
		/// first tick and then on every fourth tick after that.
		/// </summary>
		private const int RefreshRate = 4;

		private int refreshTimer;

		private ISource source = ISource.Demo;
		/// <summary>
		/// Setting the source also writes it into every tracked symbol and redraws the cells. The
		/// combo is reselected only when its selection differs, so a change that comes from the
		/// combo itself does not reselect it.
		/// </summary>
		internal ISource Source
		{
			get => source;
			private set
			{
				source = value;

				if (srcControl?.SelectedItem == null || !srcControl.SelectedItem.Value.Equals((int)value))
				{
					srcControl.SelectedItem = IViewMode.Srcs.FirstOrDefault(_ => _.Value.Equals((int)value));
					TopToolBar.BGisDirty();
				}

				foreach (var item in aSymbols)
				{
					item.Value.Source = value;
				}

				cellStorage.Update();
			}
		}

		private EView view = EView.Grid;
		/// <summary>
		/// Besides syncing the combo, the setter hands the mode to cellStorage, where the grid and
		/// tree renderers were registered under their EView values. It then reruns the layout
		/// through Window.Invoke.
		/// </summary>
		internal EView View
		{
			get => view;
			private set
			{
				view = value;

				if (viewControl?.SelectedItem == null || !viewControl.SelectedItem.Value.Equals((int)value))
				{
					viewControl.SelectedItem = IViewMode.Views.FirstOrDefault(_ => _.Value.Equals((int)value));
					TopToolBar.BGisDirty();
				}

				cellStorage.ViewMode = value;

				Window.Invoke(() => OnLayoutUpdated());
			}
		}

		private EData dataMode;
		/// <summary>
		/// The combo sync and the visibility of the three date controls run before the equality
		/// check. So even an unchanged value shows or hides them, as with the first DataMode = Live
		/// in Initialize, where the field already holds Live (0).
		/// </summary>
		internal EData DataMode
		{
			get => dataMode;
			private set
			{
				if (dataControl?.SelectedItem == null || !dataControl.SelectedItem.Value.Equals((int)value))
				{
					dataControl.SelectedItem = IViewMode.Datas.FirstOrDefault(_ => _.Value.Equals((int)value));
					TopToolBar.BGisDirty();
				}

				bool historyModeEnabled = value == EData.History;
				btnHistoryLeft.Visible = historyModeEnabled;
				historyDate.Visible = historyModeEnabled;
				btnHistoryRight.Visible = historyModeEnabled;

				// Avoid processing
				if (dataMode == value)
				{
					return;
				}

				dataMode = value;

				foreach (var cnt in aSymbols.Values)
				{
					cnt.DataType = value;

					// Every symbol is unsubscribed before any resubscribe, because += would attach
					// the handlers a second time if they were already attached.
					Unsubscribe(cnt.Symbol);
					if (!historyModeEnabled)
					{
						Subscribe(cnt.Symbol);
					}
				}

				// Only a real switch into history mode starts a full reload; switching to live
				// relies on the new subscriptions.
				if (historyModeEnabled)
					LoadSymbolsHistory();

				cellStorage.Update();
			}
		}

		private DateTime selHistoryDate;
		/// <summary>
		/// Setting the date also rewrites the date button's text; callers decide whether to reload
		/// history.
		/// </summary>
		internal DateTime SelectedHistoryDate
		{
			get => selHistoryDate;
			private set
			{
				selHistoryDate = value;
				historyDate.Text = value.Date.ToShortDateString();
			}
		}

        private ToolBarRenderer toolBarRenderer;
		private SelectSymbolsButton buttonSource;
		private ToolbarRendererComboBoxItem viewControl;
		private ToolbarRendererComboBoxItem srcControl;
		private ToolbarRendererComboBoxItem dataControl;
		private ToolBarRendererButtonItem btnAddSymbols;
		private ToolBarRendererButtonItem btnLoadHistory;
		private ToolBarRendererButtonItem btnHistoryLeft;
		private ToolBarRendererButtonItem btnHistoryRight;
		private ToolBarRendererButtonItem historyDate;

		private SimpleCellsRenderer cellRendererGrid;
		private TreeRenderer cellRendererTree;
		private CellStorage cellStorage;
		private ToolBarRendererLabelItem emptyRenderer;

		/// <summary>
		/// Tracked symbols keyed by Symbol.GetCacheKey(); a second add with the same key is ignored
		/// by AddSymbol.
		/// </summary>
		private Dictionary<string, RSymbol> aSymbols;
		private SymbolListContextMenuManager symbolListContextMenuManager;

		/// <summary>
		/// Token source shared by all history loads; RefreshSession replaces it to stop loads that
		/// are queued or running.
		/// </summary>
		private CancellationTokenSource cancelUpdate;
		/// <summary>
		/// History loads are pushed here rather than run inline; it is started in Initialize and
		/// stopped in Dispose.
		/// </summary>
		private ActionBufferedProcessor actionProcessor;
		/// <summary>
		/// Progress tracker begun with a symbol count and advanced per load; its report and done
		/// events drive the text in emptyRenderer.
		/// </summary>
		private LoadingProgressTracker iterationProcessReport;

		protected override ToolBarRenderer TopToolBar => toolBarRenderer;

		/// <summary>
		/// Static description the platform uses to list and create the panel, including the custom
		/// property set to true and the CEF browser window parameters.
		/// </summary>
		public static PluginInfo GetInfo()
		{
			return new PluginInfo
			{
				Name = Caption,
				Title = loc.key(PanelTitle),
				Group = PluginGroup.Market,
				FolderName = Caption,
				ShortName = ShortName,
				SortIndex = 10,
				AllowSettings = true,
				HelpURL = HelpAddress,
				WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel) { BrowserUsageType = BrowserUsageType.WithCef },
				CustomProperties = new Dictionary<string, object>
				{
					{ Property_CanBeShownInSpace, true }
				},
			};
		}

        /// <summary>
        /// Two unit sizes in width and in height.
        /// </summary>
        public override Size DefaultSize => new Size(UnitSize.Width * 2, UnitSize.Height * 2);

		/// <summary>
		/// The linking state and its change event are forwarded to the LinkingPluginService
		/// registered at the end of Initialize.
		/// </summary>
		public LinkingState LinkingState => GetService<LinkingPluginService>().LinkingState;

		public event EventHandler<TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs.LinkingEntityEventArgs> LinkingStateChanged
		{
			add => GetService<LinkingPluginService>().LinkingStateChanged += value;
			remove => GetService<LinkingPluginService>().LinkingStateChanged -= value;
		}

		/// <summary>
		/// Order matters here. The toolbar, the cell storage and the menu items must exist before
		/// the items are added and the handlers attached. aSymbols, cancelUpdate and the started
		/// processor must exist before the View, Source and DataMode setters loop over symbols or
		/// queue loads.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			symbolListContextMenuManager = new SymbolListContextMenuManager();
			symbolListContextMenuManager.OnAppendToWatchlistClick += OnSymbolAppendToWatchlistClick;
			symbolListContextMenuManager.OnReplaceToWatchlistClick += OnSymbolReplaceToWatchlistClick;

			CreateToolBars();
			CreateMainContent();
			CreateContextMenuItems();

			cellStorage.ContextMenuItems.Add(cmiWatchlist);
			cellStorage.ContextMenuItems.Add(cmiRemoveSymbol);
			cellStorage.ContextMenuItems.Add(cmiClearView);
			cellStorage.ContextMenuItems.Add(new NativeMenuSeparator());
			cellStorage.ContextMenuItems.Add(cmiViewMode);
			cellStorage.ContextMenuItems.Add(cmiSourceMode);

			cellStorage.ContextMenuShowing += ShowContextMenu;
			cellStorage.EventOpenSymbol += OnOpenSymbolCnt;
			cellStorage.EventShowSettings += OnShowHMSetting;

			iterationProcessReport = new LoadingProgressTracker();
			iterationProcessReport.LoadingProgressReported += OnIterationProcessReport;
			iterationProcessReport.LoadingDone += OnIterationProcessCompleted;

			aSymbols = new Dictionary<string, RSymbol>();

			cancelUpdate = new CancellationTokenSource();
			actionProcessor = new ActionBufferedProcessor();
			actionProcessor.Start();

			var backDay = Core.Instance.TimeUtils.DateTimeUtcNow;
			// The starting history date is midnight of the day before the current UTC date, so
			// 03:00 UTC on any day gives 00:00 of the day before.
			SelectedHistoryDate = backDay.AddDays(-1).Date;

			View = EView.Grid;
			Source = ISource.Demo;
			// DataMode is set last because its setter touches the date controls and the symbols,
			// and may start history loads.
			DataMode = EData.Live;

			CustomPluginTitle = new HeatMapPanelViewer()
			{
				DynamicTitle = SymbolsCount,
			};

			RegisterService<LinkingPluginService>();
		}

		/// <summary>
		/// Symbols passed under ParameterKey_Symbols are added manually, so in history mode each
		/// one queues its own load. The tracker is begun with their count first, so those loads
		/// advance against a total. Without the parameter, the symbols already tracked are
		/// refreshed instead.
		/// </summary>
		public override void Populate(PluginParameters args = null)
		{
			base.Populate(args);

			// The as cast yields null for a missing or differently typed parameter, which leads to
			// the else branch.
			var symbolsEnumeration = args?.GetParam(ParameterKey_Symbols) as IEnumerable<Symbol>;
			if (symbolsEnumeration is not null)
			{
				if ((DataMode == EData.History) && (symbolsEnumeration.Count() > 0))
				{
					iterationProcessReport.Begin(symbolsEnumeration.Count(), LoadDataDescription);
				}

				foreach (var s in symbolsEnumeration)
				{
					AddSymbol(s, true);
				}
			}
			else
			{
				UpdateDefaultSymbolList();
			}

			UpdateButtonsState();
		}

		protected override void OnLayoutUpdated()
		{
			base.OnLayoutUpdated();

			// 30 px is reserved for a visible toolbar, and the cell area's top margin grows by the
			// same 30. With the toolbar hidden, both use the plain non-client margin.
			int toolBarHeight = ShowToolBar ? 30 : 0;
			if (toolBarRenderer is not null)
			{
				toolBarRenderer.Layout.Margin = NonClientMargin;
				toolBarRenderer.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
				toolBarRenderer.Layout.Height = toolBarHeight;
			}

			if (cellStorage is not null)
			{
				cellStorage.SetLayoutMargin(NonClientMargin.AddTop(toolBarHeight));
			}
		}

		/// <summary>
		/// Delete removes the selected cells and Ctrl+F opens the cell search; both mark the event
		/// handled. A Delete with nothing selected ends without calling base.OnKeyDown.
		/// </summary>
		public override void OnKeyDown(NativeKeyEventArgs ev)
		{
			if (ev.Key == NativeKey.Delete)
			{
				var selectedItems = cellStorage.SelectedItems.ToArray();
				if (selectedItems.Length > 0)
				{
					RemoveSymbol(selectedItems);

					ev.Handled = true;
					return;
				}
			}
			else
			{
				if (ev.Modifiers.HasFlag(NativeModifierKeys.Ctrl) && (ev.Key == NativeKey.F))
				{
					cellStorage.ShowSearchControl();

					ev.Handled = true;
					return;
				}

				base.OnKeyDown(ev);
			}
		}

		public override void UpdateSettings()
		{
			base.UpdateSettings();

			// Copies the platform's volume abbreviation and lots settings into GridItem, casting
			// each value to bool. The cells are then redrawn with the new format.
			GridItem.UseAbbriviateVolume = (bool)Application.Instance.Settings.GetSettingValue(Setting_AbriviateVolume);
			GridItem.DisplayQuantityInLots = (bool)Application.Instance.Settings.GetSettingValue(Setting_DisplayQuantityInLots);

			if (cellStorage is not null)
			{
				cellStorage.Update();
			}
		}

		public override void OnAsyncTimer()
		{
			base.OnAsyncTimer();

			// A counter of 0 means a refresh is due; the counter is decremented on every tick,
			// including the refresh tick.
			if (refreshTimer == 0)
			{
				refreshTimer = RefreshRate;
				cellStorage?.Update();
			}
			refreshTimer--;

			// Button state is checked on every tick, not only on refresh ticks, so the add button
			// follows the count of Core's symbol lists.
			UpdateButtonsState();
		}

		/// <summary>
		/// Toolbar items are null-checked, but the context menu items are used directly, so
		/// CreateContextMenuItems must already have run. Enum-based captions pass the Description
		/// tags through loc._.
		/// </summary>
		public override void Localize()
		{
			base.Localize();

			if (buttonSource is not null)
			{
				buttonSource.Tooltip = loc._(LocTag_Watchlist, caption: LocSource).ToUpper();
			}

			if (btnLoadHistory is not null)
			{
				btnLoadHistory.Text = loc._(LocTag_Symbol, caption: LocSource).ToUpper();
			}

			if(viewControl is not null)
			{
				viewControl.Localize(PluginInfo.FolderName);
			}
			if (srcControl is not null)
			{
				srcControl.Localize(PluginInfo.FolderName);
			}

			if (btnAddSymbols is not null)
			{
				btnAddSymbols.Tooltip = loc._(LocTag_LoadHistory, caption: LocSource);
			}

			// Context Menu Items
			cmiClearView.Text = loc._(LocTag_Symbol, caption: LocSource);
			cmiRemoveSymbol.Text = loc._(LocTag_RemoveChart, caption: LocSource);
			cmiWatchlist.Text = loc._(LocTag_Watchlist, caption: LocSource);
			cmiViewMode.Text = loc._(LocTag_ViewMode, caption: LocSource);
			cmiGridView.Text = loc._(EnumExtensions.GetDescription(EView.Grid), caption: LocSource);
			cmiTreeView.Text = loc._(EnumExtensions.GetDescription(EView.Tree), caption: LocSource);
			cmiSourceMode.Text = loc._(LocTag_DataSource, caption: LocSource);
			cmiSourceLive.Text = loc._(EnumExtensions.GetDescription(ISource.Live), caption: LocSource);
			cmiSourceDemo.Text = loc._(EnumExtensions.GetDescription(ISource.Demo), caption: LocSource);

			// The title is refreshed last so it picks up the newly localized text.
			base.UpdateTitle();
		}
        public override void OnThemeChanged()
        {
			base.OnThemeChanged();

			// cellStorage is used without a check, so this relies on Initialize having created it.
			cellStorage.UpdateTheme();
        }

		protected override void ShowContextMenu(NativeContextMenu contextMenu)
		{
			// Remove is enabled only while at least one cell is selected.
			cmiRemoveSymbol.Enabled = cellStorage.SelectedItems.Count > 0;

			base.ShowContextMenu(contextMenu);
		}

        /// <summary>
        /// Detaches the handlers added to the toolbar items, the cell storage and the context menu
        /// manager, and unsubscribes the tracked symbols' quote and last handlers. It then cancels
        /// pending loads and stops the processor before the base disposes.
        /// </summary>
        public override void Dispose()
        {
			if (buttonSource is not null)
			{
				buttonSource.ProcessSymbol -= OnSymbolAdded;
			}
			if (viewControl is not null)
			{
				viewControl.ValueChanged -= OnViewControlChanged;
			}
			if (srcControl is not null)
			{
				srcControl.ValueChanged -= OnSourceControlChanged;
			}
			if (dataControl is not null)
			{
				dataControl.ValueChanged -= OnDataControlChanged;
			}
			if (btnHistoryLeft is not null)
			{
				btnHistoryLeft.OnMouseClick -= OnMoveLeftWithHistory;
			}
			if (historyDate is not null)
			{
				historyDate.OnMouseClick -= OnShowDatePicker;
			}
			if (btnHistoryRight is not null)
			{
				btnHistoryRight.OnMouseClick -= OnMoveRightWithHistory;
			}

			foreach (var cnt in aSymbols.Values)
			{
				Unsubscribe(cnt.Symbol);
			}

			if (cellStorage is not null)
			{
				cellStorage.ContextMenuShowing -= ShowContextMenu;
				cellStorage.EventOpenSymbol -= OnOpenSymbolCnt;
				cellStorage.Unlock();
			}

			if (symbolListContextMenuManager is not null)
            {
				symbolListContextMenuManager.OnReplaceToWatchlistClick -= OnSymbolReplaceToWatchlistClick;
				symbolListContextMenuManager.OnAppendToWatchlistClick -= OnSymbolAppendToWatchlistClick;
			}

			// The source is cancelled, not disposed: loads still queued read its token when they run.
			cancelUpdate?.Cancel();
			actionProcessor?.Stop();

			base.Dispose();
        }

		/// <summary>
		/// Rebuilds the list on each read. It holds selectors for source, view and data mode, each
		/// valued with the current enum cast to int, and a long-format date shown only while the
		/// data selector is on History. It also holds a collapsed group with one item per tracked
		/// symbol and the cell storage's own settings, all placed in one visual group.
		/// </summary>
		public override IList<SettingItem> Settings
		{
			get
			{
				var baseSettings = base.Settings;
                var groupAll = new SettingItemVisualGroup(loc._(LocTag_Settings, caption: LocSource), 0);
				var datas = IViewMode.Datas.GetDataSelect().ToSelectItemList();

				baseSettings.Add(new SettingItemSelectorLocalized(Setting_Source, new SelectItem(string.Empty, (int)Source), IViewMode.Srcs.GetDataSelect().ToSelectItemList()) { Text = loc._(LocTag_DataSource, caption: LocSource) });
				baseSettings.Add(new SettingItemSelectorLocalized(Setting_View, new SelectItem(string.Empty, (int)View), IViewMode.Views.GetDataSelect().ToSelectItemList()) { Text = loc._(LocTag_ViewMode, caption: LocSource) });
				baseSettings.Add(new SettingItemSelectorLocalized(Setting_Data, new SelectItem(string.Empty, (int)DataMode), datas) { Text = loc._(LocTag_DataMode, caption: LocSource) });

                // The visibility relation points at the History entry of the same datas list the
                // data selector uses.
                baseSettings.Add(new SettingItemDateTime(Setting_HistoryDate, selHistoryDate, 0) { Text = loc._(Setting_HistoryDate, caption: LocSource), Format = DatePickerFormat.Long, Relation = new SettingItemRelationVisibility(Setting_Data, datas.FirstOrDefault(_ => _.Value.Equals((int)EData.History))) });

				var items = new List<SettingItem>();
                foreach (var item in aSymbols)
				{
					// Each item is named after the symbol's Name; the setter reads only each
					// item's Symbol value.
					items.Add(new SettingItemSymbol(item.Value.Symbol.Name, item.Value.Symbol));
				}

                baseSettings.Add(new SettingItemGroup(Setting_Group_Symbols, items, 30) { VisibilityMode = VisibilityMode.Collapsed });

				baseSettings.Add(new SettingItemGroup(Setting_Group_MarketHeatMap, cellStorage.Settings, 40));

				baseSettings.ApplyVisualGroup(groupAll);

				return baseSettings;
            }
            // Applied in this order: base, view, source, data mode, date, cell settings and
            // symbols. Because the data mode is set before symbols are added, restored symbols
            // take the restored mode. They are added with manual false, so no history loads here;
            // UpdateDefaultSymbolList, called from Populate when no symbols are passed, loads what
            // is missing.
            set
            {
                base.Settings = value;

				if (value.GetItemByName(Setting_View) is SettingItemSelectorLocalized view_setting && view_setting.Value is not null)
				{
                    View = (EView)((SelectItem)view_setting.Value).Value;
				}
				if (value.GetItemByName(Setting_Source) is SettingItemSelectorLocalized src_setting && src_setting.Value is not null)
				{
                    Source = (ISource)((SelectItem)src_setting.Value).Value;
				}
				if (value.GetItemByName(Setting_Data) is SettingItemSelectorLocalized data_setting && data_setting.Value is not null)
				{
                    DataMode = (EData)((SelectItem)data_setting.Value).Value;
				}
				if (value.GetItemByName(Setting_HistoryDate) is SettingItemDateTime dt_setting && dt_setting.Value is DateTime dt)
				{
					// Only a different day changes the date. Only a user edit reloads history; a
					// value restored from a layout just updates the date.
					if (dt.Date != SelectedHistoryDate)
					{
						SelectedHistoryDate = dt.Date;

						if(dt_setting.ValueChangingReason == SettingItemValueChangingReason.User)
							LoadSymbolsHistory();
					}
				}
				if (value.GetItemByName(Setting_Group_MarketHeatMap) is SettingItemGroup group_setting && group_setting.Value is IList<SettingItem> list)
				{
                    cellStorage.Settings = list;
				}

				if (value.GetItemByName(Setting_Group_Symbols) is SettingItemGroup group_symbols_setting && group_symbols_setting.Value is IList<SettingItem> list_symbols)
                {
                    // ToList takes the values before AddSymbol changes aSymbols; an item whose
                    // value is not a Symbol yields null.
                    foreach (var symbol in list_symbols.Select(_ => _.Value as Symbol).ToList())
                    {
						AddSymbol(symbol, false);
                    }

				}
			}
        }

		public override IList<SettingItem> SettingsToLayout
		{
			get
			{
				// SettingsHolder is converted to a dictionary of settings by name, so the symbols
				// group can be removed by its name and saved layouts keep no symbol list.
				var hm_settings = (Dictionary<string, SettingItem>)new SettingsHolder(base.SettingsToLayout);

				hm_settings.Remove(Setting_Group_Symbols);

				return hm_settings.Values.ToList();
			}
		}

		/// <summary>
		/// Creates the toolbar items in display order and attaches their events only after all of
		/// them exist. The setters, Localize and Dispose rely on the fields assigned here.
		/// </summary>
		private void CreateToolBars()
		{
			toolBarRenderer = new ToolBarRenderer(Window.CreateRenderingControl(Name_ToolBar));
            toolBarRenderer.Initialize();
            toolBarRenderer.Padding = new NativeThickness(5, 5, 0, 0);
			toolBarRenderer.AllowScrolling = true;

			toolBarRenderer.AddItem(buttonSource = new SelectSymbolsButton() { HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Left, Padding = 5, Width = 20, Height = 20, Mode = ToolBarRendererImageButtonItemMode.Glyph, Glyph = Glyph_SourceDefault });
			
			// Add symbols
			toolBarRenderer.AddItem(btnAddSymbols = new ToolBarRendererButtonItem() { Padding = 5, Width = 20, Height = 20, Mode = ToolBarRendererImageButtonItemMode.Glyph, Glyph = Glyph_AddSymbol });

			// Separator
			toolBarRenderer.AddItem(new ToolBarRendererSeparatorItem() { Padding = 5, StartCoord = 5, Size = 20 });

			// Clear symbols
			toolBarRenderer.AddItem(btnLoadHistory = new ToolBarRendererButtonItem() { Padding = 5, Width = 95, Height = 20, Mode = ToolBarRendererImageButtonItemMode.Glyph, TextCorrectionY = -2, TextCorrectionX = -1, ContentType = ToolBarRendererButtonItemContentType.TextOnly });

			// Separator
			toolBarRenderer.AddItem(new ToolBarRendererSeparatorItem() { Padding = 5, StartCoord = 5, Size = 20 });

			// View mode
			toolBarRenderer.AddItem(viewControl = new ToolbarRendererComboBoxItem() { Padding = 5, Width = 110, Height = 20, TextCorrectionY = -2, Items = IViewMode.Views.GetDataSelect(), HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Left });
			toolBarRenderer.AddItem(srcControl = new ToolbarRendererComboBoxItem() { Padding = 5, Width = 110, Height = 20, TextCorrectionY = -2, Items = IViewMode.Srcs.GetDataSelect(), HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Left });

			// Separator
			toolBarRenderer.AddItem(new ToolBarRendererSeparatorItem() { Padding = 5, StartCoord = 5, Size = 20 });

			// Data mode
			toolBarRenderer.AddItem(dataControl = new ToolbarRendererComboBoxItem() { Padding = 5, Width = 110, Height = 20, TextCorrectionY = -2, Items = IViewMode.Datas.GetDataSelect(), HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Left });

			// Date
			toolBarRenderer.AddItem(btnHistoryLeft = new ToolBarRendererButtonItem() { Padding = 5, Width = 20, Height = 20, TextCorrectionY = -2, TextCorrectionX = -1, Glyph = Glyph_Left, Mode = ToolBarRendererImageButtonItemMode.Glyph, HorizontalAligment=ToolBarRendererBaseItemHorizontalAligment.Left });
			toolBarRenderer.AddItem(historyDate = new ToolBarRendererButtonItem() { Padding = 5, Width = 95, Height = 20, TextCorrectionY = -2, TextCorrectionX = -1, ContentType = ToolBarRendererButtonItemContentType.TextOnly, HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Left });
			toolBarRenderer.AddItem(btnHistoryRight = new ToolBarRendererButtonItem() { Padding = 5, Width = 20, Height = 20, TextCorrectionY = -2, TextCorrectionX = -1, Glyph = Glyph_Right, Mode = ToolBarRendererImageButtonItemMode.Glyph, HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Left });

			// Label that shows the loading percentage and is emptied when loading completes.
			emptyRenderer = new ToolBarRendererLabelItem() { HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Center, Padding = 5, Height = 20 };
			toolBarRenderer.AddItem(emptyRenderer);

			// Events
			buttonSource.ProcessSymbol += OnSymbolAdded;
			viewControl.ValueChanged += OnViewControlChanged;
			srcControl.ValueChanged += OnSourceControlChanged;
			dataControl.ValueChanged += OnDataControlChanged;
			btnLoadHistory.OnMouseClick += OnClearSymbols;
			btnAddSymbols.OnMouseClick += OnAddSymbols;
			btnHistoryLeft.OnMouseClick += OnMoveLeftWithHistory;
			btnHistoryRight.OnMouseClick += OnMoveRightWithHistory;
			historyDate.OnMouseClick += OnShowDatePicker;
		}

		/// <summary>
		/// Both renderers are created and registered with cellStorage under their EView values; the
		/// View setter chooses which mode the storage uses.
		/// </summary>
		private void CreateMainContent()
		{
			cellRendererGrid = new SimpleCellsRenderer(Window.CreateRenderingControl(Name_Grid))
			{
				CellHeight = 90,
				CellWidth = 90,
				PlacingType = default(ToolBarRendererPlacingType),
				CellMargin = new NativeThickness(0, 0, 2, 2),
				Padding = new NativeThickness(2, 2, 0, 0),
				AllowSortCells = true,
			};

			cellRendererTree = new TreeRenderer(Window.CreateRenderingControl(Name_Cells))
			{
				AllowSortCells = true,
				CellMargin = new NativeThickness(2, 2, 0, 0),
				Padding = new NativeThickness(0, 0, 2, 2),
			};

			cellStorage = new CellStorage();
			cellStorage.RegisterRenderer(cellRendererGrid, EView.Grid);
			cellStorage.RegisterRenderer(cellRendererTree, EView.Tree);
			cellStorage.Initialize();
		}

		/// <summary>
		/// Re-resolves each tracked symbol whose state is not the default through Core.GetSymbol
		/// and moves its live subscription to the new instance. Assigning the container's Symbol
		/// leaves the dictionary unchanged, so the loop stays valid. In history mode only symbols
		/// still lacking data are then loaded.
		/// </summary>
		private void UpdateDefaultSymbolList()
		{
			foreach(var symbol in aSymbols.Values)
			{
				if (symbol.Symbol.State != default(BusinessObjectState))
				{
					Unsubscribe(symbol.Symbol);

					symbol.Symbol = Core.Instance.GetSymbol(symbol.Symbol.CreateInfo());

					if (DataMode == EData.Live)
					{
						Subscribe(symbol.Symbol);
					}
				}
			}       

			if (DataMode == EData.History)
			{
				LoadSymbolsHistory(false);
			}
		}

		private void UpdateButtonsState()
		{
			// The history button needs at least one tracked symbol. The add button also works with
			// none, as long as Core has any symbol lists.
			btnLoadHistory.Enabled = aSymbols.Any();
			btnAddSymbols.Enabled = aSymbols.Count != 0 || Core.Instance.SymbolListManager.Count != 0;
		}

		private void OnSymbolReplaceToWatchlistClick(SymbolList symbolList)
		{
			// Replace clears every tracked symbol first; append below keeps them.
			ClearSymbols();
			AddSymbol(symbolList);
		}

		private void OnSymbolAppendToWatchlistClick(SymbolList symbolList)
		{
			AddSymbol(symbolList);
		}

		/// <summary>
		/// In history mode, begins the tracker with the list's size. Each symbol is then
		/// re-resolved through Core.GetSymbol and added manually, and the cells and title are
		/// updated after each add.
		/// </summary>
		private void AddSymbol(SymbolList symbols)
		{
			if ((DataMode == EData.History) && (symbols.Symbols.Count() > 0))
			{
				iterationProcessReport.Begin(symbols.Symbols.Count(), LoadDataDescription);
			}

			foreach (var symbol in symbols.Symbols)
			{
				// Try to update symbol

				var updatedSymbol = Core.Instance.GetSymbol(symbol.CreateInfo());
				AddSymbol(updatedSymbol);

				cellStorage.Update();
				UpdateTitle();
			}

			UpdateButtonsState();
		}

		private void ShowOptions()
		{
			// The append/replace menu opens at the add button's top-left corner in screen
			// coordinates and receives the current symbols.
			var pt = toolBarRenderer.PointToScreen(btnAddSymbols.ClientRectangle.X, btnAddSymbols.ClientRectangle.Y);

			symbolListContextMenuManager.ShowContextMenu(aSymbols.Values.Select(_ => _.Symbol).ToList(), pt);
		}

		private void OnIterationProcessReport(string tag, int value, int total, double percentage)
		{
			if (tag == LoadDataDescription)
			{
				// The percentage is shown as passed, with no rounding.
				emptyRenderer.Text = $"{loc._("Loading", caption: LocSource)}: {percentage}%";
			}
		}

		private void OnIterationProcessCompleted()
		{
			emptyRenderer.Text = string.Empty;
		}

		// Controls
		private void OnSourceControlChanged()
		{
			// A null selection, such as a cleared combo, leaves the current value unchanged.
			if (srcControl.SelectedItem is not null)
				Source = (ISource)srcControl.SelectedItem.Value;
		}

		private void OnViewControlChanged()
		{
			if (viewControl.SelectedItem is not null)
				View = (EView)viewControl.SelectedItem.Value;
        }

		private void OnDataControlChanged()
		{
			if (dataControl.SelectedItem is not null)
				DataMode = (EData)dataControl.SelectedItem.Value;
		}

		private void OnSymbolAdded(ProcessedSymbolInfo info)
		{
			// The selector reports symbols one by one; the first one (index 0) begins the tracker
			// with the full requested count, and each manual add queues one load that advances it.
			if ((DataMode == EData.History) && (info.SymbolIndex == 0))
			{
				iterationProcessReport.Begin(info.RequestedSymbols.Count, LoadDataDescription);
			}

			AddSymbol(info.LiveSymbol, true);

			cellStorage.Update();
			UpdateTitle();
			UpdateButtonsState();
		}

		private void OnClearSymbols(ToolBarRendererBaseItem item)
		{
			ClearSymbols();
		}

		private void OnShowDatePicker(ToolBarRendererBaseItem item)
		{
			// Opens the date picker below the date button, passing the screen point, a callback to
			// OnHistoryDateSelected and the current date.
			var pt = toolBarRenderer.PointToScreen(historyDate.ClientRectangle.Left, historyDate.ClientRectangle.Bottom);

			var parameters = new PluginParameters()
				.Add(ParameterKey_Location, pt)
				.Add(ParameterKey_DateSelected, new Action<DateTime>(OnHistoryDateSelected))
				.Add(ParameterKey_Symbols, SelectedHistoryDate);

			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin() { Name = DatePickerPluginName, Parameters = parameters });
		}

		private void OnHistoryDateSelected(DateTime date)
		{
			// The exact same DateTime does nothing; any other value replaces the date and reloads
			// all history.
			if (date == SelectedHistoryDate)
				return;

			SelectedHistoryDate = date;
			LoadSymbolsHistory();
		}

		private void OnMoveRightWithHistory(ToolBarRendererBaseItem item)
		{
			// Steps one day forward or back and reloads history for every symbol.
			SelectedHistoryDate = selHistoryDate.AddDays(1);
			LoadSymbolsHistory();
		}

		private void OnMoveLeftWithHistory(ToolBarRendererBaseItem item)
		{
			SelectedHistoryDate = selHistoryDate.AddDays(-1);
			LoadSymbolsHistory();
		}

		private void ClearSymbols()
		{
			RemoveSymbol(aSymbols.Values.ToArray()); // To array to avoid InvalidOperation.Exception
		}

		/// <summary>
		/// For each container, removes it from aSymbols by cache key, detaches its live handlers
		/// and deletes its cell. The title and buttons update once at the end, even for an empty
		/// array.
		/// </summary>
		private void RemoveSymbol(params RSymbol[] dataContainers)
		{
			foreach (var d in dataContainers)
			{
				var key = d.Symbol.GetCacheKey();
				aSymbols.Remove(key);

				Unsubscribe(d.Symbol);
				cellStorage.Delete(d);
			}

			UpdateTitle();
			UpdateButtonsState();
		}

		private void Subscribe(Symbol symbol)
		{
			// A null symbol is skipped; otherwise the same two handlers are attached here and
			// detached in Unsubscribe.
			if (symbol is null) return;

			// Live update
			symbol.NewQuote += OnSubscribeNewQuote;
			symbol.NewLast += OnSubscribeNewLast;
		}

        private void Unsubscribe(Symbol symbol)
		{
            if (symbol is null) return;

            symbol.NewQuote -= OnSubscribeNewQuote;
			symbol.NewLast -= OnSubscribeNewLast;
		}

		private void OnSubscribeNewLast(Symbol symbol, Last last)
		{
		}

		private void OnSubscribeNewQuote(Symbol symbol, Quote quote)
		{
		}

        public override ConnectionDependency GetConnectionStateDependency()
        {
			// Gathers the connection ids that each tracked symbol depends on, removes duplicates,
			// and reports a dependency on any one of them; with no symbols, the id list is empty.
			var connectionIds = new List<string>();
			foreach (var symbol in aSymbols.Values)
			{
				var dependencyInfo = symbol.Symbol.GetConnectionStateDependency();
				connectionIds.AddRange(dependencyInfo.DependentConnectionsIds);
			}

			return new ConnectionDependency()
			{
				Behavior = ConnectionDependencyBehavior.Any,
				DependentConnectionsIds = connectionIds.Distinct().ToArray(),
			};
        }
    }
}
