/*
 * Edits one WhatIfParametersLine in place through a checkbox and a numeric field, bound to the
 * elements ElementId + "checkbox" and ElementId + "numeric". Initialize prepares both child
 * controllers and attaches their handlers. Populate copies the line's Enabled and Value into them.
 * A change in either control is written back to the line, and then this controller's own
 * ValueChanged is raised so the owning screen learns of it.
 */
namespace OptionAnalyticsPanel.AdditionalScreens.OptionAnalyticsPopupScreen.Screens
{
    using global::OptionAnalyticsPanel.Business;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

    internal class WhatIfLine : TemplateViewController
    {
        private const string Checkbox = "checkbox";

        private const string Numeric = "numeric";

        private WhatIfParametersLine line;

        private CheckBoxViewController checkbox;

        private NumericViewController numeric;

        public WhatIfLine(IHtmlBindable browser, WhatIfParametersLine line, string templateId, string containerId = null)
            : base(browser, templateId, containerId)
        {
            this.line = line;
            // The children are created in the constructor, so the owner can configure
            // NumericController's step and limits before any Populate.
            this.CheckboxController = new CheckBoxViewController(browser, this.ElementId + Checkbox);
            this.NumericController = new NumericViewController(browser, this.ElementId + Numeric);
        }

        internal CheckBoxViewController CheckboxController
        {
            get => this.checkbox;
            private set => this.checkbox = value;
        }

        internal NumericViewController NumericController
        {
            get => this.numeric;
            private set => this.numeric = value;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            this.CheckboxController.Initialize();
            this.NumericController.Initialize();

            // Handlers are attached only after both children are initialized.
            this.CheckboxController.ValueChanged += this.HandleCheckboxValueChanged;
            this.NumericController.ValueChanged += this.HandleNumericValueChanged;
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();

            this.CheckboxController.Populate();
            this.NumericController.Populate();

            this.CheckboxController.Checked = this.line.Enabled;
            // The double is cast to decimal; NaN, infinity or a value outside decimal's range
            // throws OverflowException.
            this.NumericController.Value = (decimal)this.line.Value;
        }

        public override void Dispose()
        {
            base.Dispose();
            this.CheckboxController.Dispose();
            this.NumericController.Dispose();
        }

        private void HandleNumericValueChanged(ViewController viewController)
        {
            // The line is updated before the event is raised, so listeners see the new value.
            this.line.Value = (double)this.NumericController.Value;
            this.OnValueChanged(viewController);
        }

        private void HandleCheckboxValueChanged(ViewController viewController)
        {
            this.line.Enabled = this.CheckboxController.Checked;
            this.OnValueChanged(viewController);
        }

        internal void HandleCheckBoxLocalization(WhatIfParametersLine line)
        {
            // Only the reference is swapped; the controls show the new line's values after the
            // next Populate, which the owning screen calls right after this.
            this.line = line;
        }
    }
}
