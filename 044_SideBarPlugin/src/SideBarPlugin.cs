/*
 * Builds a side-bar popup panel that lists plugin launch icons in groups, with a search mode that
 * shows recent plugins and per-connection symbol results. Populate reads the plugin list, window
 * factory action and default mode from its parameters, then sets PanelMode, whose setter rebuilds
 * either the grouped icon view (InitializeMain) or the search view (InitializeSearch). Group
 * collapse state, per-plugin visibility and the show-hidden toggle live in static fields. Those
 * fields outlive each panel instance and are saved and restored through GeneralSettings. Typing in
 * the search box only sets a flag, and OnAsyncTimer rebuilds the main view on the next tick.
 */
namespace SideBarPlugin
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using TradingPlatform.BusinessLayer;
	using TradingPlatform.PresentationLayer.Plugins;
	using global::SideBarPlugin.ViewControllers;
	using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

	public partial class SideBarPlugin : TradingPlatform.PresentationLayer.Plugins.Plugin
	{

		#region Fields

		/// <summary>
		/// Collapsed state per plugin group, written by OnResized whenever a group is collapsed or
		/// expanded and reapplied on each InitializeMain rebuild.
		/// </summary>
		private static readonly Dictionary<PluginGroup, bool> _GroupsVisibility = new Dictionary<PluginGroup, bool>();
		/// <summary>
		/// Visibility per plugin name; false marks a plugin the user hid, and any false entry makes
		/// the show-hidden button visible.
		/// </summary>
		private static readonly Dictionary<string, bool> _PluginsVisibility = new Dictionary<string, bool>();

		private const string ButtonExitId = "exit_button";
		private const string NewVersionId = "newVersionButton";
		private const string VersionID = "version";
		private const string ShowHiddenButtonId = "showHidden";
		private const string SearchTextBoxId = "search";
		private const string ConnectionsCollapserContainerId = "connections_collapsers_container";
		private const string CancelSearchId = "cancel_search";
		private const string CancelSearchIdFooter = "cancel_search_footer";
		private const string SideBarFooterId = "side_bar_footer";
		private const string None = "none";
		private const int LastHistoryCount = 5;
		private const string CancelSearch = "CancelSearch";

		/// <summary>
		/// Static so the show-hidden choice is shared by every panel instance and survives closing
		/// the panel; it is also persisted in GeneralSettings.
		/// </summary>
		private static bool ShowHiddenPlugins;

		private ButtonViewController ShowHiddenButton;
		private TextBoxViewController PluginsSearchTextBox;
		/// <summary>
		/// Holds the search text lower-cased and trimmed; for example "  Chart " is stored as
		/// "chart" and matches a lower-cased title such as "chart trader".
		/// </summary>
		private string filterString_;
		/// <summary>
		/// Set on every keystroke and consumed by OnAsyncTimer, so several keystrokes between timer
		/// ticks cause a single rebuild.
		/// </summary>
		private bool filterChanged;
		/// <summary>
		/// Filled in Populate; InitializeSearchSymbol sorts this same list in place, so its order
		/// changes after search mode runs.
		/// </summary>
		private List<IPluginInfoBase> AllPluginsInfos;
		private Action PluginWindowFactoryAction;
		private SideBarMode PanelMode_;
		private IList<IconsGroupControler> PanelGroupsViewControllers_;
		private IList<ConnectionInstrumentsController> ConnectionsViewControllers_;
		/// <summary>
		/// Empty means the panel opens in main mode; any other value opens search mode and is used
		/// as the search string.
		/// </summary>
		private string DefaultMode;
		private ButtonViewController CloseButton;

		static internal bool ShowHiddenPluginsStatic
		{
			get => ShowHiddenPlugins;
			private set => ShowHiddenPlugins = value;
		}

		private string filterString
		{
			get => filterString_;
			set => filterString_ = value;
		}

		private SideBarMode PanelMode
		{
			get => PanelMode_;
			// Assigning the mode always rebuilds the content, even if the value is unchanged, and
			// then applies opposite HTML actions to the search box, cancel-search button and
			// footer for the two modes.
			set
			{
				PanelMode_ = value;
				switch (PanelMode_)
				{
					case SideBarMode.Main:
					{
						InitializeMain();
						Window.Browser.UpdateHtml(SearchTextBoxId, HtmlAction.Class, None);
						Window.Browser.UpdateHtml(CancelSearchId, HtmlAction.Class, None);
						Window.Browser.UpdateHtml(CancelSearchIdFooter, HtmlAction.Delete, None);
						break;
					}

					case SideBarMode.SearchSymbol:
					{
						InitializeSearch(DefaultMode);
						Window.Browser.UpdateHtml(SearchTextBoxId, HtmlAction.Delete, None);
						Window.Browser.UpdateHtml(CancelSearchId, HtmlAction.Delete, None);
						Window.Browser.UpdateHtml(CancelSearchIdFooter, HtmlAction.Class, None);
						break;
					}
				}
			}
		}

		#endregion Fields

		/// <summary>
		/// Width is fixed at 344 and height is 100 less than the shortest screen working area; a
		/// 1040-pixel working area gives a 344 x 940 panel.
		/// </summary>
		public override System.Drawing.Size DefaultSize => new Size(344, Window.Screen.AllScreens.Min(x => x.WorkingArea.Height) - 100);

		private IList<IconsGroupControler> PanelGroupsViewControllers { get => PanelGroupsViewControllers_; set => PanelGroupsViewControllers_ = value; }

		private IList<ConnectionInstrumentsController> ConnectionsViewControllers { get => ConnectionsViewControllers_; set => ConnectionsViewControllers_ = value; }

		public static PluginInfo GetInfo()
		{
			var info = new PluginInfo();
			info.Name = Res.InfoPluginName;
			// The panel opens as an uncached popup at the left edge, and clicking its launcher
			// again closes it instead of opening a second copy.
			info.WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
			{
				CachingBehavior = CachingBehavior.NotCache,
				SingletonRepeatedClick = SingletonRepeatedClick.ClosePlugin,
				WindowBehavior = NativeWindowBehavior.PopupPanel,
				WindowDefaultPositionType = NativeWindowDefaultPositionType.LeftEdge,
				EnableAntiflickerSystem = false,
				ShowInTaskbar = false
			};
			info.SupportedEvents = new[] { Res.EventSideBarPluginVisibleChanged, Res.ConnectionChanged };
			return info;
		}

		public static IList<SettingItem> GeneralSettings
		{
			// Writes the static state out as two groups of booleans plus one flag; group keys use
			// the enum name so the setter can parse them back with Enum.Parse.
			get
			{

				List<SettingItem> settings = new List<SettingItem>();

				List<SettingItem> _GroupsVisibilitySettings = new List<SettingItem>();
				// Сохранение состояний PluginGroup
				foreach (var groupEntry in _GroupsVisibility)
				{
					_GroupsVisibilitySettings.Add(new SettingItemBoolean(groupEntry.Key.ToString(), groupEntry.Value));
				}
				var _GroupsVisibilityGroup = new SettingItemGroup(Res.PluginGroupsVisibility, _GroupsVisibilitySettings);
				settings.Add(_GroupsVisibilityGroup);


				// Сохранение состояний для каждого плагина
				var _PluginsVisibilitySettings = new List<SettingItem>();
				foreach (var pluginEntry in _PluginsVisibility)
				{
					_PluginsVisibilitySettings.Add(new SettingItemBoolean(pluginEntry.Key, pluginEntry.Value));
				}
				var _PluginsVisibilityGroup = new SettingItemGroup(Res.PluginsVisibility, _PluginsVisibilitySettings);
				settings.Add(_PluginsVisibilityGroup);


				// Сохранение состояний ShowHidden
				settings.Add(new SettingItemBoolean(Res.ShowHiddenPlugins, ShowHiddenPluginsStatic));

				return settings;
			}
			set
			{
				// Restores state with Dictionary.Add, which throws on a key that is already
				// present, so this expects the static dictionaries not to hold the loaded keys
				// yet.
				SettingsHolder settingsResult = new SettingsHolder(value);
				if (settingsResult.TryGetValue(Res.PluginGroupsVisibility, out SettingItem settingItemPlugionGroupsVisibility))
				{
					foreach (SettingItem item in (List<SettingItem>)settingItemPlugionGroupsVisibility.Value)
					{
						// A saved name that is not a PluginGroup member makes Enum.Parse throw,
						// and a value that is not a bool fails the cast.
						_GroupsVisibility.Add((PluginGroup)Enum.Parse(typeof(PluginGroup), item.Name), (bool)item.Value);
					}
				}
				if (settingsResult.TryGetValue(Res.PluginsVisibility, out SettingItem settingItemPlugionsVisibility))
				{
					foreach (SettingItem item in (List<SettingItem>)settingItemPlugionsVisibility.Value)
					{
						_PluginsVisibility.Add(item.Name, (bool)item.Value);
					}
				}

				if (settingsResult.TryGetValue(Res.ShowHiddenPlugins, out SettingItem settingItemShowHiddenPlugins))
				{
					ShowHiddenPluginsStatic = (bool)settingItemShowHiddenPlugins.Value;
				}
			}
		}

		public override void Initialize()
		{
			// Controllers are created here before Localize and Populate use them; Populate still
			// null-checks them.
			base.Initialize();

			ShowHiddenButton = new ButtonViewController(Window.Browser, ShowHiddenButtonId);
			ShowHiddenButton.Initialize();
			ShowHiddenButton.Click += OnShowHiddenButtonClick;

			PluginsSearchTextBox = new TextBoxViewController(Window.Browser, SearchTextBoxId, true);
			PluginsSearchTextBox.Initialize();
			PluginsSearchTextBox.OnTextChanged += OnSearchTextChanged;

			// Click handlers are registered with the browser by element id and cached for the
			// panel session.
			Window.Browser.AddEventHandler(ButtonExitId, EventType.OnClick, OnExitButtonClick, true, CachingMode.ToPanelSession);
			Window.Browser.AddEventHandler(NewVersionId, EventType.OnClick, OnNewVersionClick, true, CachingMode.ToPanelSession);
			Window.Browser.AddEventHandler(CancelSearchId, EventType.OnClick, OnNewVersionClick, true, CachingMode.ToPanelSession);

			PanelGroupsViewControllers = new List<IconsGroupControler>();
			ConnectionsViewControllers = new List<ConnectionInstrumentsController>();

			// Hooked so hiding the panel raises the visibility event and showing it refocuses the
			// search box.
			Window.VisibleChangedNative += OnWindowVisibilityChanged;

			Window.Browser.AddEventHandler(CancelSearchIdFooter, EventType.OnClick, OnSideBarFooterClick, true, CachingMode.ToPanelSession);

			CloseButton = new ButtonViewController(Window.Browser, ButtonExitId);
			CloseButton.Initialize();
		}

		public override void Localize()
		{
			base.Localize();

			// All texts are localized for the configured language; the search and cancel titles
			// are upper-cased.
			ShowHiddenButton.Tooltip = loc._(Res.ShowAllPluginsTooltip, default, Config.Language);
			Window.Browser.UpdateHtml(NewVersionId, HtmlAction.Title, loc._(Res.NewVersionAvailable, default, Config.Language));
			Window.Browser.UpdateHtml(SearchTextBoxId, HtmlAction.Title, loc._(Res.InfoPluginHintTitle, default, Config.Language).ToUpper());
			Window.Browser.UpdateHtml(CancelSearchId, HtmlAction.Title, loc._(Res.InfoPluginHeaderTitle, default, Config.Language).ToUpper());
		}

		public override void Populate(PluginParameters? args = null)
		{
			base.Populate(args);
			// With no parameters nothing is populated and no mode is set, so the panel keeps its
			// previous content.
			if (args is not { } arguments)
			{
				return;
			}

			if (ShowHiddenButton is not null)
			{
				this.ShowHiddenButton.Populate();
				this.ShowHiddenButton.Checked = ShowHiddenPluginsStatic;
			}

			if (PluginsSearchTextBox is not null)
			{
				PluginsSearchTextBox?.Populate();
				// The search box is cleared and the filter is reset below, so each population
				// starts unfiltered.
				PluginsSearchTextBox.Text = string.Empty;
				this.PluginsSearchTextBox.Focus();
			}

			filterString = string.Empty;
			// A missing or wrongly typed plugin list becomes an empty list, so the rebuild loops
			// never see null.
			this.AllPluginsInfos = args.GetParam(Res.AllPluginsParam) as List<IPluginInfoBase> ?? new List<IPluginInfoBase>();
			var pluginWindowFactoryAction = args.GetParam(Res.PluginWindowFactoryActionParam) as Action;

			// Without a new factory action the one from an earlier Populate is kept.
			if (pluginWindowFactoryAction is object)
			{
				this.PluginWindowFactoryAction = pluginWindowFactoryAction;
			}

			DefaultMode = string.Empty;
			string defaultMode = args?.GetParam(Res.DefaultMode) as string;

			if (defaultMode is not null)
			{
				DefaultMode = defaultMode;
			}

			// The mode is chosen last so the rebuild in the PanelMode setter sees the freshly read
			// plugin list and default mode.
			if (string.IsNullOrEmpty(DefaultMode))
			{
				PanelMode = SideBarMode.Main;
			}
			else
			{
				PanelMode = SideBarMode.SearchSymbol;
			}

			// Runs only when the parameter is a bool; it shows the new-version element and hides
			// the cancel-search element, or the reverse.
			if (args.GetParam(Res.NewVersionAvailableParam) is bool newVersionAvailable)
			{
				Window.Browser.UpdateHtml(NewVersionId, HtmlAction.Style, newVersionAvailable ? Res.Block : Res.None);
				Window.Browser.UpdateHtml(CancelSearchId, HtmlAction.Style, newVersionAvailable ? Res.None : Res.Block);
			}
		}

		private void InitializeMain()
		{
			// Both controller sets are disposed first, so the main view is always built from
			// scratch.
			ClearSearchSymbols();
			Clear();

			var groupViewControllers = new Dictionary<PluginGroup, IconsGroupControler>();

			foreach (var pluginInfo in AllPluginsInfos)
			{
				// A plugin is listed only if it carries the HiddenCreationButton property and
				// branding does not hide it by name.
				if (pluginInfo.CustomProperties.ContainsKey(Res.HiddenCreationButton) && !Application.Instance.BrandingInformation.IsItemHidden(Res.PluginsVisibilityParam, pluginInfo.Name))
				{
					// Title and short name are lower-cased before matching, because filterString
					// is already lower-case.
					if (string.IsNullOrEmpty(filterString) || pluginInfo.LocalizedTitle.ToLower().Contains(this.filterString) || pluginInfo.ShortName.ToLower().Contains(this.filterString))
					{
						// One group controller is created lazily per group, so groups without a
						// matching plugin produce no controller.
						if (!groupViewControllers.TryGetValue(pluginInfo.Group, out var groupViewController))
						{
							groupViewController = new IconsGroupControler(Window.Browser, PanelGroupsParamId, pluginInfo.Group, this.PluginWindowFactoryAction);
							groupViewController.GroupCollapsedChanged += OnResized;
							groupViewControllers[pluginInfo.Group] = groupViewController;
						}

						groupViewController.CurrentGroupPlugins.Add(pluginInfo);
					}
				}
			}

			var panelControllersInOrder = groupViewControllers.Keys.ToList();
			// Groups are added in the sort order of the PluginGroup keys, not in the order plugins
			// were found.
			panelControllersInOrder.Sort();

			foreach (var key in panelControllersInOrder)
			{
				var controller = groupViewControllers[key];
				this.PanelGroupsViewControllers.Add(controller);
				controller.PluginClicked += OnCloseEvent;
				controller.PluginVisibilityChanged += OnVisibleChangedEvent;

				controller.Initialize();
				controller.Populate();

				// Groups the user never toggled keep their default collapsed state.
				if (_GroupsVisibility.ContainsKey(key))
				{
					controller.Collapsed = _GroupsVisibility[key];
				}

				// This runs once per group and covers every group added so far, so after the last
				// group every plugin controller has its saved visibility applied.
				var pluginControllers = PanelGroupsViewControllers.SelectMany(x => x.PanelControllers);
				foreach (var item in _PluginsVisibility.ToList())
				{
					var _pluginController = pluginControllers.FirstOrDefault(x => x.PluginInfo.Name == item.Key);
					if (_pluginController is not null)
					{
						// Saved false with show-hidden on shows the plugin marked hidden; saved
						// false with show-hidden off removes it; saved true just sets it visible.
						if (ShowHiddenPluginsStatic && !item.Value)
						{
							_pluginController.Visible = true;
							_pluginController.IsHidden = true;
						}
						else if (!ShowHiddenPluginsStatic && !item.Value)
						{
							_pluginController.Remove();
						}
						else
						{
							_pluginController.Visible = item.Value;
						}
					}
				}
			}

			UpdateShowHiddenButtonVisibility();
		}

		/// <summary>
		/// Records the collapsed state whenever a group toggles, so the next rebuild restores it.
		/// </summary>
		private void OnResized(IconsGroupControler panelGroupViewController)
		{
			_GroupsVisibility[panelGroupViewController.Group] = panelGroupViewController.Collapsed;
		}

		private void InitializeSearch(string searchString)
		{
			// The recent-plugins row is built before the per-connection symbol results.
			InitializeSearchSymbol(searchString);
			InitializeSymbols(searchString);
		}

		private void InitializeSearchSymbol(string searchString)
		{
			// sortedInfo is the same list as AllPluginsInfos, so Sort reorders the field itself.
			var sortedInfo = this.AllPluginsInfos;
			sortedInfo.Sort();

			ClearSearchSymbols();

			// A single headerless group holds the plugin matches in search mode.
			var visibleSearchSymbolController = new IconsGroupControler(Window.Browser, PanelGroupsParamId, null, this.PluginWindowFactoryAction);
			visibleSearchSymbolController.ShowHeader = false;
			PanelGroupsViewControllers.Add(visibleSearchSymbolController);

			var count = 0;

			foreach (var pluginInfo in sortedInfo)
			{
				// Stops after LastHistoryCount matches; with 5, at most five plugins are shown
				// however many match.
				if (count == LastHistoryCount)
				{
					break;
				}

				if (pluginInfo.CustomProperties.ContainsKey(Res.HiddenCreationButton) && !Application.Instance.BrandingInformation.IsItemHidden(Res.PluginsVisibilityParam, pluginInfo.Name))
				{
					// An empty search string matches every eligible plugin; otherwise title or
					// short name must contain it, ignoring case.
					if (string.IsNullOrEmpty(searchString)
						|| pluginInfo.Title.Contains(searchString, StringComparison.InvariantCultureIgnoreCase)
						|| pluginInfo.ShortName.Contains(searchString, StringComparison.InvariantCultureIgnoreCase))

					{
						visibleSearchSymbolController.CurrentGroupPlugins.Add(pluginInfo);
						count++;
					}
				}
			}

			visibleSearchSymbolController.Initialize();
			visibleSearchSymbolController.Populate();
		}

		private void InitializeSymbols(string searchString)
		{
			// An empty search string shows only the plugin row and no symbol results.
			if (string.IsNullOrEmpty(searchString))
			{
				return;
			}
			var connections = Core.Instance.Connections.All.Where(c => c.State == ConnectionState.Connected);
			var sortedInfo = this.AllPluginsInfos;

			// Only plugins that are creatable and support symbols are offered as actions on found
			// instruments.
			var iconCreationControllers = sortedInfo.FindAll(x => x.CustomProperties.ContainsKey(Res.HiddenCreationButton) && x.CustomProperties.ContainsKey(Res.SupportSymbols));
			iconCreationControllers.Sort();

			Clear();

			// One controller per connected connection; each captures its own connection id so its
			// search queries only that connection.
			foreach (var connection in connections)
			{
				var controller = new ConnectionInstrumentsController(Window.Browser, new ConnectionItem() { Name = connection.Name, SearchSymbols = filterName => Core.Instance.SearchSymbols(new SearchSymbolsRequestParameters() { ConnectionId = connection.Id, FilterName = filterName }) }, searchString, iconCreationControllers);
				controller.InstrumentToggled += OnClickEvent;
				controller.Initialize();
				controller.Populate();
				this.ConnectionsViewControllers.Add(controller);
			}

			// Synthetic symbols get an extra section, matched by a lower-cased name substring and
			// given the full plugin list.
			if (Core.Instance.Synthetics.Any())
			{
				var controller = new ConnectionInstrumentsController(Window.Browser, new ConnectionItem() { Name = Res.Synthetics, SearchSymbols = filterName => Core.Instance.Synthetics.Where(x => ((Symbol)x).Name.ToLower().Contains(filterName.ToLower())).OfType<Symbol>().ToList() }, searchString, sortedInfo);
				controller.InstrumentToggled += OnClickEvent;
				controller.Initialize();
				controller.Populate();
				this.ConnectionsViewControllers.Add(controller);
			}
		}

		public override void Dispose()
		{
			// Connection controllers and group controllers are disposed before the base plugin is
			// torn down.
			Clear();
			ClearSearchSymbols();
			base.Dispose();
		}

		private void Clear()
		{
			foreach (var controller in this.ConnectionsViewControllers)
			{
				// The handler is detached before disposal so a disposed controller cannot call
				// back into the panel.
				controller.InstrumentToggled -= OnClickEvent;
				controller.Dispose();
			}

			this.ConnectionsViewControllers.Clear();
			Window?.Browser.UpdateHtml(PanelGroupsParamId, HtmlAction.Title, string.Empty);
		}

		private void ClearSearchSymbols()
		{
			// Returns early when the list was never created, which is the case if Initialize did
			// not run.
			if (PanelGroupsViewControllers == null)
			{
				return;
			}

			foreach (var groupViewController in PanelGroupsViewControllers)
			{
				groupViewController.PluginClicked -= OnCloseEvent;
				groupViewController.Dispose();
			}

			PanelGroupsViewControllers.Clear();
			Window?.Browser.UpdateHtml(SearchSymbolsGroupsParamId, HtmlAction.Title, string.Empty);
		}

		private void OnExitButtonClick(string arg1, object arg2)
		{
			// Closes the panel and then asks the application to close the control center.
			Window.Close(PluginClosingContext.PluginClosing);
			Application.Instance.SendCommand(new ApplicationCommandCloseControlCenter());
		}

		private void OnNewVersionClick(string arg1, object arg2)
		{
			// Closes the panel and reopens the plugin named by InfoPluginName at the new-version
			// marker.
			Window.Close(PluginClosingContext.PluginClosing);
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin() { Name = Res.InfoPluginName, Marker = MarkerId.NewVersion });
		}

		private void OnShowHiddenButtonClick(object sender, EventArgs e)
		{
			// The button state and the static flag are flipped together so they stay in step.
			this.ShowHiddenButton.Checked = !this.ShowHiddenButton.Checked;
			ShowHiddenPluginsStatic = !ShowHiddenPluginsStatic;
			if (ShowHiddenPluginsStatic)
			{
				// Turning on requires a full rebuild, because hidden plugins were removed when the
				// list was last built.
				InitializeMain();
			}
			else
			{
				// Turning off removes only controllers flagged as hidden, without rebuilding.
				this.PanelGroupsViewControllers.SelectMany(x => x.PanelControllers).Where(x => x.IsHidden).ToList().ForEach(x => x.Remove());
			}
		}

		private void OnWindowVisibilityChanged(INativeWindow window)
		{
			// Hiding raises the side-bar visibility event; showing instead moves focus back to the
			// search box.
			if (!Window.IsVisibleNative)
			{
				RizeEvent(Res.EventSideBarPluginVisibleChanged);
				return;
			}

			PluginsSearchTextBox?.Focus();
		}

		private void OnSideBarFooterClick(string arg1, object arg2)
		{
			// Returns to the grouped view and notifies listeners through the ConnectionChanged
			// event.
			this.PanelMode = SideBarMode.Main;
			RizeEvent(Res.ConnectionChanged);
		}

		private void OnClickEvent(ConnectionInstrumentsController controller)
		{
			// Collapses every other connection section, so only the clicked one stays expanded.
			foreach (var subController in this.ConnectionsViewControllers)
			{
				if (subController != controller)
				{
					subController.CollapseAll();
				}
			}
		}

		private void OnCloseEvent()
		{
			// Used as the PluginClicked handler, so launching a plugin from a group closes the
			// side bar.
			this.Window.Close(PluginClosingContext.PluginClosing);
		}

		/// <summary>
		/// Меняет отображения кнопки ShowHiddenButton на панели
		/// </summary>
		public void UpdateShowHiddenButtonVisibility()
		{
			// Visible only while at least one plugin is recorded as hidden; an empty dictionary
			// hides the button.
			ShowHiddenButton.Visible = _PluginsVisibility.Any(x => !x.Value);
		}

		private void OnVisibleChangedEvent(PluginAndVisibleState panel)
		{
			var pluginName = panel.Controller.PluginInfo.Name;

			// Creates or updates the entry, so the next rebuild and the saved settings reflect the
			// new visibility.
			if (_PluginsVisibility.ContainsKey(pluginName))
			{
				_PluginsVisibility[pluginName] = panel.Visible;
			}
			else
			{
				_PluginsVisibility.Add(pluginName, panel.Visible);
			}
			UpdateShowHiddenButtonVisibility();
		}

		private void OnSearchTextChanged()
		{
			// Only normalizes and stores the text; the rebuild is deferred to OnAsyncTimer.
			this.filterString = PluginsSearchTextBox.Text.ToLower().Trim();
			filterChanged = true;
		}

		public override void OnAsyncTimer()
		{
			base.OnAsyncTimer();
			if (filterChanged)
			{
				// The flag is cleared before rebuilding, so a keystroke during the rebuild
				// schedules another pass.
				filterChanged = false;
				InitializeMain();
			}
		}
	}
}
