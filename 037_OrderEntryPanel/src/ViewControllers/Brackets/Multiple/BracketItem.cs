/*
 * Drives one bracket row made of four child controls: a numeric editor read as Price, a quantity
 * editor, a trailing toggle and a remove button. The owner passes the measurement mode, the saved
 * bracket, the symbol and the position size through UpdateViewModel. Populating then converts the
 * quantity editor for the mode and loads the saved values. Result reads the controls back into a
 * new Bracket.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OrderEntryPanel.ViewControllers.Brackets.Multiple
{
    internal sealed class BracketItem : TemplateViewController
    {
        const string leftoverItem = "leftoverItem";

        /// <summary>
        /// Raised from the quantity editor's ValueChanged handler.
        /// </summary>
        public event Action? QuantityMeasurementChanged;
        /// <summary>
        /// Passes this item so the owner can tell which row to drop; the element's markup is
        /// already deleted when it fires.
        /// </summary>
        public event Action<BracketItem>? RemoveButtonClicked;

        QuantityMeasurement _quantityMeasurement;
        bool _IsLeftOver;
        readonly TradingNumericViewController QuantityOfVolumeOrPercent;
        readonly TradingNumericViewController btnLots;
        readonly ButtonViewController btnTrailing;
        readonly ButtonViewController btnRemove;
        Bracket? _bracket;
        Symbol? _symbol;
        /// <summary>
        /// Position size used to convert the quantity editor between lots and percent.
        /// </summary>
        double _SizeBalanceOfPosition;

        /// <summary>
        /// Builds a fresh Bracket on every read from the current control values, narrowing the
        /// editors' decimals to double.
        /// </summary>
        public Bracket Result => new()
        {
            Price = (double)QuantityOfVolumeOrPercent.Value,
            Qty = (double)this.btnLots.Value,
            Trailing = btnTrailing.Checked
        };

        public QuantityMeasurement QuantityMeasurement
        {
            get => _quantityMeasurement;
            set
            {
                // Skipping equal values keeps the quantity from being converted twice, which would
                // rescale it again.
                if (_quantityMeasurement == value)
                    return;
                _quantityMeasurement = value;
                OnQuantityMeasurementChanged();
            }
        }

        public bool IsLeftOver
        {
            get => _IsLeftOver;
            set
            {
                if (_IsLeftOver == value)
                    return;
                _IsLeftOver = value;

                if (_IsLeftOver)
                    AddClass(PClass.leftoverItem(), ElementId);
                else
                    RemoveClass(PClass.leftoverItem(), ElementId);
            }
        }

        protected override HtmlInsertPosition HtmlInsertPosition { get => HtmlInsertPosition.BeforeEnd; }

        /// <summary>
        /// Child ids append fixed suffixes to this item's ElementId, so several items can share one
        /// parent without id clashes.
        /// </summary>
        public BracketItem(IHtmlBindable parent, string id) : base(parent, PElementType.bracketElement(), id)
        {
            QuantityOfVolumeOrPercent = new(parent, ElementId + PComponent.numericEditor());
            this.btnLots = new(parent, ElementId + PComponent.lotNumericEditor());
            btnTrailing = new(parent, ElementId + PComponent.trailingButton());
            btnRemove = new(parent, ElementId + PComponent.removeButton());
        }

        internal void UpdateViewModel(
            QuantityMeasurement quantityMeasurement,
            Bracket? bracket,
            Symbol? symbol,
            double sizeBalanceOfPosition)
        {
            // Writes the field rather than the property, so no conversion runs against the old
            // symbol and size before all four values are stored.
            _quantityMeasurement = quantityMeasurement;
            _bracket = bracket;
            _symbol = symbol;
            _SizeBalanceOfPosition = sizeBalanceOfPosition;

            Populate();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            QuantityOfVolumeOrPercent.Initialize();
            this.btnLots.Initialize();
            this.btnLots.ValueChanged += OnLotsEditorValueChanged;
            btnTrailing.Initialize();
            // CheckButton behaviour gives the button the Checked state that Result and OnPopulate
            // use.
            btnTrailing.Behavior = ButtonViewControllerBehavior.CheckButton;
            btnRemove.Initialize();
            btnRemove.Click += OnBtnRemove_Click;
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();

            QuantityOfVolumeOrPercent.Populate();
            this.btnLots.Populate();
            btnTrailing.Populate();
            btnRemove.Populate();

            // Conversion runs before the saved bracket is applied, so a non-null bracket's Qty
            // overwrites the converted quantity.
            OnQuantityMeasurementChanged();

            if (this._bracket is not null)
            {
                QuantityOfVolumeOrPercent.Value = (decimal)this._bracket.Price;
                this.btnLots.Value = (decimal)this._bracket.Qty;
                btnTrailing.Checked = this._bracket.Trailing;
            }
            else
                QuantityOfVolumeOrPercent.Value = 1;
        }

        protected override void UpdateEnability()
        {
            QuantityOfVolumeOrPercent.Enabled = Enabled;
            this.btnLots.Enabled = Enabled;
            btnTrailing.Enabled = Enabled;
            btnRemove.Enabled = Enabled;
        }

        /// <summary>
        /// Rescales the quantity editor's current value into the current mode and resets its range,
        /// step and precision.
        /// </summary>
        void OnQuantityMeasurementChanged()
        {
            if (QuantityMeasurement == QuantityMeasurement.Lots)
            {
                // Treats the value as a percent of the position: a size of 200 and a value of 25
                // give 200 * 25 / 100 = 50.
                var percentageOfBalance = (decimal)_SizeBalanceOfPosition * this.btnLots.Value / 100;

                if (_symbol is not null)
                {
                    this.btnLots.Minimum = (decimal)_symbol.MinLot;
                    this.btnLots.Maximum = (decimal)_symbol.MaxLot;
                    this.btnLots.Increment = (decimal)_symbol.LotStep;
                    this.btnLots.DecimalPlaces = CoreMath.GetValuePrecision((decimal)_symbol.LotStep);
                    // Clamps up to the symbol's minimum lot, so a zero size still yields MinLot
                    // rather than 0.
                    this.btnLots.Value = Math.Max((decimal)_symbol.MinLot, percentageOfBalance);
                }
                else
                    this.btnLots.Minimum = 1;
            }
            else
            {
                // Inverse of the lots case: 50 with a size of 200 gives 50 / 200 * 100 = 25; a
                // zero size skips the division.
                var lots = _SizeBalanceOfPosition == 0 ? 0 : this.btnLots.Value / (decimal)_SizeBalanceOfPosition * 100;
                this.btnLots.Minimum = 0.01m;
                this.btnLots.Maximum = 100;
                this.btnLots.Increment = 0.01m;
                this.btnLots.DecimalPlaces = 2;
                // A zero result becomes 1 percent; anything else is raised to at least 0.01.
                this.btnLots.Value = lots == 0 ? 1 : Math.Max(this.btnLots.Minimum, lots);
            }
        }

        void OnLotsEditorValueChanged(ViewController viewController) => QuantityMeasurementChanged?.Invoke();

        void OnBtnRemove_Click(object? sender, EventArgs e)
        {
            // Markup is removed before listeners run, so handlers see the row already deleted.
            this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.Delete, string.Empty);
            RemoveButtonClicked?.Invoke(this);
        }
    }
}
