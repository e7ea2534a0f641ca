/*
 * Runs a window that queues history exports to CSV files and shows their progress. The new-task
 * button sends a command that opens the "history" plugin and passes ProcessHistoryExport as a
 * callback. That callback builds a file name, a symbol data provider and a file receiver, wraps
 * them in an ImportHistoryTask, and hands it to AddTask. AddTask registers the task in the static
 * Tasks list and creates a row controller. The static list is shared by every instance of this
 * class, while each instance keeps its own rows. Task state changes call UpdateButtons, and
 * Initialize must run before Populate, Localize or Dispose, since they use the controllers it
 * creates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace HistoryExporterPlugin
{
	public sealed class HistoryExporterPlugin : Plugin, ILocalizable
	{
		/// <summary>
		/// Cap on Tasks.Count across all instances; UpdateButtons disables the new-task button once
		/// 150 tasks exist.
		/// </summary>
		private const int TaskLimit = 150;
		/// <summary>
		/// Static, so every plugin window reads and changes the same list; AddTask appends to it
		/// and RemoveTask removes from it.
		/// </summary>
		private static readonly List<ImportHistoryTask> Tasks;
		private ButtonViewController removeCompletedButton;
		private ButtonViewController openFolderButton;
		private ButtonViewController startAllButton;
		private ButtonViewController pauseAllButton;
		private ButtonViewController newTaskButton;
		private LabelViewController countTasksLabel;
		private LabelViewController statusLabel;
		private LabelViewController descriptionLabel;
		private LabelViewController providersLabel;
		private LabelViewController rangeLabel;
		private LabelViewController typeLabel;
		private LabelViewController pointsLabel;
		/// <summary>
		/// Rows for the tasks this instance added, kept in step with Tasks by AddTask and
		/// OnTaskItemRemoveRequested.
		/// </summary>
		private List<ExportTaskViewController> taskItems;

		public static PluginInfo GetInfo() => new()
		{
			Name = "History Export",
			Title = loc.key("plugin.data_management"),
			Group = PluginGroup.DataManagement,
			ShortName = "My Account",
			WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
			{
				CachingBehavior = CachingBehavior.AlwaysCached,
				HeaderVisible = true
			},
			CustomProperties = new Dictionary<string, object>
			{
				{ "SupportMultipleInstances", true }
			}
		};

		static HistoryExporterPlugin()
		{
			Tasks = new List<ImportHistoryTask>();
		}
		
		public override Size DefaultSize => new(488, 455);

		/// <summary>
		/// Each controller is bound to an element id in Window.Browser and initialized before its
		/// Click handler is attached. UpdateTaskListVisibility runs at the end because the shared
		/// Tasks list may already hold tasks added by another window.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			taskItems = new List<ExportTaskViewController>();
			removeCompletedButton = new ButtonViewController(Window.Browser, "pExportButtonRemoveCompletedTask");
			removeCompletedButton.Initialize();
			removeCompletedButton.Click += OnRemoveCompletedClick;
			openFolderButton = new ButtonViewController(Window.Browser, "pExportButtonCheckFolder");
			openFolderButton.Initialize();
			openFolderButton.Click += OnOpenFolderClick;
			startAllButton = new ButtonViewController(Window.Browser, "pExportPlayAll");
			startAllButton.Initialize();
			startAllButton.Click += OnPlayAllClick;
			pauseAllButton = new ButtonViewController(Window.Browser, "pExportPauseAll");
			pauseAllButton.Initialize();
			pauseAllButton.Click += OnPauseAllClick;
			countTasksLabel = new LabelViewController(Window.Browser, "pExportCountTasks");
			countTasksLabel.Initialize();
			newTaskButton = new ButtonViewController(Window.Browser, "pExportButtonNewTask");
			newTaskButton.Initialize();
			newTaskButton.Click += OnOpenNewTaskClick;
			statusLabel = new LabelViewController(Window.Browser, "pExportStatus");
			statusLabel.Initialize();
			descriptionLabel = new LabelViewController(Window.Browser, "pExportDescription");
			descriptionLabel.Initialize();
			providersLabel = new LabelViewController(Window.Browser, "pExportProviders");
			providersLabel.Initialize();
			rangeLabel = new LabelViewController(Window.Browser, "pExportRange");
			rangeLabel.Initialize();
			typeLabel = new LabelViewController(Window.Browser, "pExportType");
			typeLabel.Initialize();
			pointsLabel = new LabelViewController(Window.Browser, "pExportPoints");
			pointsLabel.Initialize();
			UpdateTaskListVisibility();
			Localize();
		}

		/// <summary>
		/// Refreshes every controller and task row, then recomputes button states from the current
		/// task states.
		/// </summary>
		public override void Populate(PluginParameters? args = null)
		{
			base.Populate(args);
			removeCompletedButton.Populate();
			startAllButton.Populate();
			pauseAllButton.Populate();
			countTasksLabel.Populate();
			newTaskButton.Populate();
			statusLabel.Populate();
			descriptionLabel.Populate();
			providersLabel.Populate();
			rangeLabel.Populate();
			typeLabel.Populate();
			pointsLabel.Populate();
			taskItems.ForEach(x => x.Populate());
			UpdateButtons();
		}
		
		/// <summary>
		/// Handlers are detached before each controller is disposed, and rows are unhooked from
		/// Removed so a disposed row no longer calls back into this instance.
		/// </summary>
		public override void Dispose()
		{
			removeCompletedButton.Click -= OnRemoveCompletedClick;
			removeCompletedButton.Dispose();
			openFolderButton.Click -= OnOpenFolderClick;
			openFolderButton.Dispose();
			startAllButton.Click -= OnPlayAllClick;
			startAllButton.Dispose();
			pauseAllButton.Click -= OnPauseAllClick;
			pauseAllButton.Dispose();
			countTasksLabel.Dispose();
			newTaskButton.Click -= OnOpenNewTaskClick;
			newTaskButton.Dispose();
			foreach (var item in taskItems)
			{
				item.Removed -= OnTaskItemRemoveRequested;
				item.Dispose();
			}
			base.Dispose();
		}

		/// <summary>
		/// All strings come from the plugin.data_management context; rows localize themselves
		/// before the title is updated.
		/// </summary>
		public override void Localize()
		{
			base.Localize();
			removeCompletedButton.Text = loc._("plugin.exportdata.remove_completed", null, "plugin.data_management");
			removeCompletedButton.Tooltip = loc._("plugin.exportdata.remove_completed_tooltip", null, "plugin.data_management");
			openFolderButton.Text = loc._("plugin.exportdata.open_folder", null, "plugin.data_management");
			openFolderButton.Tooltip = loc._("plugin.exportdata.open_folder_tooltip", null, "plugin.data_management");
			startAllButton.Text = loc._("plugin.exportdata.start_all", null, "plugin.data_management");
			startAllButton.Tooltip = loc._("plugin.exportdata.start_all_tooltip", null, "plugin.data_management");
			pauseAllButton.Text = loc._("plugin.exportdata.pause_all", null, "plugin.data_management");
			pauseAllButton.Tooltip = loc._("plugin.exportdata.pause_all_tooltip", null, "plugin.data_management");
			newTaskButton.Text = loc._("plugin.exportdata.new_download", null, "plugin.data_management");
			statusLabel.Text = loc._("plugin.exportdata.status", null, "plugin.data_management");
			descriptionLabel.Text = loc._("plugin.exportdata.description", null, "plugin.data_management");
			providersLabel.Text = loc._("plugin.exportdata.data_provider", null, "plugin.data_management");
			rangeLabel.Text = loc._("plugin.exportdata.history_range", null, "plugin.data_management");
			typeLabel.Text = loc._("plugin.exportdata.history_type", null, "plugin.data_management");
			pointsLabel.Text = loc._("plugin.exportdata.progress", null, "plugin.data_management");
			taskItems.ForEach(x => x.Localize());
			UpdateTitle();
		}

		/// <summary>
		/// Any state change of a task added by this instance recomputes button enablement and the
		/// ended:total counter.
		/// </summary>
		private void OnTaskStateChanged(HistoryTaskStateEnum state) => UpdateButtons();

		private void OnOpenNewTaskClick(object? sender, EventArgs e) => OpenHistoryRequest();

		private void OnRemoveCompletedClick(object? sender, EventArgs e)
		{
			// ToList takes a snapshot because OnTaskItemRemoveRequested removes items from
			// taskItems, and changing a List while enumerating it throws
			// InvalidOperationException.
			foreach (var item in taskItems.Where(static item => item.HistoryTask.TaskState == HistoryTaskStateEnum.Ended).ToList())
			{
				// The row's HTML element is deleted first; the handler then removes and disposes
				// the task and its controller.
				Window.Browser.UpdateHtml(item.ElementId, HtmlAction.Delete, string.Empty);
				OnTaskItemRemoveRequested(item);
			}
		}

		private void OnOpenFolderClick(object? sender, EventArgs e)
		{
			Process.Start("explorer.exe", FilesHelper.HistoryExportDefaultFolderPath);
		}

		private void OnPlayAllClick(object? sender, EventArgs e)
		{
			// Acts on the shared list, so it also starts tasks shown in other windows.
			Tasks.ForEach(static task => task.Start());
		}

		private void OnPauseAllClick(object? sender, EventArgs e)
		{
			Tasks.ForEach(static task => task.Stop());
		}

		/// <summary>
		/// RemoveTask disposes the task and refreshes the view; the row is then dropped, unhooked
		/// and disposed. UpdateButtons runs again after the row list has changed.
		/// </summary>
		private void OnTaskItemRemoveRequested(ExportTaskViewController item)
		{
			RemoveTask(item.HistoryTask);
			taskItems.Remove(item);
			item.Removed -= OnTaskItemRemoveRequested;
			item.Dispose();
			UpdateButtons();
		}

		/// <summary>
		/// Opens the history plugin preset to one-minute Last bars, offers only tick and time
		/// aggregations, and hides the aggregation selector. The export callback is passed as
		/// HistoryExportProcessor, so the history plugin reports the chosen parameters back through
		/// ProcessHistoryExport.
		/// </summary>
		private void OpenHistoryRequest()
		{
			var application = Application.Instance;
			var command = new ApplicationCommandOpenPlugin
			{
				Name = "history",
				Marker = ID,
				Parameters = new PluginParameters()
					.Add("RequestParameters", new HistoryRequestParameters
					{
						Aggregation = new HistoryAggregationTime(Period.MIN1, HistoryType.Last)
					})
					.Add("AvailableAggregationTypes", new[]
					{
						typeof(HistoryAggregationTick).FullName,
						typeof(HistoryAggregationTime).FullName
					})
					.Add("HideAggregationSelector", true)
					.Add("HistoryExportProcessor", new Action<HistoryRequestParameters>(ProcessHistoryExport))
			};
			application.SendCommand(command);
		}

		/// <summary>
		/// Shows either the task list or the empty placeholder, depending on whether the shared
		/// list holds any task.
		/// </summary>
		private void UpdateTaskListVisibility()
		{
			if (Tasks.Any())
			{
				Window.Browser.UpdateHtml("pExportListTasks", HtmlAction.Show);
				Window.Browser.UpdateHtml("pExportListNoTasks", HtmlAction.Hide);
			}
			else
			{
				Window.Browser.UpdateHtml("pExportListTasks", HtmlAction.Hide);
				Window.Browser.UpdateHtml("pExportListNoTasks", HtmlAction.Show);
			}
		}

		/// <summary>
		/// Example: with 5 tasks, 2 Ended and 1 Running, pause is enabled and remove-completed is
		/// enabled. Start is enabled only if some task is in the Pauses state, and the label reads
		/// "2:5". With no tasks the counter is hidden.
		/// </summary>
		private void UpdateButtons()
		{
			pauseAllButton.Enabled = Tasks.Any(static task => task.TaskState == HistoryTaskStateEnum.Running);
			startAllButton.Enabled = Tasks.Any(static task => task.TaskState == HistoryTaskStateEnum.Pauses);
			removeCompletedButton.Enabled = Tasks.Any(static task => task.TaskState == HistoryTaskStateEnum.Ended);
			newTaskButton.Enabled = Tasks.Count < TaskLimit;
			int taskCount = Tasks.Count;
			if (taskCount > 0)
			{
				countTasksLabel.Visible = true;
				int endedCount = Tasks.Count(static task => task.TaskState == HistoryTaskStateEnum.Ended);
				countTasksLabel.Text = $"{endedCount}:{taskCount}";
			}
			else
			{
				countTasksLabel.Visible = false;
			}
			Window.Browser.UpdateHtml("pExportExpandEndedTaskBlock", Tasks.Any(static task => task.TaskState == HistoryTaskStateEnum.Ended) ? HtmlAction.Show : HtmlAction.Hide);
		}

		/// <summary>
		/// The task is subscribed before its row is created, so state changes update the buttons
		/// from the start. The row is placed in the "pExportListTasks" container. AddTask does not
		/// call Start on the task.
		/// </summary>
		private void AddTask(ImportHistoryTask task)
		{
			Tasks.Add(task);
			task.TaskStateChanged += OnTaskStateChanged;
			var item = new ExportTaskViewController(Window.Browser, task, "pExportListTasks");
			item.Initialize();
			item.Populate();
			item.Removed += OnTaskItemRemoveRequested;
			taskItems.Add(item);
			UpdateButtons();
			UpdateTaskListVisibility();
		}
		
		/// <summary>
		/// Disposes the task itself; removing and disposing its row controller is left to the
		/// caller.
		/// </summary>
		private void RemoveTask(ImportHistoryTask task)
		{
			Tasks.Remove(task);
			task.TaskStateChanged -= OnTaskStateChanged;
			task.Dispose();
			UpdateButtons();
			UpdateTaskListVisibility();
		}

		/// <summary>
		/// Selects the item type the receiver writes. Tick aggregation with Last gives
		/// HistoryItemLast, and with BidAsk gives HistoryItemTick; any other tick history type
		/// throws. Tick-bar and time aggregations both give HistoryItemBar, and any other
		/// aggregation throws.
		/// </summary>
		private void ProcessHistoryExport(HistoryRequestParameters parameters)
		{
			Type t = parameters.Aggregation switch
			{
				HistoryAggregationTick aggregationTick => aggregationTick.HistoryType switch
				{
					HistoryType.Last => typeof(HistoryItemLast),
					HistoryType.BidAsk => typeof(HistoryItemTick),
					_ => throw new Exception($"Requested history type not allowed: {aggregationTick.HistoryType}")
				},
				HistoryAggregationTickBars => typeof(HistoryItemBar),
				HistoryAggregationTime => typeof(HistoryItemBar),
				_ => throw new Exception("Not supported HistoryAggregation type: " + parameters.Aggregation.Name)
			};
			// Holds the symbol, connection, aggregation and from/to times in the selected time
			// zone. It serves both as the task description and as the base of the file name.
			var text = $"{parameters?.Symbol?.Name}[{parameters!.Symbol!.Connection.Name}] {parameters.Aggregation.Name} {parameters.Aggregation}] {parameters.FromTime.ToSelectedTimeZone().ToString(CultureInfo.CurrentUICulture)} - {parameters.ToTime.ToSelectedTimeZone().ToString(CultureInfo.CurrentUICulture)}";
			var invalidFileNameChars = Path.GetInvalidFileNameChars();
			// Colons are turned into dots, so a time such as 10:30:00 becomes 10.30.00, and any
			// remaining characters not allowed in file names are dropped. The GUID keeps two
			// identical requests from writing the same file.
			string fileName = new([.. $"{text}.{Guid.NewGuid()}.csv".Replace(":", ".").Where(x => !invalidFileNameChars.Contains(x))]);
			var historyDataSymbolProvider = new HistoryDataSymbolProvider(parameters.Symbol, parameters);
			// The file goes to the default export folder, which is the folder the open-folder
			// button shows in Explorer; t fixes the record format.
			var dataReceiver = new HistoryFileReceiver(Path.Combine(FilesHelper.HistoryExportDefaultFolderPath, fileName), t);
			var task = new ImportHistoryTask(historyDataSymbolProvider, dataReceiver)
			{
				Description = text
			};
			AddTask(task);
		}
	}
}
