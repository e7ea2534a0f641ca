// Stand-in for the trading platform's API: a check box (or radio button) of a plug-in's HTML view. Its value element
// reports the user's change with true/false.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public class CheckBoxViewController : ViewController
    {
        private bool isChecked;
        private string label;

        public CheckBoxViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        public new event ViewControllerValueChangedHandler ValueChanged;

        public bool Checked
        {
            get => this.isChecked;
            set
            {
                if (!this.SetValue(ref this.isChecked, value))
                    return;
                this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetChecked, value);
                this.OnCheckedChanged();
                this.OnValueChanged();
                this.ValueChanged?.Invoke(this);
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

        protected virtual void OnCheckedChanged()
        {
        }

        protected override void SubscribeEvents() => this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserChange, true);

        protected override void UnsubscribeEvents() => this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserChange);

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetDisabled, !this.Enabled);

        private void OnUserChange(string elementId, object args)
        {
            if (this.Enabled && bool.TryParse(args?.ToString(), out bool value))
                this.Checked = value;
        }
    }
}
