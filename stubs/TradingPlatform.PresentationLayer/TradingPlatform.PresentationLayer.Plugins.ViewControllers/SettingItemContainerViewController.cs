// Stand-in for the trading platform's API: the view of a list of setting items: one view controller each (the
// plug-in's own factory first, then a number view for integer and double items, the plain item view for the others),
// in their sort order. A changed value re-evaluates the relations of the items that depend on it; values that ask for
// confirmation wait in PendingForApplyingItems until they are applied or cancelled.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SettingItemContainerViewController : ViewController
    {
        private IList<SettingItem> settings = new List<SettingItem>();

        public SettingItemContainerViewController(IHtmlBindable bindedObject, string containerId)
            : base(bindedObject, containerId)
        {
        }

        /// <summary>Creates the view of an item (browser, item, parent element id); null leaves the item to the default view.</summary>
        public Func<IHtmlBindable, SettingItem, string, SettingItemViewController> CustomFactory { get; set; }

        /// <summary>The items that relations look their parents up in (the shown ones when not set).</summary>
        public IList<SettingItem> AllAvailableSettings { get; set; }

        public IList<SettingItem> Settings
        {
            get => this.settings;
            set
            {
                // Screens show a container by giving it its items, initialized or not.
                this.settings = value ?? new List<SettingItem>();
                this.Populate();
            }
        }

        public List<SettingItem> PendingForApplyingItems => this.Controllers.Where(c => c.HasPendingValue).Select(c => c.SettingItem).ToList();

        public event Action PendingForApplyingItemsChanged;

        /// <summary>Raised for an item that a relation changed (shown or hidden it, or changed its value).</summary>
        public event Action<SettingItem> SettingItemValueChangedByRelation;

        protected List<SettingItemViewController> Controllers { get; } = new List<SettingItemViewController>();

        public bool TryGetViewController<T>(string name, out T viewController)
            where T : ViewController
        {
            viewController = this.Controllers.Where(c => c.SettingItem.Name == name).OfType<T>().FirstOrDefault();
            return viewController != null;
        }

        public void ApplyChangesForManualItems(bool raiseValueChanged = true)
        {
            var pending = this.Controllers.Where(c => c.HasPendingValue).ToList();
            foreach (var controller in pending)
            {
                controller.ApplyPendingValue();
                this.UpdateRelations(controller.SettingItem);
                if (raiseValueChanged)
                    this.OnValueChanged(controller);
            }
        }

        public void CancelChangesForManualItems()
        {
            foreach (var controller in this.Controllers.Where(c => c.HasPendingValue).ToList())
                controller.CancelPendingValue();
        }

        public override void Focus() => this.Controllers.FirstOrDefault(c => c.Visible)?.Focus();

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.Clear();
            foreach (var item in this.settings.Where(s => s.VisibilityMode != VisibilityMode.Hidden).OrderBy(s => s.SortIndex))
            {
                var controller = this.CustomFactory?.Invoke(this.BindedObject, item, this.ElementId);
                if (controller != null)
                    controller.Initialize();
                else
                    controller = SettingItemViewController.CreateController(this.BindedObject, item, this.ElementId);
                controller.Populate();
                controller.Localize();
                controller.ValueChanged += this.OnItemValueChanged;
                controller.PendingValueChanged += this.OnPendingValueChanged;
                this.Controllers.Add(controller);
            }
            this.UpdateRelations(null);
        }

        protected virtual void Clear()
        {
            foreach (var controller in this.Controllers)
            {
                controller.ValueChanged -= this.OnItemValueChanged;
                controller.PendingValueChanged -= this.OnPendingValueChanged;
                controller.Dispose();
            }
            this.Controllers.Clear();
        }

        public override void Dispose()
        {
            this.Clear();
            base.Dispose();
        }

        private void OnItemValueChanged(ViewController controller)
        {
            if (controller is SettingItemViewController itemController)
                this.UpdateRelations(itemController.SettingItem);
            this.OnValueChanged(controller);
        }

        private void OnPendingValueChanged(SettingItemViewController controller) => this.PendingForApplyingItemsChanged?.Invoke();

        /// <summary>Evaluates the relations that depend on the changed item (all of them while populating).</summary>
        private void UpdateRelations(SettingItem changed)
        {
            var all = this.AllAvailableSettings ?? this.settings;
            foreach (var controller in this.Controllers.ToList())
            {
                var relation = controller.SettingItem.Relation;
                if (relation?.Dependencies == null || changed != null && !relation.Dependencies.ContainsKey(changed.Name))
                    continue;
                var parents = all.Where(s => relation.Dependencies.ContainsKey(s.Name)).ToList();
                if (parents.Count == 0)
                    continue;
                var parameters = new SettingItemRelationParameters
                {
                    ChangedItem = changed ?? parents[0],
                    DependentItem = controller.SettingItem,
                    IsPopulating = changed == null,
                    RelationValuesByParentItem = parents.ToDictionary(p => p, p => relation.Dependencies[p.Name]),
                };
                bool result = relation.Evaluate(parameters);
                if (relation is SettingItemRelationVisibility)
                {
                    bool shown = controller.SettingItem.Visible;
                    controller.Visible = controller.SettingItem.Visible = result;
                    if (changed != null && shown != result)
                        this.SettingItemValueChangedByRelation?.Invoke(controller.SettingItem);
                }
                else if (result && changed != null)
                {
                    controller.Populate();
                    this.SettingItemValueChangedByRelation?.Invoke(controller.SettingItem);
                }
            }
        }
    }
}
