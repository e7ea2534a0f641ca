/*
 * Shows one import-history task as a row of labels and buttons in an HTML-bound view. The
 * constructor derives every child element id from this row's ElementId. The overridden lifecycle
 * methods pass each step on to the children, and populating applies the task's current state
 * straight away. Task state and progress events then update the state label, the start and cancel
 * buttons, and a progress element. Removal asks for confirmation first, then deletes the row's
 * HTML and raises Removed.
 */
using System;
using Resources;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;



namespace HistoryExporterPlugin
{
	internal sealed class ExportTaskViewController : TemplateViewController
	{
		private const string TaskElementName = "exportTask";

		/// <summary>
		/// The task this row displays and starts; its TaskStateChanged and ProgressChanged events
		/// drive the label and button updates.
		/// </summary>
		public readonly ImportHistoryTask HistoryTask;

		private readonly LabelViewController descriptionLabel;

		private readonly LabelViewController stateLabel;

		private readonly ButtonViewController settingsButton;

		private readonly ButtonViewController duplicateButton;

		private readonly ButtonViewController startButton;

		private readonly ButtonViewController cancelButton;

		private readonly ButtonViewController removeButton;

		/// <summary>
		/// The progress element has no child controller; OnTaskStateChanged shows or hides it
		/// directly through BindedObject.UpdateHtml.
		/// </summary>
		private readonly string progressElementId;

		/// <summary>
		/// Raised only after the user confirms removal and the row's HTML has been deleted; the
		/// handler receives this controller.
		/// </summary>
		public event Action<ExportTaskViewController> Removed;

		public ExportTaskViewController(IHtmlBindable bindedObject, ImportHistoryTask task, string elementId = null)
			: base(bindedObject, ResourceKeys.쒴(), elementId)
		{
			HistoryTask = task;
			// Each child id is this row's ElementId plus a fixed suffix, so rows on the same bound
			// object get distinct child ids only if their own ElementIds differ.
			descriptionLabel = new LabelViewController(base.BindedObject, base.ElementId + ResourceKeys.쒸());
			stateLabel = new LabelViewController(base.BindedObject, base.ElementId + ResourceKeys.쒋());
			settingsButton = new ButtonViewController(base.BindedObject, base.ElementId + ResourceKeys.쒆());
			duplicateButton = new ButtonViewController(base.BindedObject, base.ElementId + ResourceKeys.쒱());
			startButton = new ButtonViewController(base.BindedObject, base.ElementId + ResourceKeys.쓩());
			cancelButton = new ButtonViewController(base.BindedObject, base.ElementId + ResourceKeys.쒅());
			removeButton = new ButtonViewController(base.BindedObject, base.ElementId + ResourceKeys.쓭());
			progressElementId = base.ElementId + ResourceKeys.쒖();
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();
			descriptionLabel.Initialize();
			stateLabel.Initialize();
			settingsButton.Initialize();
			// Settings and duplicate are hidden after initialization, and nothing in this class
			// makes them visible again.
			settingsButton.Visible = false;
			duplicateButton.Initialize();
			duplicateButton.Visible = false;
			startButton.Initialize();
			cancelButton.Initialize();
			removeButton.Initialize();
		}

		protected override void OnPopulate()
		{
			base.OnPopulate();
			descriptionLabel.Populate();
			// The description is set once here and is not refreshed when the task changes.
			descriptionLabel.Text = HistoryTask.Description;
			stateLabel.Populate();
			settingsButton.Populate();
			duplicateButton.Populate();
			startButton.Populate();
			cancelButton.Populate();
			removeButton.Populate();
			// Applying the current state here makes the buttons and progress element match a task
			// that is already Running or Done when the view populates.
			OnTaskStateChanged(HistoryTask.TaskState);
		}

		protected override void SubscribeEvents()
		{
			base.SubscribeEvents();
			settingsButton.Click += OnSettingsClick;
			duplicateButton.Click += OnDuplicateClick;
			startButton.Click += OnStartClick;
			cancelButton.Click += OnCancelClick;
			removeButton.Click += OnRemoveClick;
			HistoryTask.TaskStateChanged += OnTaskStateChanged;
			HistoryTask.ProgressChanged += OnProgressChanged;
		}

		protected override void UnsubscribeEvents()
		{
			// Detaches in the reverse order of SubscribeEvents: task events first, then button
			// clicks, then the base class.
			HistoryTask.TaskStateChanged -= OnTaskStateChanged;
			HistoryTask.ProgressChanged -= OnProgressChanged;
			settingsButton.Click -= OnSettingsClick;
			duplicateButton.Click -= OnDuplicateClick;
			startButton.Click -= OnStartClick;
			cancelButton.Click -= OnCancelClick;
			removeButton.Click -= OnRemoveClick;
			base.UnsubscribeEvents();
		}

		public override void Dispose()
		{
			descriptionLabel.Dispose();
			settingsButton.Dispose();
			duplicateButton.Dispose();
			removeButton.Dispose();
			base.Dispose();
		}

		public override void Localize()
		{
			base.Localize();
			// Each tooltip text is looked up through loc._ with the same third argument, so all
			// five come from the same localization context.
			settingsButton.Tooltip = loc._(ResourceKeys.쓶(), null, ResourceKeys.쓂());
			duplicateButton.Tooltip = loc._(ResourceKeys.쒍(), null, ResourceKeys.쓂());
			startButton.Tooltip = loc._(ResourceKeys.쒽(), null, ResourceKeys.쓂());
			cancelButton.Tooltip = loc._(ResourceKeys.쓨(), null, ResourceKeys.쓂());
			removeButton.Tooltip = loc._(ResourceKeys.쒎(), null, ResourceKeys.쓂());
		}

		private void OnSettingsClick(object sender, EventArgs e)
		{
		}

		private void OnDuplicateClick(object sender, EventArgs e)
		{
		}

		private void OnCancelClick(object sender, EventArgs e)
		{
		}

		private void OnStartClick(object sender, EventArgs e)
		{
			HistoryTask.Start();
		}

		private void OnRemoveClick(object sender, EventArgs e)
		{
			// Nothing is removed here; the Yes/No box is anchored to this row's ElementId and
			// passes the user's answer to OnRemoveConfirmed.
			Application.Instance.Notifications.ShowMessageBox(new MessageBoxParameters
			{
				Buttons = MessageBoxButton.YesNo,
				Message = loc._(ResourceKeys.쓔(), null, ResourceKeys.쓂()),
				Callback = OnRemoveConfirmed
			}, base.ElementId);
		}

		private void OnProgressChanged(string progress)
		{
			// Rebuilds the text from the localized state description and falls back to a fixed
			// resource string when loc._ returns null.
			string text = loc._(HistoryTask.TaskState.GetDescription(), null, ResourceKeys.쓂()) ?? ResourceKeys.쓓();
			if (HistoryTask.TaskState == HistoryTaskStateEnum.Running)
			{
				// Progress is appended only while Running, so a progress event arriving in any
				// other state shows the state text alone.
				text = text + ResourceKeys.쓫() + progress;
			}
			stateLabel.Text = text;
		}

		private void OnTaskStateChanged(HistoryTaskStateEnum state)
		{
			// This sets the raw description; the next progress event replaces it with the
			// localized form.
			stateLabel.Text = state.GetDescription();
			// Ready enables settings, shows start and hides progress. Running disables settings,
			// hides start and shows progress. Done hides everything. Any other state leaves the
			// controls as they were.
			switch (state)
			{
			case HistoryTaskStateEnum.Ready:
				settingsButton.Enabled = true;
				startButton.Visible = true;
				cancelButton.Visible = false;
				base.BindedObject.UpdateHtml(progressElementId, HtmlAction.Hide, ResourceKeys.쓌());
				break;
			case HistoryTaskStateEnum.Running:
				settingsButton.Enabled = false;
				startButton.Visible = false;
				cancelButton.Visible = false;
				base.BindedObject.UpdateHtml(progressElementId, HtmlAction.Show, ResourceKeys.쓌());
				break;
			case HistoryTaskStateEnum.Done:
				settingsButton.Enabled = false;
				startButton.Visible = false;
				cancelButton.Visible = false;
				base.BindedObject.UpdateHtml(progressElementId, HtmlAction.Hide, ResourceKeys.쓌());
				break;
			}
		}

		private void OnRemoveConfirmed(MessageBoxResult result)
		{
			// Any answer other than Yes leaves the row in place.
			if (result == MessageBoxResult.Yes)
			{
				// The row's element is deleted before Removed is raised, so listeners get a
				// controller whose HTML is already gone.
				base.BindedObject.UpdateHtml(base.ElementId, HtmlAction.Delete, string.Empty);
				Removed(this);
			}
		}
	}
}
