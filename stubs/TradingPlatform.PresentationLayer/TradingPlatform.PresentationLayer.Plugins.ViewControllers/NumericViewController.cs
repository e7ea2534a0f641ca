// Stand-in for the trading platform's API: a number input of a plug-in's HTML view. What the user types is read as a
// number, kept between Minimum and Maximum and rounded to DecimalPlaces.
using System;
using System.Globalization;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public class NumericViewController : ViewController
    {
        private decimal value;

        public NumericViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        public decimal Minimum { get; set; } = decimal.MinValue;

        public decimal Maximum { get; set; } = decimal.MaxValue;

        public int DecimalPlaces { get; set; } = 2;

        public decimal Increment { get; set; } = 1m;

        public decimal Value
        {
            get => this.value;
            set
            {
                if (!this.SetValue(ref this.value, Math.Round(Math.Clamp(value, this.Minimum, this.Maximum), this.DecimalPlaces)))
                    return;
                this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValue, this.value);
                this.OnValueChanged();
            }
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValue, this.value);
        }

        protected override void SubscribeEvents() => this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnChange, true);

        protected override void UnsubscribeEvents() => this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnChange);

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetDisabled, !this.Enabled);

        private void OnChange(string elementId, object args)
        {
            if (decimal.TryParse(Convert.ToString(args, CultureInfo.InvariantCulture), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal typed))
                this.Value = typed;
            else
                this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValue, this.value);
        }
    }
}
