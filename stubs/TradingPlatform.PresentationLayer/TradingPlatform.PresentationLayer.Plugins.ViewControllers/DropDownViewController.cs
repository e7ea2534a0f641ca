// Stand-in for the trading platform's API: a drop-down of a plug-in's HTML view: its items and the selected one; the
// user's pick (the item's index) selects it and raises ValueChanged.
using System.Collections.Generic;
using System.Globalization;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public class DropDownViewController : ViewController
    {
        private List<ComboItem> items = new List<ComboItem>();
        private ComboItem selectedItem;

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
                this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetHtml, string.Join("|", this.items));
                if (!this.items.Contains(this.selectedItem))
                    this.SelectedItem = null;
            }
        }

        public ComboItem SelectedItem
        {
            get => this.selectedItem;
            set
            {
                if (!this.SetValue(ref this.selectedItem, value))
                    return;
                this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValue, value?.Text);
                this.OnValueChanged();
            }
        }

        protected override void SubscribeEvents() => this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnChange, true);

        protected override void UnsubscribeEvents() => this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnChange);

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetDisabled, (!this.Enabled).ToString());

        private void OnChange(string elementId, object args)
        {
            if (int.TryParse(args?.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int index) && index >= 0 && index < this.items.Count)
                this.SelectedItem = this.items[index];
        }
    }
}
