// Stand-in for the trading platform's API: a slider of a plug-in's HTML view with a number of steps and a label that
// shows the current one (a subclass may show another value for it); the user's move changes the step and raises ValueChanged.
using System;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SliderViewController : ViewController
    {
        private readonly string stepLabelId;
        private ulong stepsCount;
        private ulong currentStep;

        public SliderViewController(IHtmlBindable bindedObject, string elementId, string labelId)
            : base(bindedObject, elementId) => this.stepLabelId = labelId;

        public virtual ulong StepsCount
        {
            get => this.stepsCount;
            set
            {
                if (this.SetValue(ref this.stepsCount, value))
                    this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetAttribute, "max=" + value);
            }
        }

        public ulong CurrentStep
        {
            get => this.currentStep;
            set
            {
                if (this.SetValue(ref this.currentStep, Math.Min(value, this.StepsCount)))
                    this.WriteStep();
            }
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.WriteStep();
        }

        protected override void SubscribeEvents() => this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnChange, true);

        protected override void UnsubscribeEvents() => this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnChange);

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetDisabled, (!this.Enabled).ToString());

        private void WriteStep()
        {
            this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValueString, this.currentStep.ToString());
            this.UpdateDotToolTip(this.currentStep);
        }

        private void OnChange(string elementId, object args)
        {
            if (!ulong.TryParse(args?.ToString(), out ulong step))
                return;
            this.CurrentStep = step;
            this.OnValueChanged();
        }
    }
}
