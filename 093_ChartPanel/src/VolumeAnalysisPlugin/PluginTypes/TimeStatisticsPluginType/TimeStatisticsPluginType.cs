/*
 * Builds a chart's time statistics panel: a settings button, a priority button and a visibility
 * checkbox bound to HTML elements, then one visibility row per renderer column. The constructor
 * wires the three controls, and Populate must run afterward to show the window and build the
 * column rows. Dispose walks the row list that Populate creates. Checkbox changes toggle the
 * chart's time statistics through a chart command. The priority button opens a visual settings
 * plugin, and that plugin's callback writes the edited column settings back to the renderer in
 * SortIndex order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;
using VolumeAnalysisPlugin.SettingsElements;


namespace VolumeAnalysisPlugin.PluginTypes.TimeStatisticsPluginType
{
    public class TimeStatisticsPluginType : IPluginType
    {
        /// <summary>
        /// Used to localize column names in Populate, so it must be set before Populate runs.
        /// </summary>
        public SymbolVolumeType SymbolVolumeType { get; set; }

        ChartBarStatisticRenderer BarsStatisticsRenderer;
        readonly IHTMLNativeControl bindedObject;

        readonly Chart chart;

        CheckBoxViewController visibleCheckBox;
        ButtonViewController settingsButton;
        ButtonViewController priorityButton;

        List<ColumnVisibilityViewController> BarsStatisticSettingsElements;

        /// <summary>
        /// Backing field for IsVisible. The constructor writes it directly so that startup does not
        /// execute the visibility command.
        /// </summary>
        bool VisualVisible;
        private bool IsVisible
        {
            get
            {
                return VisualVisible;
            }
            set
            {
                // Only a real change executes the command. The command is given the chart but not
                // the new value, and setting the same value twice does nothing.
                if (VisualVisible != value)
                {
                    VisualVisible = value;
                    chart.CommandProcessor.ExecuteCommand(new SetTimeStatisticsVisibilityChartCommand(chart));
                }
            }
        }




        public TimeStatisticsPluginType(ChartBarStatisticRenderer barStatisticsRenderer, IHTMLNativeControl bindedObject, Chart chart)
        {
            BarsStatisticsRenderer = barStatisticsRenderer;
            this.bindedObject = bindedObject;

            this.chart = chart;

            // Установки

            settingsButton = new ButtonViewController(this.bindedObject, ID.SETTINGS);
            settingsButton.Initialize();
            settingsButton.Populate();

            settingsButton.Click += OnSettingsClick;

            priorityButton = new ButtonViewController(this.bindedObject, ID.PRIORITY);
            priorityButton.Initialize();
            priorityButton.Populate();

            priorityButton.Click += OnPriorityClick;

            visibleCheckBox = new CheckBoxViewController(this.bindedObject, ID.VISIBLE);
            visibleCheckBox.Initialize();
            visibleCheckBox.Populate();
            visibleCheckBox.ValueChanged += OnVisibleChanged;
            // Reads the current state from a fresh command's IsActive, bypassing the setter. If
            // setting Checked below raises ValueChanged, the setter sees no change and runs no
            // command.
            VisualVisible = new SetTimeStatisticsVisibilityChartCommand(this.chart).IsActive;
            visibleCheckBox.Checked = IsVisible;
            visibleCheckBox.Label = OrderFlowResources.CssLocalization.BarsCount;
        }
        public void Populate()
        {
            // Removes the no-display class from the window so the panel becomes visible.
            bindedObject.UpdateHtml(ID.WINDOW, HtmlAction.HideClass, OrderFlowResources.CssCommon.NoDisplay);

            // Выделения изменяемых в ручную колонок
            BarsStatisticSettingsElements = new List<ColumnVisibilityViewController>();

            // Rows are built in SortIndex order: columns with SortIndex 2, 0, 1 produce rows for
            // 0, 1, 2. Each row receives the renderer's column settings entry and the localized
            // key name as its label.
            foreach (var entry in BarsStatisticsRenderer.ColumnsSettings.OrderBy(x => x.Value.SortIndex).ToDictionary(x => x.Key, x => x.Value))
            {
                ColumnVisibilityViewController element = new ColumnVisibilityViewController(bindedObject, entry.Value, VolumeAnalysisUtils.GetLocalized(entry.Key, SymbolVolumeType), OrderFlowResources.CssColor.Canvas);
                element.Initialize();
                element.Populate();
                BarsStatisticSettingsElements.Add(element);
            }
        }
        /// <summary>
        /// Each handler is detached before its control is disposed. The row list exists only after
        /// Populate has run.
        /// </summary>
        public void Dispose()
        {
            visibleCheckBox.ValueChanged -= OnVisibleChanged;
            visibleCheckBox.Dispose();
            settingsButton.Click -= OnSettingsClick;
            settingsButton.Dispose();
            priorityButton.Click -= OnPriorityClick;
            priorityButton.Dispose();
            foreach (var element in BarsStatisticSettingsElements)
            {
                element.Dispose();
            }
        }

        private void OnVisibleChanged(ViewController sender)
        {
            IsVisible = visibleCheckBox.Checked;
        }

        /// <summary>
        /// Passes the visual settings plugin four values: the OnDone callback, every column as an
        /// element, a line width of 1 and permission to change the width.
        /// </summary>
        private void OnPriorityClick(object sender, EventArgs e)
        {
            PluginParameters parameters = new PluginParameters();

            parameters.Add(OrderFlowResources.CssLocalization.OnDone, new Action<IEnumerable<IVisualPriority>>(OnVisualSettingsDone));

            List<IVisualPriority> elements = new List<IVisualPriority>();

            foreach (var entry in BarsStatisticsRenderer.ColumnsSettings)
            {
                // Sets Id to the enum key's name so that OnVisualSettingsDone can parse it back: a
                // key named X gets Id "X".
                entry.Value.Id = entry.Key.ToString();
                elements.Add(entry.Value);
            }

            parameters.Add(OrderFlowResources.CssLocalization.Elements, elements);

            parameters.Add(OrderFlowResources.CssLocalization.LineWidth, 1);
            parameters.Add(OrderFlowResources.CssLocalization.AbleChangeWidth, true);

            // The marker joins Primary with the chart's ID, which ties the opened plugin to this
            // chart.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = OrderFlowResources.CssLocalization.VisualSettings,
                Marker = OrderFlowResources.CssLocalization.Primary + chart.ID,
                Parameters = parameters
            });
        }
        private void OnSettingsClick(object sender, EventArgs e)
        {
            // Opens the chart's volume analysis settings, passing AnalyseAbsorption as the section
            // argument.
            chart.CommandProcessor.ExecuteCommand(new OpenVolumeAnalysisSettingsChartCommand(chart, OrderFlowResources.CssLocalization.AnalyseAbsorption));
        }

        private void OnVisualSettingsDone(IEnumerable<IVisualPriority> visualSettings)
        {
            foreach (IVisualPriority visualPriority in visualSettings)
            {
                // Enum.Parse throws if an Id is not a VolumeAnalysisField name, and the cast
                // throws if a returned item is not a column settings object.
                VolumeAnalysisField key = (VolumeAnalysisField)Enum.Parse(typeof(VolumeAnalysisField), visualPriority.Id);
                BarsStatisticsRenderer.ColumnsSettings[key] = (ChartBarStatisticRendererColumnSettings)visualPriority;
            }

            // Rebuilds the dictionary in SortIndex order and assigns it back, so the renderer
            // receives the reordered columns.
            var schema = BarsStatisticsRenderer.ColumnsSettings.OrderBy(entry => entry.Value.SortIndex).ToDictionary(entry => entry.Key, entry => entry.Value);
            BarsStatisticsRenderer.ColumnsSettings = schema;
        }
    }
}
