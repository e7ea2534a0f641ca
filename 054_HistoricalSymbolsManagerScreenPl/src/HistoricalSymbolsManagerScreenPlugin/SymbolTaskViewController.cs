/*
 * Renders one history-processing task as a row with a description label, a state label and a
 * button. It subscribes to the task's state and progress events in OnInitialize and unsubscribes
 * in Dispose. Both event handlers write the same state label, so whichever fires last decides its
 * text. The button does nothing itself; it raises ButtonClicked with the task so the owning view
 * decides what to do.
 */
using System;
using App.Text;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace HistoricalSymbolsManagerScreenPlugin
{
    internal sealed class SymbolTaskViewController : TemplateViewController
    {
        public event Action<IHistoryProcessingTask> ButtonClicked;

        private IHistoryProcessingTask task;
        private readonly LabelViewController descriptionLabel;
        private readonly LabelViewController stateLabel;
        private readonly ButtonViewController button;

        public SymbolTaskViewController(IHtmlBindable bindedObject, string templateId, IHistoryProcessingTask processingTask) : base(bindedObject, templateId, null)
        {
            task = processingTask;

            // The child elements' ids are the row's ElementId plus a suffix, so they must match
            // the ids in the task template.
            descriptionLabel = new LabelViewController(BindedObject, ElementId + StringTable.description());
            stateLabel = new LabelViewController(BindedObject, ElementId + StringTable.state());
            button = new ButtonViewController(BindedObject, ElementId);
        }

        public override void Dispose()
        {
            task.TaskStateChanged -= OnTaskStateChanged;
            task.ProgressChanged -= OnProgressChanged;
            // The task is cleared after unsubscribing, so this controller keeps no reference to it
            // after disposal.
            task = null;
            button.Click -= OnButtonClick;
            button.Dispose();
            base.Dispose();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            task.TaskStateChanged += OnTaskStateChanged;
            task.ProgressChanged += OnProgressChanged;
            descriptionLabel.Initialize();
            stateLabel.Initialize();
            button.Initialize();
            button.Click += OnButtonClick;
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            descriptionLabel.Populate();
            descriptionLabel.Text = task.Description;
            stateLabel.Populate();
            button.Populate();
            // Both handlers are called by hand so the row shows the current state at once; the
            // progress call comes last, so for a processing task the label ends up as the state
            // followed by the progress.
            OnTaskStateChanged(task.TaskState);
            OnProgressChanged(task.ProgressValue);
        }

        private void OnTaskStateChanged(HistoryTaskStateEnum state)
        {
            // This overwrites any progress text; after Start, the label shows only the state until
            // the next ProgressChanged event.
            stateLabel.Text = loc._(state.GetDescription(), null, StringTable.stateContext());
            if (state == HistoryTaskStateEnum.Processing)
                stateLabel.AddClass(StringTable.processing());
            else
                stateLabel.RemoveClass(StringTable.processing());
        }

        private void OnProgressChanged(string progress)
        {
            // If localization returns null for the state's description, the label falls back to
            // the undefined text.
            var text = loc._(task.TaskState.GetDescription(), null, StringTable.stateContext()) ?? StringTable.undefined();
            // Progress is appended only while processing, so a stopped or completed task shows
            // just its state.
            if (task.TaskState == HistoryTaskStateEnum.Processing)
                text += StringTable.colon() + progress;
            stateLabel.Text = text;
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            ButtonClicked?.Invoke(task);
        }
    }
}
