/*
 * Builds the HTML control panel for a chart's time histogram: a settings button, a visibility
 * checkbox and a data-source drop-down. Populate appends override markup to the window element and
 * creates each control with its handler. It seeds the checkbox from the IsActive of a freshly
 * built visibility command and the drop-down from the renderer's current field. Checkbox changes
 * execute a time-histogram visibility command, drop-down changes write the chosen field to the
 * renderer, and the button opens the volume-analysis settings. Dispose unsubscribes and disposes
 * all three controls, so Populate must run first.
 */
namespace VolumeAnalysisPlugin.PluginTypes
{
    using System;
    using System.Collections.Generic;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using TradingPlatform.PresentationLayer.Renderers.Chart;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;
    using VolumeAnalysisPlugin;
    using VolumeAnalysisPlugin.PluginTypes.TimeHistogramPluginType;

    internal class TimeHistogramPlugin : IPluginType
    {
        private readonly ChartTimeHistogramRenderer _chartTimeHistogramRenderer;

        /// <summary>
        /// Interface for displayed html content.
        /// </summary>
        private readonly IHTMLNativeControl _htmlNativeControl;
        private readonly Chart _chart;
        private CheckBoxViewController _checkBoxVisible;
        private DropDownViewController _dropDownDataSource;
        private ButtonViewController _buttonSettings;
        /// <summary>
        /// Cached visibility that Populate seeds before the checkbox is set. The setter compares
        /// against it, so only a real change executes a command.
        /// </summary>
        private bool _isVisible;

        /// <summary>
        /// Read only while Populate builds the drop-down list, so it must be set before Populate to
        /// affect the labels.
        /// </summary>
        public SymbolVolumeType SymbolVolumeType { get; set; }

        private bool IsVisible
        {
            get
            {
                return _isVisible;
            }

            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    _chart.CommandProcessor.ExecuteCommand(new SetTimeHistogramVisibilityChartCommand(_chart, default));
                }
            }
        }

        public TimeHistogramPlugin(ChartTimeHistogramRenderer chartTimeHistogramRenderer, IHTMLNativeControl htmlNativeControl, Chart chart)
        {
            _chartTimeHistogramRenderer = chartTimeHistogramRenderer;
            _htmlNativeControl = htmlNativeControl;
            _chart = chart;
        }

        private void DataSource_ValueChanged(ViewController viewController)
        {
            _chartTimeHistogramRenderer.HistogramSettings.Field = (VolumeAnalysisField)_dropDownDataSource.SelectedItem.Value;
        }

        private void Visible_ValueChanged(ViewController viewController)
        {
            IsVisible = _checkBoxVisible.Checked;
        }

        /// <summary>
        /// Requires a prior Populate, since all three controls are created there.
        /// </summary>
        public void Dispose()
        {
            _checkBoxVisible.ValueChanged -= Visible_ValueChanged;
            _checkBoxVisible.Dispose();

            _dropDownDataSource.ValueChanged -= DataSource_ValueChanged;
            _dropDownDataSource.Dispose();

            _buttonSettings.Click -= SettingsButton_Click;
            _buttonSettings.Dispose();
        }

        public void Populate()
        {
            // Appends the override markup to the window element before any control is created.
            _htmlNativeControl.UpdateHtml(ID.WINDOW, HtmlAction.Append, Resources.Html.Overrides);

            _buttonSettings = new ButtonViewController(_htmlNativeControl, ID.SETTINGS);
            _buttonSettings.Initialize();
            _buttonSettings.Populate();
            _buttonSettings.Click += SettingsButton_Click;

            _checkBoxVisible = new CheckBoxViewController(_htmlNativeControl, ID.VISIBLE);
            _checkBoxVisible.Initialize();
            _checkBoxVisible.Populate();
            // Subscribed before Checked is assigned, but _isVisible is seeded first. If that
            // assignment raises ValueChanged, the setter sees an equal value and executes nothing.
            _checkBoxVisible.ValueChanged += Visible_ValueChanged;

            var commandVisibility = new SetTimeHistogramVisibilityChartCommand(_chart, default);
            // Builds a visibility command without executing it, only to read IsActive as the
            // current state.
            _isVisible = commandVisibility.IsActive;
            _checkBoxVisible.Checked = IsVisible;
            _checkBoxVisible.Label = Resources.Visible;

            _dropDownDataSource = new DropDownViewController(_htmlNativeControl, ID.DATASOURCE);
            _dropDownDataSource.Initialize();
            _dropDownDataSource.Populate();
            // Subscribed before Items and SetValue. If SetValue raises ValueChanged, the
            // renderer's own field is written back to it unchanged.
            _dropDownDataSource.ValueChanged += DataSource_ValueChanged;
            _dropDownDataSource.Items = CreateList();
            _dropDownDataSource.SetValue(_chartTimeHistogramRenderer.HistogramSettings.Field);
        }

        private List<ComboItem> CreateList()
        {
            List<ComboItem> help = new();

            // Uses the flag combination (true, true, true, false), unlike the step profile's
            // (false, false, true, false).
            VolumeAnalysisField[] enums = VolumeAnalysisUtils.VolumeAnalysisResultItemFieldTypes(true, true, true, false);

            for (int i = 0; i < enums.Length; i++)
            {
                help.Add(new ComboItem(
                    VolumeAnalysisUtils.GetLocalized(enums[i], SymbolVolumeType),
                    enums[i]));
            }

            return help;
        }

        /// <summary>
        /// Settings button
        /// </summary>
        private void SettingsButton_Click(object sender, EventArgs e) => _chart.CommandProcessor.ExecuteCommand(new OpenVolumeAnalysisSettingsChartCommand(_chart, Resources.Settings));
    }

    namespace TimeHistogramPluginType
    {
        /// <summary>
        /// Element ids for this panel, taken from resource strings and used directly rather than
        /// prefixed.
        /// </summary>
        public static class ID
        {
            public static string SETTINGS = Resources.Settings;
            public static string WINDOW = Resources.TimeHistogram;
            public static string VISIBLE = Resources.Enabled;
            public static string DATASOURCE = Resources.Source;
        }
    }
}
