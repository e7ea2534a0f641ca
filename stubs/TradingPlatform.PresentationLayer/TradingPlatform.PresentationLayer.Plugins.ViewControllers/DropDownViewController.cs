// Stand-in for the trading platform's API: a drop-down of a plug-in's HTML view. Its value element reports the index of
// the item that the user picks.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class DropDownViewController : ViewController
    {
        private List<ComboItem> items = new List<ComboItem>();
        private ComboItem selectedItem;
        private string label;

        public DropDownViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        public List<ComboItem> Items
        {
            get => this.items;
            set
            {
                this.items = value ?? new List<ComboItem>();
                this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetInnerHtml, string.Join("|", this.items));
            }
        }

        public ComboItem SelectedItem
        {
            get => this.selectedItem;
            set
            {
                if (!this.SetValue(ref this.selectedItem, value))
                    return;
                this.PopulateSelectedItem();
                this.OnValueChanged();
            }
        }

        /// <summary>Shows the selected item in the drop-down.</summary>
        protected virtual void PopulateSelectedItem() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValueString, this.selectedItem?.Text);

        public string Label
        {
            get => this.label;
            set
            {
                if (this.SetValue(ref this.label, value))
                    this.BindedObject.UpdateHtml(this.LabelId, HtmlAction.SetInnerHtml, value);
            }
        }

        protected override void SubscribeEvents() => this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserChange, true);

        protected override void UnsubscribeEvents() => this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserChange);

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetDisabled, !this.Enabled);

        private void OnUserChange(string elementId, object args)
        {
            if (this.Enabled && int.TryParse(args?.ToString(), out int index) && index >= 0 && index < this.items.Count)
                this.SelectedItem = this.items[index];
        }
    }
}
