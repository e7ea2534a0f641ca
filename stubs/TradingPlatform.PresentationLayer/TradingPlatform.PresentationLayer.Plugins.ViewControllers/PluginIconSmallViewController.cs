// Stand-in for the trading platform's API: a plug-in's icon. A click opens the plug-in (for the icon's symbol, handed to it
// as linking does) and tells the owner; a right click shows its menu (the platform shows it): add to / remove from
// favourites, then the owner's own items. Removing it takes it off the page.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class PluginIconSmallViewController : TemplateViewController
    {
        public PluginIconSmallViewController(IHtmlBindable bindedObject, IPluginInfoBase pluginInfo, string templateName = null, string parentId = null)
            : base(bindedObject, templateName ?? nameof(PluginIconSmallViewController), parentId) => this.PluginInfo = pluginInfo;

        public IPluginInfoBase PluginInfo { get; }

        /// <summary>The symbol that the plug-in opens for, if any.</summary>
        public Symbol Symbol { get; set; }

        public Func<PluginIconSmallViewController, List<NativeMenuItem>> GetExternalMenuItems { get; set; }

        /// <summary>The menu that the last right click showed.</summary>
        public NativeContextMenu ContextMenu { get; private set; }

        public event EventHandler PluginClick;

        public event Action UpdateFavoritePlugins;

        public event Action OnRemoveRequested;

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.Title, this.PluginInfo.LocalizedTitle);
            this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.SetText, this.PluginInfo.ShortName ?? this.PluginInfo.LocalizedTitle);
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            this.BindedObject.AddEventHandler(this.ElementId, JavaScriptEvent.Click, this.OnClick, true);
            this.BindedObject.AddEventHandler(this.ElementId, "contextmenu", this.OnContextMenu);
        }

        protected override void UnsubscribeEvents()
        {
            this.BindedObject.RemoveEventHandler(this.ElementId, JavaScriptEvent.Click, this.OnClick);
            this.BindedObject.RemoveEventHandler(this.ElementId, "contextmenu", this.OnContextMenu);
            base.UnsubscribeEvents();
        }

        private void OnClick(string eventName, object args)
        {
            var symbol = this.Symbol;
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = this.PluginInfo.Name,
                CommandCallback = plugin => { if (symbol != null && plugin is Plugin opened) opened.CurrentSymbol = symbol; },
            });
            this.PluginClick?.Invoke(this, EventArgs.Empty);
        }

        private void OnContextMenu(string eventName, object args)
        {
            var favorite = new NativeMenuItem
            {
                Text = loc._(this.PluginInfo.IsFavorite ? "Remove from favorites" : "Add to favorites"),
                Action = _ =>
                {
                    this.PluginInfo.IsFavorite = !this.PluginInfo.IsFavorite;
                    this.UpdateFavoritePlugins?.Invoke();
                },
            };
            this.ContextMenu = new NativeContextMenu(new[] { favorite }.Concat(this.GetExternalMenuItems?.Invoke(this) ?? new List<NativeMenuItem>()).ToArray());
            Application.Instance.ContextMenu = this.ContextMenu;
        }

        public virtual void Remove()
        {
            this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.RemoveElement, null);
            this.OnRemoveRequested?.Invoke();
        }
    }
}
