// Stand-in for the trading platform's API: one condition of a table alert in its editor: the column, the comparison and
// the value (one of the values that the table shows in that column where it has them, else a text), written to the
// condition as the user picks them; its remove button asks its group to drop it.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.TableFilterControllers
{
    public partial class ConditionItemViewController : TemplateViewController
    {
        private readonly List<ColumnBaseInformation> columns;
        private readonly Dictionary<string, List<string>> tableDictionary;
        private readonly DropDownViewController columnDropDown;
        private readonly DropDownViewController conditionDropDown;
        private readonly DropDownViewController valueDropDown;
        private readonly TextBoxViewController valueTextBox;
        private readonly ButtonViewController removeButton;
        private readonly LabelViewController caption;

        public ConditionItemViewController(IHtmlBindable bindedObject, ConditionItem item, List<ColumnBaseInformation> columns, Dictionary<string, List<string>> tableDictionary, string parentId = null)
            : base(bindedObject, "condition_item", parentId)
        {
            this.Item = item;
            this.columns = columns;
            this.tableDictionary = tableDictionary;
            this.columnDropDown = new DropDownViewController(this.BindedObject, this.ElementId + "column");
            this.conditionDropDown = new DropDownViewController(this.BindedObject, this.ElementId + "condition");
            this.valueDropDown = new DropDownViewController(this.BindedObject, this.ElementId + "valueSelect");
            this.valueTextBox = new TextBoxViewController(this.BindedObject, this.ElementId + "value");
            this.removeButton = new ButtonViewController(this.BindedObject, this.ElementId + "remove");
            this.caption = new LabelViewController(this.BindedObject, this.ElementId + "caption");
        }

        public ConditionItem Item { get; }

        public string Caption
        {
            get => this.caption.Text;
            set => this.caption.Text = value;
        }

        public event Action<ConditionItemViewController> RemoveRequested;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            foreach (var child in new ViewController[] { this.columnDropDown, this.conditionDropDown, this.valueDropDown, this.valueTextBox, this.removeButton, this.caption })
                child.Initialize();
            this.columnDropDown.Items = this.columns.Select(c => new ComboItem(c.Name, c.Index)).ToList();
            this.conditionDropDown.Items = Enum.GetValues(typeof(TableConditionType)).Cast<TableConditionType>().Select(t => new ComboItem(t.ToString(), t)).ToList();
            this.columnDropDown.ValueChanged += this.OnColumnChanged;
            this.conditionDropDown.ValueChanged += this.OnConditionChanged;
            this.valueDropDown.ValueChanged += this.OnValueSelected;
            this.valueTextBox.ValueChanged += this.OnValueTyped;
            this.removeButton.Click += this.OnRemoveClick;
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            foreach (var child in new ViewController[] { this.columnDropDown, this.conditionDropDown, this.valueDropDown, this.valueTextBox, this.removeButton, this.caption })
                child.Populate();
            this.columnDropDown.SelectedItem = this.columnDropDown.Items.FirstOrDefault(i => Equals(i.Value, this.Item.Column?.Index));
            this.conditionDropDown.SelectedItem = this.conditionDropDown.Items.FirstOrDefault(i => Equals(i.Value, this.Item.ConditionType));
            this.ShowValueEditor();
        }

        protected override void UpdateEnability()
        {
            this.columnDropDown.Enabled = this.conditionDropDown.Enabled = this.valueDropDown.Enabled = this.valueTextBox.Enabled = this.removeButton.Enabled = this.Enabled;
            base.UpdateEnability();
        }

        public override void Dispose()
        {
            this.columnDropDown.ValueChanged -= this.OnColumnChanged;
            this.conditionDropDown.ValueChanged -= this.OnConditionChanged;
            this.valueDropDown.ValueChanged -= this.OnValueSelected;
            this.valueTextBox.ValueChanged -= this.OnValueTyped;
            this.removeButton.Click -= this.OnRemoveClick;
            foreach (var child in new ViewController[] { this.columnDropDown, this.conditionDropDown, this.valueDropDown, this.valueTextBox, this.removeButton, this.caption })
                child.Dispose();
            base.Dispose();
        }

        private List<string> ValueChoices =>
            this.Item.Column != null && this.tableDictionary != null && this.tableDictionary.TryGetValue(this.Item.Column.Name, out var values) ? values : null;

        private void ShowValueEditor()
        {
            var choices = this.ValueChoices;
            this.valueTextBox.Visible = choices == null;
            this.valueDropDown.Visible = choices != null;
            if (choices == null)
                this.valueTextBox.Text = this.Item.Value;
            else
            {
                this.valueDropDown.Items = choices.Select(v => new ComboItem(v, v)).ToList();
                this.valueDropDown.SelectedItem = this.valueDropDown.Items.FirstOrDefault(i => Equals(i.Value, this.Item.Value));
            }
        }

        private void OnColumnChanged(ViewController sender)
        {
            var column = this.columns.FirstOrDefault(c => Equals(c.Index, this.columnDropDown.SelectedItem?.Value));
            if (column == null || ReferenceEquals(column, this.Item.Column))
                return;
            this.Item.Column = column;
            this.ShowValueEditor();
            this.OnValueChanged();
        }

        private void OnConditionChanged(ViewController sender)
        {
            if (this.conditionDropDown.SelectedItem?.Value is not TableConditionType type || type == this.Item.ConditionType)
                return;
            this.Item.ConditionType = type;
            this.OnValueChanged();
        }

        private void OnValueSelected(ViewController sender) => this.SetValue(this.valueDropDown.SelectedItem?.Value as string);

        private void OnValueTyped(ViewController sender) => this.SetValue(this.valueTextBox.Text);

        private void SetValue(string value)
        {
            if (value == null || value == this.Item.Value)
                return;
            this.Item.Value = value;
            this.OnValueChanged();
        }

        private void OnRemoveClick(object sender, EventArgs e) => this.RemoveRequested?.Invoke(this);
    }
}
