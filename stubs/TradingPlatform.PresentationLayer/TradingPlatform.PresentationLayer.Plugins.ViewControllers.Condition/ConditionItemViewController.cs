// Stand-in for the trading platform's API: one row of a condition group's editor: the first operand (one of those
// offered), the comparison and the second operand (a text, or one of the selector's, the symbols' or the accounts'
// items), written to the condition's item as the user picks them; its remove button asks the group to drop the item.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Settings.Condition;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.Condition
{
    public sealed partial class ConditionItemViewController : TemplateViewController
    {
        private readonly ConditionItem item;
        private readonly List<ConditionOperandBase> operands;
        private readonly DropDownViewController operandDropDown;
        private readonly DropDownViewController conditionDropDown;
        private readonly DropDownViewController valueDropDown;
        private readonly TextBoxViewController valueTextBox;
        private readonly ButtonViewController removeButton;
        private readonly LabelViewController label;

        public ConditionItemViewController(IHtmlBindable bindedObject, ConditionItem item, List<ConditionOperandBase> operands, string parentId = null)
            : base(bindedObject, "conditionItem", parentId)
        {
            this.item = item;
            this.operands = operands;
            this.operandDropDown = new DropDownViewController(this.BindedObject, this.ElementId + "operand");
            this.conditionDropDown = new DropDownViewController(this.BindedObject, this.ElementId + "condition");
            this.valueDropDown = new DropDownViewController(this.BindedObject, this.ElementId + "valueSelect");
            this.valueTextBox = new TextBoxViewController(this.BindedObject, this.ElementId + "value");
            this.removeButton = new ButtonViewController(this.BindedObject, this.ElementId + "remove");
            this.label = new LabelViewController(this.BindedObject, this.ElementId + "caption");
        }

        public event Action<ConditionItemViewController, ConditionItem> RemoveRequested;

        /// <summary>The row's caption (a localization key: "if", "or", "and"...).</summary>
        public string Label
        {
            get => this.label.Text;
            set => this.label.Text = loc._(value);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.operandDropDown.Initialize();
            this.conditionDropDown.Initialize();
            this.valueDropDown.Initialize();
            this.valueTextBox.Initialize();
            this.removeButton.Initialize();
            this.label.Initialize();
            this.operandDropDown.Items = this.operands.Select(o => new ComboItem(o.ToString(), o.ToString())).ToList();
            this.conditionDropDown.Items = Enum.GetValues(typeof(TableConditionType)).Cast<TableConditionType>().Select(t => new ComboItem(t.ToString(), t)).ToList();
            this.operandDropDown.ValueChanged += this.OnOperandChanged;
            this.conditionDropDown.ValueChanged += this.OnConditionChanged;
            this.valueDropDown.ValueChanged += this.OnValueSelected;
            this.valueTextBox.ValueChanged += this.OnValueTyped;
            this.removeButton.Click += this.OnRemoveClick;
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.operandDropDown.Populate();
            this.conditionDropDown.Populate();
            this.valueDropDown.Populate();
            this.valueTextBox.Populate();
            this.removeButton.Populate();
            this.label.Populate();
            this.operandDropDown.SelectedItem = this.operandDropDown.Items.FirstOrDefault(i => Equals(i.Value, this.item.Operand1?.ToString()));
            this.conditionDropDown.SelectedItem = this.conditionDropDown.Items.FirstOrDefault(i => Equals(i.Value, this.item.ConditionType));
            this.ShowValueEditor();
        }

        protected override void UpdateEnability()
        {
            this.operandDropDown.Enabled = this.conditionDropDown.Enabled = this.valueDropDown.Enabled = this.valueTextBox.Enabled = this.removeButton.Enabled = this.Enabled;
            base.UpdateEnability();
        }

        public override void Dispose()
        {
            this.operandDropDown.ValueChanged -= this.OnOperandChanged;
            this.conditionDropDown.ValueChanged -= this.OnConditionChanged;
            this.valueDropDown.ValueChanged -= this.OnValueSelected;
            this.valueTextBox.ValueChanged -= this.OnValueTyped;
            this.removeButton.Click -= this.OnRemoveClick;
            this.operandDropDown.Dispose();
            this.conditionDropDown.Dispose();
            this.valueDropDown.Dispose();
            this.valueTextBox.Dispose();
            this.removeButton.Dispose();
            this.label.Dispose();
            base.Dispose();
        }

        /// <summary>The items that the second operand is picked from for the first operand's kind (none: a text).</summary>
        private List<(string Text, ConditionOperandBase Operand)> ValueChoices => this.item.Operand1 switch
        {
            OperandObjectPropertySelector selector => selector.Items.Select(i => (i.Text, (ConditionOperandBase)new OperandCustomSelector(i))).ToList(),
            { ValueType: ConditionOperandBaseType.SYMBOL } => Core.Instance.Symbols.Select(s => (s.ToString(), (ConditionOperandBase)new OperandCustomSymbol(s))).ToList(),
            { ValueType: ConditionOperandBaseType.ACCOUNT } => Core.Instance.Accounts.Select(a => (a.ToString(), (ConditionOperandBase)new OperandCustomAccount(a))).ToList(),
            _ => null,
        };

        private void ShowValueEditor()
        {
            var choices = this.ValueChoices;
            this.valueTextBox.Visible = choices == null;
            this.valueDropDown.Visible = choices != null;
            if (choices == null)
                this.valueTextBox.Text = (this.item.Operand2 as OperandCustomString)?.Value;
            else
            {
                this.valueDropDown.Items = choices.Select(c => new ComboItem(c.Text, c.Text)).ToList();
                this.valueDropDown.SelectedItem = this.valueDropDown.Items.FirstOrDefault(i => Equals(i.Value, this.item.Operand2?.ToString()));
            }
        }

        private void OnOperandChanged(ViewController sender)
        {
            var operand = this.operands.FirstOrDefault(o => Equals(o.ToString(), this.operandDropDown.SelectedItem?.Value));
            if (operand == null || ReferenceEquals(operand, this.item.Operand1))
                return;
            this.item.Operand1 = operand;
            this.item.Operand2 = null;
            this.ShowValueEditor();
            this.OnValueChanged();
        }

        private void OnConditionChanged(ViewController sender)
        {
            if (this.conditionDropDown.SelectedItem?.Value is not TableConditionType type || type == this.item.ConditionType)
                return;
            this.item.ConditionType = type;
            this.OnValueChanged();
        }

        private void OnValueSelected(ViewController sender)
        {
            var choice = this.ValueChoices?.FirstOrDefault(c => Equals(c.Text, this.valueDropDown.SelectedItem?.Value));
            if (choice?.Operand == null || Equals(choice.Value.Operand.ToString(), this.item.Operand2?.ToString()))
                return;
            this.item.Operand2 = choice.Value.Operand;
            this.OnValueChanged();
        }

        private void OnValueTyped(ViewController sender)
        {
            if (this.ValueChoices != null || (this.item.Operand2 as OperandCustomString)?.Value == this.valueTextBox.Text)
                return;
            this.item.Operand2 = new OperandCustomString(this.valueTextBox.Text);
            this.OnValueChanged();
        }

        private void OnRemoveClick(object sender, EventArgs e) => this.RemoveRequested?.Invoke(this, this.item);
    }
}
