/*
 * Hosts a news panel that shows articles loaded by a NewsFeedsManager in a table, with a feeds
 * side panel, a search box, a date-range selector and an HTML preview of the selected article.
 * Initialize builds the layout and controls and subscribes to the manager's loading callbacks, and
 * Populate then fills them, so Initialize must run first. OnNewsLoaded adds rows, and selecting a
 * row fetches and shows that article's HTML on a background task. Search and article loading each
 * keep their own CancellationTokenSource, and a newer request cancels the older one. Window.Invoke
 * marshals every UI change made from a background thread.
 */
namespace NewsPanel
{
    using HtmlAgilityPack;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Native;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
    using TradingPlatform.PresentationLayer.Renderers.Table;
    using AuthenticodeExaminer;

    public sealed class NewsPanel : TablePlugin, TradingPlatform.PresentationLayer.Plugins.Services.Linking.ILinkable
    {
        private ButtonViewController feedsButton;
        private ButtonViewController previewButton;
        private DropDownViewController rangeDropDown;
        private ButtonViewController refreshButton;
        private ButtonViewController clearButton;
        private TextBoxViewController searchTextBox;
        private NewsFeedSlide feedsGridManager;
        private INativeControl splitter;
        private CancellationTokenSource articleCts;
        private CancellationTokenSource searchCts;
        private NewsFeedsManager aggregator;
        private string searchText;
        private NativeMenuItem clearMenuItem;
        private NativeMenuItem openSourceMenuItem;
        private IHTMLNativeControl articleHtmlControl;

        /// <summary>
        /// Plugin metadata read by the platform; the panel sits in the Communication group with
        /// sort position 40 and carries one custom property set to true.
        /// </summary>
        public static PluginInfo GetInfo() => new PluginInfo
        {
            Name = a.n.쓛(),
            Title = loc.key(a.n.쓸()),
            Group = PluginGroup.Communication,
            ShortName = a.n.쓸(),
            SortIndex = 40,
            HelpURL = a.n.쒄(),
            CustomProperties = new Dictionary<string, object>()
            {
                { a.n.쒓(), true }
            }
        };

        /// <summary>
        /// Four units wide and two units high; a 100x50 unit size gives 400x100.
        /// </summary>
        public override System.Drawing.Size DefaultSize => new System.Drawing.Size(this.UnitSize.Width * 4, this.UnitSize.Height * 2);

        /// <summary>
        /// Symbol of the first selected row, or null when there is no table or no selection;
        /// assigning a value has no effect.
        /// </summary>
        public override Symbol CurrentSymbol
        {
            get
            {
                Table currentTable = this.table;
                if (currentTable == null)
                    return null;
                var selectedItem = currentTable.SelectedItems.FirstOrDefault();
                return selectedItem?.CurrentSymbol;
            }
            set { }
        }

        protected override TableItem AssociatedTableItem => new NewsRowInfo();

        /// <summary>
        /// LinkingState and LinkingStateChanged both forward to the LinkingPluginService registered
        /// at the end of Initialize.
        /// </summary>
        public LinkingState LinkingState => this.GetService<LinkingPluginService>().LinkingState;

        public event EventHandler<TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs.LinkingEntityEventArgs> LinkingStateChanged
        {
            add { this.GetService<LinkingPluginService>().LinkingStateChanged += value; }
            remove { this.GetService<LinkingPluginService>().LinkingStateChanged -= value; }
        }

        /// <summary>
        /// Runs once before the type is first used. If any of these checks throws, the type
        /// initializer fails and every later use of NewsPanel throws TypeInitializationException.
        /// </summary>
        static NewsPanel()
        {
            SignatureCheck.Verify(typeof(Core).Assembly.Location);
            SignatureCheck.Verify(typeof(NewsPanel).Assembly.Location);
            AssemblyIdentityCheck.Verify(typeof(Core).Assembly, typeof(NewsPanel).Assembly);
        }

        /// <summary>
        /// The panel does not depend on a connection state.
        /// </summary>
        public override ConnectionDependency GetConnectionStateDependency()
        {
            return ConnectionDependency.NoDependency;
        }

        /// <summary>
        /// The manager's start, end and connection-removed callbacks are subscribed before any
        /// control exists. Dispose undoes these subscriptions with the same three methods.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.AlertsAllowed = true;
            this.aggregator = new NewsFeedsManager();
            this.aggregator.Initialize();
            this.aggregator.OnStartLoading(new Action(this.OnFeedsStartLoading));
            this.aggregator.OnEndLoading(new Action<IEnumerable<NewsArticle>, CancellationToken>(this.OnNewsLoaded));
            this.aggregator.OnConnectionRemoved(new Action<string>(this.RemoveConnectionNews));
            // Two rows and three columns. The browser spans the whole grid, and the table,
            // splitter and article view share row 1.
            this.Window.ReinitializeGridStructure(new NativeGridDefinition()
            {
                Rows = new List<NativeGridItemDefinitionDefinition>() { new NativeGridItemDefinitionDefinition(false, 0), new NativeGridItemDefinitionDefinition(false, 100) },
                Columns = new List<NativeGridItemDefinitionDefinition>() { new NativeGridItemDefinitionDefinition(false, 75), new NativeGridItemDefinitionDefinition(true, 100), new NativeGridItemDefinitionDefinition(false, 25) }
            });
            this.Window.Browser.Layout.Row = 0;
            this.Window.Browser.Layout.RowSpan = 2;
            this.Window.Browser.Layout.Column = 0;
            this.Window.Browser.Layout.ColumnSpan = 3;
            this.table.Layout.Row = 1;
            this.table.Layout.Column = 0;
            this.table.Layout.ColumnSpan = 2;
            // The splitter sits in column 1 between the table and the article view, 30 units below
            // the top of its cell.
            this.splitter = this.Window.CreateSplitterControl(NativeSplitterType.Vertical);
            this.splitter.Layout.Row = 1;
            this.splitter.Layout.Column = 1;
            this.splitter.Layout.Margin = new NativeThickness(0, 30, 0, 3);
            this.articleHtmlControl = this.Window.CreateHTMLControl(a.n.쒦());
            this.articleHtmlControl.Layout.Row = 1;
            this.articleHtmlControl.Layout.Column = 2;
            this.articleHtmlControl.Layout.Margin = new NativeThickness(0, 50, 3, 3);
            // The HTML view can reference this resource only when the assembly has the manifest
            // resource; without it, nothing is registered.
            string resourcePath = a.n.쓧() + Path.Combine(this.PluginInfo.PluginPath, a.n.쓗(), a.n.쒷(), a.n.쓝());
            string resourceName = this.PluginInfo.FolderName + a.n.쒙();
            Stream resourceStream = Assembly.GetAssembly(this.GetType())?.GetManifestResourceStream(resourceName);
            if (resourceStream != null)
                this.articleHtmlControl.RegisterResource(resourcePath, resourceStream);
            // Feeds and preview are switcher buttons that start checked, so both the feeds panel
            // and the article preview start visible.
            this.feedsButton = new ButtonViewController(this.Window.Browser, a.n.쓍()) { Behavior = ButtonViewControllerBehavior.Switcher, Checked = true };
            this.feedsButton.Initialize();
            this.feedsButton.Click += new EventHandler(this.OnFeedsButtonClick);
            this.previewButton = new ButtonViewController(this.Window.Browser, a.n.쓞()) { Behavior = ButtonViewControllerBehavior.Switcher, Checked = true };
            this.previewButton.Initialize();
            this.previewButton.Click += new EventHandler(this.OnPreviewButtonClick);
            // Changing the range sets a new RequestsRange and reloads all news.
            this.rangeDropDown = new DropDownViewController(this.Window.Browser, a.n.쓐());
            this.rangeDropDown.Initialize();
            this.rangeDropDown.ValueChanged += new ViewControllerValueChangedHandler(this.OnRangeChanged);
            this.refreshButton = new ButtonViewController(this.Window.Browser, a.n.쓄());
            this.refreshButton.Initialize();
            this.refreshButton.Click += new EventHandler(this.OnRefreshButtonClick);
            this.clearButton = new ButtonViewController(this.Window.Browser, a.n.쒲());
            this.clearButton.Initialize();
            this.clearButton.Click += new EventHandler(this.OnClearButtonClick);
            this.searchTextBox = new TextBoxViewController(this.Window.Browser, a.n.쒟(), true);
            this.searchTextBox.Initialize();
            this.searchTextBox.OnTextChanged += new Action(this.OnSearchTextChanged);
            // The feeds panel shares the same manager instance. Its SelectFeed event opens the
            // panel settings at the given path.
            this.feedsGridManager = new NewsFeedSlide(this.Window.Browser, this.aggregator);
            this.feedsGridManager.Initialize();
            this.feedsGridManager.SelectFeed += this.OnFeedSettingsRequested;
            // The user cannot sort. AutoSort with SortIndex 0 and Asc false keeps rows ordered
            // descending by the first column, and Resort in OnNewsLoaded reapplies that order
            // after a batch.
            this.table.ShowCreatePanelContextMenu = true;
            this.table.AllowSorting = false;
            this.table.Asc = false;
            this.table.SortIndex = 0;
            this.table.AutoSort = true;
            this.table.UpdateForceUpdateColumns();
            this.table.SelectionChanged += new EventHandler(this.OnTableSelectionChanged);
            this.table.MouseDown += new EventHandler<NativeMouseEventArgs>(this.OnTableMouseDown);
            // Both context-menu items are enabled or disabled in ShowContextMenu each time the
            // menu opens.
            this.openSourceMenuItem = new NativeMenuItem()
            {
                Action = new NativeMenuItemHandler(this.OnOpenSourceMenuItemClick),
                Text = loc._(a.n.쒫(), null, a.n.쓳())
            };
            this.table.ContextMenuItems.Add(this.openSourceMenuItem);
            this.clearMenuItem = new NativeMenuItem()
            {
                Action = new NativeMenuItemHandler(this.OnClearMenuItemClick),
                Text = loc._(a.n.쒑(), null, a.n.쓳())
            };
            this.table.ContextMenuItems.Add(this.clearMenuItem);
            this.RegisterService<LinkingPluginService>(null);
        }

        /// <summary>
        /// Needs the controls created by Initialize.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            // The article view's HTML comes from an embedded resource; when the resource is
            // missing, nothing is loaded into it.
            string htmlPath = Path.Combine(this.PluginInfo.PluginPath, a.n.쓗(), a.n.쓌());
            string resourceName = this.PluginInfo.FolderName + a.n.쓑();
            Stream resourceStream = Assembly.GetAssembly(this.GetType())?.GetManifestResourceStream(resourceName);
            if (resourceStream != null)
            {
                using (StreamReader reader = new StreamReader(resourceStream))
                {
                    this.articleHtmlControl.LoadHTML(htmlPath, reader.ReadToEnd(), this.PluginInfo.FolderName);
                }
            }
            this.feedsButton.Populate();
            this.previewButton.Populate();
            this.refreshButton.Populate();
            this.clearButton.Populate();
            // The clear button stays disabled until OnFeedsStartLoading finds rows in the table.
            this.clearButton.Enabled = false;
            this.rangeDropDown.Populate();
            // One combo item per allowed range. The selection is the item equal to the manager's
            // current range, or the first item otherwise, so AllowedRanges must not be empty
            // because First throws on an empty list.
            this.rangeDropDown.Items = this.aggregator.AllowedRanges.Select(range => new ComboItem(range.Key, range.Value)).ToList();
            this.rangeDropDown.SelectedItem = this.rangeDropDown.Items.FirstOrDefault(this.IsCurrentRange) ?? this.rangeDropDown.Items.First();
            this.feedsGridManager.Populate();
            // Empty content resets the article view to its no-article state.
            this.ShowArticleContent(string.Empty);
        }

        public override void Localize()
        {
            base.Localize();
            if (this.table != null)
            {
                this.table.NoDataMessage = loc._(a.n.쒐(), null, a.n.쓳());
                this.table.NoDataComment = loc._(a.n.쓷(), null, a.n.쓳());
            }
        }

        /// <summary>
        /// Fits the table margins to which side panels are visible.
        /// </summary>
        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();
            if (this.table != null)
            {
                // A 255-unit left margin leaves room for the feeds panel when it is shown.
                int leftMargin = this.feedsButton.Checked ? 255 : 0;
                int rightMargin;
                // With the preview visible, the table takes only column 0 and leaves the splitter
                // and article view their columns. Otherwise it spans all three columns. With feeds
                // and preview both shown, the margin is NonClientMargin plus (255, 30, -3, 3).
                if (this.articleHtmlControl.Layout.Visible)
                {
                    this.table.Layout.ColumnSpan = this.articleHtmlControl.Layout.Visible ? 1 : 3;
                    rightMargin = -3;
                }
                else
                {
                    this.table.Layout.ColumnSpan = 3;
                    rightMargin = 0;
                }
                this.table.Layout.Margin = this.NonClientMargin.Add(leftMargin, 30, rightMargin, 3);
            }
        }

        /// <summary>
        /// Pending article and search tasks are cancelled first, so their results are dropped
        /// before the manager and controls go away.
        /// </summary>
        public override void Dispose()
        {
            this.articleCts?.Cancel();
            this.searchCts?.Cancel();
            if (this.aggregator != null)
            {
                this.aggregator.RemoveOnStartLoad(new Action(this.OnFeedsStartLoading));
                this.aggregator.RemoveOnEndLoad(new Action<IEnumerable<NewsArticle>, CancellationToken>(this.OnNewsLoaded));
                this.aggregator.RemoveOnConnectionRemoved(new Action<string>(this.RemoveConnectionNews));
                this.aggregator.Dispose();
            }
            this.feedsGridManager.SelectFeed -= this.OnFeedSettingsRequested;
            this.feedsGridManager.Dispose();
            (this.articleHtmlControl as IDisposable)?.Dispose();
            // Removing a newly created delegate works because C# delegates compare equal when
            // their target and method match.
            this.table.SelectionChanged -= new EventHandler(this.OnTableSelectionChanged);
            this.table.MouseDown -= new EventHandler<NativeMouseEventArgs>(this.OnTableMouseDown);
            base.Dispose();
        }

        /// <summary>
        /// Groups the visible feed settings for the settings screen. A top-level group holds one
        /// nested group per feed, and every child setting of that feed is placed in its group.
        /// Hidden feed items are skipped.
        /// </summary>
        public override void ProcessSettingsVisualGroups(IList<SettingItem> settings)
        {
            base.ProcessSettingsVisualGroups(settings);
            SettingItemVisualGroup feedsGroup = new SettingItemVisualGroup(loc._(a.n.쓵(), null, a.n.쓳()), 0, (ISettingsGroup)null);
            IEnumerable<SettingItem> feedItems = settings.GetItemsByPath(a.n.쒢());
            foreach (SettingItem feedItem in feedItems)
            {
                if (feedItem.VisibilityMode == VisibilityMode.Hidden)
                    continue;
                SettingItemVisualGroup feedGroup = new SettingItemVisualGroup(loc._(feedItem.Text, null, a.n.쓳()), feedItem.SortIndex, (ISettingsGroup)feedsGroup);
                foreach (SettingItem childItem in feedItem.Value as IList<SettingItem>)
                    childItem.VisualGroup = feedGroup;
            }
        }

        /// <summary>
        /// The feed settings are stored as one group, and the feeds-panel and preview states as
        /// hidden booleans, so the layout can be restored.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                IList<SettingItem> settings = base.Settings;
                if (this.aggregator != null)
                    settings.Add(new SettingItemGroup(a.n.쒢(), this.aggregator.Settings, 0));
                settings.Add(new SettingItemBoolean(a.n.쓡(), this.feedsButton.Checked, 0) { VisibilityMode = VisibilityMode.Hidden });
                settings.Add(new SettingItemBoolean(a.n.쓒(), this.previewButton.Checked, 0) { VisibilityMode = VisibilityMode.Hidden });
                return settings;
            }
            set
            {
                // A failure while applying feed settings is logged, so the visibility values below
                // still get restored.
                base.Settings = value;
                SettingsHolder holder = new SettingsHolder(value);
                try
                {
                    if (holder.TryGetValue(a.n.쒢(), out SettingItem feedsItem))
                        this.aggregator.Settings = feedsItem.Value as IList<SettingItem>;
                }
                catch (Exception ex)
                {
                    Core.Instance.Loggers.Log(ex);
                }
                if (holder.TryGetValue(a.n.쓡(), out SettingItem feedsVisibleItem))
                {
                    this.feedsButton.Checked = (bool)feedsVisibleItem.Value;
                    // The click handlers run with null arguments to apply the restored checked
                    // state just as a user click would.
                    this.OnFeedsButtonClick(null, null);
                }
                if (holder.TryGetValue(a.n.쓒(), out SettingItem previewVisibleItem))
                {
                    this.previewButton.Checked = (bool)previewVisibleItem.Value;
                    this.OnPreviewButtonClick(null, null);
                }
                this.UpdateLayout();
            }
        }

        /// <summary>
        /// The menu items are enabled only when they can act: clear needs at least one row, and
        /// open source needs a selected article with a non-empty SourceLink.
        /// </summary>
        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            this.clearMenuItem.Enabled = this.table.RowsArray.Any();
            this.openSourceMenuItem.Enabled = !string.IsNullOrEmpty((this.table.SelectedItems?.FirstOrDefault()?.DataObject as NewsArticle)?.SourceLink);
            base.ShowContextMenu(contextMenu);
        }

        /// <summary>
        /// Also called from the Settings setter, so it must not use sender or e.
        /// </summary>
        private void OnFeedsButtonClick(object sender, EventArgs e)
        {
            this.feedsGridManager.Visible = this.feedsButton.Checked;
            this.Window.Invoke((Action)this.UpdateFeedsLayout);
        }

        private void OnPreviewButtonClick(object sender, EventArgs e)
        {
            this.Window.Invoke((Action)this.UpdatePreviewVisibility);
        }

        /// <summary>
        /// If the selected value is not a DateTimeRange, RequestsRange becomes null and ReloadNews
        /// skips the Update call.
        /// </summary>
        private void OnRangeChanged(ViewController controller)
        {
            this.aggregator.RequestsRange = this.rangeDropDown.SelectedItem.Value as DateTimeRange;
            this.ReloadNews();
        }

        private void OnRefreshButtonClick(object sender, EventArgs e)
        {
            this.ReloadNews();
        }

        private void OnClearButtonClick(object sender, EventArgs e)
        {
            this.ClearNews();
        }

        /// <summary>
        /// Runs the search only when the text actually changed. The previous search is cancelled,
        /// and the new one runs on a background task with its own token. The lambda reads the
        /// searchText field when it runs, so a later edit cancels this token and starts its own
        /// search.
        /// </summary>
        private void OnSearchTextChanged()
        {
            if (this.searchTextBox.Text == this.searchText)
                return;
            this.searchText = this.searchTextBox.Text;
            this.searchCts?.Cancel();
            this.searchCts = new CancellationTokenSource();
            var searchToken = this.searchCts.Token;
            Task.Factory.StartNew(() => this.ApplySearch(this.searchText, searchToken));
        }

        /// <summary>
        /// Each selection change cancels the article request still in flight, so a slower earlier
        /// response cannot replace the current article.
        /// </summary>
        private void OnTableSelectionChanged(object sender, EventArgs e)
        {
            this.articleCts?.Cancel();
            this.articleCts = new CancellationTokenSource();
            var articleToken = this.articleCts.Token;
            // Group rows, empty selections and rows without a NewsArticle clear the preview.
            if (!(this.table?.SelectedItems?.FirstOrDefault() is NewsRowInfo rowInfo) || !(rowInfo.DataObject is NewsArticle article))
            {
                this.ShowArticleContent(string.Empty);
                return;
            }
            // If the token is cancelled before the task starts, StartNew does not run the body.
            Task.Factory.StartNew(() =>
            {
                // Shows a localized placeholder while the content request runs.
                this.ShowArticleContent(loc._(a.n.쒏(), null, a.n.쓳()));
                string articleHtml = article.Connection.GetNewsArticleContent(new GetNewsArticleContentRequestParameters() { ArticleId = article.Id, CancellationToken = articleToken });
                try
                {
                    HtmlDocument document = new HtmlDocument();
                    document.LoadHtml(articleHtml);
                    // HtmlAgilityPack's SelectNodes returns null rather than an empty collection
                    // when nothing matches, hence the check. Every matched node gets the same
                    // attribute value before the HTML is shown.
                    var imageNodes = document.DocumentNode.SelectNodes(a.n.쓜());
                    if (imageNodes != null)
                    {
                        foreach (HtmlNode imageNode in imageNodes)
                            imageNode.SetAttributeValue(a.n.쒻(), a.n.쒗());
                    }
                    articleHtml = document.DocumentNode.OuterHtml;
                }
                catch (Exception ex)
                {
                    Core.Instance.Loggers.Log(ex);
                }
                this.ShowArticleContent(articleHtml);
            }, articleToken);
        }

        private void OnFeedSettingsRequested(string settingsPath)
        {
            this.ShowPanelSettings(settingsPath);
        }

        /// <summary>
        /// Counts the feeds still loading on the calling thread, then updates the status element on
        /// the UI thread. The class is added when no feed is loading and removed otherwise. With 3
        /// feeds loading, the text shows 3 and the class is removed.
        /// </summary>
        private void OnFeedsStartLoading()
        {
            int loadingCount = this.aggregator.AllAllowedFeeds.Count((NewsFeed feed) => feed.Status == FeedLoadingStaus.Loading);
            bool hasRows = this.table.RowsArray.Any();
            this.Window.Invoke((Action)(() =>
            {
                this.Window.Browser.UpdateHtml(a.n.쒳(), HtmlAction.SetHtml, $"{a.n.쒴()}{loadingCount}{a.n.쒸()}");
                this.Window.Browser.UpdateHtml(a.n.쒳(), loadingCount == 0 ? HtmlAction.AddClass : HtmlAction.RemoveClass, a.n.쑾());
                this.clearButton.Enabled = hasRows;
            }));
        }

        /// <summary>
        /// Cancels any running search and empties the table before loading, so rows are not
        /// duplicated and a stale search cannot touch the new rows.
        /// </summary>
        private void ReloadNews()
        {
            this.searchCts?.Cancel();
            this.table.ClearAll();
            if (this.aggregator.RequestsRange != null)
            {
                this.aggregator.RequestsRange.Update();
            }
            this.aggregator.Load();
        }

        /// <summary>
        /// Adds one row per article while drawing is suspended, then resorts once. Rows are
        /// filtered as they arrive when search text exists and the current search has not been
        /// cancelled. If the load token is cancelled partway, the method returns early.
        /// </summary>
        private void OnNewsLoaded(IEnumerable<NewsArticle> articles, CancellationToken loadToken)
        {
            List<NewsRowInfo> addedRows = new List<NewsRowInfo>();
            this.table.SuspendDrawing = true;
            // Captures the search token at this moment, so a newer search cancels this filtering
            // and sets row visibility itself.
            CancellationToken searchToken = this.searchCts?.Token ?? CancellationToken.None;
            foreach (NewsArticle article in articles)
            {
                if (loadToken.IsCancellationRequested)
                    return;
                NewsRowInfo rowInfo = new NewsRowInfo(article);
                addedRows.Add(rowInfo);
                TableRow row = this.table.AddItem(rowInfo);
                if (!searchToken.IsCancellationRequested && !string.IsNullOrEmpty(this.searchText))
                {
                    string[] searchWords = this.searchText.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    row.VisibleBySearching = MatchesSearch(row, searchWords, searchToken);
                }
            }
            this.table.Resort();
            this.table.SuspendDrawing = false;
            // Symbols load per row on a background task, and the search filter runs again after
            // LoadSymbols so each row is checked as it appears after loading. Cancelling the load
            // token stops both.
            Task.Factory.StartNew(() =>
            {
                foreach (NewsRowInfo item in addedRows)
                {
                    if (loadToken.IsCancellationRequested)
                        return;
                    item.LoadSymbols();
                    if (!searchToken.IsCancellationRequested && !string.IsNullOrEmpty(this.searchText))
                    {
                        string[] words = this.searchText.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        item.QuickTableRow.VisibleBySearching = MatchesSearch(item.QuickTableRow, words, searchToken);
                    }
                }
            }, loadToken);
        }

        /// <summary>
        /// Cancels the search and removes every row whose ConnectionId equals the removed
        /// connection.
        /// </summary>
        private void RemoveConnectionNews(string connectionId)
        {
            this.searchCts?.Cancel();
            this.table.RemoveTableItems<NewsRowInfo>((Predicate<NewsRowInfo>)((rowInfo) => rowInfo.ConnectionId == connectionId));
        }

        /// <summary>
        /// Does nothing when there is no table or no rows; otherwise it asks for confirmation and
        /// clears only on Yes.
        /// </summary>
        private void ClearNews()
        {
            if (this.table == null)
            {
                return;
            }
            if (!this.table.RowsArray.Any())
            {
                return;
            }
            Application.Instance.Notifications.ShowConfirmation(a.n.쓹(), result => {
                if (result == MessageBoxResult.Yes)
                {
                    this.table.ClearAll();
                    // After ClearAll this is false, so the clear button is disabled until new rows
                    // arrive.
                    this.clearButton.Enabled = this.table.RowsArray.Any();
                }
            });
        }

        /// <summary>
        /// Runs off the UI thread and checks the token before each row, so a newer search stops
        /// this one. Group rows are never filtered. The finally block marks the table for redraw
        /// even when the search is cancelled or throws.
        /// </summary>
        private void ApplySearch(string text, CancellationToken token)
        {
            try
            {
                IEnumerable<TableRow> rows = from row in this.table.RowsArray
                                             where !(row is TableGroupRow)
                                             select row;
                if (string.IsNullOrEmpty(text))
                {
                    foreach (TableRow row in rows)
                    {
                        if (token.IsCancellationRequested)
                            return;
                        row.VisibleBySearching = true;
                    }
                }
                else
                {
                    // Words are split on spaces, and empty entries are dropped, so repeated spaces
                    // do not create empty search words.
                    string[] words = text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (TableRow row in rows)
                    {
                        if (token.IsCancellationRequested)
                            return;
                        row.VisibleBySearching = MatchesSearch(row, words, token);
                    }
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
            finally
            {
                this.table.BGIsDirty();
            }
        }

        /// <summary>
        /// A row matches when one non-empty cell contains every word, ignoring case. "oil price"
        /// matches a cell "Oil Prices Rise", but not "oil" in one cell and "price" in another.
        /// TakeWhile stops scanning cells on cancellation, and the row then counts as not matching.
        /// </summary>
        private static bool MatchesSearch(TableRow row, string[] words, CancellationToken token)
        {
            return row.cells.Where((TableCell cell) => !string.IsNullOrEmpty(cell.FormattedValue)).TakeWhile((TableCell cell) => !token.IsCancellationRequested).Any((TableCell cell) => words.All((string word) => cell.FormattedValue.Contains(word, StringComparison.InvariantCultureIgnoreCase)));
        }

        /// <summary>
        /// Marshals to the UI thread. The class is removed for empty content and added otherwise,
        /// and the content becomes the element's HTML.
        /// </summary>
        private void ShowArticleContent(string content)
        {
            this.Window.Invoke((Action)(() =>
            {
                this.articleHtmlControl.UpdateHtml(a.n.쒋(), string.IsNullOrEmpty(content) ? HtmlAction.RemoveClass : HtmlAction.AddClass, a.n.쑾());
                this.articleHtmlControl.UpdateHtml(a.n.쒆(), HtmlAction.SetHtml, content);
            }));
        }

        /// <summary>
        /// Only a double click or more opens the source link; a single click just selects the row.
        /// </summary>
        private void OnTableMouseDown(object sender, NativeMouseEventArgs e)
        {
            if (e.Clicks <= 1)
                return;
            this.OpenSourceLink();
        }

        /// <summary>
        /// Opens only absolute http or https links. UseShellExecute hands the URL to the operating
        /// system's shell, because a URL is not an executable file.
        /// </summary>
        private void OpenSourceLink()
        {
            string sourceLink = (this.table.SelectedItems?.FirstOrDefault()?.DataObject as NewsArticle)?.SourceLink;
            if (string.IsNullOrEmpty(sourceLink))
                return;
            if (!Uri.TryCreate(sourceLink, UriKind.Absolute, out Uri sourceUri) || (sourceUri.Scheme != Uri.UriSchemeHttp && sourceUri.Scheme != Uri.UriSchemeHttps))
                return;
            Process.Start(new ProcessStartInfo() { FileName = sourceLink, UseShellExecute = true });
        }

        private void OnOpenSourceMenuItemClick(NativeMenuItem item) => this.OpenSourceLink();

        private void OnClearMenuItemClick(NativeMenuItem item) => this.ClearNews();

        /// <summary>
        /// CompareTo returning 0 means the item's value equals the manager's current range.
        /// </summary>
        private bool IsCurrentRange(ComboItem item)
        {
            return item.Value.CompareTo(this.aggregator.RequestsRange) == 0;
        }

        private void UpdateFeedsLayout()
        {
            this.UpdateLayout();
        }

        /// <summary>
        /// The article view and splitter are shown or hidden together, then the layout is
        /// recalculated through OnLayoutUpdated.
        /// </summary>
        private void UpdatePreviewVisibility()
        {
            bool visible = this.previewButton.Checked;
            this.articleHtmlControl.Layout.Visible = visible;
            this.splitter.Layout.Visible = visible;
            this.UpdateLayout();
        }
    }
}
