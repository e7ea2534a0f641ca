/*
 * Drives the news panel's feed machinery against a fake broker. Each test registers the broker
 * under its own name, because registrations and connections live in the shared Core.Instance.
 * Connect's factory hands back one NewsVendor, so a test can read that vendor's requests and
 * subscription count and push live articles through it. Feeds wraps a NewsFeedsManager and
 * collects two things: the news delivered for the test's own connection, and the connection ids
 * whose news are dropped. Its Wait polls both lists under their locks. The tests then load, tick
 * off, restore and break a feed, and check the rows, the feeds pane and the vendor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using Xunit;
using News = global::NewsPanel;

namespace Program.Tests
{
    /// <summary>
    /// The news panel (099). Its class's static constructor checks the platform's and its own signature and
    /// licence and ends the process on this unsigned build, so nothing here touches it: its jobs are tested behind the
    /// check, through the classes it calls as it calls them (the feeds manager, a feed, a table row, the feeds pane).
    /// </summary>
    public class NewsTests
    {
        /// <summary>A broker whose news feed has a category filter; it keeps the news requests and live subscriptions.</summary>
        private sealed class NewsVendor : Vendor
        {
            /// <summary>
            /// Each GetNews call is appended under a lock on this list, and the tests take the same
            /// lock before they read the last request.
            /// </summary>
            public readonly List<GetNewsRequestParameters> Requests = new List<GetNewsRequestParameters>();
            /// <summary>
            /// Net count of live news subscriptions. SubscribeNews adds one and UnsubscribeNews
            /// takes one off through Interlocked, so a ticked feed reads 1 and an unticked one 0.
            /// </summary>
            public int Subscriptions;
            /// <summary>
            /// When set, GetNews still records the request and then throws with this text, which
            /// the manager reports as the feed's message.
            /// </summary>
            public string Error;

            /// <summary>
            /// Exposes the protected PushMessage, so a test can send a live article as if the
            /// broker had sent it.
            /// </summary>
            public void Push(Message message) => this.PushMessage(message);

            /// <summary>
            /// Lets the platform look up ids outside the fixed list that GetSymbols returns,
            /// through GetNonFixedSymbol. NW2, named by article A1 but not listed, is such an id.
            /// </summary>
            public override bool AllowNonFixedList => true;

            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol> { Symbol("NW1") };

            public override MessageSymbol GetNonFixedSymbol(GetSymbolRequestParameters requestParameters) => Symbol(requestParameters.SymbolId);

            /// <summary>
            /// A single string setting, Category, empty by default. The saved-settings test sets it
            /// to Energy, and GetNews reads it back from the request's AdditionalParameters.
            /// </summary>
            public override IList<SettingItem> GetNewsFeedSettings() => new List<SettingItem> { new SettingItemString("Category", string.Empty) };

            public override IList<MessageNews> GetNews(GetNewsRequestParameters parameters)
            {
                lock (this.Requests)
                    this.Requests.Add(parameters);
                if (this.Error != null)
                    throw new InvalidOperationException(this.Error);
                // A missing setting gives null here, and a null or empty category keeps both
                // articles. Any other value keeps only the articles of that category: Energy
                // leaves A2 alone.
                string category = parameters.AdditionalParameters.GetItemByName("Category")?.Value as string;
                // Both creation times are taken from the requested end, A1 at To minus 5 minutes
                // and A2 at To minus 3, so they fall inside any range of at least five minutes. A1
                // names two symbols and A2 none.
                return new List<MessageNews>
                {
                    Article("A1", "Macro", "Fed holds rates", parameters.To.AddMinutes(-5), "NW1", "NW2"),
                    Article("A2", "Energy", "Oil climbs", parameters.To.AddMinutes(-3)),
                }.Where(n => string.IsNullOrEmpty(category) || n.Category == category).ToList();
            }

            /// <summary>
            /// Interlocked keeps the count exact if subscribe and unsubscribe calls arrive on
            /// different threads.
            /// </summary>
            public override void SubscribeNews(SubscribeNewsRequestParameters parameters) => Interlocked.Increment(ref this.Subscriptions);

            public override void UnsubscribeNews(SubscribeNewsRequestParameters parameters) => Interlocked.Decrement(ref this.Subscriptions);

            private static MessageSymbol Symbol(string id) => new MessageSymbol(id) { Name = id, SymbolType = SymbolType.Equities };
        }

        /// <summary>
        /// Builds a news message carrying the given symbol ids; its source link is built from the
        /// id.
        /// </summary>
        private static MessageNews Article(string id, string category, string title, DateTime time, params string[] symbols) =>
            new MessageNews { Id = id, Category = category, Title = title, CreationDate = time, SourceLink = "https://news.example.org/" + id, SymbolIds = symbols };

        /// <summary>
        /// The factory closes over one vendor, so a later reconnect under the same name reuses that
        /// vendor and keeps its counters.
        /// </summary>
        private static (Connection, NewsVendor) Connect(string name)
        {
            var vendor = new NewsVendor();
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            // Fails the test at once if the connection cannot be made.
            Assert.True(connection.Connect().Success);
            return (connection, vendor);
        }

        /// <summary>The feeds manager as the panel makes it: the news it delivers and the connections whose news go.</summary>
        private sealed class Feeds : IDisposable
        {
            /// <summary>
            /// Made without arguments, then initialised in the constructor before the callbacks are
            /// attached.
            /// </summary>
            public readonly News.NewsFeedsManager Manager = new News.NewsFeedsManager();
            /// <summary>
            /// Only news of this test's connection is kept here, because the manager delivers the
            /// news of every feed it allows, including other tests' brokers.
            /// </summary>
            public readonly List<NewsArticle> Received = new List<NewsArticle>();
            /// <summary>
            /// Receives the connection ids passed to OnConnectionRemoved. The tests expect this on
            /// a refresh, when a feed is ticked off, and when a connection goes.
            /// </summary>
            public readonly List<string> Removed = new List<string>();
            private readonly Connection connection;

            public Feeds(Connection connection)
            {
                this.connection = connection;
                this.Manager.Initialize();
                // Both callbacks take the list's lock, because Wait and Titles read the lists
                // under the same locks from the test's thread.
                this.Manager.OnEndLoading((news, token) => { lock (this.Received) this.Received.AddRange(news.Where(n => n.Connection == connection)); });
                this.Manager.OnConnectionRemoved(id => { lock (this.Removed) this.Removed.Add(id); });
            }

            /// <summary>
            /// Null when no allowed feed belongs to the connection, as after a disconnect;
            /// SingleOrDefault throws if two allowed feeds carry the id.
            /// </summary>
            public News.NewsFeed Feed => this.Manager.AllAllowedFeeds.SingleOrDefault(f => f._connectionId == this.connection.Id);

            /// <summary>
            /// Copies the sorted titles under the lock, so the caller gets a snapshot it can check
            /// while news keep arriving.
            /// </summary>
            public List<string> Titles() { lock (this.Received) return this.Received.Select(n => n.Title).OrderBy(t => t).ToList(); }

            /// <summary>
            /// Polls the condition under both locks for up to five seconds and fails the test if it
            /// never holds.
            /// </summary>
            public void Wait(Func<bool> condition) => Assert.True(SpinWait.SpinUntil(() => { lock (this.Received) lock (this.Removed) return condition(); }, TimeSpan.FromSeconds(5)));

            /// <summary>
            /// Disposes only the manager. The tests declare Feeds with using, so this runs after
            /// their finally blocks have disconnected.
            /// </summary>
            public void Dispose() => this.Manager.Dispose();
        }

        [Fact]
        public void LoadsTheFeedsNewsOfTheRangeShowsThemAsRowsAndTakesLiveNews()
        {
            var (connection, vendor) = Connect("NewsBroker1");
            using var feeds = new Feeds(connection);
            try
            {
                // The feed is named after its connection.
                Assert.Equal(connection.Name, feeds.Feed.Name);

                // Refresh: the feed's old news go, then the vendor is asked for the range (one hour back by default).
                feeds.Manager.Load();
                // Waiting for both the two articles and the removal shows that the refresh dropped
                // the feed's old news and then delivered the vendor's.
                feeds.Wait(() => feeds.Received.Count == 2 && feeds.Removed.Contains(connection.Id));
                GetNewsRequestParameters request;
                // GetNews appends to this list while the manager loads, so it is read under the
                // list's own lock.
                lock (vendor.Requests)
                    request = vendor.Requests.Last();
                Assert.Equal(TimeSpan.FromHours(1), request.To - request.From);

                // One row per article: time, feed, category, symbols (to load until asked), headline.
                NewsArticle fed;
                lock (feeds.Received)
                    fed = feeds.Received.Single(n => n.Id == "A1");
                var row = new News.NewsRowInfo(fed);
                // Cell 0 carries the creation time as its value. Cells 1, 2 and 4 carry the feed
                // name, the category and the headline as their text.
                Assert.Equal(fed.CreationDate, row.GetCellValue(0).Item1);
                Assert.Equal((connection.Name, "Macro", "Fed holds rates"), (row.GetCellValue(1).Item2, row.GetCellValue(2).Item2, row.GetCellValue(4).Item2));
                // Until LoadSymbols runs, the symbols cell shows the Load prompt instead of ids.
                Assert.Equal(News.Strings.Load, row.GetCellValue(3).Item2);
                Assert.Equal(connection.Id, row.ConnectionId);
                row.LoadSymbols();
                // After loading, the ids are joined by the Semicolon string in the article's
                // order, and CurrentSymbol is the first of them, NW1.
                Assert.Equal("NW1" + News.Strings.Semicolon + "NW2", row.GetCellValue(3).Item2);
                Assert.Equal("NW1", row.CurrentSymbol.Name);

                // A live article that the broker pushes comes through the feed's subscription.
                vendor.Push(Article("L1", "Macro", "Breaking", DateTime.UtcNow));
                // Checked at once, without Wait, so this relies on the pushed article reaching the
                // OnEndLoading callback before Push returns.
                Assert.Contains("Breaking", feeds.Titles());
            }
            finally
            {
                connection.Disconnect();
            }
        }

        [Fact]
        public void FeedsPaneTicksAFeedOffAndOnOpensItsSettingsAndEmptiesWhenItsConnectionGoes()
        {
            var (connection, vendor) = Connect("NewsBroker2");
            using var feeds = new Feeds(connection);
            var browser = new NativeBrowser();
            // The pane renders into a NativeBrowser; the test reads the browser's view controllers
            // and elements and raises events on it.
            var pane = new News.NewsFeedSlide(browser, feeds.Manager);
            string selected = null;
            // SelectFeed hands over the name of the feed whose settings button was clicked.
            pane.SelectFeed += name => selected = name;
            try
            {
                // Initialize and then Populate build the pane's checkboxes; the test finds the one
                // labelled with this connection's name.
                pane.Initialize();
                pane.Populate();
                var box = browser.ViewControllers.OfType<CheckBoxViewController>().Single(c => c.Label == connection.Name);
                Assert.True(box.Checked);
                // With a feed listed, the empty-list placeholder carries the hidden class.
                Assert.Contains(News.Strings.HiddenClass, browser[News.Strings.EmptyFeedListId].Classes);
                // The ticked feed has subscribed to live news exactly once.
                Assert.Equal(1, vendor.Subscriptions);

                // Ticked off: the feed's news go, it loads nothing and its live news stop.
                browser.RaiseEvent(box.ElementId + "_value", "change", false);
                Assert.False(feeds.Feed.Enabled);
                feeds.Wait(() => feeds.Removed.Contains(connection.Id));
                Assert.Equal(0, vendor.Subscriptions);
                // Nothing had been loaded before the untick, and the disabled feed loads nothing.
                Assert.Empty(feeds.Received);

                // Ticked on again: it loads the range again.
                browser.RaiseEvent(box.ElementId + "_value", "change", true);
                feeds.Wait(() => feeds.Received.Count == 2);
                Assert.Equal(1, vendor.Subscriptions);

                // Its settings button asks for the feed's settings group.
                browser.RaiseEvent(box.ElementId + News.StringTable.FeedButtonSuffix(), "click");
                Assert.Equal(connection.Name, selected);

                // The connection goes: the feed is no longer allowed, the pane shows the empty-list placeholder.
                lock (feeds.Removed)
                    feeds.Removed.Clear();
                connection.Disconnect();
                // Checked before any wait: the feed has already left the allowed list when
                // Disconnect returns.
                Assert.Null(feeds.Feed);
                feeds.Wait(() => feeds.Removed.Contains(connection.Id));
                // The checkbox's element is gone from the browser.
                Assert.Null(browser[box.ElementId]);

                // It comes back: the feed is allowed again and takes each live article once.
                Assert.True(connection.Connect().Success);
                vendor.Push(Article("L2", "Macro", "Back", DateTime.UtcNow));
                // This Assert.Single overload passes only if exactly one title equals Back, so the
                // article must arrive once after the reconnect.
                Assert.Single(feeds.Titles(), "Back");
            }
            finally
            {
                // The pane is disposed before the disconnect; the using declaration disposes the
                // manager after this block.
                pane.Dispose();
                connection.Disconnect();
            }
        }

        [Fact]
        public void SavedSettingsRestoreTheRangeAndEachFeedsFlagAndFilter()
        {
            var (connection, vendor) = Connect("NewsBroker3");
            try
            {
                IList<SettingItem> saved;
                using (var feeds = new Feeds(connection))
                {
                    // AllowedRanges is keyed by the range's label, and OneDayRange gives the key
                    // of the one-day range.
                    feeds.Manager.RequestsRange = feeds.Manager.AllowedRanges[News.StringTable.OneDayRange()];
                    // The settings are read inside the block, before the first manager is
                    // disposed.
                    saved = feeds.Manager.Settings;
                }
                // The saved settings hold one group per feed, named by its connection id and
                // titled with the connection's name.
                var group = saved.OfType<SettingItemGroup>().Single(g => g.Name == connection.Id);
                Assert.Equal(connection.Name, group.Text);
                var items = (IList<SettingItem>)group.Value;
                // The Enabled flag is saved with the group but hidden from the settings view.
                Assert.Equal(VisibilityMode.Hidden, items.Single(i => i.Name == News.Strings.Enabled).VisibilityMode);
                // Editing the saved items hands the next manager a disabled feed that filters on
                // Energy.
                items.Single(i => i.Name == News.Strings.Enabled).Value = false;
                items.Single(i => i.Name == "Category").Value = "Energy";

                // The panel opened again with the saved settings: the day's range, the feed off.
                using var restored = new Feeds(connection);
                // Assigning the saved settings restores the one-day range as well as the feed's
                // flag and filter.
                restored.Manager.Settings = saved;
                Assert.Equal(TimeSpan.FromDays(1), restored.Manager.RequestsRange.To - restored.Manager.RequestsRange.From);
                Assert.False(restored.Feed.Enabled);
                vendor.Push(Article("L2", "Energy", "Gas falls", DateTime.UtcNow));
                // The disabled feed takes no live news, so the article pushed just before never
                // arrives.
                Assert.Empty(restored.Titles());

                // Turned on, it loads with its filter: only the energy news.
                restored.Feed.Enabled = true;
                // Turning the flag on starts a load of the restored range.
                restored.Wait(() => restored.Received.Count > 0);
                // Distinct lets the check hold however many times the article arrives. The
                // Category filter reaches GetNews, which returns A2 alone.
                Assert.Equal(new[] { "Oil climbs" }, restored.Titles().Distinct());
            }
            finally
            {
                connection.Disconnect();
            }
        }

        [Fact]
        public void AFeedThatFailsToLoadShowsItsErrorInThePane()
        {
            var (connection, vendor) = Connect("NewsBroker4");
            using var feeds = new Feeds(connection);
            var browser = new NativeBrowser();
            var pane = new News.NewsFeedSlide(browser, feeds.Manager);
            var errors = new List<string>();
            feeds.Manager.ErrorReceived += e => { lock (errors) errors.Add(e); };
            try
            {
                pane.Initialize();
                pane.Populate();
                var box = browser.ViewControllers.OfType<CheckBoxViewController>().Single(c => c.Label == connection.Name);
                // Set only after the pane is populated, so the next GetNews records its request
                // and then throws with this text.
                vendor.Error = "feed unavailable";

                feeds.Manager.Load();

                // The feed moves to the Error status and keeps the exception's text as its
                // message.
                Assert.True(SpinWait.SpinUntil(() => feeds.Feed.Status == News.FeedLoadingStaus.Error, TimeSpan.FromSeconds(5)));
                Assert.Equal("feed unavailable", feeds.Feed.Message);
                // The manager also raises ErrorReceived with the same text; the handler adds it
                // under a lock that the poll also takes.
                Assert.True(SpinWait.SpinUntil(() => { lock (errors) return errors.Contains("feed unavailable"); }, TimeSpan.FromSeconds(5)));
                // In the pane, the feed's checkbox then carries the error class alone, and its
                // Jump value holds the message.
                Assert.Equal(new[] { News.StringTable.ErrorCssClass() }, browser[box.ElementId].Classes);
                Assert.Equal("feed unavailable", browser[box.ElementId].Values["Jump"]);
            }
            finally
            {
                pane.Dispose();
                connection.Disconnect();
            }
        }
    }
}
