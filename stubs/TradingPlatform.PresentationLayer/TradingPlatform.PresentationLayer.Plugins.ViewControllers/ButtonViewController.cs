// Stand-in for the trading platform's API: a button of a plug-in's HTML view; raises Click when the user clicks it while
// it is enabled.
using System;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public class ButtonViewController : ViewController
    {
        private string text;
        private string tooltip;

        public ButtonViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        public event EventHandler Click;

        public string Text
        {
            get => this.text;
            set
            {
                if (this.SetValue(ref this.text, value))
                    this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.SetInnerHtml, value);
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

        protected override void SubscribeEvents() => this.BindedObject.AddEventHandler(this.ElementId, JavaScriptEvent.Click, this.OnClick, true);

        protected override void UnsubscribeEvents() => this.BindedObject.RemoveEventHandler(this.ElementId, JavaScriptEvent.Click, this.OnClick);

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.SetDisabled, !this.Enabled);

        private void OnClick(string elementId, object args)
        {
            if (this.Enabled)
                this.Click?.Invoke(this, EventArgs.Empty);
        }
    }
}
