/*
 * Builds the rollover form's controls over the host browser and ties them to the view model in
 * BindContext: a drop-down with one item per adjustment mode, a whole-number offset, an error
 * label, and rollover and cancel buttons. The constructor initializes and populates each control
 * before any binding is made. Localize sets the drop-down label and both button texts.
 */
using System;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ChartPanel.AdditionalScreens.FuturesRolloverScreen
{
    internal class FuturesRolloverView : BindableView, ILocalizable
    {
        private readonly DropDownViewController adjustmentDropDown;
        private readonly NumericViewController offsetNumeric;
        private readonly LabelViewController errorLabel;
        private readonly ButtonViewController rolloverButton;
        private readonly ButtonViewController cancelButton;

        public FuturesRolloverView(IHtmlBindable bindedObject)
        {
			// Each item carries the enum value itself and shows its localized description as its
			// text.
			this.adjustmentDropDown = new DropDownViewController(bindedObject, a.bj.쒁쒤())
			{
				Items = Enum.GetValues(typeof(RolloverPriceAdjustment)).Cast<RolloverPriceAdjustment>().Select(item => new ComboItem(loc.@_(item.GetDescription(), null, a.bj.쒁쓤()), item)).ToList()
			};
            this.adjustmentDropDown.Initialize();
            this.adjustmentDropDown.Populate();

			// The offset steps in whole numbers over the full int range with no decimals, so any
			// int offset can be entered, negative ones included.
			this.offsetNumeric = new NumericViewController(bindedObject, a.bj.쒁쓖())
			{
				Minimum = int.MinValue,
				Maximum = int.MaxValue,
				Increment = 1,
				DecimalPlaces = 0,
				VisibilityElementId = a.bj.쒁쓖(),
			};
            this.offsetNumeric.Initialize();
            this.offsetNumeric.Populate();

			this.errorLabel = new LabelViewController(bindedObject, a.bj.쒁쓯())
			{
				VisibilityElementId = a.bj.쒁쓯(),
			};
            this.errorLabel.Initialize();
            this.errorLabel.Populate();

			this.rolloverButton = new ButtonViewController(bindedObject, a.bj.쑻쓢());
            this.rolloverButton.Initialize();
            this.rolloverButton.Populate();

			this.cancelButton = new ButtonViewController(bindedObject, a.bj.쒁쒉());
            this.cancelButton.Initialize();
            this.cancelButton.Populate();
        }

        protected override void BindContext()
        {
            base.BindContext();

            this.Bind(this.adjustmentDropDown, a.bj.쒁쒊(), a.bj.쒁쓏()).WithConvertor(new EnumToComboItemConverter()).ApplyValue();

            // This state of the offset control is true only when the adjustment shown in the
            // drop-down is Manual; Auto, for example, gives false.
            this.Bind(this.offsetNumeric, a.bj.쒈(), a.bj.쒁쓏()).WithConvertor(new ValueConverter<RolloverPriceAdjustment>(item => item == RolloverPriceAdjustment.Manual)).ApplyValue();
            this.Bind(this.offsetNumeric, a.bj.쒯(), a.bj.쒁쒹()).WithConvertor(new IntDecimalConverter()).ApplyValue();

            // The error label gets two bindings from the same source: a flag that is true for
            // non-empty text, and the text itself.
            this.Bind(this.errorLabel, a.bj.쒈(), a.bj.쒁쓯()).WithConvertor(new ValueConverter<string>(value => !string.IsNullOrEmpty(value))).ApplyValue();
            this.Bind(this.errorLabel, a.bj.쒁쒜(), a.bj.쒁쓯()).ApplyValue();

            this.Bind(this.rolloverButton, a.bj.쒁쒌(), a.bj.쒁쒿()).ApplyValue();

            this.Bind(this.cancelButton, a.bj.쒁쒌()).ApplyValue();
            // Two bindings write the same cancel-button property from different sources, and each
            // writes true only while its own source string is null or empty.
            this.Bind(this.cancelButton, a.bj.쒁쓮(), a.bj.쒁쓯()).WithConvertor(new ValueConverter<string>(value => string.IsNullOrEmpty(value))).ApplyValue();
            this.Bind(this.cancelButton, a.bj.쒁쓮(), a.bj.쒁쑾()).WithConvertor(new ValueConverter<string>(value => string.IsNullOrEmpty(value))).ApplyValue();
            // Changes raised by the cancel button itself are filtered out. An empty source falls
            // back to the localized text that Localize gives this button, and any other string is
            // shown as it is.
            this.Bind(this.cancelButton, a.bj.쒁쒜(), a.bj.쒁쑾()).WithPredicate(sender => sender != this.cancelButton).WithConvertor(new ValueConverter<string>(text => string.IsNullOrEmpty(text) ? loc.@_(a.bj.쒁쒮(), null, a.bj.쒁쓤()) : text)).ApplyValue();
        }

        public override void Dispose()
        {
            base.Dispose();

            this.errorLabel.Dispose();
            this.rolloverButton.Dispose();
            this.cancelButton.Dispose();
        }

        /// <summary>
        /// The cancel text set here is the same one the cancel-button binding falls back to when
        /// its source is empty.
        /// </summary>
        public void Localize()
        {
            this.adjustmentDropDown.Label = loc.@_(a.bj.쒁쓎(), null, a.bj.쒁쓤());
            this.rolloverButton.Text = loc.@_(a.bj.쑻쒍(), null, a.bj.쒁쓤());
            this.cancelButton.Text = loc.@_(a.bj.쒁쒮(), null, a.bj.쒁쓤());
        }
    }
}
