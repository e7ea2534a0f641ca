// Stand-in for the trading platform's API: a group of radio buttons of a plug-in's HTML view, one per item (#id_VALUE);
// the user's pick (a change of the group with the item's value) selects that item and raises ValueChanged.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class RadioButtonSwitcherViewController : ViewController
    {
        private List<SelectItem> items = new List<SelectItem>();
        private SelectItem selectedItem;

        public RadioButtonSwitcherViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        public List<SelectItem> Items
        {
            get => this.items;
            set
            {
                this.items = value ?? new List<SelectItem>();
                foreach (var item in this.items)
                    this.SetLabel(item.Value, item.Text);
            }
        }

        public SelectItem SelectedItem
        {
            get => this.selectedItem;
            set
            {
                if (!this.SetValue(ref this.selectedItem, value))
                    return;
                this.WriteSelection();
                this.OnValueChanged();
            }
        }

        /// <summary>The label of the item of that value.</summary>
        public void SetLabel(object value, string label) => this.BindedObject.UpdateHtml(this.ItemId(value) + "_label", HtmlAction.SetInnerHtml, label);

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.WriteSelection();
        }

        protected override void SubscribeEvents() => this.BindedObject.AddEventHandler(this.ElementId, JavaScriptEvent.Change, this.OnChange, true);

        protected override void UnsubscribeEvents() => this.BindedObject.RemoveEventHandler(this.ElementId, JavaScriptEvent.Change, this.OnChange);

        private string ItemId(object value) => $"{this.ElementId}_{value}";

        private void WriteSelection()
        {
            foreach (var item in this.items)
                this.BindedObject.UpdateHtml(this.ItemId(item.Value), HtmlAction.SetChecked, Equals(item, this.selectedItem));
        }

        private void OnChange(string elementId, object args)
        {
            var picked = this.items.FirstOrDefault(i => i.Value?.ToString() == args?.ToString());
            if (picked != null)
                this.SelectedItem = picked;
        }
    }
}
