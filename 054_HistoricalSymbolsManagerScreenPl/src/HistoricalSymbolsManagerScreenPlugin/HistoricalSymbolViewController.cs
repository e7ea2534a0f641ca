/*
 * Lists the history-processing tasks of the currently chosen historical symbol and lets the user
 * stop and drop them. Tasks are kept in the static HistoryTasks map, keyed by symbol Id and shared
 * across instances. Each time the symbol is assigned or Populate runs, the old task controllers
 * are disposed and a fresh SymbolTaskViewController is built for each task. A task's button
 * removes it from the map's list after a confirmation while it is still processing, then the view
 * rebuilds.
 */
using System.Collections.Generic;
using System.Linq;
using App.Text;
using HistoricalSymbolsManagerScreenPlugin;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace SymbolViews
{
    internal sealed class HistoricalSymbolViewController : ViewController
    {
        /// <summary>
        /// Shared by every instance, so a task added under a symbol Id shows up in any view that
        /// later populates for that symbol.
        /// </summary>
        public static Dictionary<string, List<IHistoryProcessingTask>> HistoryTasks = new Dictionary<string, List<IHistoryProcessingTask>>();

        public HistoricalSymbol HistoricalSymbol
        {
            get { return historicalSymbol; }
            set
            {
                // Setting the property always repopulates, even when the same symbol is assigned
                // again.
                historicalSymbol = value;
                Populate();
            }
        }

        private HistoricalSymbol historicalSymbol;
        private readonly List<ViewController> taskControllers;

        public HistoricalSymbolViewController(IHtmlBindable bindedObject, string elementId) : base(bindedObject, elementId)
        {
            taskControllers = new List<ViewController>();
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            // The container is emptied and the old controllers are disposed before new ones are
            // made, so repeated populates do not pile up duplicate rows or event handlers.
            BindedObject.UpdateHtml(ElementId, HtmlAction.InnerHtml, string.Empty);
            ClearTaskControllers();
            if (historicalSymbol != null && HistoryTasks.TryGetValue(historicalSymbol.Id, out var tasks))
            {
                foreach (var task in tasks)
                {
                    var controller = new SymbolTaskViewController(BindedObject, StringTable.symbolTaskTemplate(), task);
                    controller.Initialize();
                    controller.Populate();
                    controller.ButtonClicked += OnTaskButtonClicked;
                    taskControllers.Add(controller);
                }
            }

            // With no symbol, or no list for its Id, the "has items" class is removed, so the
            // empty state shows.
            BindedObject.UpdateHtml(StringTable.symbolTasksId(), taskControllers.Any() ? HtmlAction.SetClass : HtmlAction.RemoveClass, StringTable.hasItems());
        }

        private void OnTaskButtonClicked(IHistoryProcessingTask task)
        {
            if (historicalSymbol == null)
                return;

            if (HistoryTasks.TryGetValue(historicalSymbol.Id, out var tasks) == false)
                return;

            System.Action removeTask = () =>
            {
                task.Stop();
                // Removes the task from the same list instance found in the map, then Populate
                // rebuilds the rows without it.
                tasks.Remove(task);
                Populate();
            };

            // Only a task that is still processing needs a confirmation; any other state is
            // stopped and removed at once.
            if (task.TaskState == HistoryTaskStateEnum.Processing)
                Application.Instance.Notifications.ShowConfirmation(StringTable.stopTask(), result =>
                {
                    if (result == MessageBoxResult.Yes)
                        removeTask();
                }, null);
            else
                removeTask();
        }

        private void ClearTaskControllers()
        {
            foreach (var controller in taskControllers)
                controller.Dispose();
            taskControllers.Clear();
        }
    }
}
