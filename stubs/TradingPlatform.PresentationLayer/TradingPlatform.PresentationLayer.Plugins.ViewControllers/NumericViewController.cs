// Stand-in for the trading platform's API: a number box of a plug-in's HTML view: its value is kept within the bounds
// and rounded to the decimal places; the user's input sets it and raises ValueChanged.
using System;
using System.Globalization;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class NumericViewController : ViewController
    {
        private decimal value;
        private string label;

        public NumericViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        public decimal Minimum { get; set; } = decimal.MinValue;
        public decimal Maximum { get; set; } = decimal.MaxValue;
        public decimal Increment { get; set; } = 1;
        public int DecimalPlaces { get; set; }
        public string Dimension { get; set; }

        /// <summary>While set, the value isn't written back to the box (the user is typing).</summary>
        protected bool SkipFormatting { get; set; }

        /// <summary>The last error shown for the box.</summary>
        protected string Error { get; private set; }

        public decimal Value
        {
            get => this.value;
            set
            {
                var corrected = Math.Round(Math.Min(this.Maximum, Math.Max(this.Minimum, value)), this.DecimalPlaces);
                if (!this.SetValue(ref this.value, corrected))
                    return;
                if (!this.SkipFormatting)
                    this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValue, corrected.ToString(CultureInfo.InvariantCulture));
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

        public override void SetError(string error)
        {
            this.Error = error;
            this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.SetTooltip, error);
        }

        public override void Focus() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetFocus);

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValue, this.value.ToString(CultureInfo.InvariantCulture));
        }

        protected override void SubscribeEvents()
        {
            this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnChange, true);
            this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Input, this.OnInput, true);
            this.BindedObject.AddEventHandler(this.ValueId, "blur", this.OnBlur, true);
        }

        protected override void UnsubscribeEvents()
        {
            this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnChange);
            this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Input, this.OnInput);
            this.BindedObject.RemoveEventHandler(this.ValueId, "blur", this.OnBlur);
        }

        /// <summary>The user types: the value follows.</summary>
        protected virtual void OnInput(string elementId, object args) => this.OnChange(elementId, args);

        /// <summary>The box loses the focus: it shows the value again, formatted.</summary>
        protected virtual void OnBlur(string elementId, object args) =>
            this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValue, this.value.ToString(CultureInfo.InvariantCulture));

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetDisabled, (!this.Enabled).ToString());

        protected void OnChange(string elementId, object args)
        {
            if (decimal.TryParse(args?.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal typed))
            {
                this.SetError(null);
                this.Value = typed;
            }
            else
                this.SetError(args?.ToString());
        }
    }
}
