/*
 * Gives the exchange-times engine's events and methods the names the panel uses. Each is an
 * extension method that forwards to a single member and adds nothing else. Handlers are attached
 * and detached in pairs. A Remove call detaches only a delegate equal to one that was added, so
 * callers must pass the same method group or stored delegate to both calls.
 */
using System;
using TradingPlatform.PresentationLayer.Plugins;

namespace ExchangeTimesCore
{
    /// <summary>
    /// The names that the panel calls its exchange service, clock, viewer, manager and menu service by, joined to the
    /// engine's members that do that work (this folder).
    /// </summary>
    internal static class PanelNames
    {
        // An exchange is the same exchange when its group and name are.
        internal static bool Matches(this ExchangeDefinition exchange, ExchangeDefinition other) => exchange.IsSameExchange(other);

        // The clock (PluginControllerService) and its one-second timer.
        internal static void AddTimeZoneChangedHandler(this PluginControllerService clock, Action handler) => clock.TimeZoneChanged += handler;

        /// <summary>
        /// Detaching a delegate that was never attached leaves the event unchanged.
        /// </summary>
        internal static void RemoveTimeZoneChangedHandler(this PluginControllerService clock, Action handler) => clock.TimeZoneChanged -= handler;

        /// <summary>
        /// Tick handlers and countdown handlers hang on two different events of the same timer.
        /// </summary>
        internal static void AddTickHandler(this NotificationTimer timer, Action handler) => timer.Tick += handler;

        internal static void RemoveTickHandler(this NotificationTimer timer, Action handler) => timer.Tick -= handler;

        /// <summary>
        /// Countdown handlers attach to MinuteChanged, not to Tick.
        /// </summary>
        internal static void AddCountdownHandler(this NotificationTimer timer, Action handler) => timer.MinuteChanged += handler;

        /// <summary>
        /// Now is whatever GetCurrentTime returns for the tracker.
        /// </summary>
        internal static DateTime Now(this TerminalTimeZoneTracker timeZone) => timeZone.GetCurrentTime();

        // The service: a new population starts from an empty viewer, so each selected exchange's row is added again.
        internal static void Populate(this ExchangesService service) => service.ExchangeViewer.Clear();

        /// <summary>
        /// Both lists go to SetExchanges unchanged: the selected exchanges first, then the full
        /// repository.
        /// </summary>
        internal static void LoadExchanges(this ExchangesService service, System.Collections.Generic.List<ExchangeDefinition> selected, System.Collections.Generic.List<ExchangeDefinition> repository)
            => service.SetExchanges(selected, repository);

        // The rows the page shows.
        internal static void AddRowAddedHandler(this ExchangeViewer viewer, Action<ExchangeRow> handler) => viewer.ExchangeAdded += handler;

        internal static void RemoveRowAddedHandler(this ExchangeViewer viewer, Action<ExchangeRow> handler) => viewer.ExchangeAdded -= handler;

        internal static void AddRowRemovedHandler(this ExchangeViewer viewer, Action<ExchangeRow> handler) => viewer.ExchangeRemoved += handler;

        internal static void RemoveRowRemovedHandler(this ExchangeViewer viewer, Action<ExchangeRow> handler) => viewer.ExchangeRemoved -= handler;

        internal static void AddRowUpdatedHandler(this ExchangeViewer viewer, Action<ExchangeRow> handler) => viewer.ExchangeUpdated += handler;

        internal static void RemoveRowUpdatedHandler(this ExchangeViewer viewer, Action<ExchangeRow> handler) => viewer.ExchangeUpdated -= handler;

        /// <summary>
        /// This one attaches to ExchangeValueChanged, whose handler gets an int along with the row.
        /// </summary>
        internal static void AddRowInsertedHandler(this ExchangeViewer viewer, Action<ExchangeRow, int> handler) => viewer.ExchangeValueChanged += handler;

        /// <summary>
        /// GetRow returns what Find returns for the item and does no lookup of its own.
        /// </summary>
        internal static ExchangeRow GetRow(this ExchangeViewer viewer, ExchangeItem exchange) => viewer.Find(exchange);

        /// <summary>
        /// GetTable passes the time of day to GetCurrentTime and returns its CurrentTimeInfo.
        /// </summary>
        internal static CurrentTimeInfo GetTable(this ExchangeViewer viewer, TimeSpan timeOfDay) => viewer.GetCurrentTime(timeOfDay);

        // The selection.
        internal static void AddSelectedHandler(this ExchangeTimesViewModel manager, Action<ExchangeItem> handler) => manager.Added += handler;

        internal static void RemoveSelectedHandler(this ExchangeTimesViewModel manager, Action<ExchangeItem> handler) => manager.Added -= handler;

        internal static void AddDeselectedHandler(this ExchangeTimesViewModel manager, Action<ExchangeItem> handler) => manager.Removed += handler;

        internal static void RemoveDeselectedHandler(this ExchangeTimesViewModel manager, Action<ExchangeItem> handler) => manager.Removed -= handler;

        /// <summary>
        /// On the view model, Refresh maps to RecalculateSelected and Update maps to
        /// UpdateStatuses. Both share their names with the menu helper's methods and are told apart
        /// only by the receiver type.
        /// </summary>
        internal static void Refresh(this ExchangeTimesViewModel manager) => manager.RecalculateSelected();

        internal static void Update(this ExchangeTimesViewModel manager) => manager.UpdateStatuses();

        // The context menus.
        internal static void Refresh(this ExchangeTimesPanel.ExchangeTimesMenuHelper menu) => menu.UpdateLocalization();

        /// <summary>
        /// The menu helper's Refresh overload above calls UpdateLocalization. This overload builds
        /// a menu without group or name.
        /// </summary>
        internal static NativeContextMenu CreateMenu(this ExchangeTimesPanel.ExchangeTimesMenuHelper menu) => menu.CreateContextMenu();

        /// <summary>
        /// Group and name are passed through to CreateContextMenu unchanged.
        /// </summary>
        internal static NativeContextMenu CreateMenu(this ExchangeTimesPanel.ExchangeTimesMenuHelper menu, string group, string name) => menu.CreateContextMenu(group, name);
    }
}
