/*
 * Maps the base slider's whole-number step onto a decimal range, so value = FromValue + Increment
 * × step, and derives the step count from the range width divided by the increment.
 */
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ChartPanel.Controls
{
    class DecimalSliderViewController : SliderViewController
    {
        decimal fromValue;
        decimal toValue;
        decimal increment;
        public DecimalSliderViewController(IHtmlBindable bindable, string elementId, string parentId)
            : base(bindable, elementId, parentId)
        {
            FromValue = 0;
            ToValue = 1;
            Increment = 1;
        }
        public decimal FromValue { get { return fromValue; } set { fromValue = value; } }
        public decimal ToValue { get { return toValue; } set { toValue = value; } }
        public decimal Increment { get { return increment; } set { increment = value; } }
        /// <summary>
        /// The setter truncates the quotient, so with FromValue 0 and Increment 0.25, setting 0.6
        /// gives step 2 and reads back 0.5.
        /// </summary>
        public decimal CurrentValue { get { return FromValue + Increment * (decimal)CurrentStep; } set { base.CurrentStep = (ulong)((value - FromValue) / Increment); } }
        /// <summary>
        /// The count is always derived from the range, so assignments are ignored; with 0 to 1 and
        /// Increment 0.25 it is 4.
        /// </summary>
        public override ulong StepsCount { get { return (ulong)((ToValue - FromValue) / Increment); } set { } }
        protected override void UpdateDotToolTip(decimal value) { base.Text = CurrentValue.ToString(); }
        protected override void UpdateVisibility() { base.UpdateVisibility(); BindedObject.UpdateHtml(VisibilityElementId, Visible ? HtmlAction.SetAttribute : HtmlAction.RemoveAttribute, HtmlConstants.VisibilityAttribute()); }
    }
}
