/*
 * Shows exchange trading hours as a panel plugin that draws through an embedded browser.
 * Initialize wires browser events, a TerminalClock and an ExchangeService, then draws the table;
 * every later change reaches the browser as a script string carrying JSON built from the service's
 * rows. The Settings getter writes the manager's selected exchanges out as locked groups. The
 * setter parses the exchange and repository groups back into definitions, which Populate passes to
 * LoadExchanges. Clock ticks and time zone changes refresh the manager and redraw the whole table,
 * while the countdown handler patches the remaining time of open exchanges only.
 */
using Newtonsoft.Json;
using ExchangeTimesCore;

namespace ExchangeTimesPanel
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Dynamic;
    using System.Linq;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TimeZone = TradingPlatform.BusinessLayer.TimeZone;

    /// <summary>
    /// Initialize must run before Settings is read or Populate is called, since both use
    /// exchangeService and clock, which Initialize creates.
    /// </summary>
    public sealed class ExchangeTimesPanel : Plugin
    {
        /// <summary>
        /// Owns the exchange manager, row viewer and context menu service; created in Initialize
        /// and disposed in Dispose.
        /// </summary>
        private ExchangeService exchangeService;

        /// <summary>
        /// Supplies the terminal time zone used for "now" and the timer that drives ticks and
        /// countdowns.
        /// </summary>
        private TerminalClock clock;

        /// <summary>
        /// Definitions handed to LoadExchanges on Populate; starts as the service's default
        /// repository, is replaced by the Settings setter, and is kept in step by the select and
        /// deselect handlers.
        /// </summary>
        private List<ExchangeDefinition> selectedExchanges;

        /// <summary>
        /// Second list passed to LoadExchanges; filled only from the repository settings group and
        /// empty otherwise.
        /// </summary>
        private List<ExchangeDefinition> repositoryExchanges;

        /// <summary>
        /// True only while Populate runs, so OnExchangeDeselected ignores removals that loading
        /// raises.
        /// </summary>
        private bool isPopulating;

        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = Strings.PluginName(),
                Title = loc.key(Strings.PluginTitle()),
                Group = PluginGroup.Addon,
                ShortName = Strings.PluginShortName(),
                SortIndex = 35,
                AllowSettings = false,
                HelpURL = Strings.HelpUrl(),
                CustomProperties = new Dictionary<string, object> { { Strings.CustomPropertyKey(), true } }
            };
        }

        /// <summary>
        /// The getter reads the manager's current selection, not the selectedExchanges field, so
        /// saved settings show what is loaded now.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                var s = base.Settings;

                // Exchanges

                var exchanges = new List<SettingItem>();

                foreach (var item in this.exchangeService.ExchangeManager.SelectedExchanges)
                {
                    // Times of day are stored as DateTime by adding them to DateTime.MinValue,
                    // because the setting item holds a DateTime; ParseExchange reads back
                    // TimeOfDay. For example, a begin time of 09:30 becomes 0001-01-01 09:30 and
                    // returns as 09:30, while a span of 25:00 would return as 01:00.
                    var exchange = new SettingItemGroup(
                        item.Info.Name,
                        new List<SettingItem>
                        {
                            new SettingItemDateTime(Strings.BeginTimeKey(), DateTime.MinValue + item.Info.BeginTime),
                            new SettingItemDateTime(Strings.EndTimeKey(), DateTime.MinValue + item.Info.EndTime),
                            new SettingItemTimeZone(Strings.TimeZoneKey(), item.Info.TimeZone),
                            new SettingItemString(Strings.GroupKey(), item.Info.Group),
                            new SettingItemString(Strings.ExchangeKey(), item.Info.Name)
                        })
                    {
                        // Shown but locked, so the user can't edit these values in the settings
                        // UI.
                        VisibilityMode = VisibilityMode.VisibleLocked
                    };

                    exchanges.Add(exchange);
                }

                // Saved under the same key the setter looks up, so a save and reload round-trips
                // the selection; the getter writes no repository group.
                s.Add(new SettingItemGroup(Strings.ExchangesGroupKey(), exchanges));

                return s;
            }

            set
            {
                var defaults = value.FirstOrDefault(i => i.Name == Strings.ExchangesGroupKey());
                // Both lists are reset before parsing, so a missing group clears any earlier value
                // instead of keeping it.
                this.selectedExchanges = new List<ExchangeDefinition>();

                var repository = value.FirstOrDefault(i => i.Name == Strings.RepositoryGroupKey());
                this.repositoryExchanges = new List<ExchangeDefinition>();

                if (defaults != null)
                {
                    this.selectedExchanges = ParseExchanges(defaults as SettingItemGroup)
                        .ToList();
                }

                if (repository != null)
                {
                    this.repositoryExchanges = ParseExchanges(repository as SettingItemGroup)
                        .ToList();
                }

                // Passed on to the base class after parsing so it still stores the full settings
                // list.
                base.Settings = value;
            }
        }

        public override IList<SettingItem> SettingsToLayout => base.SettingsToLayout;

        /// <summary>
        /// Default panel size is two layout units by two.
        /// </summary>
        public override Size DefaultSize => new(this.UnitSize.Width * 2, this.UnitSize.Height * 2);

        public override void Initialize()
        {
            base.Initialize();

            // Events.

            this.Window.Browser.AddEventHandler(Strings.DocumentSelector(), Strings.MenuClickEvent(), OnMenuClick, true, Strings.EventArguments());
            this.Window.Browser.AddEventHandler(Strings.DocumentSelector(), Strings.ExchangeContextMenuEvent(), OnExchangeContextMenu, true, Strings.EventArguments());
            // Puts the container markup in place before any render or countdown script targets it.
            this.Window.Browser.UpdateHtml(Strings.ContainerId(), HtmlAction.Inner, Strings.ContainerHtml());

            this.clock = new TerminalClock();

            this.clock.Timer.AddTickHandler(OnTimerTick);
            this.clock.AddTimeZoneChangedHandler(OnTimeZoneChanged);

            this.exchangeService = new ExchangeService(this.clock);
            // Must finish before its manager and viewer are used below for handlers and the
            // initial selection.
            this.exchangeService.Initialize();

            this.selectedExchanges = this.exchangeService.DefaultExchanges.Repository;
            this.repositoryExchanges = new List<ExchangeDefinition>();

            // Events.

            this.exchangeService.ExchangeViewer.AddRowAddedHandler(OnRowAdded);
            this.exchangeService.ExchangeViewer.AddRowRemovedHandler(OnRowRemoved);
            this.exchangeService.ExchangeViewer.AddRowUpdatedHandler(OnRowUpdated);

            this.exchangeService.ExchangeViewer.AddRowInsertedHandler(OnRowInserted);

            this.exchangeService.ExchangeManager.AddSelectedHandler(OnExchangeSelected);
            this.exchangeService.ExchangeManager.AddDeselectedHandler(OnExchangeDeselected);

            // Start.

            this.clock.Timer.AddCountdownHandler(UpdateCountdowns);
            // Builds the context menu before the timer starts, so menu clicks after startup find a
            // menu.
            this.exchangeService.ContextMenuService.Refresh();
            this.clock.Timer.Start();

            // Draws once at start so the panel is filled before the first tick.
            this.RenderTable();
        }

        public override void Populate(PluginParameters args = null)
        {
            this.isPopulating = true;

            base.Populate(args);

            this.exchangeService.Populate();
            // Loads the lists that the Settings setter (or Initialize) prepared.
            this.exchangeService.LoadExchanges(this.selectedExchanges, this.repositoryExchanges);

            this.isPopulating = false;
        }

        public override void Localize()
        {
            base.Localize();

            this.UpdateTitle();

            // Context menu.

            this.exchangeService.ContextMenuService.Refresh();
        }

        public override void Dispose()
        {
            // The timer stops before handlers are removed and the service is disposed, so no tick
            // runs against disposed objects.
            this.clock.Timer.Stop();
            this.clock.Timer.RemoveTickHandler(OnTimerTick);
            this.clock.RemoveTimeZoneChangedHandler(OnTimeZoneChanged);

            this.exchangeService.ExchangeViewer.RemoveRowAddedHandler(OnRowAdded);
            this.exchangeService.ExchangeViewer.RemoveRowRemovedHandler(OnRowRemoved);
            this.exchangeService.ExchangeViewer.RemoveRowUpdatedHandler(OnRowUpdated);

            this.exchangeService.ExchangeManager.RemoveSelectedHandler(OnExchangeSelected);
            this.exchangeService.ExchangeManager.RemoveDeselectedHandler(OnExchangeDeselected);

            this.clock.Dispose();
            this.exchangeService.Dispose();

            base.Dispose();
        }

        private void OnMenuClick(string _, object obj)
        {
            var menu = this.exchangeService.ContextMenuService.CreateMenu();

            // Opens the menu as a separate plugin, passing the menu and its screen position as
            // parameters.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = Strings.ContextMenuPluginName(),
                Parameters = new PluginParameters(Strings.MenuParameter(), menu)
                    .Add(Strings.PositionParameter(), menu.Position)
            });
        }

        private void OnExchangeDeselected(ExchangeItem exchange)
        {
            if (this.isPopulating)
            {
                return;
            }

            // Removes every stored definition matching the deselected exchange, including
            // duplicates.
            this.selectedExchanges.RemoveAll(x => x.Matches(exchange.Info));
        }

        private void OnExchangeSelected(ExchangeItem exchange)
        {
            // Matches guards against adding the same exchange twice; this handler has no
            // isPopulating check, so selections raised during loading are also recorded.
            if (this.selectedExchanges.Any(x => x.Matches(exchange.Info)))
            {
                return;
            }

            this.selectedExchanges.Add(exchange.Info);
        }

        private void OnRowInserted(ExchangeRow exchange, int index)
        {
            // An empty target id sends the script to the document itself; the row JSON and its
            // insert index are joined by the separator string.
            this.Window.Browser.UpdateHtml(string.Empty, HtmlAction.Inner,
                $"{Strings.InsertRowScriptStart()}{JsonConvert.SerializeObject(exchange)}{Strings.IndexSeparator()}{index}{Strings.ScriptEnd()}");
        }

        private void OnExchangeContextMenu(string _, object obj)
        {
            // Browser event arguments arrive as an ExpandoObject; anything else is ignored.
            if (obj is not ExpandoObject expando)
            {
                return;
            }

            // The expando's keys are the event argument names, read here through its dictionary
            // view.
            var values = (IDictionary<string, object>)expando;

            string group = (string)values[Strings.ContextMenuKey()];
            string exchange = (string)values[Strings.ExchangeKey()];

            // The menu is built for the exchange that was right-clicked, identified by group and
            // exchange name.
            var menu = this.exchangeService.ContextMenuService.CreateMenu(group, exchange);

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = Strings.ContextMenuPluginName(),
                Parameters = new PluginParameters(Strings.MenuParameter(), menu)
                    .Add(Strings.PositionParameter(), menu.Position)
            });
        }

        private void UpdateCountdowns()
        {
            // Only exchanges with status Open get a countdown, and only if the viewer has a row
            // for them.
            for (var i = 0; i < this.exchangeService.ExchangeManager.SelectedExchanges.Count; i++)
            {
                var exchangeObject = this.exchangeService.ExchangeManager.SelectedExchanges[i];

                if (exchangeObject.Status != ExchangeStatus.Open)
                {
                    continue;
                }

                var exchangeJson = this.exchangeService.ExchangeViewer.GetRow(exchangeObject);

                if (exchangeJson == null)
                {
                    continue;
                }

                var now = this.clock.TerminalTimeZone.Now();

                // Time left is begin plus working time minus the terminal's current time of day.
                // For example, begin 09:30 and working time 6:30 with now at 14:00 gives 02:00; at
                // 16:30 the result is -00:30, which Duration turns into 00:30.
                var remaining = exchangeObject.ConvertedBeginTime + exchangeObject.WorkingTime - now.TimeOfDay;
                var time = remaining.Duration();

                this.Window.Browser.UpdateHtml(Strings.ContainerId(), HtmlAction.Inner,
                    $"{Strings.CountdownScriptStart()}{JsonConvert.SerializeObject(exchangeJson)}{Strings.CountdownSeparator()}{time.ToString(Strings.CountdownFormat())}{Strings.CountdownScriptEnd()}");
            }
        }

        private void OnRowUpdated(ExchangeRow exchange)
        {
            this.Window.Browser.UpdateHtml(string.Empty, HtmlAction.Inner,
                $"{Strings.UpdateRowScriptStart()}{JsonConvert.SerializeObject(exchange)}{Strings.ScriptEnd()}");
        }

        private void OnRowRemoved(ExchangeRow exchange)
        {
            this.Window.Browser.UpdateHtml(string.Empty, HtmlAction.Inner,
                $"{Strings.RemoveRowScriptStart()}{JsonConvert.SerializeObject(exchange)}{Strings.ScriptEnd()}");
        }

        private void OnRowAdded(ExchangeRow exchange)
        {
            this.Window.Browser.UpdateHtml(string.Empty, HtmlAction.Inner,
                $"{Strings.AddRowScriptStart()}{JsonConvert.SerializeObject(exchange)}{Strings.ScriptEnd()}");
        }

        private void OnTimeZoneChanged()
        {
            // Recomputes the exchanges for the new time zone before the table is redrawn.
            this.exchangeService.ExchangeManager.Refresh();
            this.RenderTable();
        }

        private void OnTimerTick()
        {
            // Each tick updates exchange state and then redraws the full table, not single rows.
            this.exchangeService.ExchangeManager.Update();
            this.RenderTable();
        }

        private void RenderTable()
        {
            var timeOfDay = this.clock.TerminalTimeZone.Now();
            // The table is built for the current time of day in the terminal's time zone.
            var data = this.exchangeService.ExchangeViewer.GetTable(timeOfDay.TimeOfDay);

            this.Window.Browser.UpdateHtml(Strings.ContainerId(), HtmlAction.Inner,
                $"{Strings.RenderTableScriptStart()}{JsonConvert.SerializeObject(data)}{Strings.ScriptEnd()}");
        }

        /// <summary>
        /// Keys missing from the group keep their defaults: empty strings, zero times and the
        /// default time zone. Returns null only when the group value is not a
        /// List&lt;SettingItem&gt;.
        /// </summary>
        private ExchangeDefinition? ParseExchange(SettingItemGroup group)
        {
            var name = string.Empty;
            var group_ = string.Empty;

            var beginTime = TimeSpan.Zero;
            var endTime = TimeSpan.Zero;

            TimeZone timeZone = default;

            if (group.Value is not List<SettingItem> values)
            {
                return null;
            }

            foreach (var value in values)
            {
                if (value.Name == Strings.BeginTimeKey())
                {
                    // Only the time of day is kept; the date part added by the Settings getter is
                    // dropped.
                    beginTime = ((DateTime)((value as SettingItemDateTime)!).Value).TimeOfDay;
                }
                else if (value.Name == Strings.EndTimeKey())
                {
                    endTime = ((DateTime)((value as SettingItemDateTime)!).Value).TimeOfDay;
                }
                else if (value.Name == Strings.TimeZoneKey())
                {
                    timeZone = (TimeZone)((value as SettingItemTimeZone)!).Value;
                }
                else if (value.Name == Strings.GroupKey())
                {
                    // Value is turned into text with ToString, so a non-string value is stored as
                    // its text form.
                    group_ = (value as SettingItemString)!.Value.ToString();
                }
                else if (value.Name == Strings.ExchangeKey())
                {
                    name = (value as SettingItemString)!.Value.ToString();
                }
            }

            return new ExchangeDefinition(group_, name, beginTime, endTime, timeZone);
        }

        private IList<ExchangeDefinition> ParseExchanges(SettingItemGroup group)
        {
            var exchanges = new List<ExchangeDefinition>();

            // Returns an empty list when the group holds no item list, so the setter leaves the
            // field empty.
            if (group.Value is not IList<SettingItem> groups)
            {
                return exchanges;
            }

            foreach (var item in groups)
            {
                // Only nested groups describe exchanges; other items are skipped.
                if (item is not SettingItemGroup exchange)
                {
                    continue;
                }

                var info = this.ParseExchange(exchange);
                exchanges.Add(info);
            }

            return exchanges;
        }
    }
}
