/*
 * Renders one plugin group as a collapsable block, with an optional header and one
 * HidableIconControler per plugin in CurrentGroupPlugins. OnPopulate rebuilds the icons from
 * scratch and wires clicks, favorite updates and remove requests back to this group. Plugins that
 * are not renamable get a context menu to hide or show them, and each choice raises
 * PluginVisibilityChanged. Removing the last icon disposes the group's element, and any assignment
 * to Collapsed raises GroupCollapsedChanged.
 */
namespace SideBarPlugin.ViewControllers
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

    internal class IconsGroupControler : CollapsableViewController
    {
        private const string NoHeaderClass = "noHeader";
        private List<HidableIconControler> panelControllers;
        private List<IPluginInfoBase> currentGroupPlugins;
        private bool showHeader;
        public event Action<PluginAndVisibleState> PluginVisibilityChanged;
        /// <summary>
        /// Supplied by the owner and attached to each icon's UpdateFavoritePlugins event.
        /// </summary>
        private readonly Action updateFavoritePlugins;
        internal event Action PluginClicked;
        private readonly string iconsContainerId;
        private readonly string headerId;
        /// <summary>
        /// Left at the default PluginGroup value when the constructor receives null.
        /// </summary>
        public readonly PluginGroup Group;
        public event Action<IconsGroupControler> GroupCollapsedChanged;

        public List<HidableIconControler> PanelControllers
        {
            get => this.panelControllers;
            set => this.panelControllers = value;
        }

        internal List<IPluginInfoBase> CurrentGroupPlugins
        {
            get => this.currentGroupPlugins;
            private set => this.currentGroupPlugins = value;
        }

        public bool ShowHeader
        {
            get => this.showHeader;
            set => this.showHeader = value;
        }

        public override bool Collapsed
        {
            get => base.Collapsed;
            set
            {
                // The base CollapsedChanged fires only on a click, but this event fires on every
                // assignment, including assignments made by code.
                base.Collapsed = value;
                Action<IconsGroupControler> action = this.GroupCollapsedChanged;
                if (action == null)
                    return;
                action(this);
            }
        }

        internal IconsGroupControler(
          IHtmlBindable bindedObject,
          string templateName,
          PluginGroup? group,
          Action updateFavoritePlugins)
          : base(bindedObject, templateName)
        {
            this.iconsContainerId = this.ElementId + a.h.쓍();
            this.headerId = this.ElementId + a.h.쓞();
            // Moves the click target from the whole block to a child element built from ElementId.
            this.clickElementId = this.ElementId + a.h.쓐();
            if (group.HasValue)
                this.Group = group.Value;
            this.updateFavoritePlugins = updateFavoritePlugins;
            this.ShowHeader = true;
            this.CurrentGroupPlugins = new List<IPluginInfoBase>();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.PanelControllers = new List<HidableIconControler>();
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            // With the header off, a class is added to the element instead of writing the group's
            // description.
            if (this.ShowHeader)
            {
                this.BindedObject.UpdateHtml(this.headerId, HtmlAction.SetInnerHtml, loc._(this.Group.GetDescription(), null, a.h.쓄()));
                this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.RemoveClass, a.h.쒲());
            }
            else
                this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.AddClass, a.h.쒲());
            // Old icons are disposed first, so repopulating never duplicates them.
            this.ClearPanels();
            // Sorts the shared list in place, so anyone holding CurrentGroupPlugins sees the new
            // order.
            this.CurrentGroupPlugins.Sort();
            foreach (IPluginInfoBase pluginInfoBase in this.CurrentGroupPlugins)
            {
                HidableIconControler controler = new HidableIconControler(this.BindedObject, pluginInfoBase, a.h.쒟(), this.iconsContainerId);
                controler.PluginClick += this.OnPluginClick;
                if (!(pluginInfoBase is IPluginInfoBaseRenamable))
                    controler.GetExternalMenuItems = _ =>
                    {
                        return new List<NativeMenuItem>()
            {
              new NativeMenuItem()
              {
                // The hide item appears only for a visible, unhidden icon and the show item only
                // for a hidden one, so the two never appear together.
                Text = loc._(a.h.쒆(), null, a.h.쓄()),
                Action = _ =>
                {
                  // When hidden plugins are being shown, hiding only adds a class, so the show
                  // item can restore the icon. Otherwise the icon is removed and its IsRemoved
                  // flag is set.
                  if (global::SideBarPlugin.SideBarPlugin.ShowHiddenPluginsStatic)
                    controler.IsHidden = true;
                  else
                    controler.Remove();
                  // Listeners hear of the change only after the icon's state has been updated.
                  this.PluginVisibilityChanged?.Invoke(new PluginAndVisibleState()
                  {
                    Controller = controler,
                    Visible = false
                  });
                },
                Visible = controler.Visible && !controler.IsHidden
              },
              new NativeMenuItem()
              {
                Text = loc._(a.h.쒱(), null, a.h.쓄()),
                Action = _ =>
                {
                  controler.IsHidden = false;
                  this.PluginVisibilityChanged?.Invoke(new PluginAndVisibleState()
                  {
                    Controller = controler,
                    Visible = true
                  });
                },
                Visible = controler.IsHidden
              }
            };
                    };
                controler.Initialize();
                controler.Populate();
                // These handlers are attached after Populate, so events raised while populating do
                // not reach them.
                controler.UpdateFavoritePlugins += this.updateFavoritePlugins;
                controler.OnRemoveRequested += this.OnRemoveRequested;
                this.PanelControllers.Add(controler);
            }
        }

        private void ClearPanels()
        {
            // The container's HTML is emptied before the controllers are disposed. The list is
            // then cleared, so a later Dispose or repopulate does not dispose them twice.
            this.BindedObject.UpdateHtml(this.iconsContainerId, HtmlAction.SetInnerHtml, string.Empty);
            foreach (HidableIconControler panelController in this.PanelControllers)
                panelController.Dispose();
            this.PanelControllers.Clear();
        }

        public override void Dispose()
        {
            this.ClearPanels();
            base.Dispose();
        }

        private void DisposeElement()
        {
            this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.Dispose, string.Empty);
        }

        private void OnPluginClick(object sender, EventArgs e)
        {
            Action action = this.PluginClicked;
            if (action == null)
                return;
            action();
        }

        private void OnRemoveRequested()
        {
            // Disposes the group's element once every icon has been removed. With three icons,
            // removing two keeps the element and removing the third disposes it; an empty list
            // also disposes it.
            if (!this.PanelControllers.Any(icon => !icon.IsRemoved))
                this.DisposeElement();
        }
    }
}
