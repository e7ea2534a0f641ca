/*
 * Builds the cluster panel's controls and keeps them in step with a cluster chart renderer.
 * Populate adds the window markup, then creates a button, a checkbox and five dropdowns, each
 * bound to an element ID from ID. It fills their items and sets them from the renderer's current
 * values. Each handler writes the new selection back to the renderer, toggles cluster visibility
 * through a chart command, or opens the settings command. Dispose dereferences every control, so
 * Populate must have run first.
 */
namespace VolumeAnalysisPlugin.PluginTypes.ClusterPluginType
{
    using System;
    using System.Collections.Generic;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Renderers.Chart;
    using static VolumeAnalysisPlugin.PluginTypes.ClusterPluginType.ID;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;
    using TradingPlatform.BusinessLayer;

    internal sealed class ClusterPluginController : VolumeAnalysisPlugin.IPluginType
    {
        private readonly TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart;
        private readonly TradingPlatform.PresentationLayer.Renderers.Chart.IClusterChartRenderer renderer;
        private readonly TradingPlatform.PresentationLayer.Plugins.IHTMLNativeControl htmlControl;
        /// <summary>
        /// Read by GetBackgroundItems and GetDataSourceItems while Populate builds the lists, so it
        /// must be set before Populate; changing it later does not rebuild the items.
        /// </summary>
        public TradingPlatform.BusinessLayer.SymbolVolumeType SymbolVolumeType { get; set; }
        private TradingPlatform.PresentationLayer.Plugins.ViewControllers.CheckBoxViewController visibleCheckBox;
        private TradingPlatform.PresentationLayer.Plugins.ViewControllers.DropDownViewController dataSourceModeDropDown;
        private TradingPlatform.PresentationLayer.Plugins.ViewControllers.DropDownViewController backgroundDropDown;
        private TradingPlatform.PresentationLayer.Plugins.ViewControllers.DropDownViewController visualizationDropDown;
        private TradingPlatform.PresentationLayer.Plugins.ViewControllers.DropDownViewController dataSource1DropDown;
        private TradingPlatform.PresentationLayer.Plugins.ViewControllers.DropDownViewController dataSource2DropDown;
        private TradingPlatform.PresentationLayer.Plugins.ViewControllers.ButtonViewController settingsButton;
        /// <summary>
        /// Cached cluster visibility. The IsVisible setter compares against it so that the
        /// visibility command runs only on a real change.
        /// </summary>
        private bool isVisible;

        public ClusterPluginController(TradingPlatform.PresentationLayer.Renderers.Chart.IClusterChartRenderer renderer, TradingPlatform.PresentationLayer.Plugins.IHTMLNativeControl htmlControl, TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart)
        {
            SymbolVolumeType = default(TradingPlatform.BusinessLayer.SymbolVolumeType);
            this.renderer = renderer;
            this.htmlControl = htmlControl;
            this.chart = chart;
        }

        public void Populate()
        {
            htmlControl.UpdateHtml(WINDOW, HtmlAction.Add, a.bj.쓌());
            // Every control follows the same order: construct it with an element ID, call
            // Initialize and then Populate, attach the handler, and only then set its items and
            // value.
            settingsButton = new ButtonViewController(htmlControl, SETTINGS);
            settingsButton.Initialize();
            settingsButton.Populate();
            settingsButton.Click += OnSettingsClick;
            visibleCheckBox = new CheckBoxViewController(htmlControl, VISIBLE);
            visibleCheckBox.Initialize();
            visibleCheckBox.Populate();
            visibleCheckBox.ValueChanged += OnVisibleChanged;
            // The field is seeded from a fresh command's IsActive, bypassing the property, so no
            // command executes during setup. If the next line makes the checkbox raise
            // ValueChanged, the setter sees an equal value and does nothing.
            isVisible = new SetClusterVisibilityChartCommand(chart, null).IsActive;
            visibleCheckBox.Checked = IsVisible;
            visibleCheckBox.Label = a.bj.쒱();
            dataSource1DropDown = new DropDownViewController(htmlControl, DATASOURCE1);
            dataSource1DropDown.Initialize();
            dataSource1DropDown.Populate();
            // The handler is already attached before SetValue. If SetValue raises ValueChanged,
            // the handler only writes the same source back to the renderer.
            dataSource1DropDown.ValueChanged += OnDataSource1Changed;
            dataSource1DropDown.Items = GetDataSourceItems();
            // Cast to int because GetDataSourceItems stores each field as an int value.
            dataSource1DropDown.SetValue((int)renderer.DataSource1);
            dataSource2DropDown = new DropDownViewController(htmlControl, DATASOURCE2);
            dataSource2DropDown.Initialize();
            dataSource2DropDown.Populate();
            dataSource2DropDown.ValueChanged += OnDataSource2Changed;
            visualizationDropDown = new DropDownViewController(htmlControl, VISUALIZATION);
            visualizationDropDown.Initialize();
            visualizationDropDown.Populate();
            visualizationDropDown.ValueChanged += OnVisualizationChanged;
            visualizationDropDown.Items = GetVisualizationItems();
            visualizationDropDown.Label = a.bj.쒁쒞();
            visualizationDropDown.SetValue(renderer.Visualization);
            backgroundDropDown = new DropDownViewController(htmlControl, BACKGROUND);
            backgroundDropDown.Initialize();
            backgroundDropDown.Populate();
            backgroundDropDown.ValueChanged += OnBackgroundChanged;
            backgroundDropDown.Items = GetBackgroundItems();
            backgroundDropDown.SetValue(renderer.BackGround);
            // The second data source gets its items only here, after the background dropdown,
            // although it was created earlier.
            dataSource2DropDown.Items = GetDataSourceItems();
            dataSource2DropDown.SetValue((int)renderer.DataSource2);
            dataSourceModeDropDown = new DropDownViewController(htmlControl, DATASOURCE_MODE);
            dataSourceModeDropDown.Initialize();
            dataSourceModeDropDown.Populate();
            dataSourceModeDropDown.ValueChanged += OnDataSourceModeChanged;
            dataSourceModeDropDown.Items = GetDataSourceModeItems();
            // Populate sets no Enabled state on the two data source dropdowns. Those states are
            // set only by the mode and background handlers.
            dataSourceModeDropDown.SetValue(renderer.DataSourceMode);
        }

        /// <summary>
        /// Handlers are detached before each control is disposed, so a late event cannot reach a
        /// released control.
        /// </summary>
        public void Dispose()
        {
            // If Populate never ran, these fields are null and this first line throws.
            dataSourceModeDropDown.ValueChanged -= OnDataSourceModeChanged;
            dataSourceModeDropDown.Dispose();
            settingsButton.Click -= OnSettingsClick;
            settingsButton.Dispose();
            dataSource2DropDown.ValueChanged -= OnDataSource2Changed;
            dataSource2DropDown.Dispose();
            dataSource1DropDown.ValueChanged -= OnDataSource1Changed;
            dataSource1DropDown.Dispose();
            backgroundDropDown.ValueChanged -= OnBackgroundChanged;
            backgroundDropDown.Dispose();
            visualizationDropDown.ValueChanged -= OnVisualizationChanged;
            visualizationDropDown.Dispose();
            visibleCheckBox.ValueChanged -= OnVisibleChanged;
            visibleCheckBox.Dispose();
        }

        /// <summary>
        /// The visibility command carries no target value, so the setter executes it once per
        /// actual change. Assigning the value it already holds does nothing.
        /// </summary>
        private bool IsVisible
        {
            get
            {
                return isVisible;
            }

            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    chart.CommandProcessor.ExecuteCommand(new SetClusterVisibilityChartCommand(chart, null));
                }
            }
        }

        private void OnBackgroundChanged(TradingPlatform.PresentationLayer.Plugins.ViewControllers.ViewController sender)
        {
            renderer.BackGround = (ClusterChartRendererBackGround)backgroundDropDown.SelectedItem.Value;
            // A background change also reapplies the enable states from the renderer's mode.
            // Combined disables both dropdowns, Dynamic enables both, and Common enables only the
            // first.
            bool isCombined = renderer.DataSourceMode == ClusterChartRendererDataSourceMode.Combined;
            dataSource1DropDown.Enabled = !isCombined;
            dataSource2DropDown.Enabled = renderer.DataSourceMode == ClusterChartRendererDataSourceMode.Dynamic;
            // In Combined mode both dropdowns are reset to the renderer's DataSource1 and
            // DataSource2, so their disabled display matches the renderer.
            if (isCombined)
            {
                dataSource1DropDown.SetValue((int)renderer.DataSource1);
                dataSource2DropDown.SetValue((int)renderer.DataSource2);
            }
        }

        private void OnVisibleChanged(TradingPlatform.PresentationLayer.Plugins.ViewControllers.ViewController sender)
        {
            IsVisible = visibleCheckBox.Checked;
        }

        private void OnDataSourceModeChanged(TradingPlatform.PresentationLayer.Plugins.ViewControllers.ViewController sender)
        {
            var mode = (ClusterChartRendererDataSourceMode)dataSourceModeDropDown.SelectedItem.Value;
            // Enable states are refreshed before the early return, so even reselecting the current
            // mode updates them.
            dataSource1DropDown.Enabled = !(mode == ClusterChartRendererDataSourceMode.Combined);
            dataSource2DropDown.Enabled = mode == ClusterChartRendererDataSourceMode.Dynamic;
            // An unchanged mode skips reassigning the renderer and resyncing the dropdowns.
            if (mode == renderer.DataSourceMode)
            {
                return;
            }

            renderer.DataSourceMode = (ClusterChartRendererDataSourceMode)dataSourceModeDropDown.SelectedItem.Value;
            // After switching to Combined, the dropdowns show the renderer's current sources, read
            // after the new mode was applied.
            if (renderer.DataSourceMode == ClusterChartRendererDataSourceMode.Combined)
            {
                dataSource1DropDown.SetValue((int)renderer.DataSource1);
                dataSource2DropDown.SetValue((int)renderer.DataSource2);
            }
        }

        private void OnDataSource1Changed(TradingPlatform.PresentationLayer.Plugins.ViewControllers.ViewController sender)
        {
            // The ComboItem value is the int stored by GetDataSourceItems, cast back to the field
            // enum.
            renderer.DataSource1 = (VolumeAnalysisField)dataSource1DropDown.SelectedItem.Value;
        }

        private void OnDataSource2Changed(TradingPlatform.PresentationLayer.Plugins.ViewControllers.ViewController sender)
        {
            renderer.DataSource2 = (VolumeAnalysisField)dataSource2DropDown.SelectedItem.Value;
        }

        private void OnVisualizationChanged(TradingPlatform.PresentationLayer.Plugins.ViewControllers.ViewController sender)
        {
            renderer.Visualization = (ClusterChartRendererVisualization)visualizationDropDown.SelectedItem.Value;

        }

        private List<TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem> GetBackgroundItems()
        {
            // Only the default SymbolVolumeType picks the first key. Any other value picks the
            // second, and the result labels just the transparent entry.
            var volumeKey = SymbolVolumeType == default(TradingPlatform.BusinessLayer.SymbolVolumeType) ? TradingPlatform.BusinessLayer.loc.key(a.bj.쓺쒵()) : TradingPlatform.BusinessLayer.loc.key(a.bj.쒁쓋());
            // List order is the dropdown order. Each value is an enum member that
            // OnBackgroundChanged casts back.
            return new List<ComboItem>() {
                new ComboItem(TradingPlatform.BusinessLayer.loc._(a.bj.쑻쒠(),null,a.bj.쓺쓢()), ClusterChartRendererBackGround.Type0),
                new ComboItem(TradingPlatform.BusinessLayer.loc._(a.bj.쓺쓀(),null,a.bj.쓺쓢()), ClusterChartRendererBackGround.stripesbymax),
                new ComboItem(TradingPlatform.BusinessLayer.loc._(a.bj.쓺쓴(),null,a.bj.쓺쓢()), ClusterChartRendererBackGround.type1),
                new ComboItem(TradingPlatform.BusinessLayer.loc._(a.bj.쓺쒇(),null,a.bj.쓺쓢()), ClusterChartRendererBackGround.emptycells),
                new ComboItem(TradingPlatform.BusinessLayer.loc._(volumeKey,null,a.bj.쓺쓢()), ClusterChartRendererBackGround.transparent),
                new ComboItem(TradingPlatform.BusinessLayer.loc._(a.bj.쒇쒲(),null,a.bj.쓺쓢()), ClusterChartRendererBackGround.differentcolor),
            };
        }

        private List<TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem> GetDataSourceItems()
        {
            var items = new List<ComboItem>();
            // Item order follows the returned array. Each label is localized for the current
            // SymbolVolumeType.
            var fields = TradingPlatform.BusinessLayer.VolumeAnalysisUtils.VolumeAnalysisResultItemFieldTypes(false, false, false, false);
            for (int i = 0; i < fields.Length; i++)
            {
                // Storing the values as int is why Populate casts DataSource1 and DataSource2 to
                // int before SetValue.
                items.Add(new ComboItem(TradingPlatform.BusinessLayer.VolumeAnalysisUtils.GetLocalized(fields[i], SymbolVolumeType), (int)fields[i]));
            }
            return items;
        }

        private List<TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem> GetDataSourceModeItems()
        {
            // The values are the renderer modes that OnDataSourceModeChanged casts back. Selecting
            // Combined or Dynamic changes which data source dropdowns are enabled.
            return new List<ComboItem>() {
                new ComboItem(TradingPlatform.BusinessLayer.loc._(a.bj.쓺쑻(),null,a.bj.쓺쓢()), ClusterChartRendererDataSourceMode.Common),
                new ComboItem(TradingPlatform.BusinessLayer.loc._(a.bj.쓺쒁(),null,a.bj.쓺쓢()), ClusterChartRendererDataSourceMode.Dynamic),
                new ComboItem(TradingPlatform.BusinessLayer.loc._(a.bj.쒇쒰(),null,a.bj.쓺쓢()), ClusterChartRendererDataSourceMode.Combined),
            };
        }

        private List<TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem> GetVisualizationItems()
        {
            return new List<ComboItem>() {
                new ComboItem(TradingPlatform.BusinessLayer.loc._(a.bj.쒇쒬(),null,a.bj.쓺쓢()), ClusterChartRendererVisualization.Cluster),
                new ComboItem(TradingPlatform.BusinessLayer.loc._(a.bj.쒇쒙(),null,a.bj.쓺쓢()), ClusterChartRendererVisualization.Footprint),
            };
        }

        private void OnSettingsClick(object obj, EventArgs e)
        {
            chart.CommandProcessor.ExecuteCommand(new OpenVolumeAnalysisSettingsChartCommand(chart, a.bj.쒇쒬()));
        }
    }
}
