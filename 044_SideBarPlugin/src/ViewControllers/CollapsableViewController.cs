/*
 * Toggles a collapsed state on an HTML element when it is clicked. A handler on clickElementId
 * flips Collapsed, whose setter removes or adds a CSS class on ElementId, and then
 * CollapsedChanged is raised with this controller. Subclasses may point clickElementId at a child
 * element instead.
 */
namespace SideBarPlugin.ViewControllers
{
    using System;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

    internal class CollapsableViewController : TemplateViewController
    {
        private const string OpenClass = "open";
        public event Action<CollapsableViewController> CollapsedChanged;
        protected bool collapsed;
        protected string clickElementId;

        public virtual bool Collapsed
        {
            get => this.collapsed;
            set
            {
                this.collapsed = value;
                // Collapsing removes the class and expanding adds it. The setter never raises
                // CollapsedChanged, so code that assigns it directly notifies nobody.
                if (this.collapsed)
                    this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.RemoveClass, a.h.쒷());
                else
                    this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.AddClass, a.h.쒷());
            }
        }

        internal CollapsableViewController(IHtmlBindable bindedObject, string templateName, string parentId = null)
          : base(bindedObject, templateName, parentId)
        {
            // Clicks default to the whole element, and subclasses can overwrite this in their
            // constructors. SubscribeEvents and UnsubscribeEvents both read it, so it should not
            // change between the two calls or the handler cannot be removed.
            this.clickElementId = this.ElementId;
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            this.BindedObject.AddEventHandler(this.clickElementId, a.h.쒊(), new JavaScriptHandler(this.OnClick), true, a.h.쓏());
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            this.BindedObject.RemoveEventHandler(this.clickElementId, a.h.쒊(), new JavaScriptHandler(this.OnClick));
        }

        private void OnClick(string eventName, object args)
        {
            // Toggles through the property so the HTML class changes before any listener hears of
            // it.
            this.Collapsed = !this.Collapsed;
            Action<CollapsableViewController> action = this.CollapsedChanged;
            if (action == null)
                return;
            action(this);
        }
    }
}
