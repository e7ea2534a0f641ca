/*
 * Hosts a TPO chart inside the platform's generic chart panel. It hides the standard time-frame,
 * style and overlay controls and adds its own toolbar buttons that open a quick-settings screen or
 * toggle statistics. The static constructor builds state shared by every instance: the hotkey
 * list, the custom-hotkey container, a per-symbol settings cache, a close-confirmation flag and a
 * 100 ms timer. That timer fans out through the static TimerTicked event to each panel that has
 * run Initialize and not yet Dispose. The Settings getter and setter extend the base settings with
 * named TPO groups and route them back to the chart, its statistics renderer, its cache item and
 * the view state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using ChartPanel;
using ChartPanel.AdditionalScreens;
using ChartPanel.AdditionalScreens.TPOChartQuickSettingsScreen;
using ChartPanel.Export;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys.Custom;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Controller;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;
using TradingPlatform.PresentationLayer.Plugins.Resources;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface;
using TradingPlatform.PresentationLayer.Renderers.Chart.TPO;
using TradingPlatform.PresentationLayer.Renderers.LadderView;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace TPOChartPanel
{
	public sealed class TPOChartPanel : global::ChartPanel.ChartPanel
	{
		/// <summary>
		/// Used as both the first due time and the repeat period of refreshTimer, so the first tick
		/// comes 100 ms after the static constructor runs.
		/// </summary>
		private const int RefreshIntervalMs = 100;

		/// <summary>
		/// Shared by all panels of this type; the static constructor enables symbol and interval
		/// custom hotkeys and starts it with an empty list.
		/// </summary>
		private static CustomHotkeysContainer customHotkeysContainer;

		/// <summary>
		/// Built once in the static constructor and handed out as the same list instance to every
		/// panel.
		/// </summary>
		private static readonly List<Hotkey> hotkeys;

		/// <summary>
		/// Shared across all instances and passed to the base panel through
		/// SettingsForSymbolCacheActive.
		/// </summary>
		private static Dictionary<Symbol, IList<SettingItem>> settingsForSymbolCache;

		/// <summary>
		/// Process-wide flag: UseCloseConfirmation and GeneralSettings both read and write it, so
		/// changing it on one panel changes it for every panel.
		/// </summary>
		private static bool showConfirmationOnClosePanel;

		/// <summary>
		/// Raised from the timer's thread-pool thread; each panel adds OnTimerTick in Initialize
		/// and removes it in Dispose, so one timer drives all live panels.
		/// </summary>
		private static event Action TimerTicked;

		/// <summary>
		/// Kept in a static field because a System.Threading.Timer that nothing references can be
		/// garbage collected and stop firing.
		/// </summary>
		private static Timer refreshTimer;

		private bool showTPOStatistics;

		private ToolBarRendererButtonItem aggregationButton;

		private ToolBarRendererButtonItem styleButton;

		private ToolBarRendererButtonItem volumeAnalysisButton;

		private ToolBarRendererButtonItem statisticsButton;

		/// <summary>
		/// Flipped on every UpdateVolumeAnalysisButton call, so the volume-analysis glyph
		/// alternates between shown and hidden while external data loads.
		/// </summary>
		private bool blinkState;

		/// <summary>
		/// Starts at DateTime.MinValue, which OnAsyncTimer treats as "never stamped": the first
		/// pass only records the time and runs no check.
		/// </summary>
		private DateTime lastLicenseCheckTime;

		/// <summary>
		/// Per-panel state whose settings are saved and restored as their own group inside
		/// Settings.
		/// </summary>
		private TPOViewState tpoViewState;

		/// <summary>
		/// Starts from the Panel window parameters, enables drag-and-drop and disposable browser
		/// usage, and sets the plugin's group, sort index and two boolean custom properties.
		/// </summary>
		public new static PluginInfo GetInfo()
		{
			NativeWindowParameters asWindow = NativeWindowParameters.Panel;
			asWindow.AllowDrop = true;
			asWindow.BrowserUsageType = BrowserUsageType.Disposable;
			return new PluginInfo
			{
				Name = a.bj.쒁쒸(),
				Title = a.bj.쒁쒋(),
				FolderName = a.bj.쓈(),
				HelpURL = a.bj.쒁쒆(),
				IconName = a.bj.쒁쒱(),
				Group = PluginGroup.ChartsAndGraphs,
				ShortName = a.bj.쓀(),
				SortIndex = 100,
				WindowParameters = asWindow,
				CustomProperties = new Dictionary<string, object>
				{
					{ a.bj.쓀쓗(), true },
					{ a.bj.쓀쒷(), true }
				}
			};
		}

		/// <summary>
		/// The getter builds a fresh single-item list each call; the setter looks that item up by
		/// name and copies its boolean value into the shared flag, leaving the flag unchanged when
		/// the item is absent.
		/// </summary>
		public static IList<SettingItem> GeneralSettings
		{
			get
			{
				return new List<SettingItem>
				{
					new SettingItemBoolean(a.bj.쓀쒄(), ShowConfirmationOnClosePanel, 0)
					{
						VisibilityMode = VisibilityMode.Simple
					}
				};
			}
			set
			{
				SettingsHolder holder = new SettingsHolder(value);
				if (holder.TryGetValue(a.bj.쓀쒄(), out SettingItem confirmItem))
				{
					ShowConfirmationOnClosePanel = (bool)confirmItem.Value;
				}
			}
		}

		public new static CustomHotkeysContainer CustomHotkeysContainer
		{
			get
			{
				return customHotkeysContainer;
			}
			set
			{
				customHotkeysContainer = value;
			}
		}

		/// <summary>
		/// Returns the shared list itself, so a caller that edits it changes the hotkeys of every
		/// panel.
		/// </summary>
		public new static List<Hotkey> Hotkeys => hotkeys;

		public static Dictionary<Symbol, IList<SettingItem>> SettingsForSymbolCache
		{
			get
			{
				return settingsForSymbolCache;
			}
			set
			{
				settingsForSymbolCache = value;
			}
		}

		private static bool ShowConfirmationOnClosePanel
		{
			get
			{
				return showConfirmationOnClosePanel;
			}
			set
			{
				showConfirmationOnClosePanel = value;
			}
		}

		/// <summary>
		/// An instance override that actually reads and writes the static flag.
		/// </summary>
		public override bool UseCloseConfirmation
		{
			get
			{
				return ShowConfirmationOnClosePanel;
			}
			set
			{
				ShowConfirmationOnClosePanel = value;
			}
		}

		/// <summary>
		/// The setter pushes the value to the chart and the toolbar button only when each exists,
		/// so it can be set before Initialize; the field keeps the value, and Initialize reads it
		/// for the button's initial Checked state.
		/// </summary>
		public bool ShowTPOStatistics
		{
			get
			{
				return showTPOStatistics;
			}
			set
			{
				showTPOStatistics = value;
				if (base.chart != null)
				{
					((TPOChart)base.chart).ShowTPOStatistics = value;
				}
				if (statisticsButton != null)
				{
					statisticsButton.Checked = value;
				}
			}
		}

		protected override string OESendingSource => a.bj.쒁쓩();

		protected override string DefaultExportFileName => a.bj.쒁쒋();

		/// <summary>
		/// A new array on each access; only symbol, account and order-parameter linking is offered.
		/// </summary>
		protected override LinkingScope[] AllowedLinkingScopes => new LinkingScope[3]
		{
			LinkingScope.Symbol,
			LinkingScope.Account,
			LinkingScope.OrderParameters
		};

		/// <summary>
		/// Returns null through 'as' when the chart is missing or of another type, whereas the
		/// internal casts elsewhere throw instead.
		/// </summary>
		public TPOChart TPOChart => base.chart as TPOChart;

		internal TPOViewState TPOViewState
		{
			get
			{
				return tpoViewState;
			}
			private set
			{
				tpoViewState = value;
			}
		}

		/// <summary>
		/// Runs once, before the type is first used. The timer starts here, so it ticks even before
		/// any panel exists; until one subscribes, TimerTicked is null and each callback does
		/// nothing.
		/// </summary>
		static TPOChartPanel()
		{
			CustomHotkeysContainer container = new CustomHotkeysContainer();
			container.SupportedCustomHotkeys = new CustomHotkeysType[2]
			{
				CustomHotkeysType.Symbol,
				CustomHotkeysType.Interval
			};
			container.CustomHotkeys = new List<CustomHotkey>();
			customHotkeysContainer = container;
			SettingsForSymbolCache = new Dictionary<Symbol, IList<SettingItem>>();
			// OEQtyButtonByIndexHotkey is created for indices 0 through 8, one instance per index.
			hotkeys = new List<Hotkey>
			{
				new TPOShowPOCHotkey(),
				new TPOShowValueAreaHotkey(),
				new TPOShowInitialBalanceAreaHotkey(),
				new TPOShowMidPointAreaHotkey(),
				new TPOAllProfilesStandardHotkey(),
				new TPOAllProfilesSplitHotkey(),
				new TPOAllProfilesStandardSplitHotkey(),
				new TPOAllProfilesSplitStandardHotkey(),
				new TPOAllProfilesPOCRayHotkey(),
				new TPOSelectedProfileStandardHotkey(),
				new TPOSelectedProfileSplitHotkey(),
				new TPOSelectedProfileStandardSplitHotkey(),
				new TPOSelectedProfilePOCRayHotkey(),
				new TPOMergeRightHotkey(),
				new TPOMergeLeftHotkey(),
				new TPOMDivideAtBarHotkey(),
				new TPOMDivideAtBarContinuousHotkey(),
				new TPOMUndoLastMergeHotkey(),
				new TPOResetAllHotkey(),
				new TPOToggleViewHotkey(),
				new KeyBoardAltStopOrderHotkey(),
				new OnMarketOrderHotkey(),
				new KeyBoardControlMarketOrderHotkey(),
				new KeyBoardAltMarketOrderHotkey(),
				new KeyBoardControlCloseAllPositionsHotkey(),
				new KeyboardZoomInChartHotkey(),
				new KeyboardZoomOutChartHotkey(),
				new KeyboardZoomInChartHotkeyControl(),
				new KeyboardZoomOutChartHotkeyControl(),
				new KeyboardZoomInChartHotkeyAlt(),
				new KeyboardZoomOutChartHotkeyAlt(),
				new OnCloseAllPositionsHotkey(),
				new KeyBoardAltCloseAllPositionsHotkey(),
				new KeyBoardControlLimitOrderHotkey(),
				new KeyBoardAltLimitOrderHotkey(),
				new OnLimitOrderHotkey(),
				new KeyBoardControlCancelAllOrdersHotkey(),
				new KeyBoardAltCancelAllOrdersHotkey(),
				new OnCancelAllOrdersHotkey(),
				new OnKeyboardTradingStateHotkey(),
				new OnKeyboardTradingStateTPHotkey(),
				new OnKeyboardTradingStateArmHotkey(),
				new UpBuy(),
				new DownSell(),
				new RemoveStopLossTakeProfitHotkey(),
				new SetSharedPropertyHotkey(),
				new ReduceOnlyModeHotkey(),
				new KeyboardTradingHotkey(),
				new OEQtyButtonByIndexHotkey(0),
				new OEQtyButtonByIndexHotkey(1),
				new OEQtyButtonByIndexHotkey(2),
				new OEQtyButtonByIndexHotkey(3),
				new OEQtyButtonByIndexHotkey(4),
				new OEQtyButtonByIndexHotkey(5),
				new OEQtyButtonByIndexHotkey(6),
				new OEQtyButtonByIndexHotkey(7),
				new OEQtyButtonByIndexHotkey(8),
				new ZoomInHotkey(),
				new ZoomOutHotkey(),
				new EnableMouseTradingHotkey(),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓵()), a.bj.쓀쓵()), (DrawingType)1),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒢()), a.bj.쓀쒢()), (DrawingType)2),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓡()), a.bj.쓀쓡()), (DrawingType)63),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓒()), a.bj.쓀쓒()), (DrawingType)3),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓹()), a.bj.쓀쓹()), (DrawingType)45),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓪()), a.bj.쓀쓪()), (DrawingType)10),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓘()), a.bj.쓀쓘()), (DrawingType)31),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쒁쒅()), a.bj.쓀쓜()), (DrawingType)9),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒻()), a.bj.쓀쒻()), (DrawingType)37),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒗()), a.bj.쓀쒗()), (DrawingType)5),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒳()), a.bj.쓀쒳()), (DrawingType)4),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒴()), a.bj.쓀쒴()), (DrawingType)7),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒸()), a.bj.쓀쒸()), (DrawingType)8),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쒁쓭()), a.bj.쓀쒋()), (DrawingType)6),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒆()), a.bj.쓀쒱()), (DrawingType)66),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓩()), a.bj.쓀쓩()), (DrawingType)11),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒅()), a.bj.쓀쒅()), (DrawingType)54),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓭()), a.bj.쓀쓭()), (DrawingType)12),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒖()), a.bj.쓀쒖()), (DrawingType)13),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓶()), a.bj.쓀쓶()), (DrawingType)15),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓂()), a.bj.쓀쓂()), (DrawingType)14),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒽()), a.bj.쓀쒽()), (DrawingType)16),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓨()), a.bj.쓀쓨()), (DrawingType)17),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒎()), a.bj.쓀쒎()), (DrawingType)18),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓔()), a.bj.쓀쓔()), (DrawingType)53),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓓()), a.bj.쓀쓓()), (DrawingType)19),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓫()), a.bj.쓀쓫()), (DrawingType)20),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쑼()), a.bj.쓀쑼()), (DrawingType)21),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒬()), a.bj.쓀쒬()), (DrawingType)22),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒨()), a.bj.쓀쒨()), (DrawingType)39),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓱()), a.bj.쓀쓱()), (DrawingType)38),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓃()), a.bj.쓀쓃()), (DrawingType)32),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒡()), a.bj.쓀쒡()), (DrawingType)35),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒪()), a.bj.쓀쒪()), (DrawingType)23),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓟()), a.bj.쓀쓟()), (DrawingType)41),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒣()), a.bj.쓀쒣()), (DrawingType)40),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓆()), a.bj.쓀쓆()), (DrawingType)26),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓲()), a.bj.쓀쓲()), (DrawingType)27),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓥()), a.bj.쓀쓥()), (DrawingType)42),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒺()), a.bj.쓀쒺()), (DrawingType)25),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒧()), a.bj.쓀쒧()), (DrawingType)65),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓚()), a.bj.쓀쓚()), (DrawingType)43),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓣()), a.bj.쓀쓣()), (DrawingType)44),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒭()), a.bj.쓀쒭()), (DrawingType)36),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓇()), a.bj.쓀쓇()), (DrawingType)51),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒚()), a.bj.쓀쒚()), (DrawingType)46),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓊()), a.bj.쓀쓊()), (DrawingType)64),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒈()), a.bj.쓀쒈()), (DrawingType)58),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒼()), a.bj.쓀쒼()), (DrawingType)59),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쓰()), a.bj.쓀쓰()), (DrawingType)61),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쓀쒶()), a.bj.쓀쒶()), (DrawingType)62),
				new DrawDrawingToolHotkey(new HotkeyInformation((NativeKey)0, (NativeModifierKeys)0, loc.key(a.bj.쒁쒖()), a.bj.쒁쒖()), (DrawingType)66),
				new ChangeSymbolHotkey(),
				new CopySelectedToolsHotkey(),
				new PasteAllToolsHotkey(),
				new RefreshHotkey(),
				new ReloadFromServerHotkey(),
				RemoveChartObjectsHotkey.ShowOrHideAllObjects(),
				RemoveChartObjectsHotkey.ShowOrHideIndicators(),
				RemoveChartObjectsHotkey.ShowOrHideDrawings(),
				RemoveChartObjectsHotkey.RemoveDrawings(),
				new CollapseAllPositionsAndOrdersHotkey(),
				MakeScreenshotHotkey.Create(),
				ChangeTradingToolVisibilityHotkey.CreatePositionsVisibilityHotkey(),
				ChangeTradingToolVisibilityHotkey.CreateOrdersVisibilityHotkey(),
				ChangeTradingToolVisibilityHotkey.CreateTradesVisibilityHotkey(),
				new LockDrawingsHotkey(),
				new ToBeginHotkey(),
				new ToEndHotkey(),
				new PageForwardHotkey(),
				new PageBackHotkey(),
				new SetPriceLevelsVisibilityHotkey(),
				new SetLeftProfileVisibilityHotkey(),
				new SetRightProfileVisibilityHotkey()
			};
			// The state argument is null because OnRefreshTimerCallback ignores it and only raises
			// the static event.
			refreshTimer = new Timer(OnRefreshTimerCallback, null, RefreshIntervalMs, RefreshIntervalMs);
		}

		/// <summary>
		/// Sets per-instance defaults only; chart, toolbar and timer wiring wait for Initialize.
		/// </summary>
		public TPOChartPanel()
		{
			showTPOStatistics = true;
			TPOViewState = new TPOViewState();
		}

		/// <summary>
		/// The lines after base.Initialize dereference base.chart, the exporter, the controllers
		/// and the toolbar renderers without null checks, so all of them must be set once the base
		/// call returns.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			base.chart.OnReplaceCacheItemSeries += Chart_OnReplaceCacheItemSeries;
			// Registers a TPO statistics collector, so chart data exports include the statistics
			// alongside the base data.
			base.chartDataExporter.AddCollector((IChartDataCollector)new global::ChartPanel.Internal.TpoStatisticsDataCollector(base.chart as TPOChart));
			// The TPO panel drives aggregation and style through its own quick-settings buttons,
			// so the standard time-frame, range, style, end-of-bar and overlay/indicator controls
			// are hidden and overlays are disallowed.
			tfController.Visible = false;
			rangeController.Visible = false;
			styleController.Visible = false;
			endofbarButtonViewController.Visible = false;
			sidebarManager.addOverlayButton.Visible = false;
			sidebarManager.addIndicatorButton.Visible = false;
			sidebarManager.AllowOverlays = false;
			base.chart.timeScaleRendererSettings.DaySeparatorsVisibility = true;
			base.CustomPluginTitle = new SymbolInPluginTitle(this);
			base.chart.MainWindow.CheckAndSetXScale(4);
			// Order entry and the quick order-entry renderer are hidden; the end-of-bar renderer
			// may not exist, hence the null check.
			ShowOe = false;
			base.chart.QuickOERenderer.Visible = false;
			if (base.chart.EndofBarRenderer != null)
			{
				base.chart.EndofBarRenderer.Visible = false;
			}
			// Forces single-candle drawing, then pushes the TPO history range into the model.
			// This must run after the chart exists and before the first data request.
			base.chart.Controller.ExecuteCommand(new ChartMvcCommand(ModelDataType.CurrentChartType), ChartDrawingType.SingleCandle);
			base.chart.Controller.ExecuteCommand(new ChartMvcCommand(ModelDataType.Range), ((TPOChart)base.chart).TPOChartSettings.HistoryRange);
			// Turns off the volume-analysis features listed here; the volume-analysis bar itself
			// stays shown through ShowVABar.
			VolumeAnalisisBar.AllowPowerTrades = false;
			VolumeAnalisisBar.AllowCluster = false;
			VolumeAnalisisBar.AllowStepProfile = false;
			VolumeAnalisisBar.AllowTimeAndSales = false;
			VolumeAnalisisBar.AllowPowerTrades = false;
			VolumeAnalisisBar.AllowTimeStatistics = false;
			VolumeAnalisisBar.AllowTimeHistogram = false;
			VolumeAnalisisBar.AllowVWAP = false;
			VolumeAnalisisBar.AllowCustomProfile = false;
			ShowVABar = true;
			// Paired with the removal in Dispose; the static event would otherwise keep a disposed
			// panel referenced and keep redrawing it from the timer.
			TimerTicked += OnTimerTick;
			// Tag carries the TPOChartQuickSettingsScreenType; QuickSettingsButton_OnMouseClick
			// casts Tag back to that type, so every button wired to that handler needs such a Tag.
			aggregationButton = new ToolBarRendererButtonItem
			{
				ContentType = ToolBarRendererButtonItemContentType.Text,
				Font = Fonts.UbuntuBold10,
				Padding = 5,
				Height = 20,
				TextCorrectionY = -2,
				Tag = TPOChartQuickSettingsScreenType.Aggregation
			};
			topToolBarRenderer.AddItem(aggregationButton);
			aggregationButton.OnMouseClick += QuickSettingsButton_OnMouseClick;
			styleButton = new ToolBarRendererButtonItem
			{
				ContentType = ToolBarRendererButtonItemContentType.Text,
				Font = Fonts.UbuntuBold10,
				Padding = 5,
				Height = 20,
				TextCorrectionY = -2,
				Tag = TPOChartQuickSettingsScreenType.Style
			};
			topToolBarRenderer.AddItem(styleButton);
			styleButton.OnMouseClick += QuickSettingsButton_OnMouseClick;
			// A toggle whose glyph, font brush and Active state are rewritten on each OnAsyncTimer
			// pass by UpdateVolumeAnalysisButton.
			volumeAnalysisButton = new ToolBarRendererButtonItem
			{
				ContentType = ToolBarRendererButtonItemContentType.Glyph,
				Font = Fonts.UbuntuBold10,
				Padding = 5,
				Height = 20,
				TextCorrectionY = -2,
				Tag = TPOChartQuickSettingsScreenType.VolumeAnalysis,
				Mode = ToolBarRendererImageButtonItemMode.Toggle,
				Glyph = a.bj.쒇쑼(),
				ColorStyle = ToolBarRendererButtonItemColorStyle.ImageColors
			};
			topToolBarRenderer.AddItem(volumeAnalysisButton);
			volumeAnalysisButton.OnMouseClick += QuickSettingsButton_OnMouseClick;
			// Has no Tag and uses its own click handler; its initial Checked comes from
			// ShowTPOStatistics, which is true unless set earlier.
			statisticsButton = new ToolBarRendererButtonItem
			{
				Width = 20,
				Height = 20,
				Mode = ToolBarRendererImageButtonItemMode.Toggle,
				Padding = 5,
				Glyph = a.bj.쒁쓶(),
				Checked = ShowTPOStatistics,
				HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right
			};
			topToolBarRenderer.AddItem(statisticsButton);
			statisticsButton.OnMouseClick += StatisticsButton_OnMouseClick;
		}

		/// <summary>
		/// Marks chosen children of one named group, and of one nested group, as Simple so they
		/// appear in the simple settings view. It then appends four named groups: chart TPO
		/// settings, statistics-renderer settings, cache-item settings and view state. The setter,
		/// SettingsForSymbol and ProcessSettingsVisualGroups look these groups up by the same
		/// names.
		/// </summary>
		public override IList<SettingItem> Settings
		{
			get
			{
				// If base.Settings is not a List, settings is null, and the settings.Add calls below throw.
				List<SettingItem> settings = base.Settings as List<SettingItem>;
				if (settings != null)
				{
					foreach (SettingItem group in settings)
					{
						if (group.Name == a.bj.쓴쓖())
						{
							// Groups whose Value is not a List are skipped.
							if (!(group.Value is List<SettingItem> groupItems))
							{
								continue;
							}
							foreach (SettingItem child in groupItems)
							{
								string name = child.Name;
								if (name == a.bj.쓴쓓() || name == a.bj.쓴쒆() || name == a.bj.쒁쓂() || name == a.bj.쒁쒽() || name == a.bj.쒁쓨() || name == a.bj.쒁쒎() || name == a.bj.쒁쓔() || name == a.bj.쓴쓳() || name == a.bj.쒁쓓())
								{
									child.VisibilityMode = VisibilityMode.Simple;
								}
								// Only the child with this one name is walked into for its nested
								// items.
								if (!(child.Name == a.bj.쓴쒑()))
								{
									continue;
								}
								List<SettingItem> childItems = child.Value as List<SettingItem>;
								if (childItems == null)
								{
									continue;
								}
								foreach (SettingItem childItem in childItems)
								{
									string childName = childItem.Name;
									if (childName == a.bj.쒁쑼() || childName == a.bj.쒁쒬() || childName == a.bj.쒁쒨() || childName == a.bj.쒁쓫() || childName == a.bj.쒁쓱() || childName == a.bj.쒁쓃() || childName == a.bj.쒁쒡())
									{
										childItem.VisibilityMode = VisibilityMode.Simple;
									}
								}
							}
						}
					}
				}
				settings.Add(new SettingItemGroup(a.bj.쒁쒪(), ((TPOChart)base.chart).TPOChartSettings.Settings, 0));
				settings.Add(new SettingItemGroup(a.bj.쒁쓟(), ((TPOChart)base.chart).tpoChartStatisticrender.Settings, 0));
				// The cache-item group is built inside try: if the cast to ICustomizable or the
				// settings read throws, the error is logged and the group is left out.
				try
				{
					settings.Add(new SettingItemGroup(a.bj.쒁쒣(), ((ICustomizable)((TPOChart)base.chart).CashItem).Settings, 0));
				}
				catch (Exception ex)
				{
					Core.Instance.Loggers.Log(ex, null, LoggingLevel.Error, null);
				}
				// The view-state group is always shown in simple mode.
				settings.Add(new SettingItemGroup(a.bj.쒁쓆(), TPOViewState.Settings, 0)
				{
					VisibilityMode = VisibilityMode.Simple
				});
				return settings;
			}
			// Edits the incoming list before the base sees it. If the named pair-colour item
			// exists, a renamed copy is wrapped in a new group and appended to the same group's
			// items. After the base has applied the list, each TPO group found by name is pushed
			// back to its owner; a missing group leaves that owner's current settings untouched.
			set
			{
				SettingItemGroup group = value.GetItemByName(a.bj.쓴쓖()) as SettingItemGroup;
				if (group != null)
				{
					List<SettingItem> groupItems = group.Value as List<SettingItem>;
					if (groupItems != null)
					{
						SettingItemPairColor pairColor = groupItems.GetItemByName(a.bj.쓴쒳()) as SettingItemPairColor;
						if (pairColor != null)
						{
							SettingItem copy = pairColor.GetCopy();
							copy.Name = a.bj.쒁쓲();
							groupItems.Add(new SettingItemGroup(a.bj.쓴쓳(), new List<SettingItem> { copy }, 0));
						}
					}
				}
				// Runs before the TPO groups are applied, so the base panel's settings are in
				// place first.
				base.Settings = value;
				SettingItemGroup tpoGroup = value.GetItemByName(a.bj.쒁쒪()) as SettingItemGroup;
				if (tpoGroup != null && tpoGroup.Value is List<SettingItem> tpoSettings)
				{
					((TPOChart)base.chart).TPOChartSettings.Settings = tpoSettings;
				}
				SettingItemGroup statisticsGroup = value.GetItemByName(a.bj.쒁쓟()) as SettingItemGroup;
				if (statisticsGroup != null && statisticsGroup.Value is List<SettingItem> statisticsSettings)
				{
					((TPOChart)base.chart).tpoChartStatisticrender.Settings = statisticsSettings;
				}
				SettingItemGroup viewStateGroup = value.GetItemByName(a.bj.쒁쓆()) as SettingItemGroup;
				if (viewStateGroup != null && viewStateGroup.Value is IList<SettingItem> settings)
				{
					TPOViewState.Settings = settings;
				}
				// Guarded like the matching getter step; a failure is logged and the other groups
				// stay applied.
				try
				{
					SettingItemGroup cacheItemGroup = value.GetItemByName(a.bj.쒁쒣()) as SettingItemGroup;
					if (cacheItemGroup != null && cacheItemGroup.Value is List<SettingItem> cacheItemSettings)
					{
						((ICustomizable)((TPOChart)base.chart).CashItem).Settings = cacheItemSettings;
					}
				}
				catch (Exception ex)
				{
					Core.Instance.Loggers.Log(ex, null, LoggingLevel.Error, null);
				}
			}
		}

		/// <summary>
		/// Drops the cache-item group from the layout settings, so that group is not written into
		/// saved layouts.
		/// </summary>
		public override IList<SettingItem> SettingsToLayout
		{
			get
			{
				IList<SettingItem> settingsToLayout = base.SettingsToLayout;
				SettingItem itemByName = settingsToLayout.GetItemByName(a.bj.쒁쒣());
				if (itemByName != null)
				{
					settingsToLayout.Remove(itemByName);
				}
				return settingsToLayout;
			}
		}

		/// <summary>
		/// Takes the full Settings, keeps only two named items of the TPO group, then appends the
		/// base per-symbol settings. Any exception is logged and yields an empty list rather than
		/// propagating.
		/// </summary>
		public override IList<SettingItem> SettingsForSymbol
		{
			get
			{
				try
				{
					List<SettingItem> result = new List<SettingItem>();
					SettingItemGroup tpoGroup = Settings.GetItemByName(a.bj.쒁쒪()) as SettingItemGroup;
					if (tpoGroup != null)
					{
						// Replaces the group's Value with a new filtered list; the list the chart
						// returned is not modified.
						tpoGroup.Value = ((List<SettingItem>)tpoGroup.Value).Where((SettingItem s) => s.Name == a.bj.쓠쒻() || s.Name == a.bj.쒇쑽()).ToList();
						result.Add(tpoGroup);
					}
					result.AddRange(base.SettingsForSymbol);
					return result;
				}
				catch (Exception ex)
				{
					Core.Instance.Loggers.Log(ex, null, LoggingLevel.Error, null);
					return new List<SettingItem>();
				}
			}
		}

		/// <summary>
		/// The aggregation, style and volume-analysis buttons are used without null checks, so this
		/// must run after Initialize has created them.
		/// </summary>
		public override void Localize()
		{
			base.Localize();
			aggregationButton.Text = loc.@_(a.bj.쒁쓥(), null, a.bj.쒁쒺());
			styleButton.Text = loc.@_(a.bj.쒁쒧(), null, a.bj.쒁쒺());
			volumeAnalysisButton.Text = loc.@_(a.bj.쒁쓚(), null, a.bj.쒁쒺());
			if (statisticsButton != null)
			{
				statisticsButton.Tooltip = loc.@_(a.bj.쒁쓣(), null, a.bj.쒁쒺());
			}
		}

		/// <summary>
		/// Puts the whole TPO group under one visual group and the statistics group under another.
		/// Inside the TPO group, every item sharing a SeparatorGroup with one of four anchor items
		/// joins a sections group. Items whose lower-cased name contains a fixed substring join a
		/// names group. Each anchor must exist, or reading its SeparatorGroup throws.
		/// </summary>
		public override void ProcessSettingsVisualGroups(IList<SettingItem> settings)
		{
			base.ProcessSettingsVisualGroups(settings);
			settings.ApplyVisualGroup(new SettingItemVisualGroup(loc.@_(a.bj.쒇쒍(), null, a.bj.쒁쒺()), 5, null), new string[1] { a.bj.쒁쒪() });
			SettingItemVisualGroup sectionsVisualGroup = new SettingItemVisualGroup(loc.@_(a.bj.쓢쓑(), null, a.bj.쒁쒺()), 23, null);
			SettingItemGroup tpoGroup = settings.GetItemByName(a.bj.쒁쒪()) as SettingItemGroup;
			if (tpoGroup != null)
			{
				SettingItemSeparatorGroup separatorGroup = ((List<SettingItem>)tpoGroup.Value).GetItemByName(a.bj.쒁쒭()).SeparatorGroup;
				// Where is lazy and captures separatorGroup; each foreach consumes its query
				// before the variable is reassigned, so each pass filters by its own anchor's
				// group.
				foreach (SettingItem item in ((List<SettingItem>)tpoGroup.Value).Where((SettingItem s) => s.SeparatorGroup == separatorGroup))
				{
					settings.ApplyVisualGroup(sectionsVisualGroup, new string[2] { a.bj.쒁쒪(), item.Name });
				}
				separatorGroup = ((List<SettingItem>)tpoGroup.Value).GetItemByName(a.bj.쒁쓇()).SeparatorGroup;
				foreach (SettingItem item in ((List<SettingItem>)tpoGroup.Value).Where((SettingItem s) => s.SeparatorGroup == separatorGroup))
				{
					settings.ApplyVisualGroup(sectionsVisualGroup, new string[2] { a.bj.쒁쒪(), item.Name });
				}
				separatorGroup = ((List<SettingItem>)tpoGroup.Value).GetItemByName(a.bj.쒁쒚()).SeparatorGroup;
				foreach (SettingItem item in ((List<SettingItem>)tpoGroup.Value).Where((SettingItem s) => s.SeparatorGroup == separatorGroup))
				{
					settings.ApplyVisualGroup(sectionsVisualGroup, new string[2] { a.bj.쒁쒪(), item.Name });
				}
				separatorGroup = ((List<SettingItem>)tpoGroup.Value).GetItemByName(a.bj.쒁쓊()).SeparatorGroup;
				foreach (SettingItem item in ((List<SettingItem>)tpoGroup.Value).Where((SettingItem s) => s.SeparatorGroup == separatorGroup))
				{
					settings.ApplyVisualGroup(sectionsVisualGroup, new string[2] { a.bj.쒁쒪(), item.Name });
				}
			}
			SettingItemVisualGroup nameVisualGroup = new SettingItemVisualGroup(loc.@_(a.bj.쒁쒈(), null, a.bj.쒁쒺()), 25, null);
			SettingItemGroup tpoGroupForNames = settings.GetItemByName(a.bj.쒁쒪()) as SettingItemGroup;
			if (tpoGroupForNames != null)
			{
				// The match runs on the lower-cased name, so it ignores case in item names.
				foreach (SettingItem item in ((List<SettingItem>)tpoGroupForNames.Value).Where((SettingItem s) => s.Name.ToLower().Contains(a.bj.쑻쓆())))
				{
					settings.ApplyVisualGroup(nameVisualGroup, new string[2] { a.bj.쒁쒪(), item.Name });
				}
			}
			settings.ApplyVisualGroup(new SettingItemVisualGroup(loc.@_(a.bj.쒁쒼(), null, a.bj.쒁쒺()), 26, null), new string[1] { a.bj.쒁쓟() });
		}

		/// <summary>
		/// Unsubscribes first, so the shared timer stops calling into this panel before the base
		/// tears it down.
		/// </summary>
		public override void Dispose()
		{
			TimerTicked -= OnTimerTick;
			base.Dispose();
		}

		/// <summary>
		/// Each call refreshes the volume-analysis button. The license check runs at most once per
		/// 180-second window and never on the first pass. Example: the first call stamps t0 without
		/// checking; a call at t0+181 s checks and stamps again; calls in between only update the
		/// button.
		/// </summary>
		public override void OnAsyncTimer()
		{
			base.OnAsyncTimer();
			UpdateVolumeAnalysisButton();
			if ((Core.Instance.TimeUtils.DateTimeUtcNow - lastLicenseCheckTime).TotalSeconds > 180.0)
			{
				if (lastLicenseCheckTime != DateTime.MinValue)
				{
					((TPOChart)base.chart).CheckLicense();
				}
				lastLicenseCheckTime = Core.Instance.TimeUtils.DateTimeUtcNow;
			}
		}

		/// <summary>
		/// Every cast of base.chart to TPOChart in this class relies on this factory creating a
		/// TPOChart.
		/// </summary>
		protected override Chart ChartFactory()
		{
			return new TPOChart(base.Window.CreateRenderingControl(a.bj.쓀쒰()), this, FormattedValueProvider);
		}

		/// <summary>
		/// Replaces the base symbol lookup with a toolbar symbol item owned by this panel and wires
		/// its value-change and drag-drop handlers.
		/// </summary>
		protected override void InitializeSymbolLookup()
		{
			symbolController = new ToolBarRendererSymbolItem
			{
				Owner = this
			};
			symbolController.ValueChanged += SymbolController_ValueChanged;
			symbolController.OnDoDragDrop += SymbolController_OnDoDragDrop;
		}

		protected override HistoryAggregation DefaultHistoryAggregation => ((TPOChart)base.chart).TPOChartSettings.BuildFromHistoryAggregation;

		/// <summary>
		/// Points the base panel at the static cache, so per-symbol settings are shared by every
		/// TPO panel.
		/// </summary>
		protected override Dictionary<Symbol, IList<SettingItem>> SettingsForSymbolCacheActive => SettingsForSymbolCache;

		/// <summary>
		/// Ignores the requested group name and always opens the TPO settings group; the
		/// customizable is passed through.
		/// </summary>
		protected override void ShowPanelSettings(string group = "View", ICustomizable customizable = null)
		{
			base.ShowPanelSettings(a.bj.쒇쒍(), customizable);
		}

		/// <summary>
		/// For this one model item type, when a main cache item exists, the TPO cache state is
		/// cleared and the chart refreshed without calling the base; every other case, including
		/// that type without a cache item, goes to the base. The cast assumes the main series holds
		/// a TPOChartCasheItem.
		/// </summary>
		protected override void Model_ModelItemChanged(MvcModelItemBase<ModelDataType> item)
		{
			if (item.ItemType == (ModelDataType)11 && base.chart.MainCashItemSeries != null && base.chart.MainCashItemSeries.CashItem != null)
			{
				((TPOChartCasheItem)base.chart.MainCashItemSeries.CashItem).ClearState();
				base.chart.RefreshChart(false);
			}
			else
			{
				base.Model_ModelItemChanged(item);
			}
		}

		/// <summary>
		/// Clears the TPO cache item's state before the base handles the zone change; a cache item
		/// of another type is left alone.
		/// </summary>
		protected override void OnTimeZoneChanged()
		{
			if (((TPOChart)base.chart).CashItem is TPOChartCasheItem tPOChartCasheItem)
			{
				tPOChartCasheItem.ClearState();
			}
			base.OnTimeZoneChanged();
		}

		/// <summary>
		/// Runs on the timer's thread-pool thread. An uncaught exception would stop the remaining
		/// TimerTicked subscribers and escape the timer callback, so every error is logged here
		/// instead.
		/// </summary>
		private void OnTimerTick()
		{
			try
			{
				// Only DOM-surface historical data gets the per-tick advance; any other kind, or a
				// missing series or cache item, skips straight to the redraw.
				DomSurfaceHistoricalData domHistory = base.chart.MainCashItemSeries?.CashItem?.historicalData as DomSurfaceHistoricalData;
				if (domHistory != null)
				{
					domHistory.OnTimerTick();
				}
				base.chart.RedrawBuffer();
			}
			catch (Exception ex)
			{
				Core.Instance.Loggers.Log(ex, null, LoggingLevel.Error, null);
			}
		}

		private void Chart_OnReplaceCacheItemSeries(ChartCashItemSeries series)
		{
		}

		private void QuickSettingsButton_OnMouseClick(ToolBarRendererBaseItem item)
		{
			Rectangle clientRectangle = item.ClientRectangle;
			// Places the popup half a button-width to the left of the button's left edge and
			// directly under it. Example: a button at X=100, Y=4, 60 wide and 20 high gives the
			// toolbar point (70, 4), then 20 is added to the screen Y.
			Point screenPoint = topToolBarRenderer.PointToScreen(clientRectangle.X - clientRectangle.Width / 2, clientRectangle.Y);
			Point location = new Point(screenPoint.X, screenPoint.Y + clientRectangle.Height);
			// The context hands the screen the chart, ShowPanelSettings as the delegate for
			// opening full settings, and the screen type taken from the button's Tag.
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = TPOChartQuickSettingsScreen.QUICK_SCREEN_NAME,
				Parameters = new PluginParameters(a.bj.쓛(), new TPOChartQuickSettingsContext
				{
					Chart = (TPOChart)base.chart,
					SettingsDelegate = ShowPanelSettings,
					Type = (TPOChartQuickSettingsScreenType)item.Tag
				}).Add(a.bj.쒇쓂(), NativeWindowDefaultPositionType.UnderMouse)
					.Add(a.bj.쓢쓯(), location)
			});
		}

		/// <summary>
		/// blinkState flips even when there is no chart, so the blink phase keeps running across
		/// calls.
		/// </summary>
		private void UpdateVolumeAnalysisButton()
		{
			blinkState = !blinkState;
			if (base.chart == null)
			{
				return;
			}
			SolidBrush successBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.SuccessColor);
			SolidBrush warningBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.WarningColor);
			// While external volume data loads, the glyph alternates between none and the icon on
			// each call and the active font uses the theme warning colour; otherwise the icon
			// stays steady with the success colour.
			if (base.chart.VolumeAnalysisRenderersSet.ExternalVolumeAnalysisIsLoading)
			{
				volumeAnalysisButton.Glyph = (blinkState ? null : a.bj.쒇쑼());
				volumeAnalysisButton.FontBrushActive = warningBrush;
			}
			else
			{
				volumeAnalysisButton.Glyph = a.bj.쒇쑼();
				volumeAnalysisButton.FontBrushActive = successBrush;
			}
			// The toggle's Active state mirrors the chart's ShowVolumeAnalysis setting, and the
			// background is marked dirty so the toolbar repaints.
			volumeAnalysisButton.Active = ((TPOChart)base.chart).TPOChartSettings.ShowVolumeAnalysis;
			topToolBarRenderer.BGisDirty();
		}

		/// <summary>
		/// Goes through the property, so the chart and the button are updated together.
		/// </summary>
		private void StatisticsButton_OnMouseClick(ToolBarRendererBaseItem item)
		{
			ShowTPOStatistics = !ShowTPOStatistics;
		}

		/// <summary>
		/// The null-conditional reads the event once, so with no panel subscribed the callback does
		/// nothing.
		/// </summary>
		private static void OnRefreshTimerCallback(object state)
		{
			TimerTicked?.Invoke();
		}
	}
}
