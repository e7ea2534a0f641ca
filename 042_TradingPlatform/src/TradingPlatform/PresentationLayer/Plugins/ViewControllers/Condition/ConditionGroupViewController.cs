/*
 * Binds one ConditionSet to an HTML fragment. Each ConditionItem in the set gets a child
 * ConditionItemViewController rendered into the "conditionItems" fragment, and an add button
 * appends new items up to a cap. Populating clears that fragment and the old children, then
 * rebuilds them from the set, so the set is the source of truth. A child's remove request deletes
 * its item from both the set and the child list; when the set becomes empty the group raises
 * RemoveRequested, removes its own element and disposes itself. The first child's label and CSS
 * class follow ConditionControllerType.
 */
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.Condition
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Settings.Condition;

    public sealed class ConditionGroupViewController : TemplateViewController
    {
        /// <summary>
        /// Checked against the set's item count when adding and against the child count when
        /// enabling the add button.
        /// </summary>
        private const int MaxConditionItemsCount = 20;
        private const string ConditionGroupFragmentName = "conditionGroup";
        private const string AddFragmentName = "add";
        private const string ConditionItemsFragmentName = "conditionItems";
        private readonly ButtonViewController addButton;
        private readonly List<ConditionItemViewController> conditionItems;
        /// <summary>
        /// Read by OnPopulate to build the children and changed by the add and remove handlers, so
        /// it must be assigned before Populate runs.
        /// </summary>
        public ConditionSet ConditionGroup;
        /// <summary>
        /// Backing delegate for RemoveRequested, raised only when removing a child leaves the set
        /// with no items.
        /// </summary>
        private Action<ConditionGroupViewController> removeRequested;
        private ConditionControllerType conditionControllerType;
        private readonly List<ConditionOperandBase> availableOperands;

        public event Action<ConditionGroupViewController> RemoveRequested
        {
            add { removeRequested += value; }
            remove { removeRequested -= value; }
        }

        public ConditionControllerType ConditionControllerType
        {
            get { return conditionControllerType; }
            set
            {
                // The setter restyles the first child at once; with no children the restyle does
                // nothing.
                conditionControllerType = value;
                UpdateConditionItems();
            }
        }

        /// <summary>
        /// CSS classes swapped on the first child's element to mark it as the opening line or an
        /// alternative.
        /// </summary>
        private const string IfOperationType = "if";
        private const string OrOperationType = "or";

        public ConditionGroupViewController(IHtmlBindable bindedObject, ConditionSet conditionGroup, List<ConditionOperandBase> operands, string parentId = null) : base(bindedObject, ConditionGroupFragmentName, parentId)
        {
            availableOperands = operands;

            // The button's element id is the group's id with the fragment name appended, e.g. a
            // group id "g1" gives "g1add".
            addButton = new ButtonViewController(BindedObject, this.ElementId + AddFragmentName);

            this.ConditionGroup = conditionGroup;

            this.conditionItems = new List<ConditionItemViewController>();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            this.addButton.Initialize();
            this.addButton.Click += this.AddButtonClick;

            this.Localize();
        }

        public override void Localize()
        {
            base.Localize();
            this.addButton.Tooltip = string.Format(loc._(LocalizationKeys.AddTooltip, null, LocalizationKeys.LocalizationGroup), loc._(LocalizationKeys.ConditionCaption, null, LocalizationKeys.LocalizationGroup));
        }

        protected override void UpdateEnability()
        {
            this.addButton.Enabled = Enabled;

            foreach (var possibleValue in this.conditionItems)
            {
                possibleValue.Enabled = this.Enabled;
            }

            base.UpdateEnability();
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();

            // Empties the container before children are rebuilt, so old markup is not left beside
            // the new.
            this.BindedObject.UpdateHtml(this.ElementId + ConditionItemsFragmentName, HtmlAction.SetInnerHtml, string.Empty);

            this.addButton.Populate();

            // Handlers are detached before each old child is disposed, so a disposed child cannot
            // call back into this group.
            foreach (var oldItem in this.conditionItems)
            {
                oldItem.RemoveRequested -= this.ConditionItemRemoveRequested;
                oldItem.ValueChanged -= this.OnValueChanged;
                oldItem.Dispose();
            }
            this.conditionItems.Clear();

            foreach (var conditionItem in this.ConditionGroup.ConditionItems)
            {
                this.AddConditionItem(conditionItem);
            }

            // Rebuilding does not style the first child, so this applies its label and class.
            this.UpdateConditionItems();
        }

        public override void Dispose()
        {
            this.addButton.Click -= this.AddButtonClick;
            this.addButton.Dispose();
            base.Dispose();
        }

        private void AddButtonClick(object sender, EventArgs e)
        {
            // The guard is on the set's count; at 20 items a click is ignored.
            if (this.ConditionGroup.ConditionItems.Count >= MaxConditionItemsCount)
                return;

            var newConditionItem = new ConditionItem();

            // New items start on the first available operand; First throws when the operand list
            // is empty.
            newConditionItem.Operand1 = this.availableOperands.First();
            AddConditionItem(newConditionItem);
            this.ConditionGroup.ConditionItems.Add(newConditionItem);

            OnValueChanged(null);
            this.UpdateConditionItems();
            // E.g. with 19 items, adding the 20th disables the button.
            this.UpdateAddButtonEnability();
        }

        private void AddConditionItem(ConditionItem conditionItem)
        {
            var conditionItemViewController = new ConditionItemViewController(this.BindedObject, conditionItem, this.availableOperands, this.ElementId + ConditionItemsFragmentName);

            conditionItemViewController.RemoveRequested += this.ConditionItemRemoveRequested;
            conditionItemViewController.ValueChanged += this.OnValueChanged;

            conditionItemViewController.Initialize();
            conditionItemViewController.Populate();

            this.conditionItems.Add(conditionItemViewController);
        }

        /// <summary>
        /// The item is removed from the set, the child list and the page, then the child is
        /// detached and disposed.
        /// </summary>
        private void ConditionItemRemoveRequested(ConditionItemViewController conditionItemViewController, ConditionItem conditionDataItem)
        {
            this.ConditionGroup.ConditionItems.Remove(conditionDataItem);
            this.conditionItems.Remove(conditionItemViewController);
            this.BindedObject.UpdateHtml(conditionItemViewController.ElementId, HtmlAction.RemoveElement, string.Empty);

            conditionItemViewController.RemoveRequested -= this.ConditionItemRemoveRequested;
            conditionItemViewController.ValueChanged -= this.OnValueChanged;

            conditionItemViewController.Dispose();

            // The last item going away removes the whole group; otherwise the remaining children
            // are restyled, since the removed child may have been the first.
            if (this.ConditionGroup.ConditionItems.Count == 0)
            {
                this.removeRequested?.Invoke(this);
                this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.RemoveElement, string.Empty);
                this.Dispose();
            }
            else
            {
                this.UpdateConditionItems();
            }

            OnValueChanged(null);

            this.UpdateAddButtonEnability();
        }

        /// <summary>
        /// Every child first gets the plain condition caption, then only the first is overridden.
        /// E.g. with type Condition and three items, the first gets the "if" class and the entry
        /// caption and the other two keep the condition caption; any other type gives the first the
        /// "or" class and the or caption.
        /// </summary>
        private void UpdateConditionItems()
        {
            // With no children there is nothing to style, and First would throw.
            if (!this.conditionItems.Any())
                return;

            this.conditionItems.ForEach(possibleValue =>
            {
                possibleValue.Label = LocalizationKeys.ConditionCaption;
            });

            switch (this.ConditionControllerType)
            {
                case ConditionControllerType.Condition:
                    this.BindedObject.UpdateHtml(this.conditionItems.First().ElementId ?? string.Empty, HtmlAction.RemoveClass, OrOperationType);
                    this.BindedObject.UpdateHtml(this.conditionItems.First().ElementId ?? string.Empty, HtmlAction.AddClass, IfOperationType);

                    this.conditionItems.First().Label = LocalizationKeys.EntryCaption;
                    break;
                default:

                    this.BindedObject.UpdateHtml(this.conditionItems.First().ElementId ?? string.Empty, HtmlAction.AddClass, OrOperationType);
                    this.BindedObject.UpdateHtml(this.conditionItems.First().ElementId ?? string.Empty, HtmlAction.RemoveClass, IfOperationType);

                    this.conditionItems.First().Label = LocalizationKeys.OrCaption;
                    break;
            }
        }

        private void UpdateAddButtonEnability()
        {
            // Counts children rather than set items; the add and remove handlers change both lists
            // together.
            this.addButton.Enabled = this.conditionItems.Count < MaxConditionItemsCount;
        }
    }
}
