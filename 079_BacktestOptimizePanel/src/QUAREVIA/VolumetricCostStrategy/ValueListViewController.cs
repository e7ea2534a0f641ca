using BacktestOptimizePanel;
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace QUAREVIA.VolumetricCostStrategy
{
    /// <summary>
    /// Displays list of ranges
    /// </summary>
    internal sealed class ValueListViewController : ViewController
    {
        /// <summary>
        /// The owner panel
        /// </summary>
        private readonly OptimizationPanel _ownerPanel;

        /// <summary>
        /// The customizable
        /// </summary>
        private readonly ICustomizable _customizable;

        /// <summary>
        /// The range view controllers
        /// </summary>
        private readonly List<OptimizationValueViewController> _valueControllers;

        /// <summary>
        /// The add new range button control
        /// </summary>
        private readonly ButtonViewController _addRangeButton;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueListViewController"/> class.
        /// </summary>
        /// <param name="htmlBindable">The HTML bindable.</param>
        /// <param name="elementId">The element identifier.</param>
        /// <param name="customizable">The customizable instance.</param>
        /// <param name="ownerPanel">The owner panel.</param>
        public ValueListViewController(IHtmlBindable htmlBindable, string elementId, ICustomizable customizable, OptimizationPanel ownerPanel)
            : base(htmlBindable, elementId)
        {
            _ownerPanel = ownerPanel;
            _valueControllers = new List<OptimizationValueViewController>();
            _addRangeButton = new ButtonViewController(htmlBindable, "add_range");
            _customizable = customizable;
        }

        /// <summary>
        /// Called during initialize.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            _addRangeButton.Initialize();
            _addRangeButton.Click += OnAddRangeClick;
        }

        /// <summary>
        /// Called during populate the view controller.
        /// </summary>
        protected override void OnPopulate()
        {
            base.OnPopulate();

            _addRangeButton.Populate();
            // Adding a range needs at least one numeric setting to pick from; with none the button
            // stays disabled.
            _addRangeButton.Enabled = Settings().Any();

            // The container's markup is wiped before the row controllers are rebuilt, so each
            // repopulate renders the ranges from scratch rather than appending to stale rows.
            BindedObject.UpdateHtml(ElementId, HtmlAction.SetHtml, string.Empty);
            // Old row controllers are unsubscribed and disposed first; otherwise a removed row
            // could still raise DeleteRequested against the shared list.
            ClearValueControllers();

            foreach (OptimizationValueItem item in _ownerPanel.OptimizationValues)
            {
                CreateValueController(item);
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public override void Dispose()
        {
            // Rows are released before the base dispose so their event handlers are detached while
            // the controllers still exist.
            ClearValueControllers();
            base.Dispose();
        }

        /// <summary>
        /// Updates the enability.
        /// </summary>
        protected override void UpdateEnability()
        {
            base.UpdateEnability();

            foreach (OptimizationValueViewController valueController in _valueControllers)
            {
                // Rows follow the enabled state of the list, so disabling the panel also locks
                // every range editor.
                valueController.Enabled = Enabled;
            }

            _addRangeButton.Enabled = Enabled;
        }

        /// <summary>
        /// Handles click on add range button
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnAddRangeClick(object sender, EventArgs e)
        {
            OptimizationValueItem item = new OptimizationValueItem();
            // The item joins the owner panel's list before its row exists, so the list and the
            // rows stay in step.
            _ownerPanel.OptimizationValues.Add(item);
            CreateValueController(item);
        }

        /// <summary>
        /// Creates new view controller for range
        /// </summary>
        /// <param name="valueItem">The range item.</param>
        private void CreateValueController(OptimizationValueItem valueItem)
        {
            // Every row shares this same enumerable of numeric settings; it is evaluated lazily,
            // so each enumeration reads the current settings.
            OptimizationValueViewController viewController = new OptimizationValueViewController(BindedObject, valueItem, Settings());
            _valueControllers.Add(viewController);
            viewController.Initialize();
            viewController.DeleteRequested += RemoveValueItem;
            viewController.Populate();
        }

        /// <summary>
        /// Returns available parameters.
        /// </summary>
        /// <returns>List of numeric setting items.</returns>
        private IEnumerable<SettingItem> Settings()
        {
            IList<SettingItem> settings = _customizable.Settings;
            // Only double and integer settings can take a min/max/step range. Union also drops
            // duplicate references, so a setting appearing twice is offered once.
            return settings.OfType<SettingItemDouble>().Cast<SettingItem>().Union(settings.OfType<SettingItemInteger>());
        }

        /// <summary>
        /// Removes view controller.
        /// </summary>
        /// <param name="valueItem">The range item.</param>
        private void RemoveValueItem(OptimizationValueItem valueItem)
        {
            // Removing one range rebuilds every row through Populate, which keeps the rows in the
            // same order as the owner panel's OptimizationValues.
            _ownerPanel.OptimizationValues.Remove(valueItem);
            Populate();
        }

        /// <summary>
        /// Clears view controllers.
        /// </summary>
        private void ClearValueControllers()
        {
            foreach (OptimizationValueViewController valueController in _valueControllers)
            {
                valueController.DeleteRequested -= RemoveValueItem;
                valueController.Dispose();
            }

            _valueControllers.Clear();
        }
    }
}
