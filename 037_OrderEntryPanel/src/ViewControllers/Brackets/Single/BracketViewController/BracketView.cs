/*
 * Builds and binds the HTML controls for one bracket: an enable checkbox, a PnL checkbox, a
 * numeric value input and two PnL labels. Each control is attached to the shared browser under an
 * element id made from the given prefix plus a fixed suffix. Initialize creates the controls and
 * has to run before BindContext, Localize or Dispose, since those use the fields it fills and
 * would otherwise hit null. BindContext ties each control property to a context property. Several
 * controls show, check or enable themselves only while CurrentValueGen holds a non-null holder.
 */
using System;
using OrderEntryPanel.ViewControllers.Brackets.Single.Behaviors;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OrderEntryPanel.ViewControllers.Brackets.Single.BracketViewController
{
    public class BracketView : BindableView, ILocalizable
    {
        /// <summary>
        /// Shared by all five controllers; each one is created against this same browser.
        /// </summary>
        private readonly IHtmlBindable _browser;
        private readonly IBracketBehavior _behavior;
        /// <summary>
        /// Prefix for every control's element id, so two BracketView instances with different
        /// prefixes can sit in one page without clashing.
        /// </summary>
        private readonly string _elementId;
        private CheckBoxViewController _enableCheckController;
        private CheckBoxViewController _pnlCheckController;
        private TradingNumericViewController _valueController;
        private LabelViewController _currentPnlLabel;
        private LabelViewController _calculatedPnlLabel;

        public BracketView(IHtmlBindable browser, IBracketBehavior behavior, string elementId)
        {
            _browser = browser;
            _behavior = behavior;
            _elementId = elementId;
        }

        /// <summary>
        /// The controllers are created in a fixed order here, but none depends on another, so only
        /// the rule of calling this once before binding matters.
        /// </summary>
        public void Initialize()
        {
            InitEnableCheckController();
            InitPnlCheckController();
            InitValueController();
            InitPnlCaptionController();
            InitCalculatedCaptionController();
        }

        protected override void BindContext()
        {
            base.BindContext();
            // Maps the current holder to a bool: any non-null holder gives true and null gives
            // false.
            var slTpValueConverter = new ValueConverter<SlTpHolder>(c => c != null);

            Bind(_enableCheckController, Constants.Binding.Enabled).ApplyValue();
            Bind(_enableCheckController, Constants.Binding.Checked, Constants.Binding.CurrentValueGen).WithConvertor(slTpValueConverter).ApplyValue();
            Bind(_enableCheckController, Constants.Binding.Label).ApplyValue();
            // The user's check or uncheck runs the controller's command, which adds or removes the bracket.
            Bind(_enableCheckController, "command").ApplyValue();

            // The PnL checkbox takes its enabled state from CanPnlChange and its checked state
            // from UsePnlOutput, rather than from same-named properties.
            Bind(_pnlCheckController, Constants.Binding.Enabled, Constants.Binding.CanPnlChange).ApplyValue();
            Bind(_pnlCheckController, Constants.Binding.Checked, Constants.Binding.UsePnlOutput).ApplyValue();
            Bind(_pnlCheckController, Constants.Binding.Visible, Constants.Binding.CurrentValueGen).WithConvertor(slTpValueConverter).ApplyValue();

            Bind(_valueController, Constants.Binding.Enabled).ApplyValue();
            Bind(_valueController, Constants.Binding.Value).ApplyValue();
            Bind(_valueController, Constants.Binding.DecimalPlaces).ApplyValue();
            Bind(_valueController, Constants.Binding.ValueStep).ApplyValue();
            Bind(_valueController, Constants.Binding.IsLabelVisible).ApplyValue();
            // The input's selected value passes through DoubleDecimalConverter on its way between
            // the control and the context.
            Bind(_valueController, Constants.Binding.SelectedValue).WithConvertor(new DoubleDecimalConverter()).ApplyValue();
            Bind(_valueController, Constants.Binding.Visible, Constants.Binding.CurrentValueGen).WithConvertor(slTpValueConverter).ApplyValue();

            // The predicate rejects any bindable entity that is a ViewController. Otherwise the
            // label is enabled only while a holder exists.
            Bind(_currentPnlLabel, Constants.Binding.Enabled, Constants.Binding.CurrentValueGen)
                .WithPredicate(bindableEntity => !(bindableEntity is ViewController))
                .WithConvertor(slTpValueConverter).ApplyValue();
            // Text is empty when the PnL item is null or its value is NaN. Otherwise the asset
            // formats the value with currency, and a null asset yields null.
            Bind(_currentPnlLabel, Constants.Binding.ValueProperty, Constants.Binding.CurrentPnl)
                .WithConvertor(new ValueConverter<PnLItem>(pnlItem =>
                {
                    double value = pnlItem?.Value ?? double.NaN;
                    return !double.IsNaN(value)
                        ? pnlItem?.Asset?.FormatPriceWithCurrency(value, true)
                        : string.Empty;
                })).ApplyValue();
            // The style class follows the sign of the value: 12.5 gives the positive class, while
            // 0 and -3 both give the negative class. A missing or NaN value clears the class.
            Bind(_currentPnlLabel, Constants.Binding.StyleClass, Constants.Binding.CurrentPnl)
                .WithConvertor(new ValueConverter<PnLItem>(pnlItem =>
                {
                    double value = pnlItem?.Value ?? double.NaN;
                    return !double.IsNaN(value)
                        ? (value > 0 ? Localization.CALCULATED_PNL_POSITIVE : Localization.CALCULATED_PNL_NEGATIVE)
                        : string.Empty;
                })).ApplyValue();

            Bind(_calculatedPnlLabel, Constants.Binding.Enabled, Constants.Binding.CurrentValueGen)
                .WithPredicate(bindableEntity => !(bindableEntity is ViewController))
                .WithConvertor(slTpValueConverter).ApplyValue();
            // No converter is used here, so the calculated PnL reaches the label as the context
            // supplies it.
            Bind(_calculatedPnlLabel, Constants.Binding.ValueProperty, Constants.Binding.CalculatedPnl).ApplyValue();
        }

        public override void Dispose()
        {
            // The child controllers are released before the base view is disposed.
            _enableCheckController.Dispose();
            _pnlCheckController.Dispose();
            _valueController.Dispose();
            _currentPnlLabel.Dispose();
            _calculatedPnlLabel.Dispose();
            base.Dispose();
        }

        public void Localize()
        {
            // The checkbox label is the behavior's name translated in the shared localization
            // context.
            _enableCheckController.Label = loc._(_behavior.Name, null, Constants.Localization.Context);
            // The tooltip key is a fixed prefix plus the lowercased behavior name, so a name "Abc"
            // looks up prefix + "abc".
            _pnlCheckController.Tooltip = loc._(Constants.Localization.UsePnlTooltipPrefix + _behavior.Name.ToLower(), null, Constants.Localization.Context);
        }

        private void InitEnableCheckController()
        {
            // Each controller is initialized and then populated in that order before it is stored
            // for later binding.
            _enableCheckController = new CheckBoxViewController(_browser, _elementId + Constants.HtmlElement.EnableCheckNameSuffix);
            _enableCheckController.Initialize();
            _enableCheckController.Populate();
        }

        private void InitPnlCheckController()
        {
            _pnlCheckController = new CheckBoxViewController(_browser, _elementId + Constants.HtmlElement.CheckPnlNameSuffix);
            _pnlCheckController.Initialize();
            _pnlCheckController.Populate();
        }

        private void InitValueController()
        {
            _valueController = new TradingNumericViewController(_browser, _elementId + Constants.HtmlElement.ValueControllerNameSuffix);
            _valueController.Initialize();
            _valueController.Populate();
        }

        private void InitPnlCaptionController()
        {
            _currentPnlLabel = new LabelViewController(_browser, _elementId + Constants.HtmlElement.CurrentPnlCaptionNameSuffix);
            _currentPnlLabel.Initialize();
            _currentPnlLabel.Populate();
        }
        private void InitCalculatedCaptionController()
        {
            _calculatedPnlLabel = new LabelViewController(_browser, _elementId + Constants.HtmlElement.CalculatedPnlCaptionNameSuffix);
            _calculatedPnlLabel.Initialize();
            _calculatedPnlLabel.Populate();
        }
    }
}
