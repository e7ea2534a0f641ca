/*
 * Shows a pop-up tree for choosing a trading account: connections form the top level with their
 * accounts beneath, and Favorites and Recent pin nodes come first, built from two static lists
 * that every instance shares and that GeneralSettings saves and restores. Initialize builds the
 * tree and toolbar controllers, Populate reads the caller's parameters and calls Filter, and
 * Filter rebuilds every node from the selected connections, the search text and an optional
 * account predicate. Selection changes push the chosen account into a child plugin that shows
 * account details beside the tree. Enter or a double-click records the account in Recent, hands it
 * to the caller's action and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using AccountsLookupPlugin.ViewControllers;
using Localization;
using TradingPlatform.PresentationLayer.Plugins.Resources;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;

namespace AccountsLookupPlugin;

public class AccountsLookupPlugin : Plugin
{
    #region Static

    /// <summary>
    /// Shared by every instance in the process and kept newest first. GeneralSettings persists both
    /// lists, and the context menu, Enter key and double-click edit them in place.
    /// </summary>
    private static List<Account> m_FavoritesAccounts = new List<Account>();
    private static List<Account> m_RecentAccounts = new List<Account>();
    private const string Pin = "\uE902";
    /// <summary>
    /// Cap on m_RecentAccounts; AddToRecent drops the oldest entry once an insert makes the list
    /// longer than this.
    /// </summary>
    private const int MaximumRecentsSize = 10;
    private const int CloseButtonHeight = 30;
    private const int ProperiesButtonHeight = 30;
    /// <summary>
    /// Width with the details pane showing; it exceeds DefaultWidthWithoutAccountInformation by
    /// 328, which is the width OnLayoutUpdated gives the details pane.
    /// </summary>
    private const int DefaultWidth = 659;
    private const int DefaultWidthWithoutAccountInformation = 331;
    private const string SearchTextProperty = "search_input_text";
    private const string FilterButtonsPanelProperty = "filter_buttons_panel";
    private const string ToolbarProperty = "toolbar";
    private const string DoubleProperty = "double";
    private const string FavoritesName = "Favorites";
    private const string RecentName = "Recent";

    /// <summary>
    /// Registration data for the host: the window has no header, is not shown in the taskbar and is
    /// positioned automatically.
    /// </summary>
    public static PluginInfo GetInfo()
    {
        return new PluginInfo
               {
                   Name = StringTable.PluginName(),
                   Title = loc.key(StringTable.PluginTitle()),
                   WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                                      {
                                          AllowsTransparency = true,
                                          WindowBehavior = NativeWindowBehavior.ActiveGlobalDock,
                                          CachingBehavior = CachingBehavior.LruNoRestore,
                                          WindowDefaultPositionType = NativeWindowDefaultPositionType.Auto,
                                          ShowInTaskbar = false,
                                          HeaderVisible = false
                                      },
                   HelpURL = StringTable.HelpUrl()
               };
    }

    /// <summary>
    /// Converts the static state to and from settings: the double-column flag plus a Favorites
    /// group and a Recent group, with each account wrapped as a SettingItemAccount keyed by its Id.
    /// </summary>
    public static IList<SettingItem> GeneralSettings
    {
        get
        {
            var favorites = m_FavoritesAccounts.Select(c => new SettingItemAccount(c.Id, c)).ToList();
            var recents = m_RecentAccounts.Select(c => new SettingItemAccount(c.Id, c)).ToList();

            var list = new List<SettingItem>();

            list.Add(new SettingItemBoolean(StringTable.DoubleColumnsSetting(), m_ViewAsDoubleColumns)
                     {
                         VisibilityMode = VisibilityMode.HideRestore
                     });
            list.Add(new SettingItemGroup(StringTable.FavoritesSetting(), favorites)
                     {
                         VisibilityMode = VisibilityMode.HideRestore
                     });
            list.Add(new SettingItemGroup(StringTable.RecentSetting(), recents)
                     {
                         VisibilityMode = VisibilityMode.HideRestore
                     });

            return list;
        }
        set
        {
            // Each key is optional, and a missing one leaves the current static value untouched.
            // Lists are replaced, not merged, so a restored Favorites group discards whatever was
            // held in memory.
            var settings = new SettingsHolder(value);

            if (settings.TryGetValue(StringTable.DoubleColumnsSetting(), out SettingItem viewAsTwoColumns))
            {
                m_ViewAsDoubleColumns = (bool)viewAsTwoColumns.Value;
            }

            if (settings.TryGetValue(StringTable.FavoritesSetting(), out SettingItem favoriteSetting))
            {
                if (favoriteSetting.Value is IList<SettingItem> items)
                {
                    m_FavoritesAccounts = items.Select(si => si.Value as Account).ToList();
                }
            }

            if (settings.TryGetValue(StringTable.RecentSetting(), out SettingItem recentsSetting))
            {
                if (recentsSetting.Value is IList<SettingItem> items)
                {
                    m_RecentAccounts = items.Select(si => si.Value as Account).ToList();
                }
            }
        }
    }

    #endregion

    protected Tree LookUpTree;
    private ButtonViewController TreeButtonCollapseAll;
    private ButtonViewController TreeButtonExpandFirstLevel;
    private ButtonViewController TreeButtonExpandAll;
    private ButtonViewController AccountDetailsButton;
    /// <summary>
    /// Current text of the search input; Filter and the pin builders match account names against it
    /// without regard to case.
    /// </summary>
    private string m_SearchText;
    private FilterConnectionsButtonViewController m_FilterConnectionsButtonViewController;
    private bool m_ShowFilterPanel;
    protected IPlugin AccountDetailsPlugin;
    private bool m_IsAccountDetailsVisible;
    /// <summary>
    /// Static, so the last choice about showing the details pane carries over to later instances
    /// and is saved through GeneralSettings.
    /// </summary>
    private static bool m_ViewAsDoubleColumns;
    /// <summary>
    /// When Populate sets this, Filter lists only this connection and ignores the filter panel's
    /// selection.
    /// </summary>
    private string m_ConnectionId;
    private Account m_CurrentAccount;
    /// <summary>
    /// Callback from the opener; ProcessEnterKey passes it the chosen account just before closing
    /// the window.
    /// </summary>
    private Action<Account> m_PinButtonAction;

    public override Size DefaultSize
    {
        // Height is fixed at 475; only the width depends on whether the details pane was last
        // shown.
        get { return new Size(m_ViewAsDoubleColumns ? DefaultWidth : DefaultWidthWithoutAccountInformation, 475); }
    }

    /// <summary>
    /// Write-only. It forwards to the filter button controller, which exists only after Initialize,
    /// so a value set before then is dropped.
    /// </summary>
    private AccountLookupViewControllerFiltration Filtration
    {
        set
        {
            if (m_FilterConnectionsButtonViewController != null)
            {
                m_FilterConnectionsButtonViewController.Filtration = value;
            }
        }
    }

    public bool ShowFilterPanel
    {
        get { return m_ShowFilterPanel; }
        // The tree's top margin in OnLayoutUpdated depends on this flag, so a change swaps the
        // toolbar CSS classes and then re-runs layout on the window's thread.
        set
        {
            m_ShowFilterPanel = value;
            UpdateFilterButtonDomElements();
            Window.Invoke(RunPreSetterActions);
        }
    }

    #region Initialization

    protected override void OnPluginStateChanged()
    {
        base.OnPluginStateChanged();

        // Requests the details plugin when the state becomes OpenToClose; the instance arrives
        // later through SetAccountDetailsPlugin.
        if (PluginState == PluginState.OpenToClose)
        {
            OpenAccountDetailsPlugin();
        }
    }

    private void OpenAccountDetailsPlugin()
    {
        // The details plugin receives this plugin under the parent key, and the callback receives
        // the created instance or null.
        var applicationCommandOpenPlugin = new ApplicationCommandOpenPlugin
                                           {
                                               Name = StringTable.AccountDetailsPluginName(),
                                               Parameters = new PluginParameters(StringTable.ParentPluginKey(), this),
                                               CommandCallback = SetAccountDetailsPlugin
                                           };

        Application.Instance.SendCommand(applicationCommandOpenPlugin);
    }


    /// <summary>
    /// Runs as the open-command callback. A null plugin is logged and leaves AccountDetailsPlugin
    /// unset, so later details steps are skipped by their null or ICurrentAccount checks.
    /// </summary>
    private void SetAccountDetailsPlugin(IPlugin plugin)
    {
        if (plugin == null)
        {
            Core.Instance.Loggers.Log(StringTable.PluginNotFoundMessage() + Title, LoggingLevel.Error);
            return;
        }

        try
        {
            AccountDetailsPlugin = plugin;

            // The parent change and the layout edits go through Window.Invoke so that they run on
            // the window's thread.
            Window.Invoke(() =>
            {
                Application.Instance.SendCommand(new ApplicationCommandSetParent
                                                 {
                                                     Plugin = AccountDetailsPlugin,
                                                     Parent = this
                                                 });

                // The details window stretches vertically to fill the space that OnLayoutUpdated
                // leaves between its margins.
                AccountDetailsPlugin.Window.Layout.VerticalAlignment = NativeVerticalAlignment.Stretch;

                if (plugin is Plugin p)
                {
                    p.HeaderVisible = false;
                    p.BorderVisible = false;
                }

                UpdateAccountDetailsShowedStatus();
                // Applies the saved double-column choice, which also resizes the window and syncs
                // the toolbar button's checked state.
                IsAccountDetailsVisible = m_ViewAsDoubleColumns;
                OnLayoutUpdated();
            });
        }
        catch (Exception e)
        {
            Core.Instance.Loggers.Log(e);
        }
    }

    /// <summary>
    /// The setter keeps four things in step: the field, the toolbar button's checked state, the
    /// static double-column flag, and on the window thread the pane's visibility and the window
    /// width.
    /// </summary>
    private bool IsAccountDetailsVisible
    {
        get { return m_IsAccountDetailsVisible; }
        set
        {
            m_IsAccountDetailsVisible = value;
            // AccountDetailsButton is created in Initialize, so this setter must not be used
            // before then.
            AccountDetailsButton.Checked = value;
            m_ViewAsDoubleColumns = value;

            Window.Invoke(() =>
            {
                if (AccountDetailsPlugin != null)
                {
                    // The pane shows only when it is requested and there is an account to display,
                    // either passed in by Populate or selected in the tree.
                    AccountDetailsPlugin.Window.Layout.Visible = value && (m_CurrentAccount != null || LookUpTree?.SelectedNode?.Tag is Account);
                }
                UpdateAccountDetailsShowedStatus();

                var bounds = Window.Bounds;
                // Keeps the window's position and height and changes only its width; a window at
                // X=100 becomes 659 wide with the pane shown and 331 wide with it hidden.
                Window.Bounds = new Rectangle(bounds.X, bounds.Y, m_IsAccountDetailsVisible ? DefaultWidth : DefaultWidthWithoutAccountInformation, bounds.Height);

                OnLayoutUpdated();
            });
        }
    }

    /// <summary>
    /// Order matters here: the tree is created before any handler that can call Filter, and
    /// Localize runs last because it sets tooltips on the buttons built above.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        // Single selection makes SelectedNode the one source for GetSelectedAccount, AddToRecent
        // and the details pane.
        LookUpTree = new Tree(Window.CreateRenderingControl(StringTable.LookUpTreeId()))
                     {
                         SelectionType = TreeSelectionMode.Single
                     };

        LookUpTree.NodeDoubleClick += OnNodeDoubleClick;
        LookUpTree.SelectionChanged += OnLookUpTreeSelectionChanged;
        LookUpTree.NodeAfterTextClicked += OnLookUpTreeAfterTextClicked;

        // Each change event from the search box goes to OnSearchTextChanged, which rebuilds the
        // tree.
        Window.Browser.AddEventHandler(StringTable.SearchInputId(), StringTable.SearchEventType(), OnSearchTextChanged, true, StringTable.SearchEventValue());

        m_FilterConnectionsButtonViewController = new FilterConnectionsButtonViewController(Window.Browser, StringTable.FilterConnectionsButtonId())
                                                  {
                                                      OwnerPlugin = this
                                                  };
        m_FilterConnectionsButtonViewController.Initialize();
        m_FilterConnectionsButtonViewController.AplyFiltration += OnFiltrationApplied;

        TreeButtonCollapseAll = new ButtonViewController(Window.Browser, StringTable.CollapseAllButtonId());
        TreeButtonCollapseAll.Initialize();
        TreeButtonCollapseAll.Click += OnTreeButtonCollapseAllClick;

        TreeButtonExpandFirstLevel = new ButtonViewController(Window.Browser, StringTable.ExpandFirstLevelButtonId());
        TreeButtonExpandFirstLevel.Initialize();
        TreeButtonExpandFirstLevel.Click += OnTreeButtonExpandFirstLevelClick;

        TreeButtonExpandAll = new ButtonViewController(Window.Browser, StringTable.ExpandAllButtonId());
        TreeButtonExpandAll.Initialize();
        TreeButtonExpandAll.Click += OnTreeButtonExpandAllClick;

        AccountDetailsButton = new ButtonViewController(Window.Browser, StringTable.AccountDetailsButtonId());
        AccountDetailsButton.Initialize();
        AccountDetailsButton.Click += OnAccountDetailsViewButtonClick;

        // Changes to custom account properties also rebuild the tree; Dispose removes this handler
        // again.
        Core.Instance.CustomAccountPropertiesProvider.ParametersChanged += Filter;

        Localize();
    }

    private void OnFiltrationApplied()
    {
        Filter();
    }

    /// <summary>
    /// With null args only the base work runs, and the tree is not rebuilt.
    /// </summary>
    public override void Populate(PluginParameters args = null)
    {
        base.Populate(args);

        if (!(args is { } p))
        {
            return;
        }

        // All five parameters are optional; a missing or wrongly typed value becomes null through
        // the as casts.
        m_ConnectionId = p.GetParam(StringTable.ConnectionIdKey()) as string;
        m_CurrentAccount = p.GetParam(StringTable.AccountKey()) as Account;
        DataObjectFilter = p.GetParam(StringTable.AccountFilterKey()) as PluginDataObjectFilterHandler;
        m_PinButtonAction = p.GetParam(StringTable.AccountSelectedActionKey()) as Action<Account>;
        Filtration = p.GetParam(StringTable.FiltrationKey()) as AccountLookupViewControllerFiltration;

        // The filter controller is populated before UpdateFilterButtonStatus reads its Visible
        // flag and before Filter reads its SelectedConnections. The search box is cleared first so
        // that Filter does not apply text left from an earlier opening.
        UpdateFilterButtonDomElements();
        m_FilterConnectionsButtonViewController.Populate();

        UpdateFilterButtonStatus();
        ClearSearchText();
        Filter();

        AccountDetailsButton.Populate();
        // Only a details plugin that accepts a current account gets the saved toggle state and the
        // current selection; on the first Populate the plugin may not have arrived yet.
        if (AccountDetailsPlugin is ICurrentAccount)
        {
            AccountDetailsButton.Checked = m_ViewAsDoubleColumns;
            UpdateSelectedAccount();
        }
        UpdateAccountDetailsShowedStatus();

        // Focus starts in the search box, which the Down-key branch of OnKeyDown checks before
        // moving into the tree.
        Window.Browser.UpdateHtml(StringTable.SearchInputId(), HtmlAction.Focus);
    }

    private void ClearSearchText()
    {
        m_SearchText = string.Empty;
        Window.Browser.UpdateHtml(StringTable.SearchInputId(), HtmlAction.SetValue, m_SearchText);
    }

    /// <summary>
    /// Routes keys: Down from the search box enters the tree, Enter confirms an account, Escape
    /// closes, and any other key goes to the tree's own navigation.
    /// </summary>
    public override void OnKeyDown(NativeKeyEventArgs ev)
    {
        if (LookUpTree == null)
        {
            return;
        }

        if (ev.Key == NativeKey.Down && Window.Browser.FocusedNative)
        {
            if (LookUpTree.Nodes.Count > 0)
            {
                // With nothing selected, the first Down selects the top node instead of moving the
                // selection.
                if (LookUpTree.SelectedNodes == null || LookUpTree.SelectedNodes.Count == 0)
                {
                    LookUpTree.SelectedNode = LookUpTree.Nodes[0];
                }
                else
                {
                    LookUpTree.ProcessKeyDown(ev);
                }

                LookUpTree.RedrawBuffer();

                UpdateSelectedAccount();
            }

            // Focus moves to the tree even when it has no nodes, and the key is marked handled.
            LookUpTree.Focus();
            ev.Handled = true;
        }
        else if (ev.Key == NativeKey.Enter)
        {
            if (LookUpTree?.SelectedNode?.Tag is Account)
            {
                ev.Handled = ProcessEnterKey();
            }
            else
            {
                // With no account selected, Enter picks the first account leaf, so typing a
                // search and pressing Enter chooses the top match.
                var flattenedNodes = LookUpTree.AllNodes.Where(node => !node.HasChildNodes && node.Tag is Account);
                if (flattenedNodes.Count() >= 1)
                {
                    // The leaf's account is passed directly because the tree's selected node does
                    // not hold an account in this branch.
                    ev.Handled = ProcessEnterKey(flattenedNodes.FirstOrDefault()?.Tag as Account);
                }
            }
        }
        else if ( ev.Key == NativeKey.Escape)
        {
            // Escape closes without calling the opener's callback and without touching Recent.
            Window.Close();
            ev.Handled = true;
        }
        else
        {
            // Other keys go to the tree's navigation, and the details pane is then refreshed for
            // whatever node that leaves selected.
            LookUpTree.ProcessKeyDown(ev);
            UpdateSelectedAccount();
        }

        base.OnKeyDown(ev);
    }

    /// <summary>
    /// The two branches mirror each other: a shown filter panel removes the panel class from the
    /// toolbar and adds the double class to the panel, and a hidden one reverses both.
    /// </summary>
    private void UpdateFilterButtonDomElements()
    {
        if (m_ShowFilterPanel)
        {
            Window.Browser.UpdateHtml(StringTable.ToolbarId(), HtmlAction.RemoveClass, StringTable.FilterButtonsPanelClass());
            Window.Browser.UpdateHtml(StringTable.FilterButtonsPanelId(), HtmlAction.AddClass, StringTable.DoubleClass());
        }
        else
        {
            Window.Browser.UpdateHtml(StringTable.ToolbarId(), HtmlAction.AddClass, StringTable.FilterButtonsPanelClass());
            Window.Browser.UpdateHtml(StringTable.FilterButtonsPanelId(), HtmlAction.RemoveClass, StringTable.DoubleClass());
        }
    }

    private void RunPreSetterActions()
    {
        OnLayoutUpdated();
    }

    protected override void OnLayoutUpdated()
    {
        base.OnLayoutUpdated();

        if (LookUpTree != null)
        {
            // Fixed pixel layout: the tree is 322 wide at the left, its top margin is 10, or 40
            // when the filter panel is shown (10 + CloseButtonHeight), and its bottom margin
            // leaves CloseButtonHeight for the close button.
            LookUpTree.Layout.Width = 322;
            LookUpTree.Layout.HorizontalAlignment = NativeHorizontalAlignment.Left;
            LookUpTree.Layout.Margin = NonClientMargin.Add(0, 10 + (ShowFilterPanel ? CloseButtonHeight : 0),  0, CloseButtonHeight);
        }

        if (AccountDetailsPlugin != null)
        {
            // The details pane starts 328 pixels in and is 328 wide, which together with the
            // 331-wide tree column makes the 659 DefaultWidth.
            AccountDetailsPlugin.Window.Layout.Margin = NonClientMargin.Add(328, 10, 1, CloseButtonHeight);
            AccountDetailsPlugin.Window.Layout.HorizontalAlignment = NativeHorizontalAlignment.Left;
            AccountDetailsPlugin.Window.Layout.Width = 328;
        }
    }

    public override void Localize()
    {
        base.Localize();

        // The close button text and the search placeholder come from the plugin's localization
        // group.
        Window.Browser.UpdateHtml(StringTable.CloseButtonId(), HtmlAction.SetText, loc._(StringTable.CloseTitle(), null, StringTable.LocalizationGroup()));
        Window.Browser.UpdateHtml(StringTable.SearchInputId(), HtmlAction.SetAttr, loc._(StringTable.SearchPlaceholder(), null, StringTable.LocalizationGroup()));

        TreeButtonCollapseAll.Tooltip = loc._(StringTable.CollapseAllTooltip(), null, StringTable.LocalizationGroup());
        TreeButtonExpandFirstLevel.Tooltip = loc._(StringTable.ExpandFirstLevelTooltip(), null, StringTable.LocalizationGroup());
        TreeButtonExpandAll.Tooltip = loc._(StringTable.ExpandAllTooltip(), null, StringTable.LocalizationGroup());
    }

    /// <summary>
    /// Each handler is detached before its source is disposed. The Core handler matters most,
    /// because Core.Instance outlives the plugin and a handler left attached would keep calling
    /// Filter after LookUpTree has been set to null.
    /// </summary>
    public override void Dispose()
    {
        if (LookUpTree != null)
        {
            LookUpTree.NodeDoubleClick -= OnNodeDoubleClick;
            LookUpTree.SelectionChanged -= OnLookUpTreeSelectionChanged;
            LookUpTree.NodeAfterTextClicked -= OnLookUpTreeAfterTextClicked;

            LookUpTree.Dispose();
            LookUpTree = null;
        }

        if (AccountDetailsButton != null)
        {
            AccountDetailsButton.Click -= OnAccountDetailsViewButtonClick;
            AccountDetailsButton.Dispose();
        }

        if (TreeButtonCollapseAll != null)
        {
            TreeButtonCollapseAll.Click -= OnTreeButtonCollapseAllClick;
            TreeButtonCollapseAll.Dispose();
        }

        if (TreeButtonExpandFirstLevel != null)
        {
            TreeButtonExpandFirstLevel.Click -= OnTreeButtonExpandFirstLevelClick;
            TreeButtonExpandFirstLevel.Dispose();
        }

        if (TreeButtonExpandAll != null)
        {
            TreeButtonExpandAll.Click -= OnTreeButtonExpandAllClick;
            TreeButtonExpandAll.Dispose();
        }

        if (m_FilterConnectionsButtonViewController != null)
        {
            m_FilterConnectionsButtonViewController.AplyFiltration -= OnFiltrationApplied;
            m_FilterConnectionsButtonViewController.Dispose();
        }

        Core.Instance.CustomAccountPropertiesProvider.ParametersChanged -= Filter;

        base.Dispose();
    }

    #endregion

    #region Filter

    /// <summary>
    /// Rebuilds the whole tree from scratch on every call, with drawing suspended so that the
    /// clears and inserts repaint once. It needs LookUpTree and the filter controller, so it must
    /// not run before Initialize.
    /// </summary>
    private void Filter()
    {
        LookUpTree.SuspendDrawing = true;

        LookUpTree.Nodes.Clear();

        if (string.IsNullOrEmpty(m_ConnectionId))
        {
            // Without a fixed connection, each connection checked in the filter panel contributes
            // a node, after the optional DataObjectFilter predicate has removed accounts.
            foreach (var c in m_FilterConnectionsButtonViewController.SelectedConnections)
            {
                if (c == null)
                {
                    continue;
                }

                var accounts = c.BusinessObjects.Accounts.ToList();

                if (DataObjectFilter != null)
                {
                    accounts = accounts.Where(a => DataObjectFilter(a)).ToList();
                }

                InsertConnectionNode(LookUpTree, c, accounts);
            }
        }
        else
        {
            // With a fixed connection id, only that connection is listed, with every one of its
            // accounts; if it is not found, the tree shows the no-results node.
            var connection = Core.Instance.Connections[m_ConnectionId];
            if (connection != null)
            {
                InsertConnectionNode(LookUpTree, connection, connection.BusinessObjects.Accounts.ToList());
            }
        }

        // Pins are added only when some connection produced a node. They are inserted after
        // sorting, so they always occupy positions 0 and 1.
        if (!LookUpTree.Nodes.Any())
        {
            LookUpTree.Nodes.Add(new TreeNode(loc.key(StringTable.NoResults())));
        }
        else
        {
            TreeRecurciveSort(LookUpTree);

            LookUpTree.Nodes.Insert(0, CreateFavoritesPinNode());
            LookUpTree.Nodes.Insert(1, CreateRecentPinNode());
        }

        LookUpTree.SuspendDrawing = false;
        LookUpTree.RedrawBuffer();
    }

    /// <summary>
    /// Builds the Favorites node from the static list, filtered by the search text. The node is
    /// hidden whenever the list is empty; a search that matches no favorite leaves it visible but
    /// with no children.
    /// </summary>
    private TreeNode CreateFavoritesPinNode()
    {
        var pin = new TreeNode(StringTable.FavoritesPinTitle())
                  {
                      Tag = StringTable.FavoritesPinTag(),
                      Visible = m_FavoritesAccounts.Any(),
                      SortIndex = -50
                  };

        var accounts = m_FavoritesAccounts;

        if (!string.IsNullOrEmpty(m_SearchText))
        {
            accounts = accounts.Where(account => account.GetCurrentName().ToLower().Contains(m_SearchText.ToLower())).ToList();
        }

        foreach (var account in accounts)
        {
            // Each saved account is resolved again through Core from its info, so the node carries
            // whatever account Core returns for that info.
            var currentAccount = Core.Instance.GetAccount(account.CreateInfo());
            pin.Nodes.Add(CreateAccountNode(currentAccount));
        }

        return pin;
    }

    private TreeNode CreateRecentPinNode()
    {
        var pin = new TreeNode(StringTable.RecentPinTitle())
                  {
                      Tag = StringTable.RecentPinTag(),
                      Visible = m_RecentAccounts.Any() && LookUpTree.IsVerticalScrollVisible,
                      SortIndex = -30
                  };

        var accounts = m_RecentAccounts;

        if (!string.IsNullOrEmpty(m_SearchText))
        {
            accounts = accounts.Where(account => account.GetCurrentName().ToLower().Contains(m_SearchText.ToLower())).ToList();
        }

        foreach (var account in accounts)
        {
            var currentAccount = Core.Instance.GetAccount(account.CreateInfo());
            pin.Nodes.Add(CreateAccountNode(currentAccount));
        }

        return pin;
    }

    /// <summary>
    /// Connections with no accounts at all are skipped. A connection whose accounts all fail the
    /// search still gets a node with one explanatory child: searching "xyz" against accounts
    /// "Demo1" and "Demo2" leaves only the not-found child.
    /// </summary>
    private void InsertConnectionNode(IHaveNodes treeNode, Connection connection, List<Account> accounts)
    {
        if (accounts.Count == 0)
        {
            return;
        }

        if (!string.IsNullOrEmpty(m_SearchText))
        {
            // Matching is a case-insensitive substring test on the current name, so "dem" matches
            // "Demo1".
            accounts = accounts.Where(a => a.GetCurrentName().ToLower().Contains(m_SearchText.ToLower())).ToList();
        }

        var connectionNode = new TreeNode(connection.Name)
                             {
                                 Tag = connection
                             };

        if (connection.Type == ConnectionType.TestConnection)
        {
            connectionNode.SortIndex = -10;
        }

        if (accounts.Count > 0)
        {
            foreach (var account in accounts)
            {
                var node = CreateAccountNode(account);
                connectionNode.Nodes.Add(node);

                // Preselects the account passed in by Populate when it appears among the matching
                // accounts.
                if (account.Equals(m_CurrentAccount))
                {
                    LookUpTree.SelectedNode = node;
                }
            }
        }
        else
        {
            var accountsNotFoundNode = new TreeNode(StringTable.AccountsNotFoundForConnection() + connection.Name);
            connectionNode.Nodes.Add(accountsNotFoundNode);
        }

        treeNode.Nodes.Add(connectionNode);
    }

    /// <summary>
    /// Privacy settings can replace the displayed name, but the Tag still holds the account itself,
    /// so selection and Enter work the same. Locked accounts get a glyph drawn in the icon font.
    /// </summary>
    private TreeNode CreateAccountNode(Account account)
    {
        var accountName = account.GetCurrentName();
        if (Application.Instance.PrivacySettings.HideAccountName)
        {
            accountName = Application.Instance.PrivacySettings.ProcessAccountName(accountName);
        }

        var node = new TreeNode(accountName)
                   {
                       Tag = account,
                       FontImageGlyph = account.IsLocked() ? StringTable.LockedGlyph() : null,
                       FontImageFont = new Font(Resources.Fonts.IconsFont10.FontFamily, 9),
                       FontImageBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryTextColor)
                   };

        return node;
    }

    /// <summary>
    /// A failed sort at one level is logged, and the recursion still continues into that level's
    /// children.
    /// </summary>
    protected static void TreeRecurciveSort(IHaveNodes parentNode)
    {
        try
        {
            parentNode.Nodes.Sort();
        }
        catch (Exception e)
        {
            Core.Instance.Loggers.Log(e);
        }

        foreach (var node in parentNode.Nodes)
        {
            if (node.Nodes.Count > 0)
            {
                TreeRecurciveSort(node);
            }
        }
    }

    #endregion

    #region ButtonActions

    private void OnSearchTextChanged(string eventType, object value)
    {
        // A null event value counts as an empty search, which lists every account.
        m_SearchText = value as string ?? string.Empty;
        Filter();
    }

    private void OnTreeButtonExpandFirstLevelClick(object sender, EventArgs eventArgs)
    {
        TreeExpandLevel(1);
    }

    private void OnTreeButtonExpandAllClick(object sender, EventArgs eventArgs)
    {
        // Two levels cover every tree that Filter builds: pins and connections, then their account
        // or message children.
        TreeExpandLevel(2);
    }

    private void OnTreeButtonCollapseAllClick(object sender, EventArgs eventArgs)
    {
        LookUpTree?.CollapseAll();
    }

    private void OnAccountDetailsViewButtonClick(object sender, EventArgs eventArgs)
    {
        IsAccountDetailsVisible = !IsAccountDetailsVisible;
    }

    private void TreeExpandLevel(int level)
    {
        if (LookUpTree == null)
        {
            return;
        }

        LookUpTree.SuspendDrawing = true;
        // Collapses first so that the expansion depth is exact rather than added to whatever was
        // already open.
        LookUpTree.CollapseAll();
        TreeExpandLevelRecursive(LookUpTree, level, 0);
        LookUpTree.SuspendDrawing = false;
        LookUpTree.RedrawBuffer();
    }

    /// <summary>
    /// currentLevel counts the depth being expanded. With maxLevel 1, the top call raises it to 1,
    /// expands each top node that has children and recurses; the nested call raises it to 2, which
    /// exceeds 1, so it returns without expanding deeper.
    /// </summary>
    private void TreeExpandLevelRecursive(IHaveNodes root, int maxLevel, int currentLevel)
    {
        if (root is not null && root.Nodes.Count == 0)
        {
            return;
        }

        currentLevel++;
        if (currentLevel > maxLevel)
        {
            return;
        }

        foreach (var node in root.Nodes)
        {
            if (node.Nodes.Count != 0)
            {
                LookUpTree.SetNodeCollapseState(node, false, false, false);
                TreeExpandLevelRecursive(node, maxLevel, currentLevel);
            }
        }
    }

    private Account GetSelectedAccount()
    {
        return GetAccountFromNode(LookUpTree.SelectedNode);
    }

    private Account GetAccountFromNode(TreeNode node)
    {
        return node?.Tag as Account;
    }

    private void OnLookUpTreeSelectionChanged(object sender, EventArgs e)
    {
        UpdateSelectedAccount();
    }

    private void OnNodeDoubleClick(object sender, TreeNodeMouseEventArgs e)
    {
        ProcessEnterKey();
    }

    /// <summary>
    /// Uses the tree's selected node, not an account given to ProcessEnterKey, and does nothing
    /// when the selected node is not an account.
    /// </summary>
    private void AddToRecent()
    {
        var selectedNode = LookUpTree?.SelectedNode;
        if (selectedNode?.Tag is not Account selectedAccount)
        {
            return;
        }

        // Moves an existing entry to the front instead of duplicating it. With 10 entries, adding
        // a new account makes 11, and the entry at index 10, the oldest, is removed.
        if (m_RecentAccounts.Any(a => a.Equals(selectedAccount)))
        {
            m_RecentAccounts.Remove(selectedAccount);
        }

        m_RecentAccounts.Insert(0, selectedAccount);
        if (m_RecentAccounts.Count > MaximumRecentsSize)
        {
            m_RecentAccounts.RemoveAt(MaximumRecentsSize);
        }
    }

    private void OnLookUpTreeAfterTextClicked(object sender, TreeNodeMouseEventArgs e)
    {
        // Only a single right-click on an account node opens the menu; its items depend on which
        // top-level node holds the clicked node.
        if (e.Node.Tag is Account && e.Clicks == 1 && e.Button == NativeMouseButton.Right)
        {
            var parentNode = e.Node;
            // Walks to the top-level ancestor, whose Tag is a pin tag string for the two pins; its
            // ToString is compared with those tags.
            while (parentNode.ParentNode != null)
            {
                parentNode = parentNode.ParentNode;
            }

            var selectedOption = new NativeContextMenu();
            if (parentNode.Tag.ToString() == StringTable.FavoritesPinTag())
            {
                selectedOption.Items.Add(CreateRemovePinMenu(e.Node, m_FavoritesAccounts, StringTable.RemoveFromFavorites(), StringTable.FavoritesPinTag()));
            }
            else
            {
                // Accounts outside Favorites, including those listed under Recent, get a
                // save-to-favorites item.
                selectedOption.Items.Add(CreateSavePinMenu(e.Node));
            }

            if (parentNode.Tag.ToString() == StringTable.RecentPinTag())
            {
                selectedOption.Items.Add(CreateRemovePinMenu(e.Node, m_RecentAccounts, StringTable.RemoveFromRecent(), StringTable.RecentPinTag()));
                selectedOption.Items.Add(CreateClearPinMenu(e.Node, m_RecentAccounts, StringTable.ClearRecent(), StringTable.RecentPinTag()));
            }

            ShowContextMenu(selectedOption);
        }
    }

    /// <summary>
    /// The action captures the source list and the clicked node. It removes the account from that
    /// static list and the node from the pin found by tag, then hides the pin once the list is
    /// empty.
    /// </summary>
    private NativeMenuItem CreateRemovePinMenu(TreeNode treeNode, List<Account> source, string menuText, string nodeTag)
    {
        return new NativeMenuItem
        {
            Text = loc._(menuText, null, StringTable.LocalizationGroup()),
            Tag = treeNode,
            Action = menuItem =>
            {
                var account = (menuItem.Tag as TreeNode)?.Tag as Account;
                source.Remove(account);

                var favoritesPinTreeNode = LookUpTree.Nodes.FindByTagValue(nodeTag);
                if (favoritesPinTreeNode == null) return;

                LookUpTree.SuspendDrawing = true;

                favoritesPinTreeNode.Nodes.Remove(treeNode);
                favoritesPinTreeNode.Visible = source.Any();

                LookUpTree.SuspendDrawing = false;
                LookUpTree.RedrawBuffer();
            }
        };
    }

    /// <summary>
    /// Clearing empties the static list and hides the pin at once, without a full Filter rebuild.
    /// </summary>
    private NativeMenuItem CreateClearPinMenu(TreeNode treeNode, List<Account> destination, string menuText, string nodeTag)
    {
        return new NativeMenuItem
        {
            Text = loc._(menuText, null, StringTable.LocalizationGroup()),
            Tag = treeNode,
            Action = menuItem =>
            {
                destination.Clear();

                var pinNode = LookUpTree.Nodes.FindByTagValue(nodeTag);
                if (pinNode == null) return;

                LookUpTree.SuspendDrawing = true;

                pinNode.Nodes.Clear();
                pinNode.Visible = false;

                LookUpTree.SuspendDrawing = false;
                LookUpTree.RedrawBuffer();
            }
        };
    }

    private NativeMenuItem CreateSavePinMenu(TreeNode treeNode)
    {
        return new NativeMenuItem
        {
            Text = loc._(StringTable.SaveForLater(), null, StringTable.LocalizationGroup()),
            Tag = treeNode,
            Action = SaveToFavoritesMenuHandler
        };
    }

    /// <summary>
    /// Returns true only when an account was found, so that the caller marks the key handled. The
    /// window closes after the opener's callback has run.
    /// </summary>
    private bool ProcessEnterKey(Account account = null)
    {
        account ??= GetSelectedAccount();

        if (account == null)
        {
            return false;
        }

        AddToRecent();

        m_PinButtonAction?.Invoke(account);

        Window.Close();

        return true;
    }

    private void UpdateFilterButtonStatus()
    {
        // Goes through the property setter, so the CSS classes and the layout follow the
        // controller's visibility.
        ShowFilterPanel = m_FilterConnectionsButtonViewController.Visible;
    }

    public override ConnectionDependency GetConnectionStateDependency()
    {
        return ConnectionDependency.TotalDependency;
    }

    /// <summary>
    /// Changes into Connecting and changes while the window is hidden are ignored; otherwise the
    /// connection list, the filter panel and the tree are rebuilt. Errors are logged rather than
    /// passed on.
    /// </summary>
    public override void OnConnectionStateChanged(Connection connection, ConnectionStateChangedEventArgs e)
    {
        try
        {
            if (e.NewState == ConnectionState.Connecting)
                return;

            if (!Window.IsVisibleNative)
                return;

            m_FilterConnectionsButtonViewController.Populate();

            UpdateFilterButtonStatus();

            Filter();
        }
        catch (Exception ex)
        {
            Core.Instance.Loggers.Log(ex);
        }
    }

    private void UpdateAccountDetailsShowedStatus()
    {
        // Mirrors the toggle button's checked state onto the status element's CSS class.
        Window.Browser.UpdateHtml(StringTable.AccountDetailsStatusElementId(),
            AccountDetailsButton.Checked ? HtmlAction.AddClass : HtmlAction.RemoveClass,
            StringTable.CheckedClass());
    }

    /// <summary>
    /// For a selected account the pane shows that account. For a selected connection the pane stays
    /// shown without its current account changing. For anything else, such as a pin or a message
    /// node, the pane is hidden.
    /// </summary>
    private void UpdateSelectedAccount()
    {
        if (AccountDetailsPlugin is ICurrentAccount accountInformation)
        {
            var account = (LookUpTree?.SelectedNode?.Tag) as Account;
            if (account != null)
            {
                accountInformation.CurrentAccount = account;
                AccountDetailsPlugin.Window.Layout.Visible = true;
            }
            else
            {
                AccountDetailsPlugin.Window.Layout.Visible = LookUpTree?.SelectedNode?.Tag is Connection;
            }
        }
    }

    #endregion

    /// <summary>
    /// Duplicates are ignored. A new favorite goes to the front of both the static list and the
    /// Favorites pin, and the pin is made visible.
    /// </summary>
    private void SaveToFavoritesMenuHandler(NativeMenuItem menuItem)
    {
        var account = (menuItem.Tag as TreeNode)?.Tag as Account;
        if (m_FavoritesAccounts.Contains(account))
        {
            return;
        }

        m_FavoritesAccounts.Insert(0, account);

        var favoritesPinTreeNode = LookUpTree.Nodes.FindByTagValue(StringTable.FavoritesPinTag());
        if (favoritesPinTreeNode != null)
        {
            favoritesPinTreeNode.Nodes.Insert(0, CreateAccountNode(account));
            favoritesPinTreeNode.Visible = true;
        }

        LookUpTree.SuspendDrawing = false;
        LookUpTree.RedrawBuffer();
    }
}
