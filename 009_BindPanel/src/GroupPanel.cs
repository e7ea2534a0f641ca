/*
 * A container plugin that holds several plugin windows as tabs, shows one of them at a time and
 * releases them back to floating windows. Initialize must run before anything selects a child,
 * because the ActivePlugin setter uses the tab renderer that Initialize creates. Populate either
 * builds a fresh group from a list or adds one plugin to an existing group, flattening any nested
 * GroupPanel into its children. SwitchToPlugin reparents each child, sets its margins below the
 * tab strip and creates a tab whose handlers route selection, the context menu and tear-off back
 * into this panel. Closing or dragging out a tab goes through Close, and once one child is left
 * the group unbinds, releasing it and closing its own window.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
using System.Linq;

namespace BindPanel
{
	public class GroupPanel : ContainerPlugin, IContainerPlugin, ISupportPaging
	{
		/// <summary>
		/// Stripped from a tab id in OpenToWindow before the id is matched against child plugin
		/// IDs.
		/// </summary>
		private const string _groupPanelItemPrefix = "inGroup";
		/// <summary>
		/// Both rectangles are recorded by FitBindPanelWindow: bounds is the outer frame and
		/// childBounds the area left for children.
		/// </summary>
		private Rectangle childBounds;
		private Rectangle bounds;
		private IPlugin _ActivePlugin;
		/// <summary>
		/// Captured each time the header menu is built, so ShowContextMenu can hide these items by
		/// lock state.
		/// </summary>
		private NativeMenuItem sepMenuItem;
		private NativeMenuItem windowMenuItem; 
		private bool _InBind;
		private GroupPanelTabsRenderer groupPanelTabsRenderer;
		/// <summary>
		/// The selection every tab handler and pager writes to. Setting it marks the tab whose Tag
		/// is the same reference as selected. It then shows only that child's window, on the
		/// window's own thread. Null deselects every tab and hides every child.
		/// </summary>
		public IPlugin ActivePlugin
		{
			get { return _ActivePlugin; } set
			{
				_ActivePlugin = value;
				groupPanelTabsRenderer.Items.ForEach(item => ((ToolBarRendererGroupPanelItem)item).Selected = (item.Tag == _ActivePlugin));
				Window.InvokeAsync<bool>(() =>
				{
					for (int k = 0; k < childPlugins.Count; k++)
					{
						childPlugins[k].Window.Layout.Visible = (childPlugins[k]==ActivePlugin);
					}
					return true;
				});
			}
		}
		/// <summary>
		/// The top margin of children and of the tab strip depend on this flag, so every child's
		/// margins are recomputed when it changes.
		/// </summary>
		public bool InBind
		{
			get { return _InBind; } set
			{
				_InBind = value;
				childPlugins.ForEach(p => SetChildBackground(p, this));
			}
		}
		/// <summary>
		/// Describes the plugin to the host: its name, folder, icon and window parameters, with
		/// drop allowed and the full-screen button turned off.
		/// </summary>
		public static PluginInfo GetInfo()
		{
			return new PluginInfo
			{
				Name = "Group Panel",
				Title = "Group Panel",
				FolderName = "Panels",
				IconName = "group.svg",
				TemplateName = "template",
				WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
				{
					PluginType = default(PluginType),
					WindowBehavior = default(NativeWindowBehavior),
					StickingEnabled = StickyWindowBehavior.Both,
					BindingBehaviour = BindingBehaviour.Other,
					WindowDefaultPositionType = default(NativeWindowDefaultPositionType),
					WindowDefaultSizeType = NativeWindowDefaultSizeType.Heavy,
					BrowserUsageType = BrowserUsageType.Heavy,
					AllowDrop = true,
					AllowFullScreenButton = false
				}
			};
		}

		protected override string CloseConfirmSettingName => "GroupPanelCloseConfirmation";

		public GroupPanel()
		{
		}

		public override void Initialize()
		{
			base.Initialize();
			InitNativeGroupPanelTabsRenderer();
		}
		/// <summary>
		/// An empty group expects "Plugins" as a List&lt;IPlugin&gt;. A group that already has
		/// children expects a single IPlugin under the same key. A value of the other shape is
		/// ignored.
		/// </summary>
		public override void Populate(PluginParameters args = null)
		{
			if (childPlugins.Count == 0)
			{
				List<IPlugin> plugins = args?.GetParam("Plugins") as List<IPlugin>;
				if (plugins != null)
				{
					List<IPlugin> tempPlugins = new List<IPlugin>();
					for (int i = 0; i < plugins.Count; i++)
					{
						// A dropped group is flattened: its children are taken over and it is
						// unbound without position correction, which also closes its window.
						if (plugins[i] is GroupPanel groupPanel)
						{
                            tempPlugins.AddRange(groupPanel.childPlugins);
							groupPanel.Unbind(false);
						}
						else
						{
                            tempPlugins.Add(plugins[i]);
						}
					}
					// Replaces childPlugins with a copy of the flattened list and sizes this
					// window before the children are attached.
					FitBindPanelWindow(tempPlugins);
					AttachChilds();
				}
				if (childIDtoRestore != null)
				{
					AttachChilds();
				}
			}
			else
			{
				IPlugin plugin = args?.GetParam("Plugins") as IPlugin;
				if (plugin != null)
				{
					if (plugin is GroupPanel groupPanel)
					{
						// Holds the other group's list itself. Unbind(false) unparents each child,
						// then AddChildPlugin reparents it here and leaves the last one active.
						List<IPlugin> plugins = groupPanel.childPlugins;
						groupPanel.Unbind(false);
						for (int i = 0; i < plugins.Count; i++)
						{
							AddChildPlugin(plugins[i]);
						}
					}
					else
					{
						AddChildPlugin(plugin);
					}
				}
			}
		}
		/// <summary>
		/// After the base attach, each child is reparented, given a tab and shown. The first child
		/// becomes active when nothing is selected.
		/// </summary>
		protected override void AttachChilds()
		{
			base.AttachChilds();
			for (int i = 0; i < childPlugins.Count; i++)
			{
				SwitchToPlugin(childPlugins[i]);
			}

			if (ActivePlugin == null && childPlugins.Count > 0)
			{
				ActivePlugin = childPlugins[0];
			}
		}
        /// <summary>
        /// Pins the tab strip to the top at 30 high. Its top margin is raised by 3 while the panel
        /// is bound.
        /// </summary>
        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();
            if (groupPanelTabsRenderer != null)
            {
				if (InBind)
                    groupPanelTabsRenderer.Layout.Margin = NonClientMargin.AddTop(-3);
				else
                    groupPanelTabsRenderer.Layout.Margin = NonClientMargin;

				groupPanelTabsRenderer.Layout.VerticalAlignment=NativeVerticalAlignment.Top;
				groupPanelTabsRenderer.Layout.Height = 30;
            }
        }
        /// <summary>
        /// Reparents the child to this panel first, then sets its margins, tab and close-button
        /// state.
        /// </summary>
        private void SwitchToPlugin(IPlugin plugin)
		{
			Application.Instance.SendCommand(new ApplicationCommandSetParent
			{
				Plugin = plugin,
				Parent = this
			});
			SetChildBackground(plugin, this);
			UpdateTabItem(plugin, true);
			UpdateChildCloseButtonEnable(plugin);
		}
		
		public override bool HeaderVisible
		{
			get
			{
				return base.HeaderVisible;
			}
			set
			{
				base.HeaderVisible = value;
				childPlugins.ForEach(p => SetChildBackground(p, this)); //for updating window size with caused of HeaderVisible	
			}
		}
		/// <summary>
		/// Top margin = 3, minus 3 if bound, plus 20 for the tabs, plus 20 if this panel's header
		/// shows; full-screen children drop all of these extras. Example: bound, header visible,
		/// not full screen gives 3 - 3 + 20 + 20 = 40 on top and 3 on the other sides. A
		/// full-screen child gets 3 all round.
		/// </summary>
		private static void SetChildBackground(IPlugin plugin, GroupPanel groupPanel)
		{
			bool fullScreenMode = ((Plugin)plugin).FullScreenMode;
			plugin.Window.Layout.SetRelativeMarginType(new NativeThickness(0), groupPanel.Window, new NativeThickness(3).AddTop(groupPanel.InBind && !fullScreenMode ? -3 : 0)
				.AddTop(fullScreenMode ? 0 : 20)
				.AddTop(groupPanel.HeaderVisible && !fullScreenMode ? 20 : 0));
		}
		/// <summary>
		/// A panel-created group keeps its own bounds and places the child area 40 below them,
		/// inset by 3. Otherwise the group adopts the first plugin's bounds. Example: a first
		/// plugin at (100,200) sized 400x300 moves this window there at that size. The child area
		/// becomes (97,157) sized 406x346.
		/// </summary>
		protected override void FitBindPanelWindow(List<IPlugin> allPlugins)
		{
			Rectangle _bounds;
			if (CreationType == PluginCreationType.Panel)
			{
				childPlugins = new List<IPlugin>(allPlugins);
				_bounds = Window.Bounds;
				bounds = _bounds;
				_bounds.Y += 40;
				_bounds.Height -= 40;
				_bounds.Inflate(-3, -3);
				childBounds = _bounds;
			}
			else
			{
				Rectangle rectangle = allPlugins[0].Window.Bounds;
				bounds = rectangle;
				childPlugins = new List<IPlugin>(allPlugins);
				rectangle.Y -= 40;
				rectangle.Height += 40;
				rectangle.Inflate(3, 3);
				childBounds = rectangle;
				Window.Position = bounds.Location;
				Window.Size = bounds.Size;
			}
		}
		/// <summary>
		/// locked means "held inside the group": the control box is hidden, and header and border
		/// stay hidden unless the child is full screen. The child's title bar also stops taking
		/// pointer events in that state.
		/// </summary>
		private void AdjustWindow(IPlugin plugin, bool locked)
		{
			if (plugin is Plugin plugin2)
			{
				plugin2.ControlBoxVisible = (locked != true);
				plugin2.HeaderVisible = (locked!=true || plugin2.FullScreenMode);
				plugin2.BorderVisible = (locked!=true || plugin2.FullScreenMode);
				(plugin2.Window.Browser as IHtmlBindable)?.UpdateHtml("panelTitleBar", 
					locked && !plugin2.FullScreenMode ? HtmlAction.Include : HtmlAction.Exclude, "pointer-events: none;");
			}
		}
		/// <summary>
		/// Runs in both directions. With locked set, it adds a tab and subscribes to the child's
		/// title, simulation, delay, full-screen and linking events. Otherwise it removes the tab,
		/// unsubscribes the same handlers and gives the child this window's bounds.
		/// </summary>
		private void UpdateTabItem(IPlugin p, bool locked) 
		{
			AdjustWindow(p, locked);
			Plugin plugin = (Plugin)p;
			if (locked)
			{
				ToolBarRendererGroupPanelItem toolBarRendererGroupPanelItem = new ToolBarRendererGroupPanelItem { Tag = p, Text = plugin.TitleWithDetails, IsSimulated = plugin.isSimulated, SimulationText = plugin.SimulationText, DelayValueMs = plugin.CaptionRenderer == null ? 0 : plugin.CaptionRenderer.DelayValueMs } ;
				// The tab selects its child by ID rather than holding the selection itself.
				toolBarRendererGroupPanelItem.OnMouseDown += () => ApplySelectedItem(p.ID, null);
				toolBarRendererGroupPanelItem.OnActionMouseClick += () =>
				{
					if (p is Plugin plugin2)
					{
						plugin2.ShowHeaderContextMenu();
					}
				};
				// The tab's close button tears the child out into its own window instead of
				// closing it.
				toolBarRendererGroupPanelItem.OnCloseMouseClick += () => OpenToWindow(p.ID, null);			
				groupPanelTabsRenderer.AddItem(toolBarRendererGroupPanelItem);
				plugin.OnTitleChanged += SetSuperscriptTitle;
				plugin.OnSimulationStateChanged += SetSimulation;
				plugin.OnDelayStateChanged += SetDelay;
				plugin.OnFullScreenModeChanged += OnFullScreenModeChanged;
				// Subscribed once per tabbed child and removed once per released child.
				Application.Instance.Linking.ColorUpdated += OnColorUpdated;
				if (p is ILinkable linkable)
				{
					toolBarRendererGroupPanelItem.LinkingColor = linkable.LinkingState.SelectedColor;
					linkable.LinkingStateChanged += OnLinkingStateChanged;				
				}
				UpdateSimulationState(p as Plugin);
				return;
			}
			var tabItem = GetTabItem(p);
			if (tabItem != null)
				groupPanelTabsRenderer.RemoveItem(tabItem);
			plugin.OnTitleChanged -= SetSuperscriptTitle;
			plugin.OnSimulationStateChanged -= SetSimulation;
			plugin.OnDelayStateChanged -= SetDelay;
			plugin.OnFullScreenModeChanged -= OnFullScreenModeChanged;
			Application.Instance.Linking.ColorUpdated -= OnColorUpdated;
			if (p is ILinkable linkableItem)
			{
				linkableItem.LinkingStateChanged -= OnLinkingStateChanged;
			}
			// The released child reappears where the group is. Close overrides this when a tab is
			// dragged out.
			p.Window.Bounds = Window.Bounds;
			groupPanelTabsRenderer.BGisDirty();
        }
		/// <summary>
		/// Runs as an event handler, so failures are logged rather than rethrown.
		/// </summary>
		private void OnFullScreenModeChanged(IPlugin p)
		{
			try
			{
				SetChildBackground(p, this);
				AdjustWindow(p, true);
			}
			catch(Exception ex) 
			{ 
				Core.Instance.Loggers.Log(ex); 
			}						
		}
		private void OnLinkingStateChanged(object sender, LinkingEntityEventArgs e)
		{
			var tabItem = GetTabItem(sender as IPlugin);
			if (tabItem != null)
				tabItem.LinkingColor = e.LinkingColor;
		}
		/// <summary>
		/// A null colour is ignored. Only tabs whose child is linked to the updated colour refresh
		/// their text.
		/// </summary>
		private void OnColorUpdated(object sender, LinkingEventArgs e)
		{
			if (e.LinkingColor == null)
				return;
			foreach (var pageItem in groupPanelTabsRenderer.Items.OfType<ToolBarRendererGroupPanelItem>())
			{
                if (pageItem.Tag is ILinkable linkable)
                {
                    if (linkable.LinkingState.SelectedColor == e.LinkingColor)
                    {
                        pageItem.UpdateTextColor();                        
                    }
                }
            }
        }
		/// <summary>
		/// Title changes can come with simulation changes, so both are pushed to the tab.
		/// </summary>
		private void SetSuperscriptTitle(Plugin p)
		{
			var tabItem = GetTabItem(p);
			if (tabItem != null)
			{
				tabItem.Text = p.TitleWithDetails;
				groupPanelTabsRenderer.BGisDirty();
			}
			UpdateSimulationState(p);
		}
		private void SetSimulation(Plugin plugin)
		{
			UpdateSimulationState(plugin);
        }

		/// <summary>
		/// Copies the simulation flag and text to the child's tab and marks the renderer for
		/// repaint. A null plugin is skipped.
		/// </summary>
		private void UpdateSimulationState(Plugin plugin)
		{
			if (plugin == null)
				return;
			var tabItem = GetTabItem(plugin);
			if (tabItem != null)
			{
				tabItem.IsSimulated = plugin.isSimulated;
				tabItem.SimulationText = plugin.SimulationText;
				groupPanelTabsRenderer.BGisDirty();
			}
		}

        /// <summary>
        /// Copies the child's current delay to its tab and marks the renderer for repaint. A null
        /// plugin is skipped.
        /// </summary>
        private void SetDelay(Plugin plugin)
        {
			if (plugin == null)
				return;
			var tabItem = GetTabItem(plugin);
			if (tabItem != null)
			{
				tabItem.DelayValueMs = plugin.CaptionRenderer.DelayValueMs;
				groupPanelTabsRenderer.BGisDirty();
			}
        }
        /// <summary>
        /// Makes each child visible, unparents it and removes its tab. From the second child on,
        /// the host corrects its position when correctPosition is set, so the first child stays at
        /// the group's bounds. The group window is closed last.
        /// </summary>
        protected override void Unbind(bool correctPosition=true)
		{
			for (int i = 0; i < childPlugins.Count; i++)
			{
				IPlugin plugin = childPlugins[i];
				plugin.Window.Layout.Visible = true; 
				Application.Instance.SendCommand(new ApplicationCommandSetParent
				{
					Plugin = plugin,
					Parent = null
				});
				UpdateTabItem(plugin, false);				
				if (i > 0 & correctPosition)
				{
					Application.Instance.SendCommand(new ApplicationCommandCorrectPosition
					{
						Plugin = plugin					
					});
				}
			}
			Window.Close(PluginClosingContext.Programmatically);
		}
		/// <summary>
		/// Null is ignored. A plugin that is already a child is only activated, so no second tab is
		/// made.
		/// </summary>
		private void AddChildPlugin(IPlugin plugin)
		{
			if (plugin == null)
			{
				return;
			}
			if (childPlugins.Contains(plugin))
			{
				ActivePlugin = plugin;
				return;
			}
			childPlugins.Add(plugin);
			SwitchToPlugin(plugin);
			ActivePlugin = plugin;
		}
        /// <summary>
        /// Removes the child and, if it was active, selects the one that took its index, clamped to
        /// the new end. Example: with [A,B,C] and C active, closing C gives min(1, 2) = 1, so B. A
        /// programmatic close unbinds the group once one child remains.
        /// </summary>
        private void Close(IPlugin plugin, PluginClosingContext closingContext)
        {
            if (plugin == null)
            {
                return;
            }
            int idx = childPlugins.IndexOf(plugin);
            childPlugins.Remove(plugin);
            if (ActivePlugin == plugin)
            {
                idx = Math.Min(childPlugins.Count - 1, idx);
                ActivePlugin = childPlugins[idx];
            }
            if (closingContext == PluginClosingContext.Programmatically)
            {
                UpdateTabItem(plugin, false);
                if (childPlugins.Count == 1)
                {
                    Unbind();
                    return;
                }
            }
            else
            {
                // A dragged-out window keeps the group's size and sits under the mouse. Example: a
                // mouse at (500,300) puts its corner at (450,290). StartMoving(50,10) then uses
                // the same offset so the drag continues.
                Rectangle newBounds = Window.Bounds;
                newBounds.Location = new Point(Window.Mouse.Position.X - 50, Window.Mouse.Position.Y - 10);
                Application.Instance.SendCommand(new ApplicationCommandSetParent
                {
                    Plugin = plugin,
                    Parent = null
                });
                UpdateTabItem(plugin, false);
                // Unbinding the last child waits until this drag ends. Doing it now would close
                // the window that is still being dragged.
                if (childPlugins.Count == 1)
                {
                    AttachEventForLastChildPlugin(plugin);
                }
                plugin.Window.Bounds = newBounds;
                plugin.Window.Show(null, false);
                plugin.Window.StartMoving(new Point(50, 10));
            }
        }
		/// <summary>
		/// Either the end of the move or the window losing activation counts as the end of the
		/// drag.
		/// </summary>
		private void AttachEventForLastChildPlugin(IPlugin lastChildPlugin)
		{
			lastChildPlugin.Window.EndMovingWindow += onEndMovingWindow;
			lastChildPlugin.Window.DeactivatedNative += onEndMovingWindow;

        }
		/// <summary>
		/// Both handlers are removed first, so this runs once. It unbinds only if exactly one child
		/// is still left at that point.
		/// </summary>
		private void onEndMovingWindow(INativeWindow window)
		{
			window.EndMovingWindow -= onEndMovingWindow;
			window.DeactivatedNative -= onEndMovingWindow;
			try
			{
				if (childPlugins.Count == 1)
				{
					Unbind();
				}
			}
			catch (Exception ex)
			{
				Core.Instance.Loggers.Log(ex);
			}
		}
		protected override void OnLockedChanged()
		{
			base.OnLockedChanged();
			childPlugins.ForEach(UpdateChildCloseButtonEnable);
		}
		protected override void OnChildModeChanged()
		{
			base.OnChildModeChanged();
			childPlugins.ForEach(UpdateChildCloseButtonEnable);
		}
		/// <summary>
		/// A tab's close button is allowed only when the panel is neither locked nor in child mode.
		/// </summary>
		private void UpdateChildCloseButtonEnable(IPlugin p)
		{
			var tabItem = GetTabItem(p);
			if (tabItem != null)
				tabItem.AllowClose = !Locked && !ChildMode;
		}
		/// <summary>
		/// Builds new menu items on each read and refreshes the cached item fields.
		/// </summary>
		protected override List<NativeMenuItem> HeaderContextMenuItems
		{
			get
			{
				var items = new List<NativeMenuItem>
				{
					new NativeMenuItem
					{
						Action = OnHeaderContextMenuClick,
						Tag = HeaderItemCommand.BeginWindow,
						Text = loc._(HeaderItemCommand.BeginWindow)
					},
					(windowMenuItem = new NativeMenuItem
					{
						Action = OnHeaderContextMenuClick,
						Tag = HeaderItemCommand.Window,
						Text = loc._(HeaderItemCommand.Window)
					}),
					(sepMenuItem = new NativeMenuItem
					{
						Action = OnHeaderContextMenuClick,
						Tag = HeaderItemCommand.CloseGroup,
						Text = loc._(HeaderItemCommand.CloseGroup)
					}),
					new NativeMenuItem
					{
						Action = OnHeaderContextMenuClick,
						Tag = HeaderItemCommand.CloseAllGroups,
						Text = loc._(HeaderItemCommand.CloseAllGroups)
					},
                    (topMostMenuItem = new NativeMenuItem
					{
						IsCheckable = true,
						Action = OnHeaderContextMenuClick,
						Tag = HeaderItemCommand.TopMost,
						Text = loc._(HeaderItemCommand.TopMost)
					})
				};
				return items;
			}
		}
		/// <summary>
		/// Adjusts the visibility of the cached items just before the menu is shown.
		/// </summary>
		protected override void ShowContextMenu(NativeContextMenu contextMenu)
		{
			if (sepMenuItem != null)
			{
				sepMenuItem.Visible = !Locked;
			}
			if (windowMenuItem != null)
			{
				windowMenuItem.Visible = !Locked && !ChildMode;
			}
			base.ShowContextMenu(contextMenu);
		}
		/// <summary>
		/// Key input goes to the selected child only.
		/// </summary>
		public override void OnKeyDown(NativeKeyEventArgs ev)
		{
			ActivePlugin?.OnKeyDown(ev);
		}
		/// <summary>
		/// Looks up a tab by reference equality on its Tag and returns null when no tab holds the
		/// plugin.
		/// </summary>
		private ToolBarRendererGroupPanelItem GetTabItem(IPlugin plugin)
		{
			return groupPanelTabsRenderer.Items.Find(ev => ((ToolBarRendererGroupPanelItem)ev).Tag == plugin) as ToolBarRendererGroupPanelItem;
		}
		/// <summary>
		/// An unknown id makes ActivePlugin null, which hides every child.
		/// </summary>
		private void ApplySelectedItem(string pageItemId, object data)
		{
			ActivePlugin = childPlugins.Find(w => w.ID == pageItemId);
		}
		private void OnHeaderItemEvent(string id, object data)
		{
			if (ActivePlugin is Plugin plugin)
			{
				plugin.ShowHeaderContextMenu();
			}
		}
		/// <summary>
		/// Selects the child, asks it to close toward a floating window, and finishes with a
		/// programmatic Close from the callback.
		/// </summary>
		private void OpenToWindow(string id, object data)
		{
			ActivePlugin = childPlugins.Find(p => p.ID == id.Replace(_groupPanelItemPrefix, string.Empty));
			ActivePlugin?.Close(() =>
			{
				Close(ActivePlugin, PluginClosingContext.Programmatically);
			}, PluginClosingContext.ToFloatingWindow);
		}
		/// <summary>
		/// Drag events are handled here first, then forwarded to the selected child.
		/// </summary>
		public override void OnDragOverNative(NativeDragEventArgs obj)
		{
			base.OnDragOverNative(obj);
			((Plugin)ActivePlugin)?.OnDragOverNative(obj);
		}
		public override void OnDragDrop(NativeDragEventArgs ev)
		{
			base.OnDragDrop(ev);
			((Plugin)ActivePlugin)?.OnDragDrop(ev);
		}
		/// <summary>
		/// Tabs dragged outside the strip are torn out through CloseGroupPanelItem.
		/// </summary>
		private void InitNativeGroupPanelTabsRenderer()
		{
            groupPanelTabsRenderer = new GroupPanelTabsRenderer(Window.CreateRenderingControl(UIConstants.InGroupTabsHeight));
            groupPanelTabsRenderer.Initialize();
			groupPanelTabsRenderer.Padding = new NativeThickness(0, 2, 0, 0);
			groupPanelTabsRenderer.OnDragOutside += CloseGroupPanelItem;
			// Mirrors the new tab order into childPlugins by mapping each child to its tab index.
			// A child without a tab throws, and that failure is logged, leaving the old order in
			// place.
			groupPanelTabsRenderer.OnTabMoved += () =>
			{
				try
				{
					Dictionary<IPlugin, int> dic=new Dictionary<IPlugin, int>(); 
					for (int i = 0; i < groupPanelTabsRenderer.Items.Count; i++)
						dic[(IPlugin)groupPanelTabsRenderer.Items[i].Tag] = i;
					childPlugins = childPlugins.OrderBy(p => dic[p]).ToList();
				}
				catch(Exception ex)
				{
					Core.Instance.Loggers.Log(ex);
				}
			};
		}
		/// <summary>
		/// Tear-off is refused for a null item or in child mode. When the panel is locked, a
		/// notification is shown instead.
		/// </summary>
		private void CloseGroupPanelItem(ToolBarRendererBaseItem leftItem)
		{
			if (leftItem == null)
			{
				return;
			}
			if (ChildMode)
			{
				return;
			}
			if (Locked)
			{
				Application.Instance.Notifications.ShowNotification("Window notification is locked",
					"Unlock drag and drop", "Unlock drag and drop", NativeWindowDefaultPositionType.Mouse, null);
				return;
			}
			if (leftItem.Tag is IPlugin p)
			{
				Close(p, PluginClosingContext.ToFloatingWindow);
			}

		}
		/// <summary>
		/// Moves to the next tab in tab order. On the last tab, or when no tab matches, nothing
		/// changes.
		/// </summary>
		public void MoveNext()
		{
			try
			{
				var activeTag = groupPanelTabsRenderer.Items.FirstOrDefault(item => item.Tag == ActivePlugin);
				if(activeTag!=null && activeTag != groupPanelTabsRenderer.Items.Last())
				{
					ActivePlugin = (groupPanelTabsRenderer.Items[groupPanelTabsRenderer.Items.IndexOf(activeTag) + 1].Tag as IPlugin);
				}
			}
			catch (Exception ex)
			{
				Core.Instance.Loggers.Log(ex);
			}
		}
		/// <summary>
		/// Moves to the previous tab in tab order. On the first tab, or when no tab matches,
		/// nothing changes.
		/// </summary>
		public void MovePrevious()
        {
            try
            {
                var activeTag = groupPanelTabsRenderer.Items.FirstOrDefault(item => item.Tag == ActivePlugin);
                if (activeTag!=null && activeTag != groupPanelTabsRenderer.Items.First())
                {
                    ActivePlugin = (groupPanelTabsRenderer.Items[groupPanelTabsRenderer.Items.IndexOf(activeTag)-1].Tag as IPlugin);
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }
	}
}
