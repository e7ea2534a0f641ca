/*
 * Runs a standalone, non-resizable, single-instance popup window that lists workspaces and offers
 * load, bars, rename, save-as and close-all actions. Populate rebuilds the whole view from plugin
 * parameters. It disposes the old row controllers, clears "WSBody", binds fresh label controllers
 * and creates one WorkspaceViewController per workspace, sorted by name length and then by name.
 * Each user action becomes an Application command, and the window closes. Localize reads controls
 * that Populate creates, so it expects Populate to have run with non-null parameters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using WorkspaceManager.Controls;
using WorkspaceManagerPlugin.ViewControllers;

namespace WorkspaceManager
{
	public class WorkspaceManagerPlugin : Plugin
	{
		/// <summary>
		/// Holds the row controllers this plugin subscribes to. CleanUp unhooks and disposes them
		/// before each rebuild and on Dispose.
		/// </summary>
		private IList<WorkspaceViewController> WorkspaceControllers { get; set; }
		private LabelViewController loadItem;
		private ClickableLabelViewController lockAllBarsItem;
		private ClickableLabelViewController renameItem;
		private ClickableLabelViewController saveAsItem;
		private ClickableLabelViewController closeAllItem;
		private Point clickedPoceltion;
		private string loadTooltip;
		private const string separator = "separator";
		private const string none = "none";
		private const string wsTemplate = "Workspace";
		/// <summary>
		/// Populate replaces this list with the sorted parameter list. GetAcceptableWorkspaceName
		/// also reads it.
		/// </summary>
		private IList<WorkspaceManagerItem> WorkspaceList;
		private bool lockAllBarsHidden;
		public static PluginInfo GetInfo()
		{
			return new PluginInfo
			{
				Name = "Workspace Manager",
				WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
				{
					CachingBehavior = CachingBehavior.Singletone,
					PluginType = PluginType.Window,
					WindowBehavior = NativeWindowBehavior.Standalone,
					AllowsTransparency = true,
					ResizeMode = NativeResizeMode.NoResize,
					WindowDefaultPositionType = NativeWindowDefaultPositionType.ScreenCenter,
					WindowDefaultSizeType = NativeWindowDefaultSizeType.AutoSize,
					ShowInTaskbar = false
				}
			};
		}

		public override Size DefaultSize => new Size(216, 446);

		public WorkspaceManagerPlugin()
		{
			WorkspaceControllers = new List<WorkspaceViewController>();
			WorkspaceList = new List<WorkspaceManagerItem>();
		}
		/// <summary>
		/// A null parameters object returns at once and leaves the view untouched. Keys read are
		/// "lockAllBarsHidden", "closeAllinvisible", "SelectedWorkspaceName", "workspaces" and
		/// "posAfterModeChange". Each key that is absent or of the wrong type falls back to a
		/// default.
		/// </summary>
		public override void Populate(PluginParameters parameters = null)
		{
			if (parameters == null)
				return;

			base.Populate(parameters);
			Initialize();
			// The flag is false unless the parameter holds a boxed true.
			lockAllBarsHidden = parameters?.GetParam("lockAllBarsHidden") is bool b && b;
			InitializeLockAllBarsbutton(lockAllBarsHidden);

			InitializeRenameButton();
			InitializeSaveAsButton();
			InitializeCloseAllButton();
			// The parameter's bool becomes Visible as it stands. An absent or non-bool value
			// leaves the item visible.
			closeAllItem.Visible = parameters?.GetParam("closeAllinvisible") is bool visible ? visible : true;

			// Disposes the rows from an earlier Populate and empties their container, so running
			// Populate again does not duplicate rows.
			CleanUp();
			Window.Browser.UpdateHtml(
				"WSBody",
				HtmlAction.InnerHtml,
				string.Empty);

			// Initialize has already set loadItem's text from the previous loadTooltip, so a new
			// name here appears only after Localize.
			if (parameters?.GetParam("SelectedWorkspaceName") is string name)
			{
				loadTooltip = name;
			}

			WorkspaceList = new List<WorkspaceManagerItem>();

			// A "workspaces" value of any other type leaves the empty list, and no rows are built.
			if (parameters?.GetParam("workspaces") is IList<WorkspaceManagerItem> wsList)
			{
				WorkspaceList = wsList;
			}

			// Shorter names come first. For example, "Workspace2", "WS10" and "Main" (lengths 10,
			// 4, 4) sort to "Main", "WS10", "Workspace2".
			WorkspaceList = WorkspaceList
				.OrderBy(item => item.Text.Length)
				.ThenBy(item => item.Text)
				.ToList();


			foreach (var item in WorkspaceList)
			{
				// Each row's template depends on IsActive, so the active workspace uses the
				// checked template.
				var viewController = new WorkspaceViewController(Window.Browser,
					item.IsActive ?
					"checkbox-checked" :
					"checkbox-not-checked",
					item);

				viewController.WorkspaceSelected += OnWorkspaceSelected;
				viewController.WorkspaceRemoveRequested += OnWorkspaceRemoveRequested;
				viewController.Initialize();
				viewController.Populate();

				WorkspaceControllers.Add(viewController);
			}

			Window.Browser.UpdateHtml(
					"loadBody",
					HtmlAction.Append,
					"<li class = 'list-item'>loadItem</li >");
			if (parameters?.GetParam("posAfterModeChange") is Point point)
			{
				clickedPoceltion = point;
			}
			base.Populate(parameters);
		}

		/// <summary>
		/// Only the row controllers are detached and disposed here, before the base disposal.
		/// </summary>
		public override void Dispose()
		{
			CleanUp();
			base.Dispose();
		}

		/// <summary>
		/// loadItem and the rows are null-checked. The three button labels are dereferenced
		/// directly.
		/// </summary>
		public override void Localize()
		{
			base.Localize();
			if (loadItem != null)
			{
				loadItem.Text = loc._(loadTooltip);
			}
			if (WorkspaceControllers != null)
			{
				foreach (var controller in WorkspaceControllers)
				{
					controller.Localize();
				}
			}
			UpdateAllBarsButtonText(lockAllBarsHidden);
			closeAllItem.Text = loc._("Close all");
			renameItem.Text = loc._("Rename");
			saveAsItem.Text = loc._("Save as");
		}

		/// <summary>
		/// Closes the window first and then asks the application to remove the workspace by Id.
		/// </summary>
		private void OnWorkspaceRemoveRequested(WorkspaceManagerItem item)
		{
			Window.Close();

			Application.Instance.SendCommand(new ApplicationCommandRemoveWorkspace { WorkspaceId = item.Id });
		}
		/// <summary>
		/// Sends the switch command first and then closes; the removal handler above does the
		/// reverse.
		/// </summary>
		private void OnWorkspaceSelected(WorkspaceManagerItem item)
		{
			Application.Instance.SendCommand(new ApplicationCommandSetWorkspace { WorkspaceId = item.Id });
			Window.Close();
		}
		private void CleanUp()
		{
			foreach (var item in WorkspaceControllers)
			{
				item.WorkspaceSelected -= OnWorkspaceSelected;
				item.WorkspaceRemoveRequested -= OnWorkspaceRemoveRequested;
				item.Dispose();
			}
			WorkspaceControllers.Clear();
		}

		/// <summary>
		/// Disposes any earlier loadItem, so repeated Populate calls replace the binding instead of
		/// stacking a second one.
		/// </summary>
		private void Initialize()
		{
			if (loadItem != null)
			{
				loadItem.Dispose();
				loadItem = null;
			}
			loadItem = new LabelViewController(Window.Browser, "loadBody");
			loadItem.Initialize();
			loadItem.Populate();
			loadItem.Text = loc._(loadTooltip);
		}

		private void InitializeLockAllBarsbutton(bool barsVisible)
		{
			if (lockAllBarsItem != null)
			{
				lockAllBarsItem.Dispose();
				lockAllBarsItem = null;
			}

			// Although it is bound to "closeAllBody", this item's click sends the lock command
			// handled in OnClosedAll.
			lockAllBarsItem = new ClickableLabelViewController(Window.Browser, "closeAllBody");
			lockAllBarsItem.Initialize();
			lockAllBarsItem.Populate();

			UpdateAllBarsButtonText(barsVisible);

			lockAllBarsItem.ValueChanged += OnClosedAll;
		}

		/// <summary>
		/// The label follows the lockAllBarsHidden field: true shows "Hide all bars", false shows
		/// "Show all bars".
		/// </summary>
		private void UpdateAllBarsButtonText(bool barsVisible)
		{
			if (lockAllBarsItem == null)
				return;

			lockAllBarsItem.Text = lockAllBarsHidden ?
				loc._("Hide all bars") : loc._("Show all bars");
		}

		private void OnClosedAll(object _, EventArgs __)
		{
			Application.Instance.SendCommand(new ApplicationCommandLockWorkspace());
			Window.Close();
		}

		private void InitializeRenameButton()
		{
			if (renameItem != null)
			{
				renameItem.Dispose();
				renameItem = null;
			}

			// The rename action is bound to the "saveBody" element.
			renameItem = new ClickableLabelViewController(Window.Browser, "saveBody");
			renameItem.Initialize();
			renameItem.Populate();

			renameItem.ValueChanged += btn_Rename;
		}

		private void btn_Rename(object _, EventArgs e)
		{
			Window.Close();
			Application.Instance.SendCommand(new ApplicationCommandRenameWorkspace());
		}

		private void InitializeSaveAsButton()
		{
			if (saveAsItem != null)
			{
				saveAsItem.Dispose();
				saveAsItem = null;
			}

			saveAsItem = new ClickableLabelViewController(Window.Browser, "saveAsBody");
			saveAsItem.Initialize();
			saveAsItem.Populate();

			saveAsItem.ValueChanged += Save_btnAs;
		}

		private void Save_btnAs(object _, EventArgs e)
		{
			Application.Instance.SendCommand(new ApplicationCommandSaveAsWorkspace());
			Window.Close();
		}

		private void InitializeCloseAllButton()
		{
			if (closeAllItem != null)
			{
				closeAllItem.Dispose();
				closeAllItem = null;
			}

			closeAllItem = new ClickableLabelViewController(Window.Browser, "closeBody");
			closeAllItem.Initialize();
			closeAllItem.Populate();

			closeAllItem.ValueChanged += OnClickCloseAll;
		}

		/// <summary>
		/// Closes this window and opens the "WS Close All..." plugin, passing a free default
		/// workspace name under the key "CloseAllWSclcked".
		/// </summary>
		private void OnClickCloseAll(object _, EventArgs e)
		{
			Window.Close();
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = "WS Close All...",
				Parameters = new PluginParameters()
					.Add("CloseAllWSclcked", GetAcceptableWorkspaceName()),
			});
		}

		/// <summary>
		/// Returns the first "Workspace" + n not used as a name, counting n from 1. An empty list
		/// gives "Workspace1". With "Workspace1" and "Workspace2" taken it gives "Workspace3". With
		/// only "Workspace2" taken it gives "Workspace1". The comparison is exact, so "workspace1"
		/// does not count.
		/// </summary>
		private string GetAcceptableWorkspaceName()
		{
			int index = 1;
			while (WorkspaceList.FirstOrDefault(item => item.Text == "Workspace" + index) != null)
				index++;
			return "Workspace" + index;
		}
	}
}
