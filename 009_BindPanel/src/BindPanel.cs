/*
 * Binds several plugin windows into one panel and keeps their layout as percentages of the panel's
 * inner area. FitBindPanelWindow sets the panel and margin-area rectangles, either from the
 * current window when saved settings exist or from the union of the children. AttachChilds then
 * reparents each child, gives it relative margins and hides its control box, while Unbind reverses
 * this and closes the panel. The Settings getter saves each child's margins under an "inBind"
 * group keyed by child ID, and the setter reads them back into bindPanelSettings, which
 * AttachChilds uses once and then clears. Key and drag events go to the active child or to the
 * child under the mouse.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using BindPanel.Internal;

namespace BindPanel;
public class BindPanel : ContainerPlugin, IContainerPlugin
{
	private NativeMenuItem lockMenuItem;

	private const string inBind = "inBind";
	/// <summary>
	/// Margins a child had before entering full screen, keyed by the child, so
	/// ChildPluginOnFullScreenModeChanged can restore them when it leaves full screen.
	/// </summary>
	private readonly Dictionary<IPlugin, BindMargins> originRelativeMarginTypes = new Dictionary<IPlugin, BindMargins>();
	/// <summary>
	/// Outer panel bounds. FitBindPanelWindow keeps it as the margin area grown by 20 at the top
	/// and then by 3 on every side.
	/// </summary>
	private Rectangle lastBounds_Bind;
	private Rectangle lastBounds_MarginArea;
	/// <summary>
	/// Pending restored margins per child ID. Filled by the Settings setter, read by
	/// FitBindPanelWindow and AttachChilds, and set to null after attaching.
	/// </summary>
	private List<ChildBinding> bindPanelSettings;
	/// <summary>
	/// Last plugin resolved by ActivePlugin. It is reused when focus has moved away but the plugin
	/// still sits under this panel.
	/// </summary>
	private IPlugin focusedPlugin = null;

	public static new PluginInfo GetInfo()
	{
		return new PluginInfo
		{
			Name = inBind,
			Title = loc.key("BindPanel"),
			WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
			{
				PluginType = PluginType.Others,
				WindowBehavior = NativeWindowBehavior.SingleInstance,
				StickingEnabled = StickyWindowBehavior.GroupAttached,
				BindingBehaviour = BindingBehaviour.None,
				ContainerPluginWithResizeChilds = true,
				AllowDrop = true,
				WindowDefaultPositionType = NativeWindowDefaultPositionType.AccordingToCurrentScreen,
				WindowDefaultSizeType = NativeWindowDefaultSizeType.Normal_Restorable,
				BrowserUsageType = BrowserUsageType.ByDemand,
				AllowFullScreenButton = false,
			},
		};
	}

	public override Size DefaultSize => new Size(100, 20);

	/// <summary>
	/// Resolves focus through up to two levels of nested containers and falls back to the
	/// remembered plugin when nothing is focused.
	/// </summary>
	public IPlugin ActivePlugin
	{
		get
		{
			// 尋找直系ChildPlugins
			IPlugin activePlugin = childPlugins.Find(q => q.Window.FocusedNative);
			// BindPanel中的ChildPlugins也是ContainerPlugin
			if (activePlugin is IContainerPlugin containerPlugin)
			{
				// A focused direct child that is a container is replaced by its own active plugin,
				// which may be null and leads to the second-level search.
				activePlugin = containerPlugin.ActivePlugin;
			}
			if (activePlugin == null)
			{
				// 再尋找 二級的ChildPlugins
				foreach (var childContainerPlugin in childPlugins)
				{
					// Checks whether a nested container's active plugin owns native focus. The
					// first match is cached in focusedPlugin and returned at once.
					if (childContainerPlugin is IContainerPlugin container && container.ActivePlugin != null)
					{

						if (container.ActivePlugin.Window.FocusedNative)
						{
							return focusedPlugin = container.ActivePlugin;
						}
					}
				}
			}

			// Ends at the remembered plugin's grandparent when its parent has a parent, otherwise
			// at the parent. The cached plugin is reused only if that ends at this panel.
			IPlugin parentOfParentCheckID = focusedPlugin?.ParentPlugin;
			if (parentOfParentCheckID?.ParentPlugin != null)
			{
				parentOfParentCheckID = parentOfParentCheckID.ParentPlugin;
			}
			if (activePlugin != null)
			{
				focusedPlugin = activePlugin;
			}
			else if (focusedPlugin != null && parentOfParentCheckID == this)
			{
				activePlugin = focusedPlugin;
			}
			return activePlugin;
		}
	}

	protected override string CloseConfirmSettingName => "Options_ENABLE_CONFIRM_CLOSE_FOR_BINDPANEL";

	public override void Initialize()
	{
		base.Initialize();

		// The window cannot be resized below one UnitSize.
		Window.MinHeight = UnitSize.Height;
		Window.MinWidth = UnitSize.Width;
	}

	public override void Populate(PluginParameters args = null)
	{
		base.Populate(args);

		// A "Plugins" list in the parameters fits the panel around those plugins before they are
		// attached. Pending restore IDs also trigger an attach.
		if (args?.GetParam("Plugins") is List<IPlugin> allPlugins)
		{
			FitBindPanelWindow(allPlugins);

			AttachChilds();
		}

		if (childIDtoRestore != null)
		{
			AttachChilds();
		}
	}

	protected override void AttachChilds()
	{
		base.AttachChilds();
		// Returns only when the list exists and is empty.
		if (childPlugins?.Count == 0)
		{
			return;
		}
		var bindPanelMargin = new NativeThickness(lastBounds_Bind, lastBounds_MarginArea);
		// 相對定位(lastBounds_Bind, lastBounds_MarginArea)

		for (int k = 0; k < base.childPlugins.Count; k++)
		{
			IPlugin childPlugin = base.childPlugins[k];
			Rectangle childBind = childPlugin.Window.Bounds;
			// Margins are percentages of the margin area. With an area Left 100, Width 400, Right
			// 500 and a child from x=200 to x=400, Left is (200-100)/400*100 = 25 and Right is
			// (500-400)/400*100 = 25.
			var childMargin = new NativeThickness(
			(((double)(childBind.Left - lastBounds_MarginArea.Left)) / ((double)lastBounds_MarginArea.Width)) * 100,
			(((double)(childBind.Top - lastBounds_MarginArea.Top)) / ((double)lastBounds_MarginArea.Height)) * 100,
			(((double)(lastBounds_MarginArea.Right - childBind.Right)) / ((double)lastBounds_MarginArea.Width)) * 100,
			(((double)(lastBounds_MarginArea.Bottom - childBind.Bottom)) / ((double)lastBounds_MarginArea.Height)) * 100
			);
			// A restored margin for this child ID replaces the one computed from its current
			// bounds.
			var bindPanelSetting = bindPanelSettings?.FirstOrDefault((ChildBinding p) => p.ChildPluginID == childPlugin.ID);
			if (bindPanelSetting != null)
			{
				childMargin = bindPanelSetting.MarginRelative;
			}
			// The parent is set first, and margins are then applied relative to this window.
			// Binding hides the control box and subscribes the full-screen handler.
			Application.Instance.SendCommand(new ApplicationCommandSetParent { Plugin = childPlugin, Parent = this });
			childPlugin.Window.Layout.SetRelativeMarginType(childMargin, Window, bindPanelMargin);
			childPluginSetBind(childPlugin, true, ChildPluginOnFullScreenModeChanged);
			childPlugin.Window.Browser?.Redraw();
		}
		// Restored margins apply only once, so later attaches compute margins from live bounds.
		bindPanelSettings = null;
		Rectangle bindPanelBounds;
		switch (CreationType)
		{
			// Only an initially created panel is pulled back into the screen's working area.
			case PluginCreationType.Initial:
				bindPanelBounds = Window.Bounds;
				Rectangle onScreenPosition = GetOnScreenPosition(Window.Screen, bindPanelBounds);
				if (onScreenPosition != bindPanelBounds)
				{
					Window.Bounds = onScreenPosition;
				}
				break;
		}
	}

	protected override void FitBindPanelWindow(List<IPlugin> allPlugins)
	{
		Rectangle tBounds;
		// Restore path: the margin area sits inside the existing window. A window at (0,0,400,300)
		// gives Y 20 and Height 280, then inflating by -3 gives (3,23,394,274).
		if (bindPanelSettings != null)
		{
			childPlugins = new List<IPlugin>(allPlugins);
			tBounds = Window.Bounds;
			lastBounds_Bind = tBounds;
			tBounds.Y += 20;
			tBounds.Height -= 20;
			tBounds.Inflate(-3, -3);
			lastBounds_MarginArea = tBounds;
		}
		else
		{
			// Fresh bind: the margin area is the union of all child bounds, and the panel grows
			// around it. A union of (100,100,400,300) becomes (100,80,400,320) and then
			// (97,77,406,326).
			tBounds = allPlugins[0].Window.Bounds;
			for (int k = 0; k < allPlugins.Count; k++)
			{
				tBounds = Rectangle.Union(tBounds, allPlugins[k].Window.Bounds);
			}
			lastBounds_MarginArea = tBounds;
			childPlugins = new List<IPlugin>(allPlugins);
			tBounds.Y -= 20;
			tBounds.Height += 20;
			tBounds.Inflate(3, 3);
			lastBounds_Bind = tBounds;

			Window.Position = tBounds.Location;
			Window.Size = tBounds.Size;
		}
	}
	/// <summary>
	/// Finds the screen containing the rectangle's center and clamps to its working area. Top and
	/// left are moved without resizing, and overflow at the bottom or right is removed by
	/// shrinking. With no matching screen the bounds return unchanged, and after an exception they
	/// return as adjusted so far.
	/// </summary>
	private static Rectangle GetOnScreenPosition(INativeScreens screens, Rectangle bounds)
	{
		try
		{
			Point tempPoint = new Point(bounds.X + (bounds.Width / 2), bounds.Y + (bounds.Height / 2));
			NativeScreen touchesOne = screens.AllScreens.FirstOrDefault(q => q.Bounds.Contains(tempPoint));
			if (touchesOne != null)
			{
				Rectangle screenArea = touchesOne.WorkingArea;
				Rectangle limitScreenSize;
				object maxSizeSetting = Application.Instance.Settings.GetSettingValue(MainAppPlugin_ReservingSizeKey);
				if (maxSizeSetting is Rectangle)
				{
					limitScreenSize = (Rectangle)maxSizeSetting;
					// When the working area equals the reserved-size setting, 52 is removed from
					// its top before clamping.
					if (screenArea == limitScreenSize)
					{
						screenArea.Y += 52;
						screenArea.Height -= 52;
					}
				}
				if (bounds.Y < screenArea.Y)
				{
					bounds.Y = screenArea.Y;
				}
				if (bounds.X < screenArea.X)
				{
					bounds.X = screenArea.X;
				}
				if (bounds.Bottom > screenArea.Bottom)
				{
					bounds.Height -= bounds.Bottom - screenArea.Bottom;
				}
				if (bounds.Right > screenArea.Right)
				{
					bounds.Width -= bounds.Right - screenArea.Right;
				}
			}
		}
		catch (Exception ex)
		{
			Core.Instance.Loggers.Log(ex);
		}
		return bounds;
	}

	protected override void Unbind(bool correctPosition = true)
	{
		// Teardown runs through Window.InvokeAsync rather than directly in this call.
		Window.InvokeAsync(FormClosed);
	}

	private bool FormClosed()
	{
		// Each child loses its parent, gets its control box back and is unsubscribed from
		// full-screen changes before the panel window closes.
		for (int i = 0; i < childPlugins.Count; i++)
		{
			IPlugin childPlugin = childPlugins[i];
			Application.Instance.SendCommand(new ApplicationCommandSetParent { Plugin = childPlugin, Parent = null });
			childPluginSetBind(childPlugin, false, ChildPluginOnFullScreenModeChanged);
		}
		Window.Close();
		return true;
	}

	/// <summary>
	/// The -= below works because delegates built from the same method and target compare equal, so
	/// binding and unbinding can each pass a fresh method group.
	/// </summary>
	private static void childPluginSetBind(IPlugin plugin, bool bind, Action<IPlugin> fullScreenModeDelegate)
	{
		if (plugin is Plugin baseItem)
		{
			childPluginSetBind(baseItem, bind);
			// A GroupsPanel child also hides its header and is flagged InBind while bound.
			if (baseItem.Name == "GroupsPanel")
			{
				baseItem.HeaderVisible = !bind;
				((GroupPanel)(object)baseItem).InBind = bind;
				baseItem.UpdateLayout();
			}
			if (bind)
			{
				baseItem.OnFullScreenModeChanged += fullScreenModeDelegate;
			}
			else
			{
				baseItem.OnFullScreenModeChanged -= fullScreenModeDelegate;
			}
		}
	}

	/// <summary>
	/// Entering full screen stores the current margins and stretches the child over the whole
	/// panel. Leaving restores the stored margins if any exist.
	/// </summary>
	private void ChildPluginOnFullScreenModeChanged(IPlugin childPlugin)
	{
		try
		{
			if (childPlugin.FullScreenMode)
			{
				// Overwritten on each entry into full screen, so only the latest pre-full-screen
				// layout is kept.
				originRelativeMarginTypes[childPlugin] = new BindMargins { Margin = childPlugin.Window.Layout.MarginRelative, FixedMargin = childPlugin.Window.Layout.MarginNonClient };
				childPlugin.Window.Layout.SetRelativeMarginType(new NativeThickness(0), Window, new NativeThickness(0));
			}
			else if (originRelativeMarginTypes.TryGetValue(childPlugin, out var item))
			{
				childPlugin.Window.Layout.SetRelativeMarginType(item.Margin, Window, item.FixedMargin);
			}
			// Refreshes the "inBind" HTML element so it hides during full screen and shows again
			// afterwards.
			childPluginSetBind(childPlugin, true);
		}
		catch (Exception ex)
		{
			Core.Instance.Loggers.Log(ex);
		}
	}

	private static void childPluginSetBind(IPlugin plugin, bool bind)
	{
		if (plugin is Plugin baseItem)
		{
			// The element is shown only while bound and not in full screen, and the control box is
			// visible only while unbound.
			baseItem.ControlBoxVisible = !bind;
			(baseItem.Window.Browser as IHtmlBindable)?.UpdateHtml("inBind", (bind && !baseItem.FullScreenMode) ? HtmlAction.Show : HtmlAction.Hide, "Hide");
		}
	}

	/// <summary>
	/// While no restore is pending, margins are read from the live children. Otherwise they are
	/// re-emitted from bindPanelSettings, so unattached restored layout survives a save. All groups
	/// are hidden.
	/// </summary>
	public override IList<SettingItem> Settings
	{
		get
		{
			IList<SettingItem> settings = base.Settings;
			try
			{
				List<SettingItem> childpluginSettings = new List<SettingItem>();
				if (childIDtoRestore == null)
				{
					for (int p = 0; p < childPlugins.Count; p++)
					{
						try
						{
							childpluginSettings.Add(new SettingItemGroup(childPlugins[p].ID, new List<SettingItem> {
								new SettingItemDouble("Left", childPlugins[p].Window.Layout.MarginRelative.Left) {
									VisibilityMode = VisibilityMode.Hide
								},
								new SettingItemDouble("Top", childPlugins[p].Window.Layout.MarginRelative.Top) {
									VisibilityMode = VisibilityMode.Hide
								},
								new SettingItemDouble("Right", childPlugins[p].Window.Layout.MarginRelative.Right) {
									VisibilityMode = VisibilityMode.Hide
								},
								new SettingItemDouble("Bottom", childPlugins[p].Window.Layout.MarginRelative.Bottom) {
									VisibilityMode = VisibilityMode.Hide
								}
							}) {
								VisibilityMode = VisibilityMode.Hide
							});
						}
						catch (Exception ex)
						{
							Core.Instance.Loggers.Log(ex);
						}
					}
				}
				else
				{
					for (int p = 0; p < bindPanelSettings.Count; p++)
					{
						ChildBinding setting = bindPanelSettings[p];
						try
						{
							childpluginSettings.Add(new SettingItemGroup(setting.ChildPluginID, new List<SettingItem> {
								new SettingItemDouble("Left", setting.MarginRelative.Left) {
									VisibilityMode = VisibilityMode.Hide
								},
								new SettingItemDouble("Top", setting.MarginRelative.Top) {
									VisibilityMode = VisibilityMode.Hide
								},
								new SettingItemDouble("Right", setting.MarginRelative.Right) {
									VisibilityMode = VisibilityMode.Hide
								},
								new SettingItemDouble("Bottom", setting.MarginRelative.Bottom) {
									VisibilityMode = VisibilityMode.Hide
								}
							}) {
								VisibilityMode = VisibilityMode.Hide
							});
						}
						catch (Exception ex)
						{
							Core.Instance.Loggers.Log(ex);
						}
					}
				}
				settings.Add(new SettingItemGroup(inBind, childpluginSettings));
			}
			catch (Exception ex)
			{
				Core.Instance.Loggers.Log(ex);
			}

			return settings;
		}
		set
		{
			base.Settings = value;
			// Always replaced with a new list, even when no groups match, so FitBindPanelWindow
			// then takes the restore path.
			bindPanelSettings = new List<ChildBinding>();

			if (childIDtoRestore != null)
			{

				for (int k = 0; k < childIDtoRestore.Count; k++)
				{
					try
					{
						// Looks up "inBind"/<childID>. A child whose group or values are missing
						// or not doubles is logged and skipped, and the other children still load.
						if (value.GetItemByPath("inBind", childIDtoRestore[k]) is SettingItemGroup settingGroup)
						{
							var marginRelative = new NativeThickness
							{
								Left = (double)((List<SettingItem>)settingGroup.Value).GetItemByName("Left").Value,
								Top = (double)((List<SettingItem>)settingGroup.Value).GetItemByName("Top").Value,
								Right = (double)((List<SettingItem>)settingGroup.Value).GetItemByName("Right").Value,
								Bottom = (double)((List<SettingItem>)settingGroup.Value).GetItemByName("Bottom").Value
							};
							bindPanelSettings.Add(new ChildBinding() { ChildPluginID = childIDtoRestore[k], MarginRelative = marginRelative });
						}
					}
					catch (Exception ex)
					{
						Core.Instance.Loggers.Log(ex);
					}
				}
			}
		}
	}

	/// <summary>
	/// Pending restored margins follow their children when plugin IDs are remapped. IDs missing
	/// from the map stay unchanged.
	/// </summary>
	public override void ReplaceGUID(Dictionary<string, string> guidMaps)
	{
		base.ReplaceGUID(guidMaps);

		if (bindPanelSettings != null)
		{
			for (int h = 0; h < bindPanelSettings.Count; h++)
			{
				ChildBinding setting = bindPanelSettings[h];
				if (guidMaps.TryGetValue(setting.ChildPluginID, out string newGUID))
				{
					setting.ChildPluginID = newGUID;
				}
			}
		}
	}

	public override void Dispose()
	{
		base.Dispose();
	}

	protected override void ShowContextMenu(NativeContextMenu contextMenu)
	{
		// The lock item exists only after HeaderContextMenuItems has been read, and it is hidden
		// while the panel is locked.
		if (lockMenuItem != null)
		{
			lockMenuItem.Visible = !Locked;
		}
		base.ShowContextMenu(contextMenu);
	}

	/// <summary>
	/// Each read builds new items and reassigns lockMenuItem and topMostMenuItem. All items route
	/// to OnHeaderContextMenuClick, told apart by Tag.
	/// </summary>
	protected override List<NativeMenuItem> HeaderContextMenuItems => new List<NativeMenuItem> {
		new NativeMenuItem {
			Action = OnHeaderContextMenuClick,
			Tag = "Multidiemsional_buttons",
			Text = loc._(BindPanelMenuItemText_Mutlidimensional, null, "BindPanelMenuItemsGroup")
		},
		(lockMenuItem = new NativeMenuItem {
			Action = OnHeaderContextMenuClick,
			Tag = "Lock",
			Text = loc._(BindPanelMenuItemText_Locked, null, "BindPanelMenuItemsGroup")
		}),
		new NativeMenuItem {
			Action = OnHeaderContextMenuClick,
			Tag = "Unbind",
			Text = loc._("Unbind Windows", null, "BindPanelMenuItemsGroup")
		},
		(topMostMenuItem = new NativeMenuItem {
			IsCheckable = true,
			Action = OnHeaderContextMenuClick,
			Tag = "topMost",
			Text = loc._(BindPanelMenuItemText_MoveToMostFront, null, "BindPanelMenuItemsGroup")
		})
	};

	public override void OnKeyDown(NativeKeyEventArgs ev)
	{
		// Keys go to the resolved active plugin and are dropped when none is found.
		ActivePlugin?.OnKeyDown(ev);
	}

	public override void OnDragOverNative(NativeDragEventArgs obj)
	{
		base.OnDragOverNative(obj);
		// The first child whose bounds contain the mouse handles the drag. If none does, the drop
		// is refused.
		Plugin plugin = (Plugin)childPlugins.Find(q => q.Window.Bounds.Contains(obj.MousePosition));
		if (plugin != null)
		{
			plugin.OnDragOverNative(obj);
			return;
		}

		obj.Effects = NativeDragDropEffects.None;
	}

	public override void OnDragDrop(NativeDragEventArgs ev)
	{
		base.OnDragDrop(ev);

		// The drop goes to the first child under the mouse, and nothing more happens when no child
		// is hit.
		Plugin plugin = (Plugin)childPlugins.Find(q => q.Window.Bounds.Contains(ev.MousePosition));

		if (plugin != null)
		{
			plugin.OnDragDrop(ev);
		}
	}
}
