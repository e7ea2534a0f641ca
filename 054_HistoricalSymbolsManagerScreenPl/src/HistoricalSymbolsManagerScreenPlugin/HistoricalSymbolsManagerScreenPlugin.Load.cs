using System;
using System.Linq;
using TradingPlatform.PresentationLayer.Plugins;

namespace HistoricalSymbolsManagerScreenPlugin
{
    /// <summary>
    /// The other part of the manager, which its table's menu calls: "Load" loads the history of the one row selected
    /// (its aggregation over its range) as a task of the selected symbol, as Reload does without asking first.
    /// </summary>
    public sealed partial class HistoricalSymbolsManagerScreenPlugin
    {
        private void mihLoad_Action(NativeMenuItem sender)
        {
            var symbol = SelectedHistoricalSymbol;
            if (symbol == null || table.SelectedItems.Count != 1 || !(table.SelectedItems.First() is HistoryDescriptionItem item))
                return;

            var task = new HistoryRangeTask(symbol, item.Aggregation, item.Interval);
            AddHistoryProcessingTask(symbol, task);
            task.TaskStateChanged += Provider_TaskStateChanged;
            task.Start();
        }
    }
}
