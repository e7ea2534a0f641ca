/*
 * Shows a searchable tree of symbols grouped by connection, exchange and symbol type, lets the
 * user pick one symbol or several, passes them to a callback taken from the Populate parameters,
 * then closes the window. Initialize builds the tree, the three filter controllers and the toolbar
 * buttons and subscribes to their events; Populate reads the parameters, refreshes the filters and
 * builds the tree. Typing in the search box or changing a filter restarts a 500 ms debounced
 * rebuild. Each connection's symbols load in a background task, tracked by its own
 * CancellationTokenSource, while a loading node stands in for them. The favorite and recent lists
 * are static, so every instance shares them, and GeneralSettings persists them; a companion
 * details plugin is opened on load, parented to this window and fed the selected symbol.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SymbolsLookupPlugin.TreeNodes;
using SymbolsLookupPlugin.ViewControllers;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Resources;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;
using MouseButtons = TradingPlatform.BusinessLayer.Native.NativeMouseButtons;

namespace SymbolsLookupPlugin
{
    public partial class SymbolsLookupPlugin : Plugin
    {
        /// <summary>
        /// Recently applied symbols, newest first, trimmed to MaxRecentSymbols by
        /// UpdateFavoriteTree. The list is static, so every lookup window shares it and
        /// GeneralSettings can save and restore it.
        /// </summary>
        static System.Collections.Generic.List<Symbol> recentSymbols = new System.Collections.Generic.List<Symbol>();
        /// <summary>
        /// Favorite symbols, newest first. ApplyAddFavorite inserts at the front and rejects a
        /// symbol already present by Contains, and the favorites context-menu item removes entries.
        /// </summary>
        static System.Collections.Generic.List<Symbol> favoriteSymbols = new System.Collections.Generic.List<Symbol>();

        /// <summary>
        /// Toolbar height in pixels; OnLayoutUpdated adds it to both the top and the bottom margin
        /// of the tree.
        /// </summary>
        private const int ToolbarHeight = 30;
        /// <summary>
        /// Extra top margin for the tree, added only while ShowFilterPanel is true.
        /// </summary>
        private const int FilterPanelHeight = 30;
        /// <summary>
        /// Window width while the details pane is hidden; ExpandedWidth is used while it is shown,
        /// both by DefaultSize and by the IsSymbolDetailsVisible setter.
        /// </summary>
        private const int CollapsedWidth = 331;
        private const int ExpandedWidth = 659;
        private const string SearchInputTextId = "search_input_text";
        private const string FilterButtonsPanelId = "filter_buttons_panel";
        private const string ToolbarId = "toolbar";
        private const string DoubleClassName = "double";
        private const string LoadingText = "Loading";
        private const string NoSymbolsText = "No symbols";
        private const string FavoritesText = "Favorites";
        private const string RecentText = "Recent";
        /// <summary>
        /// Upper bound on recentSymbols; UpdateFavoriteTree drops the oldest entry once an insert
        /// pushes the count past it.
        /// </summary>
        private const int MaxRecentSymbols = 10;
        /// <summary>
        /// Static preference for the details pane, saved through GeneralSettings, read by
        /// DefaultSize and applied to IsSymbolDetailsVisible once the details plugin has been
        /// created.
        /// </summary>
        static bool showSymbolDetails;
        protected Tree LookUpTree;
        ButtonViewController collapseAllButton;
        ButtonViewController expandFirstLevelButton;
        ButtonViewController expandSecondLevelButton;
        ButtonViewController symbolDetailsButton;
        bool isSymbolDetailsVisible;
        /// <summary>
        /// Receives the distinct applied symbols; set from the Populate parameters and may be null,
        /// in which case applying only closes the window.
        /// </summary>
        Action<System.Collections.Generic.IList<Symbol>> symbolsSelectedCallback;
        SelectionMode selectionMode;
        /// <summary>
        /// True when more than one connection was connected at Populate time; it forces
        /// per-connection root nodes even when the filter selects a single connection.
        /// </summary>
        bool hasSeveralConnections;
        /// <summary>
        /// Set from the Populate parameters; only when true does GetHistoryFavoritesTreeNode build
        /// the historical-symbols node.
        /// </summary>
        bool showHistoricalSymbols;
        /// <summary>
        /// Keyed by connection Id, each entry holds the token of the latest symbol-loading task for
        /// that connection; starting a new load cancels and disposes the previous one.
        /// </summary>
        Dictionary<string, CancellationTokenSource> connectionCancellationTokens;
        /// <summary>
        /// Token of the pending debounced rebuild; StartTreeUpdate cancels it whenever a newer
        /// request arrives.
        /// </summary>
        CancellationTokenSource treeUpdateCancellationTokenSource;
        /// <summary>
        /// Active search text. Null or empty means no filter, and background work copies it into a
        /// local so later edits don't affect a run already started.
        /// </summary>
        string currentSearchText;
        FilterConnectionsButtonViewController connectionsFilterViewController;
        FilterExchangesButtonViewController exchangesFilterViewController;
        protected FilterSymbolTypesButtonViewController symbolTypeSelectorViewController;
        bool showFilterPanel;
        Color forexColor;
        Color cfdColor;
        Color equityColor;
        Color futureColor;
        Color optionColor;
        Color indexColor;
        Color spotColor;
        string restoreAccountDetailsId;
        /// <summary>
        /// Companion details plugin; stays null until the open-plugin command in
        /// CreateSymbolDetailsWindow calls back with an instance.
        /// </summary>
        protected IPlugin SymbolDetailsPlugin;

        /// <summary>
        /// Describes the plugin to the host: a floating, headerless, transparent window cached per
        /// profile, placed at the mouse position and kept out of the taskbar.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = a.s.쓀(),
                Title = loc.key(a.s.쓴()),
                HelpURL = a.s.쒇(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    WindowBehavior = NativeWindowBehavior.FloatingConstructor,
                    CachingBehavior = CachingBehavior.PerProfile,
                    AllowsTransparency = true,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.MousePosition,
                    ShowInTaskbar = false,
                    HeaderVisible = false
                }
            };
        }

        /// <summary>
        /// Persisted state: the details preference plus the favorites and recent lists, each stored
        /// as a group of symbol items and marked never visible in the settings UI.
        /// </summary>
        public static System.Collections.Generic.IList<SettingItem> GeneralSettings
        {
            get
            {
                // Each symbol becomes a setting item keyed by its own Id; the lists are copied, so
                // editing the settings doesn't touch the static lists.
                var symbolsFavorites = favoriteSymbols.Select(e => new SettingItemSymbol(e.Id, e)).ToList<SettingItem>();
                var symbolsRecent = recentSymbols.Select(e => new SettingItemSymbol(e.Id, e)).ToList<SettingItem>();

                var settings = new System.Collections.Generic.List<SettingItem>();
                settings.Add(new SettingItemBoolean(a.s.쑻(), showSymbolDetails) {VisibilityMode = VisibilityMode.NeverVisible});
                settings.Add(new SettingItemGroup(a.s.쒁(), symbolsFavorites) {VisibilityMode = VisibilityMode.NeverVisible});
                settings.Add(new SettingItemGroup(a.s.쓺(), symbolsRecent) {VisibilityMode = VisibilityMode.NeverVisible});
                return settings;
            }
            set
            {
                // Any item missing from the incoming settings leaves the matching static value as
                // it was.
                var settingsHolder = new SettingsHolder(value);
                settingsHolder.TryGetValue(a.s.쑻(), out var itemShowSymbolDetails);
                
                if (itemShowSymbolDetails is not null)
                {
                    // The value is cast directly, so it must be a boxed bool.
                    showSymbolDetails = (bool) itemShowSymbolDetails.Value;
                }
                
                settingsHolder.TryGetValue(a.s.쒁(), out var itemFavoritesSymbols);
                
                if (itemFavoritesSymbols is not null)
                {
                    // Only a value that is a list of setting items replaces the favorites; any
                    // other value keeps the current list.
                    if (itemFavoritesSymbols.Value is System.Collections.Generic.IList<SettingItem> boundSymbolsFavorites)
                    {
                        // Items whose value is not a Symbol are skipped.
                        favoriteSymbols = boundSymbolsFavorites.Select(e => e.Value as Symbol).Where(s => s is not null).ToList();
                    }
                }
                
                settingsHolder.TryGetValue(a.s.쓺(), out var itemRecentSymbols);
                
                if (itemRecentSymbols is not null)
                {
                    if (itemRecentSymbols.Value is System.Collections.Generic.IList<SettingItem> boundSymbolsRecent)
                    {
                        // As with favorites, entries whose value isn't a Symbol are dropped, so
                        // the restored list may be shorter than the stored group.
                        recentSymbols = boundSymbolsRecent.Select(e => e.Value as Symbol).Where(s => s is not null).ToList();
                    }
                }
            }
        }

        public override Size DefaultSize
        {
            // Height is fixed at 475; the width follows the saved details preference, for example
            // 659 when showSymbolDetails is true and 331 otherwise.
            get { return new Size(showSymbolDetails ? ExpandedWidth : CollapsedWidth, 475); }
        }

        bool IsSymbolDetailsVisible
        {
            get => isSymbolDetailsVisible;
            // Keeps the field, the toolbar button's Checked state and the static preference in
            // step, so symbolDetailsButton must already exist, which Initialize ensures. The
            // window changes themselves are marshalled to the UI thread.
            set
            {
                isSymbolDetailsVisible = value;
                symbolDetailsButton.Checked = value;
                showSymbolDetails = value;
                Window.Invoke(() =>
                {
                    if (SymbolDetailsPlugin is not null)
                    {
                        SymbolDetailsPlugin.Window.Layout.Visible = value;
                    }

                    UpdateSymbolDetailsButtonHtml();
                    // Only the width changes; X, Y and height are kept. Turning the pane on takes
                    // the width from 331 to 659.
                    Window.Bounds = new Rectangle(Window.Bounds.X, Window.Bounds.Y, isSymbolDetailsVisible ? ExpandedWidth : CollapsedWidth, Window.Bounds.Height);

                    // Re-running layout places the details window in the newly widened area.
                    OnLayoutUpdated();
                });
            }
        }

        SelectionMode SelectionMode
        {
            get => selectionMode;
            // Both branches hide the header; only the tree's selection type differs, and
            // Multiselect also lets AplySymbolSelectionVisible show the apply button.
            set
            {
                selectionMode = value;
                if (selectionMode == SelectionMode.Multiselect)
                {
                    HeaderVisible = false;
                    LookUpTree.SelectionType = TreeSelectionMode.Multiselect;
                    return;
                }

                HeaderVisible = false;
                LookUpTree.SelectionType = TreeSelectionMode.Single;
            }
        }

        SymbolLookupViewControllerFiltration Filtration
        {
            // Write-only: hands the same filtration object, null included, to each filter
            // controller that has been created.
            set
            {
                if (symbolTypeSelectorViewController is not null)
                {
                    symbolTypeSelectorViewController.Filtration = value;
                }

                if (connectionsFilterViewController is not null)
                {
                    connectionsFilterViewController.Filtration = value;
                }

                if (exchangesFilterViewController is not null)
                {
                    exchangesFilterViewController.Filtration = value;
                }
            }
        }

        public bool ShowFilterPanel
        {
            get => showFilterPanel;
            // Toggles the panel's CSS classes, then relayouts on the UI thread so the tree's top
            // margin gains or loses FilterPanelHeight.
            set
            {
                showFilterPanel = value;
                UpdateSecondaryFilterPanelHtml();
                Window.Invoke(OnLayoutUpdated);
            }
        }

        /// <summary>
        /// Per-type icon colors read by GetSymbolTypeColor and assigned in Initialize.
        /// </summary>
        Color ForexColor
        {
            get => forexColor;
            set => forexColor = value;
        }

        Color CFDColor
        {
            get => cfdColor;
            set => cfdColor = value;
        }

        Color EquityColor
        {
            get => equityColor;
            set => equityColor = value;
        }

        Color FutureColor
        {
            get => futureColor;
            set => futureColor = value;
        }

        Color OptionColor
        {
            get => optionColor;
            set => optionColor = value;
        }

        Color IndexColor
        {
            get => indexColor;
            set => indexColor = value;
        }

        Color SpotColor
        {
            get => spotColor;
            set => spotColor = value;
        }

        /// <summary>
        /// Order matters: the connections filter is created first because the exchange and
        /// symbol-type filters get delegates that read its SelectedConnections. Localize runs last
        /// because it sets tooltips on buttons created here.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Must exist before any tree update or Dispose, both of which read this dictionary.
            connectionCancellationTokens = new Dictionary<string, CancellationTokenSource>();

            ForexColor = Color.FromArgb(128, 158, 253);
            CFDColor = Color.FromArgb(144, 105, 219);
            EquityColor = Color.FromArgb(224, 118, 105);
            FutureColor = Color.FromArgb(232, 171, 77);
            OptionColor = Color.FromArgb(218, 218, 218);
            IndexColor = Color.FromArgb(228, 105, 53);
            SpotColor = Color.FromArgb(8, 147, 139);

            LookUpTree = new Tree(Window.CreateRenderingControl(a.s.쓠()));
            LookUpTree.NodeDoubleClick += Tree_NodeDoubleClick;
            LookUpTree.SelectionChanged += SelectionChanged;
            LookUpTree.ApplyButtonClick += OnApplyButtonClick;
            LookUpTree.NodeAfterCollapseChanged += Tree_NodeAfterCollapseChanged;
            LookUpTree.NodeAfterTextClicked += Tree_NodeAfterTextClicked;
            // The tree asks this delegate whenever it needs to know whether to show the apply
            // button.
            LookUpTree.ApplyButtonVisible = AplySymbolSelectionVisible;

            // Text changes in this browser element call OnSearchBoxTextChanged, which schedules a
            // debounced rebuild.
            Window.Browser.AddEventHandler(a.s.쒤(), a.s.쓖(), OnSearchBoxTextChanged, true, a.s.쓯());

            connectionsFilterViewController = new FilterConnectionsButtonViewController(Window.Browser, a.s.쒉()) {OwnerPlugin = this};
            connectionsFilterViewController.Initialize();
            // A connection filter change goes through RefreshSymbols, which repopulates the
            // exchange and type filters before rebuilding, since their choices depend on the
            // selected connections.
            connectionsFilterViewController.AplyFiltration += RefreshSymbols;

            exchangesFilterViewController = new FilterExchangesButtonViewController(Window.Browser, a.s.쒊(), GetAvailableConnections) {OwnerPlugin = this};
            exchangesFilterViewController.Initialize();
            // Exchange and symbol-type changes only trigger a rebuild.
            exchangesFilterViewController.AplyFiltration += OnAplyFiltrations;

            symbolTypeSelectorViewController = new FilterSymbolTypesButtonViewController(Window.Browser, a.s.쓏(), GetSymbolTypeSourceConnections) {OwnerPlugin = this};
            symbolTypeSelectorViewController.Initialize();
            symbolTypeSelectorViewController.AplyFiltration += OnAplyFiltrations;

            collapseAllButton = new ButtonViewController(Window.Browser, a.s.쒹());
            collapseAllButton.Initialize();
            collapseAllButton.Click += OnCollaplseAllButtonClicked;

            expandFirstLevelButton = new ButtonViewController(Window.Browser, a.s.쒜());
            expandFirstLevelButton.Initialize();
            expandFirstLevelButton.Click += OnExpandDisplay_l_Depth;

            expandSecondLevelButton = new ButtonViewController(Window.Browser, a.s.쒌());
            expandSecondLevelButton.Initialize();
            expandSecondLevelButton.Click += OnExpandDisplay_2_Depth;

            symbolDetailsButton = new ButtonViewController(Window.Browser, a.s.쒿());
            symbolDetailsButton.Initialize();
            symbolDetailsButton.Click += OnSymbolDetailsButtonClicked;

            Localize();
        }

        /// <summary>
        /// Parameters are applied first, so the search text, selection mode and filtration are in
        /// place before the filters populate and the tree is built. A null args keeps the previous
        /// state.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            if (args is not null)
            {
                var identity = args;
                symbolsSelectedCallback = identity.GetParam(a.s.쓮()) as Action<System.Collections.Generic.IList<Symbol>>;
                // SearchText stores the text and writes it into the search element; a missing
                // parameter becomes an empty string.
                SearchText(identity.GetParam(a.s.쑾()) as string ?? string.Empty);
                // A missing or non-SelectionMode parameter falls back to the enum's default value.
                SelectionMode = (identity.GetParam(a.s.쓎()) as SelectionMode?) ?? default;
                Filtration = identity.GetParam(a.s.쓤()) as SymbolLookupViewControllerFiltration;
                showHistoricalSymbols = (args?.GetParam(a.s.쒮()) as bool?) ?? default;
            }

            UpdateSecondaryFilterPanelHtml();

            var availableConnections = Core.Instance.Connections.All.Where(e => e.State == ConnectionState.Connected);
            // A one-time snapshot; UpdateLookUpTree reads it to decide between per-connection
            // roots and a flat layout.
            hasSeveralConnections = availableConnections?.Count() > 1;

            connectionsFilterViewController.Populate();
            exchangesFilterViewController.Populate();
            symbolTypeSelectorViewController.Populate();

            // Filter visibility is read only after the controllers have populated, since their
            // Visible state depends on that.
            UpdateFilterPanelVisibility();
            // Clears and rebuilds the tree; symbols arrive later from the per-connection
            // background tasks.
            UpdateLookUpTree();
            symbolDetailsButton.Populate();
            
            if (SymbolDetailsPlugin is ICurrentSymbol currentSymbolDetailsPlugin)
            {
                symbolDetailsButton.Checked = SymbolDetailsPlugin.Window.Layout.Visible;
                if (args is not null)
                {
                    if (args.GetParam(a.s.쒏()) is Symbol symbol)
                    {
                        // The passed symbol is re-resolved through Core from its info, so the
                        // details plugin gets the instance Core returns.
                        currentSymbolDetailsPlugin.CurrentSymbol = Core.Instance.GetSymbol(symbol.CreateInfo());
                    }
                }
            }

            UpdateSymbolDetailsButtonHtml();
            // Gives focus to the element the search text is written to, so typing starts at once.
            Window.Browser.UpdateHtml(a.s.쒤(), HtmlAction.SetFocus, null);
        }


        /// <summary>
        /// The tree is a fixed 322-pixel column on the left, with a top margin of toolbar plus
        /// optional filter panel and a bottom margin of one toolbar. With the panel shown that is
        /// 60 on top and 30 below.
        /// </summary>
        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();

            if (LookUpTree is not null)
            {
                LookUpTree.Layout.Width = 322;
                LookUpTree.Layout.HorizontalAlignment = NativeHorizontalAlignment.Unset;
                LookUpTree.Layout.Margin = NonClientMargin.Add(0, ToolbarHeight + (ShowFilterPanel ? FilterPanelHeight : 0), 0, ToolbarHeight);
            }

            if (SymbolDetailsPlugin is not null)
            {
                // The details window sits in a 328-pixel strip starting 327 pixels from the left,
                // just right of the tree column.
                SymbolDetailsPlugin.Window.Layout.Margin = NonClientMargin.Add(327, 30, 3, 30);
                SymbolDetailsPlugin.Window.Layout.HorizontalAlignment = NativeHorizontalAlignment.Unset;
                SymbolDetailsPlugin.Window.Layout.Width = 328;
            }
        }

        /// <summary>
        /// Collects symbols from every given node (descending into children only in multiselect
        /// mode). Only when at least one symbol is found does it apply them and close, returning
        /// true; false leaves the window open and lets key handling treat the key as unhandled.
        /// </summary>
        protected virtual bool AplySymbolSelection(IEnumerable<TreeNode> nodes)
        {
            var symbols = new System.Collections.Generic.List<Symbol>();
            foreach (var node in nodes)
            {
                symbols.AddRange(GetSymbolsFromNode(node));
            }

            if (symbols.Any())
            {
                AplySymbolSelection(symbols);
                return true;
            }

            return false;
        }

        public override void Dispose()
        {
            // Pending work is cancelled before the tree is disposed, so a debounce or loader task
            // that checks its token stops instead of touching a disposed tree.
            if (treeUpdateCancellationTokenSource is not null)
            {
                treeUpdateCancellationTokenSource.Cancel();
                treeUpdateCancellationTokenSource.Dispose();
                treeUpdateCancellationTokenSource = null;
            }

            // Cancels and disposes every per-connection loader token, then empties the dictionary.
            foreach (var token in connectionCancellationTokens.Values)
            {
                token.Cancel();
                token.Dispose();
            }

            connectionCancellationTokens.Clear();

            if (LookUpTree is not null)
            {
                LookUpTree.NodeDoubleClick -= Tree_NodeDoubleClick;
                LookUpTree.SelectionChanged -= SelectionChanged;
                LookUpTree.ApplyButtonClick -= OnApplyButtonClick;
                LookUpTree.NodeAfterCollapseChanged -= Tree_NodeAfterCollapseChanged;
                LookUpTree.NodeAfterTextClicked -= Tree_NodeAfterTextClicked;
                // Dropping the delegate releases the tree's reference back to this plugin before
                // the tree is disposed.
                LookUpTree.ApplyButtonVisible = null;
                LookUpTree.Dispose();
                LookUpTree = null;
            }

            if (symbolDetailsButton is not null)
            {
                symbolDetailsButton.Click -= OnSymbolDetailsButtonClicked;
                symbolDetailsButton.Dispose();
            }

            if (collapseAllButton is not null)
            {
                collapseAllButton.Click -= OnCollaplseAllButtonClicked;
                collapseAllButton.Dispose();
            }

            if (expandFirstLevelButton is not null)
            {
                expandFirstLevelButton.Click -= OnExpandDisplay_l_Depth;
                expandFirstLevelButton.Dispose();
            }

            if (expandSecondLevelButton is not null)
            {
                expandSecondLevelButton.Click -= OnExpandDisplay_2_Depth;
                expandSecondLevelButton.Dispose();
            }

            if (connectionsFilterViewController is not null)
            {
                connectionsFilterViewController.AplyFiltration -= OnAplyFiltrations;
                connectionsFilterViewController.Dispose();
            }

            if (exchangesFilterViewController is not null)
            {
                exchangesFilterViewController.AplyFiltration -= OnAplyFiltrations;
                exchangesFilterViewController.Dispose();
            }

            if (symbolTypeSelectorViewController is not null)
            {
                symbolTypeSelectorViewController.AplyFiltration -= OnAplyFiltrations;
                symbolTypeSelectorViewController.Dispose();
            }

            // Base disposal runs last, after every owned control has been released.
            base.Dispose();
        }

        /// <summary>
        /// Sets localized text and tooltips; it reads the toolbar buttons, so it must run after
        /// Initialize has created them.
        /// </summary>
        public override void Localize()
        {
            base.Localize();

            Window.Browser.UpdateHtml(a.s.쒥(), HtmlAction.InnerText, loc._(a.s.쒀(), null, a.s.쒍()));
            Window.Browser.UpdateHtml(a.s.쒤(), HtmlAction.Placeholder, loc._(a.s.쑽(), null, a.s.쒍()));
            collapseAllButton.Tooltip = loc._(a.s.쓈(), null, a.s.쒍());
            expandFirstLevelButton.Tooltip = loc._(a.s.쓛(), null, a.s.쒍());
            expandSecondLevelButton.Tooltip = loc._(a.s.쓸(), null, a.s.쒍());
        }

        /// <summary>
        /// Drawing is suspended while the tree is cleared and rebuilt, so no half-built frame is
        /// painted. The symbols themselves are added later by background tasks.
        /// </summary>
        void UpdateLookUpTree()
        {
            LookUpTree.SuspendDrawing = true;
            LookUpTree.Nodes.Clear();

            UpdateLookUpTree(LookUpTree);

            LookUpTree.SuspendDrawing = false;
            LookUpTree.RedrawBuffer();
        }

        /// <summary>
        /// Returns a node of synthetic symbols, or null when the Synthetic type isn't selected in
        /// the type filter or nothing matches the case-insensitive substring search.
        /// </summary>
        TreeNode GetPluginsFavoritesTreeNode()
        {
            if (!symbolTypeSelectorViewController.SelectedSymbolTypes.Contains(SymbolType.Synthetic))
            {
                return null;
            }

            var treeNode = new TreeNode(a.s.쒄());

            var groupCollection = new System.Collections.Generic.Dictionary<string, TreeNode>();
            var searchText = currentSearchText;

            for (var i = 0; i < Core.Instance.Synthetics.Count; i++)
            {
                if (string.IsNullOrEmpty(searchText) || Core.Instance.Synthetics[i].Name.Contains(searchText, StringComparison.InvariantCultureIgnoreCase))
                {
                    var syntetic = Core.Instance.Synthetics[i];

                    if (syntetic.Group is not null)
                    {
                        if (!groupCollection.TryGetValue(syntetic.Group.GroupName, out var group))
                        {
                            // The first synthetic of a group creates its group node and later ones
                            // reuse it. Two synthetics in group G plus one ungrouped give a root
                            // with node G (two children) and one direct child.
                            groupCollection[syntetic.Group.GroupName] = group = new TreeNode(syntetic.Group.GroupName);
                            treeNode.Nodes.Add(group);
                        }

                        group.Nodes.Add(new SymbolNode(syntetic));
                    }
                    else
                    {
                        treeNode.Nodes.Add(new SymbolNode(syntetic));
                    }
                }
            }

            groupCollection.Clear();

            if (treeNode.HasChildNodes)
            {
                return treeNode;
            }

            return null;
        }

        /// <summary>
        /// Flat list of historical symbols matching the search; null when the feature is off or
        /// nothing matches, so callers add nothing.
        /// </summary>
        TreeNode GetHistoryFavoritesTreeNode()
        {
            if (!showHistoricalSymbols)
            {
                return null;
            }

            var treeNode = new TreeNode(a.s.쒓());

            var searchText = currentSearchText;

            for (var i = 0; i < Core.Instance.HistoricalSymbols.Count; i++)
            {
                var symbol = Core.Instance.HistoricalSymbols[i];
                if (string.IsNullOrEmpty(searchText) || symbol.Name.Contains(searchText, StringComparison.InvariantCultureIgnoreCase))
                {
                    treeNode.Nodes.Add(new SymbolNode(symbol));
                }
            }

            if (treeNode.HasChildNodes)
            {
                return treeNode;
            }

            return null;
        }

        /// <summary>
        /// Gathers whichever of the synthetic and historical nodes exist; the result may be empty.
        /// </summary>
        System.Collections.Generic.IEnumerable<TreeNode> GetSpecialTreeNodes()
        {
            var resolution = new System.Collections.Generic.List<TreeNode>();

            var favoritesTreeNode = GetPluginsFavoritesTreeNode();
            if (favoritesTreeNode is not null)
            {
                resolution.Add(favoritesTreeNode);
            }

            var historyTreeNode = GetHistoryFavoritesTreeNode();
            if (historyTreeNode is not null)
            {
                resolution.Add(historyTreeNode);
            }

            return resolution;
        }

        /// <summary>
        /// Builds a fresh favorites section each call from the static list, filtered by search text
        /// and by connection state. It is returned even when empty, only hidden, and its Tag lets
        /// ApplyAddFavorite and the context menu find it later.
        /// </summary>
        TreeNode GetOrAddFavoriteTreeNode()
        {
            var symbolsToAdd = favoriteSymbols;
            if (!string.IsNullOrEmpty(currentSearchText))
            {
                symbolsToAdd = symbolsToAdd.Where(symbolFilter).ToList();
            }

            // Only symbols whose connection is currently connected are shown. A favorite from a
            // disconnected connection stays in favoriteSymbols but gets no node until that
            // connection is back.
            symbolsToAdd = symbolsToAdd.Where(s => Core.Instance.Connections.All.Any(c => c.State == ConnectionState.Connected && c.Id == s.ConnectionId)).ToList();

            var treeNode = new TreeNode(a.s.쒦())
            {
                Tag = a.s.쓧(),
                Visible = symbolsToAdd.Any(),
                SortIndex = -50
            };

            foreach (var symbol in symbolsToAdd)
            {
                treeNode.Nodes.Add(new SymbolNode(symbol) {SymbolDescription = symbol.Connection?.Name});
            }

            return treeNode;
        }

        /// <summary>
        /// Lower-cased substring match; callers invoke it only when currentSearchText is non-empty,
        /// so the text isn't null here.
        /// </summary>
        bool filteredSymbol(Symbol symbol)
        {
            return symbol.Name.ToLower().Contains(currentSearchText.ToLower());
        }

        bool symbolFilter(Symbol symbol)
        {
            return symbol.Name.ToLower().Contains(currentSearchText.ToLower());
        }

        /// <summary>
        /// Same construction as the favorites section but from recentSymbols, with its own Tag and
        /// SortIndex -30 instead of -50.
        /// </summary>
        TreeNode GetOrAddHistoryTreeNode()
        {
            var symbolsToAdd = recentSymbols;
            if (!string.IsNullOrEmpty(currentSearchText))
            {
                symbolsToAdd = symbolsToAdd.Where(filteredSymbol).ToList();
            }

            symbolsToAdd = symbolsToAdd.Where(s => Core.Instance.Connections.All.Any(c => c.State == ConnectionState.Connected && c.Id == s.ConnectionId)).ToList();

            var treeNode = new TreeNode(a.s.쓗())
            {
                Tag = a.s.쒷(),
                Visible = symbolsToAdd.Any(),
                SortIndex = -30
            };

            foreach (var symbol in symbolsToAdd)
            {
                treeNode.Nodes.Add(new SymbolNode(symbol) {SymbolDescription = symbol.Connection?.Name});
            }

            return treeNode;
        }

        /// <summary>
        /// Three layouts. With no selected connection only the historical node, or a placeholder
        /// node, is shown. With several selected, or several connected, each connection gets its
        /// own root plus the favorites and recent sections. Otherwise the single connection's
        /// symbols load straight into the given node.
        /// </summary>
        void UpdateLookUpTree(IHaveNodes node)
        {
            var searchText = currentSearchText;
            var selectedConnections = connectionsFilterViewController.SelectedConnections;

            if (selectedConnections.Count == 0)
            {
                var favoritesTreeNode = GetHistoryFavoritesTreeNode();

                if (favoritesTreeNode is not null)
                {
                    node.Nodes.Add(favoritesTreeNode);
                }

                // A text-only placeholder node keeps the tree from being empty when nothing at all
                // is available.
                if (!node.Nodes.Any())
                {
                    var connectTreeNode = new TreeNode(loc.key(a.s.쓝()));
                    node.Nodes.Add(connectTreeNode);
                }

                return;
            }

            if ((selectedConnections.Count > 1 || hasSeveralConnections))
            {
                foreach (var connection in selectedConnections)
                {
                    UpdateLookUpTree(node, connection);
                }

                var favoriteTreeNode = GetOrAddFavoriteTreeNode();
                if (favoriteTreeNode is not null)
                {
                    node.Nodes.Add(favoriteTreeNode);
                }

                var historyTreeNode = GetOrAddHistoryTreeNode();
                if (historyTreeNode is not null)
                {
                    node.Nodes.Add(historyTreeNode);
                }

                // Only the top level is sorted, and the special nodes are appended afterwards, so
                // they come after the sorted connection, favorites and recent nodes.
                TreeRecurciveSort(node);

                node.Nodes.AddRange(GetSpecialTreeNodes());
            }
            else
            {
                var connection = selectedConnections.First();

                // In the single-connection case the special, favorites and recent nodes go to the
                // loader rather than being added here, because the loader first clears this node.
                UpdateLookUpTree(node, connection, GetSpecialTreeNodes(), GetOrAddFavoriteTreeNode(), GetOrAddHistoryTreeNode());
            }

            // Auto-expansion happens only without search text: two levels when the connection
            // filter's menu has more than one item, otherwise one. It expands only the nodes
            // present at this moment.
            if (string.IsNullOrEmpty(searchText))
            {
                ExpandTreeNodes(connectionsFilterViewController?.filterMenu?.Items.Count > 1 ? 2 : 1);
            }
        }

        /// <summary>
        /// Wraps one connection in its own node, tagged with the connection Id; broker connections
        /// get SortIndex -10, external-data connections -20, and others keep the default. Loading
        /// then happens under that node.
        /// </summary>
        void UpdateLookUpTree(IHaveNodes parentNode, Connection connection)
        {
            var treeNode = new TreeNode(connection.Name)
            {
                Tag = connection.Id
            };

            if (connection.Type == ConnectionType.Broker)
            {
                treeNode.SortIndex = -10;
            }

            if (connection.Type == ConnectionType.ExternalData)
            {
                treeNode.SortIndex = -20;
            }

            parentNode.Nodes.Add(treeNode);

            UpdateLookUpTree(treeNode, connection, null, null, null);
        }

        /// <summary>
        /// Shows a loading placeholder at once, cancels any earlier load for the same connection,
        /// then starts PopulateConnectionSymbols in the background with a fresh token.
        /// </summary>
        void UpdateLookUpTree(IHaveNodes parentNode, Connection connection, System.Collections.Generic.IEnumerable<TreeNode> rootNodes = null, TreeNode favoritesTreeNode = null, TreeNode historyTreeNode = null)
        {
            LookUpTree.SuspendDrawing = true;
            // Clears everything under the node first; in the single-connection case that node is
            // the tree root itself.
            parentNode.Nodes.Clear();
            parentNode.Nodes.Add(CreateLoadingTreeNode());
            LookUpTree.SuspendDrawing = false;
            LookUpTree.RedrawBuffer();

            if (connectionCancellationTokens.TryGetValue(connection.Id, out var cancellationToken))
            {
                cancellationToken.Cancel();
                cancellationToken.Dispose();
            }

            cancellationToken = new CancellationTokenSource();
            // The new source replaces the old one under the same Id, so only the most recent load
            // for a connection holds a live token.
            connectionCancellationTokens[connection.Id] = cancellationToken;
            var token = cancellationToken.Token;

            // The search text is copied now, so edits made while the task runs don't change this
            // run's filter.
            var searchText = currentSearchText;

            // Passing the token to StartNew means a load cancelled before it is scheduled never
            // runs.
            System.Threading.Tasks.Task.Factory.StartNew(() => PopulateConnectionSymbols(parentNode, connection, searchText, token, rootNodes, favoritesTreeNode, historyTreeNode), cancellationToken.Token);
        }

        /// <summary>
        /// Builds exchange, symbol-type, group or root, and symbol levels under the given node,
        /// plus derivative nodes for futures and options. Options never get a node of their own,
        /// and futures or forwards with an underlier are attached to their underlier's node
        /// instead. Collected underlier nodes are populated at the end, then the whole subtree is
        /// sorted.
        /// </summary>
        protected virtual void PopulateSymbols(IHaveNodes parentNode, IEnumerable<Symbol> symbols, bool addExcahngeNode, bool addSymbolTypeNode, bool isSearch)
        {
            var optionsGroups = new List<UnderlierNode>();
            // Futures that have an underlier, grouped by that underlier, so an option-underlier
            // node built later can attach its futures in one lookup.
            var groups = symbols.Where(s => s.Underlier is not null).Where(s => s.SymbolType == SymbolType.Futures).GroupBy(s => s.Underlier).ToArray();

            foreach (var symbol in symbols)
            {
                if (symbol.SymbolType == SymbolType.Options)
                {
                    continue;
                }

                if ((symbol.SymbolType is SymbolType.Futures or SymbolType.Forward) && symbol.Underlier is not null)
                {
                    continue;
                }

                // With exchange nodes off, the parent is used directly; GetOrAddExchangeNode
                // returns null for a symbol without an exchange, and such a symbol is skipped.
                var exhcnageNode = !addExcahngeNode ? parentNode : GetOrAddExchangeNode(symbol, parentNode);
                var symbolTypeNode = exhcnageNode is null ? null : !addSymbolTypeNode ? exhcnageNode : GetOrAddSymbolTypeNode(symbol.SymbolType, exhcnageNode);

                if (symbolTypeNode is null)
                {
                    continue;
                }

                // Futures or forwards reaching here have no underlier. They are grouped by Root
                // into one FuturesRootNode per root, so two contracts with the same Root share a
                // node, and contracts with no Root get no node.
                if (symbol.SymbolType is SymbolType.Futures or SymbolType.Forward)
                {
                    if (!string.IsNullOrEmpty(symbol.Root))
                    {
                        var underlierNode = symbolTypeNode.Nodes.FindByTagValue(symbol.Root);
                        if (underlierNode is null)
                        {
                            underlierNode = new FuturesRootNode(symbol.Root, symbol.Exchange.Id, symbol.ConnectionId, isSearch);
                            symbolTypeNode.Nodes.Add(underlierNode);
                            optionsGroups.Add((UnderlierNode) underlierNode);
                        }

                        ((FuturesRootNode) underlierNode).AddSymbol(symbol);
                    }
                }
                else
                {
                    var symbolNode = new SymbolNode(symbol);
                    var symbolParent = symbolTypeNode;
                    // Grouped symbols go under a group node tagged with the group Id and created
                    // on first use.
                    if (symbol.Group is not null)
                    {
                        var groupNode = symbolTypeNode.Nodes.FindByTagValue(symbol.Group.Id);
                        if (groupNode is null)
                        {
                            groupNode = new TreeNode(symbol.Group.GroupName)
                            {
                                Tag = symbol.Group.Id
                            };
                            symbolTypeNode.Nodes.Add(groupNode);
                        }

                        symbolParent = groupNode;
                    }

                    symbolParent.Nodes.Add(symbolNode);

                    // An instrument with futures available gets a FuturesRootNode under the
                    // Futures type node of the same exchange, but only while Futures is selected
                    // in the type filter.
                    if (symbol.AvailableFutures == AvailableDerivatives.Dynamically || symbol.AvailableFutures == AvailableDerivatives.Statically)
                    {
                        if (symbolTypeSelectorViewController.SelectedSymbolTypes.Contains(SymbolType.Futures))
                        {
                            var futureNode = GetOrAddSymbolTypeNode(SymbolType.Futures, exhcnageNode);
                            var option = futureNode.Nodes.FindByTagValue(symbol.Id);
                            if (option is null)
                            {
                                option = new FuturesRootNode(symbol, isSearch);
                                futureNode.Nodes.Add(option);
                                var rootOptionNode = (UnderlierNode) option;

                                // The new root node takes every symbol from the same connection
                                // whose underlier Id equals this symbol's Id.
                                foreach (var sym in symbols.Where(e => e.ConnectionId == symbol.ConnectionId && e.Underlier is not null && e.Underlier.Id == symbol.Id && e.SymbolType is SymbolType.Futures or SymbolType.Forward))
                                {
                                    rootOptionNode.AddSymbol(sym);
                                }

                                optionsGroups.Add(rootOptionNode);
                            }
                        }
                    }
                }

                // Option nodes go under each exchange in AvailableOptionsExchanges, or under the
                // symbol's own exchange node when that list is empty, and only while Options is
                // selected in the type filter.
                if (symbol.AvailableOptions == AvailableDerivatives.Dynamically || symbol.AvailableOptions == AvailableDerivatives.Statically)
                {
                    if (symbolTypeSelectorViewController.SelectedSymbolTypes.Contains(SymbolType.Options))
                    {
                        var optionsParents = System.Linq.Enumerable.Any(symbol.AvailableOptionsExchanges)
                            ? symbol.AvailableOptionsExchanges.Select(e => GetOrAddExchangeNode(e, parentNode)).ToArray()
                            : new IHaveNodes[] {exhcnageNode};

                        foreach (var parent in optionsParents)
                        {
                            if (parent is null)
                            {
                                continue;
                            }

                            var optionNode = GetOrAddSymbolTypeNode(SymbolType.Options, parent);

                            if (symbol.SymbolType is SymbolType.Futures or SymbolType.Forward)
                            {
                                if (symbol.Underlier is not null)
                                {
                                    var underlierNode = optionNode.Nodes.FindByTagValue(symbol.Underlier.Id);
                                    if (underlierNode is null)
                                    {
                                        underlierNode = new OptionFuturesRootNode(symbol.Underlier, isSearch);
                                        optionNode.Nodes.Add(underlierNode);
                                        optionsGroups.Add((UnderlierNode) underlierNode);
                                    }

                                    ((UnderlierNode) underlierNode).AddSymbol(symbol);
                                }
                                else if (!string.IsNullOrEmpty(symbol.Root))
                                {
                                    var underlierNode = optionNode.Nodes.FindByTagValue(symbol.Root);
                                    if (underlierNode is null)
                                    {
                                        underlierNode = new OptionFuturesRootNode(symbol.Root, symbol.Exchange.Id, symbol.ConnectionId, isSearch);
                                        optionNode.Nodes.Add(underlierNode);
                                        optionsGroups.Add((UnderlierNode) underlierNode);
                                    }

                                    ((UnderlierNode) underlierNode).AddSymbol(symbol);
                                }
                            }
                            else
                            {
                                // Any other underlier gets one OptionUnderlierNode keyed by its
                                // Id, and the futures grouped under it earlier are added to that
                                // node.
                                var optionNodeInstance = optionNode.Nodes.FindByTagValue(symbol.Id);
                                if (optionNodeInstance is null)
                                {
                                    optionNodeInstance = new OptionUnderlierNode(symbol);
                                    optionNode.Nodes.Add(optionNodeInstance);
                                }

                                var option = (UnderlierNode) optionNodeInstance;
                                optionsGroups.Add(option);

                                var optionGroup = groups.FirstOrDefault(e => e.Key == symbol);
                                if (optionGroup is not null)
                                {
                                    foreach (var groupSymbol in optionGroup)
                                    {
                                        option.AddSymbol(groupSymbol);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Underlier nodes only receive symbols while the loop runs; populating them is
            // deferred until every symbol has been seen.
            foreach (var option in optionsGroups)
            {
                option.PopulateCollectedSymbols();
            }

            // Recursive sort, so every level under this node is ordered, not just the top one.
            TreeRecurciveSort(parentNode, true);
        }

        void OnSymbolDetailsButtonClicked(object sender, EventArgs ev)
        {
            IsSymbolDetailsVisible = !IsSymbolDetailsVisible;
        }

        /// <summary>
        /// Pushes the newly selected symbol to the details plugin.
        /// </summary>
        void SelectionChanged(object sender, EventArgs ev)
        {
            UpdateSymbolDetailsWindow();
        }

        /// <summary>
        /// Used by Populate to seed the search; it sets the field that tree builds read and the
        /// visible search value.
        /// </summary>
        void SearchText(string text)
        {
            currentSearchText = text;
            Window.Browser.UpdateHtml(a.s.쒤(), HtmlAction.SetValue, text);
        }

        /// <summary>
        /// A double-click applies the clicked node. In single mode a non-symbol node yields no
        /// symbols, so the window stays open.
        /// </summary>
        protected virtual void Tree_NodeDoubleClick(object sender, TreeNodeMouseEventArgs ev)
        {
            AplySymbolSelection(new List<TreeNode>() {ev.Node});
        }

        /// <summary>
        /// Moves the tree's selected symbol to the front of the recent list. With [A, B, C]
        /// selecting B gives [B, A, C]; an insert that makes eleven entries drops the last one.
        /// </summary>
        void UpdateFavoriteTree()
        {
            var nodeTag = LookUpTree?.SelectedNode?.Tag;

            // Nothing happens when the selected node isn't a symbol.
            if (nodeTag is not Symbol nodeSymbol)
            {
                return;
            }

            if (recentSymbols.Any(e => e.Equals(nodeSymbol)))
            {
                recentSymbols.Remove(nodeSymbol);
            }

            recentSymbols.Insert(0, nodeSymbol);

            if (recentSymbols.Count > MaxRecentSymbols)
            {
                recentSymbols.RemoveAt(recentSymbols.Count - 1);
            }
        }

        /// <summary>
        /// Placeholder shown while a connection loads; its Tag is what the collapse handler and the
        /// Enter-key filter look for.
        /// </summary>
        internal static TreeNode CreateLoadingTreeNode()
        {
            return new TreeNode(loc.key(a.s.쒙()))
            {
                Tag = a.s.쓍()
            };
        }

        /// <summary>
        /// Logs an error and returns null when the symbol has no exchange; every caller skips the
        /// symbol in that case.
        /// </summary>
        protected TreeNode GetOrAddExchangeNode(Symbol symbol, IHaveNodes parentNode)
        {
            if (symbol.Exchange is null)
            {
                Core.Instance.Loggers.Log(a.s.쓞() + symbol.Name + a.s.쓐(), LoggingLevel.Error);
                return null;
            }

            return GetOrAddExchangeNode(symbol.Exchange, parentNode);
        }

        TreeNode GetOrAddExchangeNode(Exchange exchange, IHaveNodes parentNode)
        {
            // Exchange nodes are found by the exchange Id in their Tag, so each exchange appears
            // once per parent.
            var exchangeNode = parentNode.Nodes.FindByTagValue(exchange.Id);
            if (exchangeNode is null)
            {
                exchangeNode = new ExchangeNode(exchange);
                parentNode.Nodes.Add(exchangeNode);
            }

            return exchangeNode;
        }

        /// <summary>
        /// Symbol-type nodes are keyed by the enum value in Tag and drawn with the type's icon
        /// glyph and color at font size 17.
        /// </summary>
        protected TreeNode GetOrAddSymbolTypeNode(SymbolType symbolType, IHaveNodes parentNode)
        {
            var node = parentNode.Nodes.FindByTagValue(symbolType);
            if (node is null)
            {
                node = new TreeNode(symbolType.ToString())
                {
                    Tag = symbolType,
                    FontImageGlyph = GetSymbolTypeIcon(symbolType),
                    FontImageFont = new Font(Fonts.IconsFont10.FontFamily, 17),
                    FontImageBrush = new SolidBrush(GetSymbolTypeColor(symbolType))
                };
                
                parentNode.Nodes.Add(node);
            }

            return node;
        }

        /// <summary>
        /// Lazy loading: on expand, a SymbolSearchTreeNode that still holds the loading placeholder
        /// starts its search. Once the placeholder is gone, expanding again does nothing.
        /// </summary>
        void Tree_NodeAfterCollapseChanged(object sender, TreeNodeMouseEventArgs ev)
        {
            if (ev.Node.Collapsed)
            {
                return;
            }
            
            if (ev.Node is not SymbolSearchTreeNode symbolSearchTreeNode)
            {
                return;
            }

            if (!ev.Node.Nodes.Any(e => e.Tag?.ToString() == a.s.쓍()))
            {
                return;
            }

            symbolSearchTreeNode.SearchSymbols();
        }

        /// <summary>
        /// A single right-click on a symbol node walks up to its root to tell which section it
        /// belongs to, then builds the context menu for that section.
        /// </summary>
        void Tree_NodeAfterTextClicked(object sender, TreeNodeMouseEventArgs ev)
        {
            if (ev.Node is not SymbolNode symbolTreeNode || ev.Clicks != 1)
            {
                return;
            }

            if (ev.Button != MouseButtons.Right)
            {
                return;
            }

            TreeNode rootNode = symbolTreeNode;
            while (rootNode.ParentNode is not null)
            {
                rootNode = rootNode.ParentNode;
            }

            var contextMenu = new NativeContextMenu();

            // Inside the favorites section the item removes the symbol from favorites; anywhere
            // else it offers to add it.
            if (rootNode.Tag?.ToString() == a.s.쓧())
            {
                contextMenu.Items.Add(CreateAddRemoveFavoriteMenuItem(symbolTreeNode, favoriteSymbols, a.s.쓄(), a.s.쓧()));
            }
            else
            {
                contextMenu.Items.Add(CreateAddRemoveFavoriteMenuItem(symbolTreeNode));
            }

            // The recent section also gets an item to remove one entry and one to clear the whole
            // list.
            if (rootNode.Tag?.ToString() == a.s.쒷())
            {
                contextMenu.Items.Add(CreateAddRemoveFavoriteMenuItem(symbolTreeNode, recentSymbols, a.s.쒲(), a.s.쒷()));
                contextMenu.Items.Add(CreateApplyAddFavoriteMenuItem(symbolTreeNode, recentSymbols, a.s.쒟(), a.s.쒷()));
            }

            ShowContextMenu(contextMenu);
        }

        /// <summary>
        /// Builds a menu item that empties the given list and hides its section node.
        /// </summary>
        NativeMenuItem CreateApplyAddFavoriteMenuItem(TreeNode symbolTreeNode, System.Collections.Generic.List<Symbol> historyFavorites, string itemName, string treeNodeKey)
        {
            return new NativeMenuItem
            {
                Text = loc._(itemName, null, a.s.쒍()),
                Tag = symbolTreeNode,
                Action = (e) =>
                {
                    // The list is cleared even when the section node can't be found, in which case
                    // only the tree is left unchanged.
                    historyFavorites.Clear();
                    var history = LookUpTree.Nodes.FindByTagValue(treeNodeKey);
                    if (history is null)
                    {
                        return;
                    }

                    LookUpTree.SuspendDrawing = true;
                    history.Nodes.Clear();
                    history.Visible = false;
                    LookUpTree.SuspendDrawing = false;
                    LookUpTree.RedrawBuffer();
                }
            };
        }

        /// <summary>
        /// Builds a menu item that removes the clicked symbol from the given list and its node from
        /// the section, hiding the section once the list is empty.
        /// </summary>
        NativeMenuItem CreateAddRemoveFavoriteMenuItem(TreeNode symbolTreeNode, System.Collections.Generic.List<Symbol> historyFavorites, string itemName, string treeNodeKey)
        {
            return new NativeMenuItem
            {
                Text = loc._(itemName, null, a.s.쒍()),
                Tag = symbolTreeNode,
                Action = (e) =>
                {
                    var symbol = (e.Tag as SymbolNode)?.Tag as Symbol;
                    historyFavorites.Remove(symbol);

                    var history = LookUpTree.Nodes.FindByTagValue(treeNodeKey);
                    if (history is null)
                    {
                        return;
                    }

                    LookUpTree.SuspendDrawing = true;
                    history.Nodes.Remove(symbolTreeNode);
                    history.Visible = historyFavorites.Any();
                    LookUpTree.SuspendDrawing = false;
                    LookUpTree.RedrawBuffer();
                }
            };
        }

        /// <summary>
        /// Menu item that adds the clicked symbol to favorites through ApplyAddFavorite.
        /// </summary>
        NativeMenuItem CreateAddRemoveFavoriteMenuItem(TreeNode symbolTreeNode)
        {
            return new NativeMenuItem
            {
                Text = loc._(a.s.쒫(), null, a.s.쒍()),
                Tag = symbolTreeNode,
                Action = ApplyAddFavorite
            };
        }

        /// <summary>
        /// Duplicates are ignored via Contains. A new favorite goes to the front of the list and of
        /// the visible favorites section, which is then made visible.
        /// </summary>
        void ApplyAddFavorite(NativeMenuItem item)
        {
            var symbol = (item.Tag as SymbolNode)?.Tag as Symbol;
            if (favoriteSymbols.Contains(symbol))
            {
                return;
            }

            favoriteSymbols.Insert(0, symbol);

            var favorites = LookUpTree.Nodes.FindByTagValue(a.s.쓧());
            // Without a favorites section in the tree, only the list changes; the next rebuild
            // shows the new entry.
            if (favorites is null)
            {
                return;
            }

            LookUpTree.SuspendDrawing = true;
            favorites.Nodes.Insert(0, new SymbolNode(symbol) {SymbolDescription = symbol.Connection?.Name});
            favorites.Visible = true;
            LookUpTree.SuspendDrawing = false;
            LookUpTree.RedrawBuffer();
        }

        /// <summary>
        /// A failed sort is logged and swallowed, so the tree stays usable in its unsorted order.
        /// When recursing, only nodes with children are visited.
        /// </summary>
        static protected void TreeRecurciveSort(IHaveNodes parentNode, bool recurcive = false)
        {
            try
            {
                parentNode.Nodes.Sort();
            }
            catch (Exception e)
            {
                Core.Instance.Loggers.Log(e);
            }

            if (recurcive)
            {
                foreach (TreeNode node in parentNode.Nodes)
                {
                    if (node.Nodes.Count > 0)
                    {
                        TreeRecurciveSort(node, recurcive);
                    }
                }
            }
        }

        /// <summary>
        /// Icon glyph per symbol type; futures and forwards share one, and unlisted types get an
        /// empty glyph.
        /// </summary>
        static string GetSymbolTypeIcon(SymbolType symbolType)
        {
            return symbolType switch
            {
                SymbolType.Forex => a.s.쓳(),
                SymbolType.Equities => a.s.쒑(),
                SymbolType.CFD => a.s.쓌(),
                SymbolType.Indexes => a.s.쓑(),
                SymbolType.Futures or SymbolType.Forward => a.s.쒐(),
                SymbolType.Options => a.s.쓷(),
                SymbolType.Crypto => a.s.쓵(),
                SymbolType.Bonds => a.s.쒢(),
                SymbolType.Spot => a.s.쓡(),
                SymbolType.Synthetic => a.s.쓒(),
                SymbolType.ETF => a.s.쓹(),
                SymbolType.Swap => a.s.쓪(),
                SymbolType.Warrant => a.s.쓘(),
                _ => string.Empty
            };
        }

        /// <summary>
        /// Crypto is drawn blue, and any type without its own color falls back to green.
        /// </summary>
        Color GetSymbolTypeColor(SymbolType symbolType)
        {
            return symbolType switch
            {
                SymbolType.Forex => ForexColor,
                SymbolType.Equities => EquityColor,
                SymbolType.CFD => CFDColor,
                SymbolType.Indexes => IndexColor,
                SymbolType.Futures or SymbolType.Forward => FutureColor,
                SymbolType.Options => OptionColor,
                SymbolType.Crypto => Color.Blue,
                SymbolType.Spot => SpotColor,
                _ => Color.Green
            };
        }

        void OnSearchBoxTextChanged(string id, object value)
        {
            // A non-string or null value counts as an empty search.
            currentSearchText = value as string ?? string.Empty;
            StartTreeUpdate();
        }

        /// <summary>
        /// Debounce: each call cancels the pending rebuild and schedules a new one 500 ms later.
        /// Typing two characters 200 ms apart cancels the first wait, so only one rebuild runs, 500
        /// ms after the second character.
        /// </summary>
        void StartTreeUpdate()
        {
            if (treeUpdateCancellationTokenSource is not null)
            {
                treeUpdateCancellationTokenSource.Cancel();
                treeUpdateCancellationTokenSource.Dispose();
            }

            treeUpdateCancellationTokenSource = new CancellationTokenSource();
            var token = treeUpdateCancellationTokenSource.Token;

            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // Wait throws OperationCanceledException when the token is cancelled during the
                // delay, which ends the task; the check below covers cancellation that arrives
                // just after.
                Task.Delay(TimeSpan.FromMilliseconds(500), token).Wait(token);
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // The rebuild runs on the worker thread, not through Window.Invoke.
                UpdateLookUpTree();
            }, token);
        }

        /// <summary>
        /// A symbol node yields its own symbol only. In single mode any other node yields nothing;
        /// in multiselect it yields every symbol beneath it, so selecting an exchange node collects
        /// all of that exchange's symbols.
        /// </summary>
        System.Collections.Generic.IEnumerable<Symbol> GetSymbolsFromNode(TreeNode node)
        {
            var symbols = new System.Collections.Generic.List<Symbol>();

            if (node.Tag is Symbol symbol)
            {
                symbols.Add(symbol);
            }
            else if (SelectionMode == SelectionMode.Single)
            {
                return symbols;
            }
            else
            {
                foreach (TreeNode childNode in node.Nodes)
                {
                    symbols.AddRange(GetSymbolsFromNode(childNode));
                }
            }

            return symbols;
        }

        /// <summary>
        /// Exchange and type filters are repopulated before rebuilding, because their options come
        /// from the selected connections.
        /// </summary>
        void RefreshSymbols()
        {
            exchangesFilterViewController.Populate();
            symbolTypeSelectorViewController.Populate();
            StartTreeUpdate();
        }

        void OnAplyFiltrations()
        {
            StartTreeUpdate();
        }

        void OnCollaplseAllButtonClicked(object sender, EventArgs ev)
        {
            LookUpTree?.CollapseAll();
        }

        void OnExpandDisplay_l_Depth(object sender, EventArgs ev)
        {
            ExpandTreeNodes(1);
        }

        void OnExpandDisplay_2_Depth(object sender, EventArgs ev)
        {
            ExpandTreeNodes(2);
        }

        /// <summary>
        /// Collapses everything, then expands levels one through depth in a single redraw. Depth 2
        /// opens the top-level nodes and their children, but only nodes that have children.
        /// </summary>
        void ExpandTreeNodes(int depth)
        {
            if (LookUpTree is null)
            {
                return;
            }

            LookUpTree.SuspendDrawing = true;
            LookUpTree.CollapseAll();
            ExpandTreeNodes(LookUpTree, depth, 0);
            LookUpTree.SuspendDrawing = false;
            LookUpTree.RedrawBuffer();
        }

        /// <summary>
        /// current counts the level being expanded; recursion stops at a node with no children or
        /// once current passes depth.
        /// </summary>
        void ExpandTreeNodes(IHaveNodes node, int depth, int current)
        {
            if (node is not null && node.Nodes.Count == 0)
            {
                return;
            }

            current++;

            if (current > depth)
            {
                return;
            }

            foreach (TreeNode childNode in node.Nodes)
            {
                if (childNode.Nodes.Count == 0)
                {
                    continue;
                }

                LookUpTree.SetNodeCollapseState(childNode, false, false, false);
                ExpandTreeNodes(childNode, depth, current);
            }
        }

        /// <summary>
        /// Down in the search box moves into the tree, selecting the first node when none is
        /// selected. Enter applies the selection, Esc closes, and every other key goes to the tree.
        /// The base handler runs last unless an early return skips it.
        /// </summary>
        public override void OnKeyDown(NativeKeyEventArgs ev)
        {
            if (LookUpTree is null)
            {
                return;
            }

            if (ev.Key == NativeKey.Down && Window.Browser.FocusedNative)
            {
                // Navigates focus from search box to tree view.

                if (LookUpTree.Nodes.Count > 0)
                {
                    if (LookUpTree.SelectedNodes is null || LookUpTree.SelectedNodes.Count == 0)
                    {
                        LookUpTree.SelectedNode = LookUpTree.Nodes[0];
                    }
                    else
                    {
                        LookUpTree.ProcessKeyDown(ev);
                    }

                    LookUpTree.RedrawBuffer();
                    UpdateSymbolDetailsWindow();
                }

                LookUpTree.Focus();
                ev.Handled = true;
            }
            else if (ev.Key == NativeKey.Enter)
            {
                // Apply selection by Enter key.

                if (LookUpTree.SelectedNodes is null)
                {
                    return;
                }

                if (LookUpTree.SelectedNodes.Count == 0)
                {
                    // With nothing selected, the candidates are leaf nodes other than those whose
                    // Tag matches the placeholder or section tags.
                    var allTreeNodes = LookUpTree.AllNodes.Where(e => !e.HasChildNodes
                        && e.Tag?.ToString() != a.s.쓍()
                        && e.Tag?.ToString() != a.s.쒨()
                        && e.Tag?.ToString() != a.s.쒷()
                        && e.Tag?.ToString() != a.s.쓧()).ToList();

                    // A single candidate is applied directly, whatever the search text.
                    if (allTreeNodes.Count == 1)
                    {
                        ev.Handled = AplySymbolSelection(allTreeNodes);
                    }
                    else if (!string.IsNullOrEmpty(currentSearchText))
                    {
                        // Otherwise every leaf whose text contains the search text,
                        // case-insensitively, is applied; searching "eur" over EURUSD, EURGBP and
                        // USDJPY applies the first two.
                        var selectedTreeNodes = allTreeNodes.Where(e => e?.Text?.Contains(currentSearchText, StringComparison.InvariantCultureIgnoreCase) is true);

                        if (selectedTreeNodes is not null && selectedTreeNodes.Count() >= 1)
                        {
                            ev.Handled = AplySymbolSelection(selectedTreeNodes);
                        }
                    }
                }
                else
                {
                    ev.Handled = AplySymbolSelection(LookUpTree.SelectedNodes);
                }
            }
            else if (ev.Key == NativeKey.Esc)
            {
                // Close LookUp by Escape key.

                Window.Close();
                ev.Handled = true;
            }
            else
            {
                // Navigate on Tree View by Up, Down, Right, Left key.

                LookUpTree.ProcessKeyDown(ev);
                UpdateSymbolDetailsWindow();
            }

            base.OnKeyDown(ev);
        }

        /// <summary>
        /// Shows or hides the filter panel by adding or removing one class on each of two elements,
        /// in opposite directions.
        /// </summary>
        void UpdateSecondaryFilterPanelHtml()
        {
            if (showFilterPanel)
            {
                Window.Browser.UpdateHtml(a.s.쓜(), HtmlAction.RemoveClass, a.s.쒻());
                Window.Browser.UpdateHtml(a.s.쒗(), HtmlAction.AddClass, a.s.쒳());
            }
            else
            {
                Window.Browser.UpdateHtml(a.s.쓜(), HtmlAction.AddClass, a.s.쒻());
                Window.Browser.UpdateHtml(a.s.쒗(), HtmlAction.RemoveClass, a.s.쒳());
            }
        }

        /// <summary>
        /// Only a single-symbol apply updates the recent list, and that update reads the tree's
        /// selected node rather than the passed symbols. The callback gets a distinct list, and the
        /// window closes whether or not a callback was given.
        /// </summary>
        protected void AplySymbolSelection(System.Collections.Generic.IEnumerable<Symbol> symbols)
        {
            if (symbols.Count() == 1)
            {
                UpdateFavoriteTree();
            }

            symbolsSelectedCallback?.Invoke(symbols.Distinct().ToList());

            Window.Close();
        }

        void OnApplyButtonClick()
        {
            AplySymbolSelection(GetSelectedSymbols());
        }

        /// <summary>
        /// Combines symbols from every selected node, so it may hold duplicates;
        /// AplySymbolSelection removes them with Distinct.
        /// </summary>
        System.Collections.Generic.IEnumerable<Symbol> GetSelectedSymbols()
        {
            var symbols = new System.Collections.Generic.List<Symbol>();
            foreach (var node in LookUpTree.SelectedNodes)
            {
                symbols.AddRange(GetSymbolsFromNode(node));
            }

            return symbols;
        }

        void UpdateFilterPanelVisibility()
        {
            // The panel is shown when any of the three filter controllers is visible.
            ShowFilterPanel = connectionsFilterViewController.Visible || symbolTypeSelectorViewController.Visible || exchangesFilterViewController.Visible;
        }

        #region IConnectableWithState

        public override ConnectionDependency GetConnectionStateDependency()
        {
            return ConnectionDependency.TotalDependency;
        }

        /// <summary>
        /// Ignores transitions into Connecting and windows that aren't visible. Otherwise it
        /// repopulates the filters and rebuilds the tree, logging any exception so it doesn't reach
        /// the caller.
        /// </summary>
        public override void OnConnectionStateChanged(Connection connection, ConnectionStateChangedEventArgs e)
        {
            try
            {
                if (e.NewState == ConnectionState.Connecting)
                {
                    return;
                }

                if (!Window.IsVisibleNative)
                {
                    return;
                }

                connectionsFilterViewController.Populate();
                exchangesFilterViewController.Populate();
                symbolTypeSelectorViewController.Populate();

                UpdateFilterPanelVisibility();
                UpdateLookUpTree();
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }
        #endregion

        private string RestoreAccountDetailsId
        {
            get => restoreAccountDetailsId;
            set => restoreAccountDetailsId = value;
        }

        /// <summary>
        /// The details plugin is created once this plugin reaches the Loaded state.
        /// </summary>
        protected override void OnPluginStateChanged()
        {
            base.OnPluginStateChanged();
            if (PluginState == PluginState.Loaded)
            {
                CreateSymbolDetailsWindow();
            }
        }

        /// <summary>
        /// Opens the details plugin only when RestoreAccountDetailsId is empty, starting it at y =
        /// -3000 until it is re-parented. A null callback result is logged and nothing else
        /// happens.
        /// </summary>
        void CreateSymbolDetailsWindow()
        {
            if (string.IsNullOrEmpty(RestoreAccountDetailsId))
            {
                var pluginInfo = new CreatePluginInitialInfo
                {
                    Bounds = new Rectangle(100, -3000, 165, 50)
                };

                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = a.s.쒴(),
                    Parameters = new PluginParameters(a.s.쒸(), this),
                    CreatePluginInitialInfo = pluginInfo,
                    CommandCallback = p =>
                    {
                        if (p is null)
                        {
                            Core.Instance.Loggers.Log(a.s.쒋() + Title, LoggingLevel.Trading);
                            return;
                        }

                        try
                        {
                            // The field is set before the UI-thread work, so layout and selection
                            // updates can already reach the plugin.
                            SymbolDetailsPlugin = p;
                            Window.Invoke(() =>
                            {
                                Application.Instance.SendCommand(new ApplicationCommandSetParent {Plugin = SymbolDetailsPlugin, Parent = this});

                                SymbolDetailsPlugin.Window.Layout.VerticalAlignment = NativeVerticalAlignment.Stretch;

                                if (p is Plugin pluginInstance)
                                {
                                    pluginInstance.HeaderVisible = false;
                                    pluginInstance.BorderVisible = false;
                                }

                                UpdateSymbolDetailsButtonHtml();
                                // Applies the saved preference, which also resizes this window and
                                // shows or hides the details window.
                                IsSymbolDetailsVisible = showSymbolDetails;
                                OnLayoutUpdated();
                            });
                        }
                        catch (Exception ex)
                        {
                            Core.Instance.Loggers.Log(ex);
                        }
                    }
                });
            }
        }

        void UpdateSymbolDetailsButtonHtml()
        {
            // The button's highlight class follows its Checked state.
            Window.Browser.UpdateHtml(a.s.쒆(), symbolDetailsButton.Checked ? HtmlAction.AddClass : HtmlAction.RemoveClass, a.s.쒱());
        }

        void UpdateSymbolDetailsWindow()
        {
            if (SymbolDetailsPlugin is ICurrentSymbol pluginWithCurrentSymbol)
            {
                // Non-symbol nodes, or no selection, send null to the details plugin.
                pluginWithCurrentSymbol.CurrentSymbol = LookUpTree?.SelectedNode?.Tag as Symbol;
            }
        }

        /// <summary>
        /// The apply button shows only in multiselect mode and only when the selected nodes yield
        /// at least one symbol.
        /// </summary>
        bool AplySymbolSelectionVisible()
        {
            if (LookUpTree.SelectionType != TreeSelectionMode.Multiselect)
            {
                return false;
            }

            if (!LookUpTree.SelectedNodes.Any())
            {
                return false;
            }

            return GetSelectedSymbols().Any();
        }

        /// <summary>
        /// Given to the exchange filter so its choices follow the connection filter's current
        /// selection.
        /// </summary>
        System.Collections.Generic.IEnumerable<Connection> GetAvailableConnections()
        {
            return connectionsFilterViewController.SelectedConnections;
        }

        /// <summary>
        /// Given to the symbol-type filter; it returns the same connection selection as
        /// GetAvailableConnections.
        /// </summary>
        System.Collections.Generic.IEnumerable<Connection> GetSymbolTypeSourceConnections()
        {
            return connectionsFilterViewController.SelectedConnections;
        }
    }
}
