// Stand-in for the trading platform's API: a button of a plug-in's HTML view (its text, tooltip, check mark, clicks).
using System;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ButtonViewController : ViewController
    {
        private string text;
        private string tooltip;
        private bool isChecked;

        public ButtonViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        public bool SkipMouseDoubleClick { get; set; }

        public event EventHandler Click;

        public string Text
        {
            get => this.text;
            set
            {
                if (this.SetValue(ref this.text, value))
                    this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.SetText, value);
            }
        }

        public override string Tooltip
        {
            get => this.tooltip;
            set
            {
                if (this.SetValue(ref this.tooltip, value))
                    this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.SetTooltip, value);
            }
        }

        public bool Checked
        {
            get => this.isChecked;
            set
            {
                if (this.SetValue(ref this.isChecked, value))
                    this.BindedObject.UpdateHtml(this.ElementId, value ? HtmlAction.AddClass : HtmlAction.RemoveClass, "checked");
            }
        }

        protected override void SubscribeEvents() => this.BindedObject.AddEventHandler(this.ElementId, JavaScriptEvent.Click, this.OnClick, true);

        protected override void UnsubscribeEvents() => this.BindedObject.RemoveEventHandler(this.ElementId, JavaScriptEvent.Click, this.OnClick);

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.SetDisabled, (!this.Enabled).ToString());

        private void OnClick(string elementId, object args)
        {
            if (!this.Enabled)
                return;
            if (this.Behavior == ButtonViewControllerBehavior.Checkbox)
                this.Checked = !this.Checked;
            this.Click?.Invoke(this, EventArgs.Empty);
        }
    }
}
