/*
 * Shows the symbols that one connection finds for a filter text, as a collapsable block of rows.
 * Populating writes the connection name and a status message, then runs the search on a
 * thread-pool task. The search disposes the old rows, builds up to 50 SymbolRowController rows and
 * clears the status. Each row's CollapsedChanged goes to OnInstrumentCollapsedChanged, which
 * collapses every other row and then raises InstrumentToggled. If the search task throws, its base
 * exception message replaces the status text.
 */
namespace SideBarPlugin.ViewControllers
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;

    internal class ConnectionInstrumentsController : CollapsableViewController
    {
        /// <summary>
        /// Caps the rows built per search: with 120 matches, only 50 rows appear.
        /// </summary>
        private const int MaxInstrumentsCount = 50;
        private const string HeaderSuffix = "header";
        private const string ConnectionNameSuffix = "connection_name";
        private const string SearchStatusSuffix = "search_status";
        private const string CollapserArrowSuffix = "collapser_arrow";
        private const string InstrumentsSuffix = "instruments";
        private const string OpenClass = "open";
        private const string NoneClass = "none";
        private ConnectionItem connection;
        private string filterName;
        private List<SymbolRowController> instrumentControllers;
        public event Action<ConnectionInstrumentsController> InstrumentToggled;

        /// <summary>
        /// Passed on unchanged to every row controller.
        /// </summary>
        private readonly IList<IPluginInfoBase> plugins;

        public ConnectionItem Connection
        {
            get => this.connection;
            private set => this.connection = value;
        }

        public string FilterName
        {
            get => this.filterName;
            set => this.filterName = value;
        }

        public List<SymbolRowController> InstrumentControllers
        {
            get => this.instrumentControllers;
            set => this.instrumentControllers = value;
        }

        public ConnectionInstrumentsController(
          IHtmlBindable bindedObject,
          ConnectionItem connection,
          string filterName,
          IList<IPluginInfoBase> plugins)
          : base(bindedObject, a.h.쒫(), (string)null)
        {
            this.Connection = connection;
            this.FilterName = filterName;
            this.InstrumentControllers = new List<SymbolRowController>();
            this.plugins = plugins;
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            // The name, the status text and a class on another child are written before the search
            // starts, so they show while the task runs.
            this.BindedObject.UpdateHtml(this.ElementId + a.h.쓳(), HtmlAction.SetInnerHtml, this.Connection.Name);
            this.BindedObject.UpdateHtml(this.ElementId + a.h.쒑(), HtmlAction.AddClass, a.h.쓢());
            this.BindedObject.UpdateHtml(this.ElementId + a.h.쓌(), HtmlAction.SetInnerHtml, loc._(a.h.쓑(), null, a.h.쒐()));
            // The search runs off the calling thread. The continuation fires only when the task
            // faults, and it writes the innermost exception's message into the status element.
            Task.Factory.StartNew(new Action(this.SearchInstruments)).ContinueWith(
                t => this.BindedObject.UpdateHtml(this.ElementId + a.h.쓌(), HtmlAction.SetInnerHtml, t.Exception.GetBaseException().Message),
                TaskContinuationOptions.OnlyOnFaulted);
        }

        private void OnInstrumentCollapsedChanged(CollapsableViewController sender)
        {
            foreach (SymbolRowController instrumentController in this.InstrumentControllers)
            {
                // The clicked row keeps the state it just toggled to, and every other row is
                // collapsed, whichever way the sender went.
                if (instrumentController != sender)
                    instrumentController.Collapsed = true;
            }
            Action<ConnectionInstrumentsController> action = this.InstrumentToggled;
            if (action == null)
                return;
            action(this);
        }

        internal void CollapseAll()
        {
            foreach (SymbolRowController instrumentController in this.InstrumentControllers)
                instrumentController.Collapsed = true;
        }

        private void SearchInstruments()
        {
            // The list is replaced rather than changed in place, so loops on the UI thread never
            // see it change while they enumerate it.
            List<SymbolRowController> oldControllers = this.InstrumentControllers;
            // Unhooking before Dispose keeps old rows from calling back into this controller.
            foreach (SymbolRowController instrumentController in oldControllers)
            {
                instrumentController.CollapsedChanged -= this.OnInstrumentCollapsedChanged;
                instrumentController.Dispose();
            }
            this.InstrumentControllers = new List<SymbolRowController>();
            // Empties the rows container so the new rows start in a blank element.
            this.BindedObject.UpdateHtml(this.ElementId + a.h.쓷(), HtmlAction.SetInnerHtml, string.Empty);
            List<Symbol> list = new List<Symbol>(this.Connection.SearchSymbols(this.FilterName));
            if (list == null || list.Count == 0)
                this.BindedObject.UpdateHtml(this.ElementId + a.h.쓌(), HtmlAction.SetInnerHtml, loc._(a.h.쓵(), null, a.h.쒐()));
            else
            {
                // The first 50 results, in the order the search returned them, are kept, and only
                // those are sorted. With 80 results the last 30 are dropped, whatever their sort
                // position.
                list = list.Take(MaxInstrumentsCount).ToList();
                list.Sort();
                foreach (Symbol symbol in list)
                {
                    SymbolRowController rowController = new SymbolRowController(this.BindedObject, symbol, this.ElementId + a.h.쓷(), this.FilterName, this.plugins);
                    // Each row is initialized, populated and hooked before it joins the list, so
                    // CollapseAll and the toggle loop only ever see fully built rows.
                    rowController.Initialize();
                    rowController.Populate();
                    rowController.CollapsedChanged += this.OnInstrumentCollapsedChanged;
                    this.InstrumentControllers = new List<SymbolRowController>(this.InstrumentControllers) { rowController };
                }
                this.BindedObject.UpdateHtml(this.ElementId + a.h.쓌(), HtmlAction.SetInnerHtml, string.Empty);
                // The class added in OnPopulate is removed only once rows exist; with no results
                // it stays.
                this.BindedObject.UpdateHtml(this.ElementId + a.h.쒑(), HtmlAction.RemoveClass, a.h.쓢());
            }
        }
    }
}
