// Stand-in for the trading platform's API: one group of a table alert's conditions in its editor: a row per condition
// (the first captioned IF or OR as the group's place says), an add button (a condition on the first column) and the
// rows' remove buttons; the group asks its owner to drop it when its last condition goes.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.TableFilterControllers
{
    public partial class ConditionGroupViewController : TemplateViewController
    {
        private readonly List<ColumnBaseInformation> columns;
        private readonly Dictionary<string, List<string>> tableDictionary;
        private readonly ButtonViewController addButton;
        private readonly List<ConditionItemViewController> items = new List<ConditionItemViewController>();
        private ConditionControllerType conditionControllerType;

        public readonly ConditionGroup conditionGroup;

        public ConditionGroupViewController(IHtmlBindable bindedObject, ConditionGroup conditionGroup, List<ColumnBaseInformation> columns, Dictionary<string, List<string>> tableDictionary, string parentId = null)
            : base(bindedObject, "condition_group", parentId)
        {
            this.conditionGroup = conditionGroup;
            this.columns = columns;
            this.tableDictionary = tableDictionary;
            this.addButton = new ButtonViewController(this.BindedObject, this.ElementId + "add");
        }

        public event Action<ConditionGroupViewController> RemoveRequested;

        public ConditionControllerType ConditionControllerType
        {
            get => this.conditionControllerType;
            set
            {
                this.conditionControllerType = value;
                this.UpdateCaptions();
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.addButton.Initialize();
            this.addButton.Click += this.OnAddClick;
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.addButton.Populate();
            foreach (var item in this.conditionGroup.ConditionItems)
                this.AddItemController(item);
            this.UpdateCaptions();
        }

        protected override void UpdateEnability()
        {
            this.addButton.Enabled = this.Enabled;
            foreach (var item in this.items)
                item.Enabled = this.Enabled;
            base.UpdateEnability();
        }

        public override void Dispose()
        {
            this.addButton.Click -= this.OnAddClick;
            this.addButton.Dispose();
            foreach (var item in this.items)
                item.Dispose();
            base.Dispose();
        }

        private void AddItemController(ConditionItem item)
        {
            var controller = new ConditionItemViewController(this.BindedObject, item, this.columns, this.tableDictionary, this.ElementId + "items");
            controller.Initialize();
            controller.Populate();
            controller.ValueChanged += this.OnItemValueChanged;
            controller.RemoveRequested += this.OnItemRemoveRequested;
            this.items.Add(controller);
        }

        private void OnAddClick(object sender, EventArgs e)
        {
            var item = new ConditionItem { Column = this.columns.First() };
            this.conditionGroup.ConditionItems.Add(item);
            this.AddItemController(item);
            this.UpdateCaptions();
            this.OnValueChanged();
        }

        private void OnItemValueChanged(ViewController sender) => this.OnValueChanged();

        private void OnItemRemoveRequested(ConditionItemViewController controller)
        {
            controller.ValueChanged -= this.OnItemValueChanged;
            controller.RemoveRequested -= this.OnItemRemoveRequested;
            this.items.Remove(controller);
            this.conditionGroup.ConditionItems.Remove(controller.Item);
            controller.Dispose();
            if (this.items.Count == 0)
                this.RemoveRequested?.Invoke(this);
            else
                this.UpdateCaptions();
            this.OnValueChanged();
        }

        private void UpdateCaptions()
        {
            for (int i = 0; i < this.items.Count; i++)
                this.items[i].Caption = i > 0 ? loc._("and") : this.conditionControllerType == ConditionControllerType.OR ? loc._("or") : loc._("if");
        }
    }
}
