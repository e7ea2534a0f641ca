using System;
using System.Collections.Generic;
using System.Linq;
using BacktestOptimizePanel;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace QUAREVIA.VolumetricCostStrategy
{
    /// <summary>
    /// Displays single range to edit
    /// </summary>
    internal sealed class OptimizationValueViewController : TemplateViewController
    {
        /// <summary>
        /// Occurs when the delete range button is clicked.
        /// </summary>
        public event Action<OptimizationValueItem> DeleteRequested;

        /// <summary>
        /// The dorpdown control to select parameteres
        /// </summary>
        private readonly DropDownViewController _parameterDropDown;

        /// <summary>
        /// The numeric input for minimal value for parameter
        /// </summary>
        private readonly NumericViewController _minNumeric;

        /// <summary>
        /// The numeric input for maximal value for parameter
        /// </summary>
        private readonly NumericViewController _maxNumeric;

        /// <summary>
        /// The numeric input for increment value for parameter
        /// </summary>
        private readonly NumericViewController _incrementNumeric;

        /// <summary>
        /// The button to delete range
        /// </summary>
        private readonly ButtonViewController _deleteButton;

        /// <summary>
        /// The value item
        /// </summary>
        private readonly OptimizationValueItem _item;

        /// <summary>
        /// The avialble parameters
        /// </summary>
        private readonly IEnumerable<SettingItem> _settings;

        /// <summary>
        /// Initializes a new instance of the <see cref="OptimizationValueViewController"/> class.
        /// </summary>
        /// <param name="htmlBindable">The HTML bindable.</param>
        /// <param name="valueItem">The range item.</param>
        /// <param name="settings">The available parameters.</param>
        public OptimizationValueViewController(IHtmlBindable htmlBindable, OptimizationValueItem valueItem, IEnumerable<SettingItem> settings)
            : base(htmlBindable, "range_row", null)
        {
            _item = valueItem;
            _settings = settings;

            _parameterDropDown = new DropDownViewController(htmlBindable, ElementId + "_parameter");

            _minNumeric = new NumericViewController(htmlBindable, ElementId + "_min");

            _maxNumeric = new NumericViewController(htmlBindable, ElementId + "_max");

            _incrementNumeric = new NumericViewController(htmlBindable, ElementId + "_increment");

            _deleteButton = new ButtonViewController(htmlBindable, ElementId + "_delete_button");
        }

        /// <summary>
        /// Called during initialize.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            _parameterDropDown.Initialize();
            _parameterDropDown.ValueChanged += OnParameterChanged;

            _minNumeric.Initialize();
            _minNumeric.ValueChanged += OnMinChanged;

            _maxNumeric.Initialize();
            _maxNumeric.ValueChanged += OnMaxChanged;

            _incrementNumeric.Initialize();
            _incrementNumeric.ValueChanged += OnIncrementChanged;

            _deleteButton.Initialize();
            _deleteButton.Click += OnDeleteClick;
        }

        /// <summary>
        /// Called during populate the view controller.
        /// </summary>
        protected override void OnPopulate()
        {
            base.OnPopulate();

            // The item stores doubles while the numeric inputs work in decimal; a double beyond
            // the decimal range would throw on this cast.
            decimal min = (decimal)_item.Min;
            decimal max = (decimal)_item.Max;
            decimal increment = (decimal)_item.Increment;

            _parameterDropDown.Items = _settings.Select(setting => new ComboItem(setting.Text, setting.Name)).ToList();
            // A stored key selects its matching setting; a key with no match leaves nothing
            // selected. With no key, the first setting is preselected.
            _parameterDropDown.SelectedItem = !string.IsNullOrEmpty(_item.Key) ? _parameterDropDown.Items.FirstOrDefault(item => (string)item.Value == _item.Key) : _parameterDropDown.Items.FirstOrDefault();

            _minNumeric.Populate();
            _minNumeric.Value = min;

            _maxNumeric.Populate();
            _maxNumeric.Value = max;

            _incrementNumeric.Populate();
            _incrementNumeric.Value = increment;

            _deleteButton.Populate();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public override void Dispose()
        {
            // The drop-down handler is not detached here, unlike the numeric and button handlers.
            _minNumeric.ValueChanged -= OnMinChanged;
            _maxNumeric.ValueChanged -= OnMaxChanged;
            _incrementNumeric.ValueChanged -= OnIncrementChanged;

            _deleteButton.Click -= OnDeleteClick;
            base.Dispose();
        }

        /// <summary>
        /// Updates the enability.
        /// </summary>
        protected override void UpdateEnability()
        {
            base.UpdateEnability();

            _parameterDropDown.Enabled = Enabled;
            _minNumeric.Enabled = Enabled;
            _maxNumeric.Enabled = Enabled;
            _incrementNumeric.Enabled = Enabled;

            _deleteButton.Enabled = Enabled;
        }

        /// <summary>
        /// Called when parameter is changed.
        /// </summary>
        /// <param name="viewController">The view controller.</param>
        private void OnParameterChanged(ViewController viewController)
        {
            // An empty or non-string selection leaves the item's key unchanged.
            string selectedKey = _parameterDropDown.SelectedItem?.Value as string;
            if (string.IsNullOrEmpty(selectedKey))
            {
                return;
            }

            // The key is stored before the setting lookup, so an unknown name is still recorded
            // even though the input limits are not updated.
            _item.Key = selectedKey;

            SettingItem settingItem = _settings.FirstOrDefault(a => a.Name == selectedKey);
            if (settingItem is null)
            {
                return;
            }

            if (settingItem is SettingItemDouble doubleSettingItem)
            {
                _minNumeric.Minimum = (decimal)doubleSettingItem.Minimum;
                _minNumeric.Maximum = (decimal)doubleSettingItem.Maximum;
                _minNumeric.Increment = (decimal)doubleSettingItem.Increment;
                _minNumeric.DecimalPlaces = doubleSettingItem.DecimalPlaces;

                _maxNumeric.Minimum = (decimal)doubleSettingItem.Minimum;
                _maxNumeric.Maximum = (decimal)doubleSettingItem.Maximum;
                _maxNumeric.Increment = (decimal)doubleSettingItem.Increment;
                _maxNumeric.DecimalPlaces = doubleSettingItem.DecimalPlaces;

                // The step can be no smaller than the setting's own step and no larger than its
                // full span; for example, a setting from 1 to 10 with step 0.5 allows steps of 0.5
                // to 9.
                _incrementNumeric.Minimum = (decimal)doubleSettingItem.Increment;
                _incrementNumeric.Maximum = (decimal)(doubleSettingItem.Maximum - doubleSettingItem.Minimum);
                _incrementNumeric.Increment = (decimal)doubleSettingItem.Increment;
                _incrementNumeric.DecimalPlaces = doubleSettingItem.DecimalPlaces;

                return;
            }

            if (settingItem is SettingItemInteger integerSettingItem)
            {
                _minNumeric.Minimum = integerSettingItem.Minimum;
                _minNumeric.Maximum = integerSettingItem.Maximum;
                _minNumeric.Increment = integerSettingItem.Increment;
                // Integer settings show no fractional digits in any of the three inputs.
                _minNumeric.DecimalPlaces = 0;

                _maxNumeric.Minimum = integerSettingItem.Minimum;
                _maxNumeric.Maximum = integerSettingItem.Maximum;
                _maxNumeric.Increment = integerSettingItem.Increment;
                _maxNumeric.DecimalPlaces = 0;

                _incrementNumeric.Minimum = integerSettingItem.Increment;
                // The span is worked out in double because Maximum minus Minimum can overflow int,
                // for example int.MinValue to int.MaxValue; it is then capped at int.MaxValue.
                _incrementNumeric.Maximum = (int)Math.Min((double)integerSettingItem.Maximum - integerSettingItem.Minimum, int.MaxValue);
                _incrementNumeric.Increment = integerSettingItem.Increment;
                _incrementNumeric.DecimalPlaces = 0;
            }
        }

        /// <summary>
        /// Called when min value is changed.
        /// </summary>
        /// <param name="viewController">The view controller.</param>
        private void OnMinChanged(ViewController viewController)
        {
            // Each edit is written straight back to the shared item, so there is no separate save
            // step.
            _item.Min = (double)_minNumeric.Value;
        }

        /// <summary>
        /// Called when max value is changed.
        /// </summary>
        /// <param name="viewController">The view controller.</param>
        private void OnMaxChanged(ViewController viewController)
        {
            _item.Max = (double)_maxNumeric.Value;
        }

        /// <summary>
        /// Called when increment value is changed.
        /// </summary>
        /// <param name="viewController">The view controller.</param>
        private void OnIncrementChanged(ViewController viewController)
        {
            _item.Increment = (double)_incrementNumeric.Value;
        }

        /// <summary>
        /// Calls on delete range button click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnDeleteClick(object sender, EventArgs e)
        {
            // The row does not remove itself; the list controller owns the item list and rebuilds
            // the rows.
            DeleteRequested?.Invoke(_item);
        }
    }
}
