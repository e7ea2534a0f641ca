/*
 * Binds one checkable filter entry, a TableStringFilterMenuItem, to HTML elements whose ids are
 * the controller's ElementId plus fixed suffixes. Populate writes the item's key and checked state
 * into them. A click flips IsChecked, refreshes the checked element and raises StateChanged with
 * the item. A visibility change on the item adds or removes a class on the root element.
 */
namespace OptionAnalyticsPanel.AdditionalScreens.OptionAnalyticsPopupScreen.Screens
{
    using System;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

    internal class TableFilterMenuItemController : TemplateViewController
    {
        private TableStringFilterMenuItem Item { get; set; }

        private const string InputSuffix = "input";

        private const string LabelSuffix = "label";

        public TableFilterMenuItemController(IHtmlBindable browser, TableStringFilterMenuItem item, string containerId = null) : base(browser, a.ax.쓀쓁(), containerId)
        {
            this.Item = item;
            // The handler is subscribed at construction, so the markup follows the item's
            // visibility from the start and not only after Populate.
            this.Item.VisibleChanged += this.HandleVisibleChanged;
        }

        public event Action<TableStringFilterMenuItem> StateChanged;

        protected override void OnPopulate()
        {
            base.OnPopulate();
            // Links one child element to the other with SetFor, then writes the item's Key as the
            // first element's inner HTML. The Tooltip setter targets that same element for its
            // title.
            this.BindedObject.UpdateHtml(this.ElementId + a.ax.쓀쒝(), HtmlAction.SetFor, this.ElementId + a.ax.쓀쓦());
            this.BindedObject.UpdateHtml(this.ElementId + a.ax.쓀쒝(), HtmlAction.InnerHtml, this.Item.Key);
            this.UpdateCheckedState(this.Item.IsChecked);
        }

        public override string Tooltip
        {
            get => base.Tooltip;
            set
            {
                base.Tooltip = value;
                this.BindedObject.UpdateHtml(this.ElementId + a.ax.쓀쒝(), HtmlAction.SetTitle, value);
            }
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            // The click handler sits on the element whose checked state is set. UnsubscribeEvents
            // has to name the same element and event to remove it.
            this.BindedObject.AddEventHandler(this.ElementId + a.ax.쓀쓦(), a.ax.쓀쒂(), new JavaScriptHandler(this.HandleClick), true, a.ax.쓀쑼());
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            this.BindedObject.RemoveEventHandler(this.ElementId + a.ax.쓀쓦(), a.ax.쓀쒂(), new JavaScriptHandler(this.HandleClick));
        }

        private void HandleClick(string id, object args)
        {
            // The item is toggled before the HTML is updated and the event is raised, so
            // StateChanged listeners read the new state.
            this.Item.IsChecked = !this.Item.IsChecked;
            this.UpdateCheckedState(this.Item.IsChecked);
            this.StateChanged?.Invoke(this.Item);
        }

        private void UpdateCheckedState(bool isChecked)
        {
            // bool.ToString yields "True" or "False".
            this.BindedObject.UpdateHtml(this.ElementId + a.ax.쓀쓦(), HtmlAction.SetChecked, isChecked.ToString());
        }

        private void HandleVisibleChanged()
        {
            // A visible item removes the class and a hidden item adds it.
            this.BindedObject.UpdateHtml(this.ElementId, this.Item.Visible ? HtmlAction.RemoveClass : HtmlAction.AddClass, a.ax.쓀쓔());
        }
    }
}
