/*
 * Drives one editable group of close brackets in an HTML-bound order panel, where the rule check
 * treats TakeProfit as take profit and any other type as stop loss. Populate receives a
 * BracketsContainer, symbol and total quantity, and OnPopulate rebuilds one BracketItem per stored
 * bracket. The enable checkbox, the quantity/percent toggle, and the add and remove buttons then
 * edit the item list, and each edit ends in SetButtonsActivity, which refreshes the labels and
 * IsValid. Result reads the items back into a new container. The first item added, or its
 * replacement after a removal, is the left-over bracket, which is always kept last in Result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OrderEntryPanel.ViewControllers.Brackets.Multiple
{
    public class BracketsGroupViewController : ViewController
    {
        /// <summary>
        /// Raised only when IsValid actually flips, because the setter returns early on an
        /// unchanged value.
        /// </summary>
        public event Action IsValidChanged;
        public bool IsValid
        {
            get { return _isValid; }
            private set
            {
                if (_isValid == value)
                    return;
                _isValid = value;
                IsValidChanged?.Invoke();
            }
        }

        private const string convertToNoTrailingElementClass = "noTrailing";
        private const string warningElementClass = "warning";
        private bool _isValid;

        private const string numericValueSuffix = "numericValue";
        private const string percentValueSuffix = "percentValue";
        private readonly CloseOrderType _bracketsType;
        private readonly string _name;
        private readonly string _itemsHtmlId;
        private readonly string _buttonsHtmlId;

        private readonly CheckBoxViewController _enabledCheckBox;
        private readonly LabelViewController _nameLabel;
        private readonly ButtonViewController _changeQtyMeasurementButton;
        private readonly ButtonViewController _addBracketButton;
        private readonly LabelViewController _addBracketButtonLabel;
        private readonly LabelViewController _validationLabel;
        /// <summary>
        /// Kept in insertion order; at most one entry is flagged IsLeftOver, and that flag is set
        /// only on the first item added to an empty list or on the new first item after the
        /// left-over one is removed.
        /// </summary>
        private readonly List<BracketItem> _bracketItems;
        private BracketsContainer _bracketsContainer;
        private Symbol _symbol;
        private double _totalQty;

        /// <summary>
        /// Builds a new container: non-left-over items in reverse list order, then the left-over
        /// item last. For example, items [L, A, B] give [B, A, L]; OnPopulate adds them back from
        /// the end, so L is added first and is flagged left-over again, and the order round-trips.
        /// </summary>
        public BracketsContainer Result
        {
            get
            {
                var result = _bracketItems
                             .Where(item => !item.IsLeftOver)
                             .Select(item => item.Result)
                             .Reverse()
                             .ToList();
                var leftOver = _bracketItems.FirstOrDefault(item => item.IsLeftOver)?.Result;
                if (leftOver != null)
                {
                    //если количество в процентах, задаем процент для остатка
                    if (QuantityMeasurement == QuantityMeasurement.Percentage)
                    {
                        // In percent mode the left-over share is recomputed here rather than taken
                        // from its editor: other brackets of 30 and 20 give 100 - 50 = 50, and
                        // with no other brackets it takes 100.
                        if (result.Any())
                            leftOver.Qty = 100 - result.Sum(item => item.Qty);
                        else
                            leftOver.Qty = 100;
                    }
                    result.Add(leftOver);
                }
                return new BracketsContainer
                {
                    Enabled = _enabledCheckBox.Checked,
                    QuantityMeasurement = QuantityMeasurement,
                    ItemsList = result
                };
            }
        }

        /// <summary>
        /// Stored on the shared container itself, so a read is only valid after Populate has
        /// assigned _bracketsContainer.
        /// </summary>
        private QuantityMeasurement QuantityMeasurement
        {
            get { return _bracketsContainer.QuantityMeasurement; }
            set
            {
                _bracketsContainer.QuantityMeasurement = value;
                // The text is written into the toggle element first, and then its whole outer HTML
                // is replaced with the button markup for the other mode.
                BindedObject.UpdateHtml(_buttonsHtmlId, HtmlAction.InnerText, $"{(value == QuantityMeasurement.Quantity ? Text.Currency : Text.Percent)}");
                BindedObject.UpdateHtml(_buttonsHtmlId, HtmlAction.OuterHtml, $"{(value == QuantityMeasurement.Quantity ? Text.PercentsButton : Text.CurrencyButton)}");
                _addBracketButtonLabel.Text = value == QuantityMeasurement.Quantity ? Text.Add : Text.AddFor;
                // Every existing item is switched so that all editors in the group use the same
                // unit.
                foreach (var bracketItem in _bracketItems)
                    bracketItem.QuantityMeasurement = value;
            }
        }

        /// <summary>
        /// Child controllers are bound to ids formed by appending fixed suffixes to this group's
        /// ElementId, so the page markup must use the same naming.
        /// </summary>
        public BracketsGroupViewController(IHtmlBindable bindedObject, CloseOrderType bracketsType, string name, string elementId) : base(bindedObject, elementId)
        {
            _bracketsType = bracketsType;
            _name = name;
            _itemsHtmlId = $"{ElementId}{Text.ItemsSuffix}";
            _buttonsHtmlId = $"{ElementId}{Text.PercentageButtonsSuffix}";
            _bracketItems = new List<BracketItem>();
            _enabledCheckBox = new CheckBoxViewController(bindedObject, $"{ElementId}{Text.EnabledSuffix}");
            _nameLabel = new LabelViewController(bindedObject, $"{ElementId}{Text.LabelSuffix}");
            _changeQtyMeasurementButton = new ButtonViewController(bindedObject, $"{ElementId}{Text.PercentButtonSuffix}");
            _addBracketButton = new ButtonViewController(bindedObject, $"{ElementId}{Text.ButtonSuffix}");
            _addBracketButtonLabel = new LabelViewController(bindedObject, $"{ElementId}{Text.AddBracketLabelSuffix}");
            _validationLabel = new LabelViewController(bindedObject, $"{ElementId}{Text.ValidationLabelSuffix}");
        }

        /// <summary>
        /// The container must be assigned before QuantityMeasurement is set, since that setter
        /// writes into it.
        /// </summary>
        internal void Populate(BracketsContainer bracketsContainer, Symbol symbol, double totalQty)
        {
            _bracketsContainer = bracketsContainer;
            QuantityMeasurement = bracketsContainer.QuantityMeasurement;
            _symbol = symbol;
            _totalQty = totalQty;
            // The whole group is shown only when the rules manager reports the matching enable
            // rule as Allowed for this symbol; any other status hides it.
            var displayed = Core.Instance.RulesManager.IsAllowed(_bracketsType == CloseOrderType.TakeProfit ? RulesManager.RuleID.enableTakeProfit : RulesManager.RuleID.enableStopLoss, _symbol).Status == TradingOperationStatus.Allowed;
            BindedObject.UpdateHtml(ElementId, displayed ? HtmlAction.Show : HtmlAction.Hide, Text.Common);
            base.Populate();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _enabledCheckBox.Initialize();
            _enabledCheckBox.ValueChanged += _enabledCheckBox_ValueChanged;
            _nameLabel.Initialize();
            _changeQtyMeasurementButton.Initialize();
            _changeQtyMeasurementButton.Click += _changeQtyMeasurementButton_Click;
            _addBracketButton.Initialize();
            _addBracketButton.Click += _addBracketButton_Click;
            _addBracketButtonLabel.Initialize();
            _validationLabel.Initialize();
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            _enabledCheckBox.Populate();
            _nameLabel.Populate();
            _changeQtyMeasurementButton.Populate();
            _addBracketButton.Populate();
            _addBracketButtonLabel.Populate();
            _validationLabel.Populate();
            // Clearing the items first keeps a repeat populate from duplicating the editors
            // already on the page.
            ClearBrackets();
            if (_bracketsContainer != null)
            {
                _enabledCheckBox.Checked = _bracketsContainer.Enabled;
                // Walking from the end adds the stored left-over bracket first, so AddBracket
                // flags it as left-over again.
                for (int i = _bracketsContainer.ItemsList.Count - 1; i >= 0; i--)
                    AddBracket(_bracketsContainer.ItemsList[i]);
            }
            else
            {
                // With no stored container, the group starts enabled and empty.
                _enabledCheckBox.Checked = true;
            }
            _addBracketButton.Enabled = _enabledCheckBox.Checked;
            _changeQtyMeasurementButton.Enabled = _enabledCheckBox.Checked;
            SetButtonsActivity();
        }

        public override void Dispose()
        {
            _enabledCheckBox.Dispose();
            _nameLabel.Dispose();
            _changeQtyMeasurementButton.Click -= _changeQtyMeasurementButton_Click;
            _changeQtyMeasurementButton.Dispose();
            _addBracketButton.Click -= _addBracketButton_Click;
            _addBracketButton.Dispose();
            _addBracketButtonLabel.Dispose();
            _validationLabel.Dispose();
            // Passing false skips clearing the items' HTML, because the group is being torn down.
            ClearBrackets(false);
            base.Dispose();
        }

        private void ClearBrackets(bool update = true)
        {
            foreach (var bracket in _bracketItems)
            {
                // Each item is detached before disposal so that a late remove click cannot reach a
                // list that has already been cleared.
                bracket.RemoveButtonClicked -= Bracket_BracketDeleted;
                bracket.Dispose();
            }
            _bracketItems.Clear();
            if (update)
                BindedObject.UpdateHtml(_itemsHtmlId, HtmlAction.InnerHtml, string.Empty);
        }

        /// <summary>
        /// Propagates the checkbox state to both buttons and to every bracket editor.
        /// </summary>
        private void _enabledCheckBox_ValueChanged(ViewController obj)
        {
            _addBracketButton.Enabled = _enabledCheckBox.Checked;
            _changeQtyMeasurementButton.Enabled = _enabledCheckBox.Checked;
            foreach (var bracketItem in _bracketItems)
                bracketItem.Enabled = _enabledCheckBox.Checked;
        }

        private void _changeQtyMeasurementButton_Click(object sender, EventArgs e)
        {
            // Toggles between the two units; any value other than Quantity switches to Quantity.
            QuantityMeasurement = QuantityMeasurement == QuantityMeasurement.Quantity ? QuantityMeasurement.Percentage : QuantityMeasurement.Quantity;
        }

        private void _addBracketButton_Click(object sender, EventArgs e)
        {
            AddBracket();
            SetButtonsActivity();
        }

        /// <summary>
        /// Passing null creates an empty editor; otherwise the editor is filled from the stored
        /// bracket using the current unit, symbol and total quantity.
        /// </summary>
        private void AddBracket(Bracket bracket = null)
        {
            var bracketViewController = new BracketItem(BindedObject, _itemsHtmlId);
            bracketViewController.Initialize();
            bracketViewController.UpdateViewModel(QuantityMeasurement, bracket, _symbol, _totalQty);
            // The first editor in an empty group becomes the left-over bracket.
            if (!_bracketItems.Any())
                bracketViewController.IsLeftOver = true;
            bracketViewController.QuantityMeasurementChanged += BracketItem_ButtonActivityChanged;
            bracketViewController.RemoveButtonClicked += Bracket_BracketDeleted;
            _bracketItems.Add(bracketViewController);
        }

        private void BracketItem_ButtonActivityChanged()
        {
            SetButtonsActivity();
        }

        /// <summary>
        /// The item is removed from the list before the left-over check, so FirstOrDefault picks a
        /// surviving item, or none if the group is now empty.
        /// </summary>
        private void Bracket_BracketDeleted(BracketItem obj)
        {
            _bracketItems.Remove(obj);
            obj.QuantityMeasurementChanged -= BracketItem_ButtonActivityChanged;
            obj.RemoveButtonClicked -= Bracket_BracketDeleted;
            obj.Dispose();
            if (obj.IsLeftOver)
            {
                var newLeftOver = _bracketItems.FirstOrDefault();
                if (newLeftOver != null)
                    newLeftOver.IsLeftOver = true;
            }

            SetButtonsActivity();
        }

        /// <summary>
        /// Runs after every change to the list or the unit: it shows the preview only when brackets
        /// exist, asks for at least one bracket when the list is empty, validates the percentages,
        /// and writes the count into the name label.
        /// </summary>
        private void SetButtonsActivity()
        {
            var anyBrackets = _bracketItems.Any();
            BindedObject.UpdateHtml($"{ElementId}{Text.PreviewSuffix}", anyBrackets ? HtmlAction.Show : HtmlAction.Hide, Text.BlinkText);
            ShowValidationLabel(anyBrackets ? null : $"{Text.OneBracket}{_bracketsType.GetDescription()}{Text.MustBeDefined}");
            if (QuantityMeasurement == QuantityMeasurement.Percentage && anyBrackets)
            {
                // Validation applies only to percent mode with items present; quantity mode and an
                // empty group always count as valid.
                IsValid = PercentsChecker();
                ShowErrorLabel(IsValid ? null : Text.OrdersPercentageMustBeDefined);
            }
            else
            {
                IsValid = true;
            }
            _nameLabel.Text = $"{_name}{Text.QuantitySeparator}{_bracketItems.Count}{Text.QuantitySeparator2}";
        }

        private void ShowValidationLabel(string message)
        {
            _validationLabel.Text = message;
            _validationLabel.Visible = !string.IsNullOrEmpty(message);
        }

        /// <summary>
        /// Shares one label with ShowValidationLabel, but it also toggles the warning class to
        /// match whether a message is shown.
        /// </summary>
        private void ShowErrorLabel(string message)
        {
            _validationLabel.Text = message;
            if (string.IsNullOrEmpty(message))
            {
                _validationLabel.RemoveClass(warningElementClass, _validationLabel.ElementId);
                _validationLabel.Visible = false;
            }
            else
            {
                _validationLabel.AddClass(warningElementClass, _validationLabel.ElementId);
                _validationLabel.Visible = true;
            }
        }

        /// <summary>
        /// Sums only the non-left-over brackets, so the left-over always has room for its remainder
        /// in Result.
        /// </summary>
        private bool PercentsChecker()
        {
            decimal overflowBracketsQty = (decimal)_bracketItems.Where(item => item.IsLeftOver == false).Sum(item => item.Result.Qty);
            // This is reached only from percent mode, so the 99.99 limit applies: 60 + 39.99
            // passes, while 60 + 40 = 100 fails because it would leave the left-over nothing. In
            // quantity mode the limit would be total minus one minimum lot, for example 10 - 1 =
            // 9.
            decimal availableForQty = QuantityMeasurement == QuantityMeasurement.Quantity
                ? (decimal)_totalQty - (decimal)_symbol.MinLot
                : 99.99M;
            return overflowBracketsQty <= availableForQty;
        }
    }
}
