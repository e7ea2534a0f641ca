// Stand-in for the trading platform's API: an editable drop-down of a plug-in's HTML view: the user picks an item (its
// value element reports the item's index on change) or types a text (input), which picks the item of that title.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ComboBoxViewController : ViewController
    {
        private List<ComboItem> items = new List<ComboItem>();
        private ComboItem selectedItem;

        public ComboBoxViewController(IHtmlBindable bindedObject, string elementId)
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

        /// <summary>Shows the selected item's title in the box.</summary>
        protected virtual void PopulateSelectedItem() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.Value, this.selectedItem?.Title ?? string.Empty);

        /// <summary>The user typed a text: it picks the item of that title.</summary>
        protected virtual void OnTextChanged(string text) => this.SelectedItem = this.items.FirstOrDefault(i => i.Title == text);

        protected override void SubscribeEvents()
        {
            this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Input, this.OnInput, true);
            this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnPick, true);
        }

        protected override void UnsubscribeEvents()
        {
            this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Input, this.OnInput);
            this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnPick);
        }

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetDisabled, !this.Enabled);

        private void OnInput(string elementId, object args)
        {
            if (this.Enabled)
                this.OnTextChanged(args?.ToString() ?? string.Empty);
        }

        private void OnPick(string elementId, object args)
        {
            if (this.Enabled && int.TryParse(args?.ToString(), out int index) && index >= 0 && index < this.items.Count)
                this.SelectedItem = this.items[index];
        }
    }
}
