/*
 * Tests the notification center and its pop-up, each opened as a plug-in window that renders into
 * a browser, whose elements the tests read. Notifications come either from a fake broker's order
 * reports and trading signals or from deal tickets pushed straight to the core. Categories, the
 * manager and the general settings are static and shared, so each test undoes its changes in a
 * finally block. The collection runs without parallelism so other tests' tickets don't show up in
 * these windows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using NotificationCenter;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Settings.Condition;
using TradingPlatform.PresentationLayer.Plugins;
using Xunit;
using Center = global::NotificationCenterPlugin.NotificationCenterPlugin;

namespace Program.Tests
{
    /// <summary>The notification center takes every deal ticket of the platform: its tests run alone, after the others
    /// (whose connections' requests and order events would come in too).</summary>
    [CollectionDefinition(nameof(NotificationCenterTests), DisableParallelization = true)]
    public class NotificationCenterCollection
    {
    }

    /// <summary>
    /// The notification center (058) opened from its GetInfo() beside the main window, as the platform opens it; the
    /// deal tickets come from a connection's order history or are pushed to the core as the platform's modules do.
    /// </summary>
    [Collection(nameof(NotificationCenterTests))]
    public class NotificationCenterTests
    {
        /// <summary>A broker that reports the changes of its account's orders.</summary>
        private sealed class NoticeBroker : Vendor
        {
            /// <summary>
            /// One symbol with a 0.25 tick worth 12.5 and lots from 1 to 100 in steps of 1, enough
            /// for the order report to format.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("NTC") { Name = "NTC", QuotingCurrencyAssetID = "USD", VariableTickList = new List<VariableTick> { new VariableTick(0.25, 12.5) }, MinLot = 1, MaxLot = 100, LotStep = 1 },
            };

            /// <summary>
            /// The account that Report's order history refers to.
            /// </summary>
            public override IList<MessageAccount> GetAccounts(CancellationToken token) => new List<MessageAccount>
            {
                new MessageAccount { AccountId = "NTC-1", AccountName = "NTC-1", AssetId = "USD", Balance = 10000 },
            };

            /// <summary>
            /// Only limit GTC orders, matching the type and time in force that Report sends.
            /// </summary>
            public override IList<OrderType> GetAllowedOrderTypes(CancellationToken token) => new OrderType[] { new LimitOrderType(TimeInForce.GTC) };

            /// <summary>
            /// A trading signal the center shows as the one-line text "Sell NTC 101.5 Active".
            /// </summary>
            public void Publish(string id) => this.PushMessage(new MessageTradingSignal { Id = id, Ticker = "NTC", Side = Side.Sell, EntryPrice = 101.5, Status = "Active" });

            /// <summary>
            /// A fully filled buy of 2 at 100.25, which the center formats as "Buy 2 Limit NTC
            /// 100.25 filled for NTC-1".
            /// </summary>
            public void Report(string orderId, OrderStatus status) =>
                this.PushMessage(new MessageOrderHistory("NTC")
                {
                    OrderId = orderId, AccountId = "NTC-1", Side = Side.Buy, OrderTypeId = OrderType.Limit, Price = 100.25, TotalQuantity = 2,
                    FilledQuantity = 2, Status = status, TimeInForce = TimeInForce.GTC, LastUpdateTime = DateTime.UtcNow,
                });
        }

        /// <summary>
        /// Opens the center against a 1600 by 900 screen rectangle; the first test expects it
        /// docked at the right edge: 1362 + 238 = 1600 and 51 + 849 = 900.
        /// </summary>
        private static NativeWindow OpenBesideMainWindow() =>
            PluginWindows.Open<Center>(new PluginParameters(Center.Localization_Size, new Rectangle(0, 0, 1600, 900)));

        /// <summary>The item that the center shows for a notification whose title (or other part) has this text.</summary>
        private static string ItemShowing(NativeWindow window, string text, string part = "_DialogTitle") => window.Browser.Elements
            .Where(e => e.Value.Template == "vectorDetails").Select(e => e.Key)
            .FirstOrDefault(id => window.Browser[id + part]?.Values.GetValueOrDefault("Inner")?.Contains(text) == true);

        [Fact]
        public void CenterListsAnOrderEventOfTheConnectionAndOpensItsHistory()
        {
            var vendor = new NoticeBroker();
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = "NoticeBroker" }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = "NoticeBroker", VendorName = "NoticeBroker" });
            Assert.True(connection.Connect().Success);
            var opened = new List<ApplicationCommandOpenPlugin>();
            // Captures every open-plugin command so the click on an item can be matched to the
            // history it opens.
            Action<ApplicationCommand> listener = c => { if (c is ApplicationCommandOpenPlugin open) lock (opened) opened.Add(open); };
            Application.Instance.CommandSent += listener;
            var window = OpenBesideMainWindow();
            try
            {
                Assert.Equal(new Rectangle(1362, 51, 238, 849), window.Bounds);
                vendor.Report("N1", OrderStatus.Filled);

                // ItemShowing matches the text inside the item's title element, so "order filled"
                // finds the report's item.
                string item = ItemShowing(window, "order filled");
                Assert.NotNull(item);
                Assert.Equal("Buy 2 Limit NTC 100.25 filled for NTC-1", window.Browser[item + "_Message"].Values["Inner"]);
                // At least one, since other notifications may already be pending in the shared
                // center.
                Assert.True(((Center)window.Plugin).UnreadNotificationCount >= 1);

                // a trading signal of the connection comes in with its one-line text
                vendor.Publish("S1");
                Assert.NotNull(ItemShowing(window, "Sell NTC 101.5 Active", "_Message"));

                // Clear marks every item read (which offers Back)
                Assert.False(window.Browser[item].Values.ContainsKey("Set"));
                window.Browser.RaiseEvent("clear", "click");
                Assert.Equal("read", window.Browser[item].Values["Set"]);

                // a click on the item opens the order's history with the ticket's rows
                window.Browser.RaiseEvent(item, "click");
                ApplicationCommandOpenPlugin history;
                lock (opened)
                    history = opened.Single(c => c.Name == "Order history" && c.Parameters["Title"] is string title && title.Contains("order filled"));
                Assert.Contains(((IList<DealTicketItem>)history.Parameters["Items"]), i => i.Key == "Side" && i.FormattedValue == "Buy");

                // Back discards the notifications and their items
                window.Browser.RaiseEvent("back", "click");
                // After Back the item's view controller is gone from the browser.
                Assert.DoesNotContain(window.Browser.ViewControllers.ToArray(), v => v.ElementId == item);
            }
            finally
            {
                Application.Instance.CommandSent -= listener;
                window.Close();
                connection.Disconnect();
            }
        }

        [Fact]
        public void FirstMatchingEnabledCategoryTakesTheTicketAndQueuesItsMessengers()
        {
            // CONTAINS with "FILLED" matches the header "NTC order filled", so the title
            // comparison ignores case.
            var fills = new NotificationRule { Name = "Fills", SortIndex = 1, AccentColor = Color.Red, ShowInNotificationCenter = true, SendToTelegram = true };
            fills.Conditions.ConditionGroups.Add(new ConditionSet
            {
                ConditionItems = { new ConditionItem(new OperandObjectProperty(global::NotificationCenter.Strings.TitleOperandName(), ConditionOperandBaseType.STRING), TableConditionType.CONTAINS, new OperandCustomString("FILLED")) },
            });
            // Its sort index 0 puts it ahead of Fills, and its empty group would match every
            // ticket, but it is switched off and must be skipped.
            var disabled = new NotificationRule { Name = "Off", SortIndex = 0, Enable = false, ShowInNotificationCenter = true };
            disabled.Conditions.ConditionGroups.Add(new ConditionSet());   // an empty group matches every ticket
            var manager = Center.NotificationsManager;
            manager.CustomCategories.Add(fills);
            manager.CustomCategories.Add(disabled);
            var window = OpenBesideMainWindow();
            try
            {
                Core.Instance.PushDealTicket(new DealTicket { Header = "NTC order filled", Description = "Buy 2 NTC" });
                Core.Instance.PushDealTicket(new DealTicket { Header = "NTC order placed", Description = "Buy 3 NTC" });

                string filled = ItemShowing(window, "NTC order filled"), placed = ItemShowing(window, "NTC order placed");
                Assert.Equal("Fills", window.Browser[filled + "_CategoryName"].Values["Inner"]);
                // Color.Red shows in the item's status style as rgba(255,0,0,1).
                Assert.Contains("rgba(255,0,0,1)", window.Browser[filled + "_Status"].Values["Style"]);
                // A ticket that no enabled category matches falls into the default category.
                Assert.Equal(manager.DefaultCategory.Name, window.Browser[placed + "_CategoryName"].Values["Inner"]);

                // the messages go out on the plug-in's timer, not while the ticket is handled
                Assert.DoesNotContain(Core.Instance.Messengers.Telegram.SentMessages, m => m.Title == "NTC order filled");
                // One timer tick sends the queued message; only Fills asks for the messenger, so
                // the placed ticket is never sent.
                window.Plugin.OnAsyncTimer();
                Assert.Contains(Core.Instance.Messengers.Telegram.SentMessages, m => m.Title == "NTC order filled" && m.Text == "Buy 2 NTC");
                Assert.DoesNotContain(Core.Instance.Messengers.Telegram.SentMessages, m => m.Title == "NTC order placed");

                // with notifications off, a ticket is not kept
                manager.EnableNotifications = false;
                Core.Instance.PushDealTicket(new DealTicket { Header = "NTC order cancelled" });
                // With notifications off, the ticket gets no item at all.
                Assert.Null(ItemShowing(window, "NTC order cancelled"));
            }
            finally
            {
                // Restores the shared manager even when an assert failed.
                manager.EnableNotifications = true;
                manager.CustomCategories.Remove(fills);
                manager.CustomCategories.Remove(disabled);
                window.Close();
            }
        }

        [Fact]
        public void SettingsAddEditAndRemoveACustomCategory()
        {
            var manager = Center.NotificationsManager;
            // The custom-categories setting; its visual group's second action adds a category and
            // returns the new category's name.
            var customGroup = (SettingItemVisualGroup)manager.Settings.Single(s => s.Name == global::a.j.쓔()).VisualGroup;
            string name = customGroup.SecondActionInfo.Action(customGroup.SecondActionInfo);   // the group's "add" button
            var added = manager.CustomCategories.Single(c => c.Name == name);
            try
            {
                // the category's own settings come back under its id: a new name and priority, switched off
                var settings = manager.Settings;
                // Nested lookup: the custom-categories group's value lists one item per category,
                // named by its id, whose value is that category's own settings.
                var own = (List<SettingItem>)((List<SettingItem>)settings.Single(s => s.Name == global::a.j.쓔()).Value).Single(s => s.Name == added.Id).Value;
                own.Single(s => s.Name == global::NotificationCenter.Strings.NameSettingName()).Value = "Fills";
                own.Single(s => s.Name == global::NotificationCenter.Strings.EnableSettingName()).Value = false;
                own.Single(s => s.Name == global::NotificationCenter.Strings.PrioritySettingName()).Value = 7;
                // Writing the list back applies the name, enable flag and priority; priority
                // becomes SortIndex.
                manager.Settings = settings;
                Assert.Equal(("Fills", false, 7), (added.Name, added.Enable, added.SortIndex));

                // its group's "remove" button (tagged with its id) removes it
                var removeInfo = ((SettingItemVisualGroup)own[0].VisualGroup).SecondActionInfo;
                Assert.Equal(added.Id, removeInfo.Tag);
                removeInfo.Action(removeInfo);
                Assert.DoesNotContain(added, manager.CustomCategories);
            }
            finally
            {
                // Makes sure the added category leaves the shared list even if an assert failed
                // before the remove action ran.
                manager.CustomCategories.Remove(added);
            }
        }

        [Fact]
        public void SavedCategoryFilterKeepsOnlyCategoriesThatStillExist()
        {
            var kept = new NotificationRule { Name = "Kept" };
            Center.NotificationsManager.CustomCategories.Add(kept);
            try
            {
                var settings = Center.GeneralSettings;
                var filter = (SettingItemGroup)settings.Single(s => s.Name == Center.NotificationCenterCategory_Text);
                // Three saved entries: an existing category id, an id of no category, and an empty
                // value.
                filter.Value = new List<SettingItem>
                {
                    new SettingItemString("0", kept.Id), new SettingItemString("1", "deleted-category"), new SettingItemString("2", string.Empty),
                };
                Center.GeneralSettings = settings;

                var saved = ((List<SettingItem>)((SettingItemGroup)Center.GeneralSettings.Single(s => s.Name == Center.NotificationCenterCategory_Text)).Value).Select(s => s.Value).ToList();
                // Two entries come back: the existing id and one null.
                Assert.Equal(new object[] { kept.Id, null }, saved);
            }
            finally
            {
                // Resets the shared filter to an empty group so later tests start unfiltered.
                Center.GeneralSettings = new List<SettingItem> { new SettingItemGroup(Center.NotificationCenterCategory_Text, new List<SettingItem>()) };
                Center.NotificationsManager.CustomCategories.Remove(kept);
            }
        }

        [Fact]
        public void PopUpShowsIncomingTicketsAndHidesAfterItsDelayUnlessTheMouseIsOverIt()
        {
            var popup = PluginWindows.Open<global::NotificationCenterPlugin.NotificationPopupPlugin>();
            INativeWindow window = popup;
            // A ticket is shown when some notification view's element has this exact title as its
            // HTML.
            bool Shows(string title) => popup.Browser.ViewControllers.OfType<global::NotificationCenterPlugin.NotificationView>()
                .Any(v => popup.Browser[v.ElementId + global::a.j.쒄()]?.Values.GetValueOrDefault("SetHtml") == title);
            try
            {
                // kept by the platform: hidden while it has nothing to show, shown by the next ticket
                Assert.False(window.IsVisibleNative);
                // The pushed ticket makes the hidden pop-up visible before PushDealTicket returns.
                Core.Instance.PushDealTicket(new DealTicket { Header = "NTC pop-up one", Description = "Sell 1 NTC" });
                Assert.True(window.IsVisibleNative);
                Assert.True(Shows("NTC pop-up one"));

                // the mouse over it holds it; after the delay (3 s, two timer ticks a second) it hides and forgets its items
                popup.Browser.RaiseEvent(global::a.j.쓤(), global::a.j.쒮());
                // Six ticks at two a second make up the 3-second delay; with the pointer over it,
                // the pop-up stays.
                for (int i = 0; i < 6; i++)
                    popup.Plugin.OnAsyncTimer();
                Assert.True(window.IsVisibleNative);
                // The pointer leaves, so the next six ticks run out the delay.
                popup.Browser.RaiseEvent(global::a.j.쓤(), global::a.j.쒥());
                for (int i = 0; i < 6; i++)
                    popup.Plugin.OnAsyncTimer();
                Assert.False(window.IsVisibleNative);
                // Hidden, not closed: the same window is shown again by the next ticket.
                Assert.False(popup.IsClosed);
                Assert.False(Shows("NTC pop-up one"));

                Core.Instance.PushDealTicket(new DealTicket { Header = "NTC pop-up two" });
                Assert.True(window.IsVisibleNative);
                Assert.True(Shows("NTC pop-up two"));
            }
            finally
            {
                // Closes the pop-up even when an assert failed, so no window outlives the test.
                popup.Close();
            }
        }
    }
}
