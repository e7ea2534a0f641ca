// Stand-in for the trading platform's API: an editable drop-down of a plug-in's HTML view: the user picks an item (as in
// the drop-down) or types a text (input), which picks the item of that title.
using System.Linq;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ComboBoxViewController : DropDownViewController
    {
        public ComboBoxViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        /// <summary>Shows the selected item's title in the box.</summary>
        protected override void PopulateSelectedItem() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.Value, this.SelectedItem?.Title ?? string.Empty);

        /// <summary>The user typed a text: it picks the item of that title.</summary>
        protected virtual void OnTextChanged(string text) => this.SelectedItem = this.Items.FirstOrDefault(i => i.Title == text);

        protected override void SubscribeEvents()
        {
            this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Input, this.OnInput, true);
            base.SubscribeEvents();
        }

        protected override void UnsubscribeEvents()
        {
            this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Input, this.OnInput);
            base.UnsubscribeEvents();
        }

        private void OnInput(string elementId, object args)
        {
            if (this.Enabled)
                this.OnTextChanged(args?.ToString() ?? string.Empty);
        }
    }
}
