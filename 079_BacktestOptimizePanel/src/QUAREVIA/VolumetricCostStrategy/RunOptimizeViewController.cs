using System.Collections.Generic;
using OptimizePanel.Resources;
using BacktestOptimizePanel;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace QUAREVIA.VolumetricCostStrategy
{
    /// <summary>
    /// View controller for running and stoping backtesting job.
    /// </summary>
    internal class RunOptimizeViewController : StrategyRunViewController
    {
        /// <summary>
        /// The setting item container
        /// </summary>
        private SettingItemContainerViewController _container;

        /// <summary>
        /// The customizable instance
        /// </summary>
        private ICustomizable customizable;

        /// <summary>
        /// Sets the customizable instance.
        /// </summary>
        protected ICustomizable Customizable
        {
            set => customizable = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RunOptimizeViewController"/> class.
        /// </summary>
        /// <param name="htmlBindable">The HTML bindable.</param>
        /// <param name="elementId">The element identifier.</param>
        /// <param name="customizableInstance">The customizable instance.</param>
        public RunOptimizeViewController(IHtmlBindable htmlBindable, string elementId, ICustomizable customizableInstance)
            : base(htmlBindable, elementId)
        {
            customizable = customizableInstance;
        }

        /// <summary>
        /// Called during initialize.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            _container = new SettingItemContainerViewController(BindedObject, ElementId + "_view_settings");
            _container.SettingItemValueChangedByRelation += OnSettingItemValueChangedByRelation;
            _container.ValueChanged += SettingViewController_ValueChanged;
        }

        /// <summary>
        /// Called during populate the view controller.
        /// </summary>
        protected override void OnPopulate()
        {
            base.OnPopulate();

            // Populate can run before OnInitialize has created the container, and the customizable
            // may be null; either case skips the settings binding.
            if (_container is not null && customizable is not null)
            {
                IList<SettingItem> settings = customizable.Settings;
                // Settings is reset to null before it is assigned, so the container rebuilds even
                // when the same list instance comes back.
                _container.Settings = null;
                _container.Settings = settings;
                _container.AllAvailableSettings = settings;
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public override void Dispose()
        {
            // The container exists only after OnInitialize, so disposing before initialization
            // would hit a null reference.
            _container.SettingItemValueChangedByRelation -= OnSettingItemValueChangedByRelation;
            _container.ValueChanged -= SettingViewController_ValueChanged;
            base.Dispose();
        }

        /// <summary>
        /// Called when setting changed by relation.
        /// </summary>
        /// <param name="settingItem">The setting item.</param>
        private void OnSettingItemValueChangedByRelation(SettingItem settingItem)
        {
            // Only the changed item is sent back, with its group nesting restored, so the
            // customizable applies that one setting instead of replacing all of them.
            SettingItem setting = settingItem.RestoreGroupsNesting();
            customizable.Settings = new List<SettingItem> { setting };
        }

        /// <summary>
        /// Setting view controller value changed handler
        /// </summary>
        /// <param name="viewController">The view controller.</param>
        private void SettingViewController_ValueChanged(ViewController viewController)
        {
            // Only changes coming from a single setting editor are forwarded; other sources of
            // ValueChanged are ignored.
            if (viewController is SettingItemViewController settingItemViewController)
            {
                OnSettingItemValueChangedByRelation(settingItemViewController.SettingItem);
            }
        }
    }
}
