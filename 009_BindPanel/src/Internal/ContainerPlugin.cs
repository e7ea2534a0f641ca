/*
 * Hosts child plugins inside one native window and keeps their IDs in the window's settings,
 * alongside small holders for a child's margin data and a title-renaming adapter. Child IDs arrive
 * through the Settings setter into childIDtoRestore. ReplaceGUID may remap them. AttachChilds then
 * resolves them to plugins, passes them to FitBindPanelWindow and clears the list. While that list
 * is non-null, the Settings getter saves the pending IDs instead of childPlugins. Header menu
 * clicks are dispatched by item tag, and Close can ask the user for confirmation first.
 */
using System.Collections.Generic;
using App.Strings;
using BindPanel.Internal;
using TradingPlatform.BusinessLayer;
namespace BindPanel.Internal

{
	/// <summary>
	/// Pairs a child plugin ID with a relative margin through plain get/set properties, with no
	/// checks on either value.
	/// </summary>
	sealed class ChildBinding

	{
		private string childPluginId;
		private TradingPlatform.PresentationLayer.Plugins.NativeThickness marginRelative;
		public string ChildPluginID
		{
			get => this.childPluginId;
			set => childPluginId = value;
		}
		public TradingPlatform.PresentationLayer.Plugins.NativeThickness MarginRelative
		{
			get => marginRelative;
			set => marginRelative = value;
		}
	}
}
namespace BindPanel.Internal

{
	/// <summary>
	/// Holds two margin values, Margin and FixedMargin, through plain get/set properties, with no
	/// checks.
	/// </summary>
	sealed class BindMargins

	{
		private TradingPlatform.PresentationLayer.Plugins.NativeThickness margin;
		private TradingPlatform.PresentationLayer.Plugins.NativeThickness fixedMargin;
		public TradingPlatform.PresentationLayer.Plugins.NativeThickness Margin
		{
			get => margin;
			set => margin = value;
		}
		public TradingPlatform.PresentationLayer.Plugins.NativeThickness FixedMargin
		{
			get => fixedMargin;
			set => fixedMargin = value;
		}
	}
}
namespace BindPanel

{
	/// <summary>
	/// Presentation object according to native window.
	/// You must inherit from this class, if you wish to create window with some content (which is Plugin).
	/// </summary>
	public abstract class ContainerPlugin : TradingPlatform.PresentationLayer.Plugins.Plugin
	{
		public ContainerPlugin()
		{
			childPlugins = new List<TradingPlatform.PresentationLayer.Plugins.IPlugin>();
		}
		/// <summary>
		/// Does nothing unless the Settings setter stored pending IDs. Each ID is looked up by
		/// command, and only non-null results reach temp. FitBindPanelWindow gets whatever temp
		/// holds once the loop ends, so an ID with no plugin is dropped. Nulling the list
		/// afterwards makes a repeat call a no-op and makes the Settings getter save childPlugins
		/// from then on.
		/// </summary>
		protected virtual void AttachChilds()
		{
			if (childIDtoRestore != null)
			{
				var temp = new List<TradingPlatform.PresentationLayer.Plugins.IPlugin>();
				for (int i = 0; i < childIDtoRestore.Count; i++)
					TradingPlatform.PresentationLayer.Plugins.Application.Instance.SendCommand(
						new TradingPlatform.PresentationLayer.Plugins.ApplicationCommandGetPluginByID { ID = childIDtoRestore[i], CallerPlugin = this, CommandCallback = new System.Action<TradingPlatform.PresentationLayer.Plugins.IPlugin>(
							delegate (TradingPlatform.PresentationLayer.Plugins.IPlugin plugin)
							{
								if (plugin != null)
									temp.Add(plugin);
							} )});
				FitBindPanelWindow(temp);
				childIDtoRestore = null;
			}
		}
		/// <summary>
		/// Empty hook for derived classes, which receive the restored child plugins here.
		/// </summary>
		protected virtual void FitBindPanelWindow(List<TradingPlatform.PresentationLayer.Plugins.IPlugin> allPlugins)
		{
		}
		/// <summary>
		/// Empty hook for derived classes; the header menu's unbind item calls it with the default
		/// argument.
		/// </summary>
		protected virtual void Unbind(bool correctPosition = true)
		{
		}
		// Menu texts of the panels' header menus (the folder lacks them): each gives its own name.
		protected const string BindPanelMenuItemText_Mutlidimensional = nameof(BindPanelMenuItemText_Mutlidimensional);
		protected const string BindPanelMenuItemText_Locked = nameof(BindPanelMenuItemText_Locked);
		protected const string BindPanelMenuItemText_MoveToMostFront = nameof(BindPanelMenuItemText_MoveToMostFront);
		/// <summary>
		/// Live child plugins. The Settings getter saves them, and GetPanelsForSaveTemplate walks
		/// them.
		/// </summary>
		protected System.Collections.Generic.List<TradingPlatform.PresentationLayer.Plugins.IPlugin> childPlugins;
		/// <summary>
		/// Non-null only after the Settings setter read a non-empty children group and before
		/// AttachChilds runs.
		/// </summary>
		protected System.Collections.Generic.List<string> childIDtoRestore;
		/// <summary>
		/// May stay null; ShowContextMenu changes it only when it is set.
		/// </summary>
		protected TradingPlatform.PresentationLayer.Plugins.NativeMenuItem topMostMenuItem;
		/// <summary>
		/// Only pending IDs are rewritten. IDs with no entry in guidMaps are kept, and already
		/// attached children are not touched.
		/// </summary>
		public override void ReplaceGUID(System.Collections.Generic.Dictionary<string, string> guidMaps)
		{
			base.ReplaceGUID(guidMaps);
			if (childIDtoRestore != null)
				for (int i = 0; i < childIDtoRestore.Count; i++)
					if (guidMaps.TryGetValue(childIDtoRestore[i], out var newGuid))
						childIDtoRestore[i] = newGuid;
		}
		/// <summary>
		/// Tag must be non-null, since ToString is called on it. A tag matching no branch is
		/// ignored. The rename branch opens a plugin with a PluginTitleRenamer over this window, so
		/// the entered name goes into CustomTitle.
		/// </summary>
		protected void OnHeaderContextMenuClick(TradingPlatform.PresentationLayer.Plugins.NativeMenuItem item)
		{
			string tag = item.Tag.ToString();
			if (tag == StringTable.쒵()) // save as template...
				SaveTemplateClick(null);
			else if (tag == StringTable.쓢())
				TradingPlatform.PresentationLayer.Plugins.Application.Instance.SendCommand(
					new TradingPlatform.PresentationLayer.Plugins.ApplicationCommandOpenPlugin { 
						Name = StringTable.쑻(), 
						Parameters = new TradingPlatform.PresentationLayer.Plugins.PluginParameters(
							StringTable.쒁(),
							new PluginTitleRenamer(this))});
			else if (tag == StringTable.쓀()) // unbind
				Unbind();
			else if (tag == StringTable.쓴())
				OnBinderClick(null);
			else if (tag == StringTable.쒇()) // always on top:
			{
				if (Window != null)
					Window.TopMostNative = !Window.TopMostNative;
			}
		}
		/// <summary>
		/// Collects each child's panels first, then this plugin's own. Children that are not Plugin
		/// instances add nothing.
		/// </summary>
		public override System.Collections.Generic.List<TradingPlatform.PresentationLayer.Plugins.IPlugin> GetPanelsForSaveTemplate()
		{
			var panels = new List<TradingPlatform.PresentationLayer.Plugins.IPlugin>();
			foreach (TradingPlatform.PresentationLayer.Plugins.IPlugin child in childPlugins)
				if (child is TradingPlatform.PresentationLayer.Plugins.Plugin plugin)
					panels.AddRange(plugin.GetPanelsForSaveTemplate());
			panels.AddRange(base.GetPanelsForSaveTemplate());
			return panels;
		}
		/// <summary>
		/// The always-on-top item is hidden when there is no window or in child mode. Otherwise it
		/// is shown, and its check mark mirrors the window's current state.
		/// </summary>
		protected override void ShowContextMenu(TradingPlatform.PresentationLayer.Plugins.NativeContextMenu contextMenu)
		{
			if (Window == null || ChildMode)
			{
				if (topMostMenuItem != null)
					topMostMenuItem.Visible = false;
			}
			else
			{
				if (topMostMenuItem != null)
				{
					topMostMenuItem.Visible = true;
					topMostMenuItem.Checked = Window.TopMostNative;
				}
			}
			base.ShowContextMenu(contextMenu);
		}
		/// <summary>
		/// Name of the setting that turns close confirmation on; derived classes supply it.
		/// </summary>
		protected abstract string CloseConfirmSettingName { get; }
		/// <summary>
		/// Will be called, when user or application will try to close it's window
		/// </summary>
		/// <param name="onSuccess">Do not use</param>
		public override bool Close(System.Action onSuccess, TradingPlatform.PresentationLayer.Plugins.PluginClosingContext context = TradingPlatform.PresentationLayer.Plugins.PluginClosingContext.Default)
		{
			// Only a user-initiated close that has not already been confirmed can prompt. Every
			// other case goes straight to the base class.
			if (context == TradingPlatform.PresentationLayer.Plugins.PluginClosingContext.ClosingByUser && !IsClosedAlready)
			{
				object closingWarningEnabled = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Settings.GetSettingValue(CloseConfirmSettingName);
				// A missing or non-bool setting value means no prompt.
				if (closingWarningEnabled is bool b && b)
				{
					var parameters = new TradingPlatform.PresentationLayer.Plugins.MessageBoxParameters
					{
						Message = TradingPlatform.BusinessLayer.loc._(StringTable.쓺() + PluginInfo.Title + StringTable.쓠(), null, StringTable.쒤()),
						Buttons = TradingPlatform.PresentationLayer.Plugins.MessageBoxButton.YesNo,
						AllowShowNextTime = true,
						NotShowNextTime = false
					};
					// Stores the inverse of NotShowNextTime, so ticking it turns future prompts
					// off. On Yes, IsClosedAlready is set before Window.Close, so later user
					// closes skip the prompt.
					parameters.Callback = new TradingPlatform.PresentationLayer.Plugins.MessageBoxCallback(delegate (TradingPlatform.PresentationLayer.Plugins.MessageBoxResult result)
					{
						TradingPlatform.PresentationLayer.Plugins.Application.Instance.Settings.SetSettingValue(CloseConfirmSettingName, !parameters.NotShowNextTime);
						if (result == TradingPlatform.PresentationLayer.Plugins.MessageBoxResult.Yes)
						{
							IsClosedAlready = true;
							Window.Close(TradingPlatform.PresentationLayer.Plugins.PluginClosingContext.Default);
						}
					});
					TradingPlatform.PresentationLayer.Plugins.Application.Instance.Notifications.ShowMessageBox(parameters, StringTable.쓖());
					// Returns while the box is still open; any actual close happens later, from
					// the callback.
					return true;
				}
			}
			return base.Close(onSuccess, context);
		}
		public override System.Collections.Generic.IList<TradingPlatform.BusinessLayer.SettingItem> Settings
		{
			get
			{
				// Each child is saved as a hidden string item named after the plugin, with its ID
				// as the value. Pending IDs are saved with empty names. If building them throws,
				// the exception is logged and the settings gathered so far are returned.
				var settings = base.Settings;
				try
				{
					var subItems = new List<TradingPlatform.BusinessLayer.SettingItem>();
					if (childIDtoRestore == null)
						childPlugins.ForEach(delegate (TradingPlatform.PresentationLayer.Plugins.IPlugin plugin)
						{
							subItems.Add(new TradingPlatform.BusinessLayer.SettingItemString(plugin.Name, plugin.ID) { VisibilityMode = TradingPlatform.BusinessLayer.VisibilityMode.NeverVisible });
						});
					else
						childIDtoRestore.ForEach(delegate (string id)
						{
							subItems.Add(new TradingPlatform.BusinessLayer.SettingItemString(string.Empty, id) { VisibilityMode = TradingPlatform.BusinessLayer.VisibilityMode.NeverVisible });
						});
					// The group is added even when empty, which yields a group with no items.
					settings.Add(new TradingPlatform.BusinessLayer.SettingItemGroup(StringTable.쓯(), subItems));
					if (Window != null)
						settings.Add(new TradingPlatform.BusinessLayer.SettingItemBoolean(StringTable.쒉(), Window.TopMostNative) { VisibilityMode = TradingPlatform.BusinessLayer.VisibilityMode.NeverVisible });
				}
				catch (System.Exception ex)
				{
					TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log(ex);
				}
				return settings;
			}
			set
			{
				// The base class is applied first. An empty or missing children group leaves
				// childIDtoRestore unchanged. Each item's value is cast to string.
				base.Settings = value;
				if (value.GetItemByName(StringTable.쓯()) is TradingPlatform.BusinessLayer.SettingItemGroup group)
					if (group.Value is System.Collections.Generic.List<TradingPlatform.BusinessLayer.SettingItem> subItems && subItems.Count > 0)
					{
						childIDtoRestore = new System.Collections.Generic.List<string>();
						subItems.ForEach(delegate (TradingPlatform.BusinessLayer.SettingItem item)
						{
							childIDtoRestore.Add((string)item.Value);
						});
					}
				// The topmost state is applied only if a window already exists at this point.
				if (Window != null && value.TryGetItemByName(StringTable.쒉(), out var topMostItem))
					Window.TopMostNative = (bool)topMostItem.Value;
			}
		}
	}
}
namespace BindPanel.Internal

{
	/// <summary>
	/// Window name object
	/// </summary>
	sealed class PluginTitleRenamer : TradingPlatform.BusinessLayer.IRenamable
	{
		private readonly TradingPlatform.PresentationLayer.Plugins.Plugin plugin;
		/// <summary>
		/// Name reads and writes the wrapped plugin's CustomTitle. IsNameAllowed accepts every
		/// string and leaves error unchanged.
		/// </summary>
		public PluginTitleRenamer(TradingPlatform.PresentationLayer.Plugins.Plugin p) => plugin = p;
		public string Name 
		{ 
			get => plugin.CustomTitle;
			set => plugin.CustomTitle = value; 
		}
		public bool IsNameAllowed(string s, ref string error) => true;
	}
}
