// Stand-in for the trading platform's API: a check box of a plug-in's HTML view (its label and mark; the user's clicks
// change the mark and raise ValueChanged).
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class CheckBoxViewController : ViewController
    {
        private bool isChecked;
        private string label;

        public CheckBoxViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        public bool Checked
        {
            get => this.isChecked;
            set
            {
                if (!this.SetValue(ref this.isChecked, value))
                    return;
                this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetChecked, value);
                this.OnValueChanged();
            }
        }

        public string Label
        {
            get => this.label;
            set
            {
                if (this.SetValue(ref this.label, value))
                    this.BindedObject.UpdateHtml(this.LabelId, HtmlAction.SetInnerHtml, value);
            }
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetChecked, this.isChecked);
        }

        protected override void SubscribeEvents() => this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnChange, true);

        protected override void UnsubscribeEvents() => this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnChange);

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetDisabled, (!this.Enabled).ToString());

        private void OnChange(string elementId, object args)
        {
            if (args is bool value || bool.TryParse(args?.ToString(), out value))
                this.Checked = value;
        }
    }
}
