/*
 * Builds an HTML settings panel for step-profile chart renderers, with one row controller per
 * renderer and a shared settings button. StepProfilePlugin.Populate appends override markup to the
 * window element and issues a Delete update on the shared list container. It then creates,
 * initializes and populates a StepProfileItemController for each renderer, and finally wires the
 * settings button. Each row binds a visibility checkbox, a data-source drop-down, a step-period
 * drop-down and a step-coefficient field to its renderer, and writes user changes straight back to
 * the renderer's properties. Dispose tears down the button and every row and empties the row list.
 */
namespace VolumeAnalysisPlugin.PluginTypes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using TradingPlatform.PresentationLayer.Renderers.Chart;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;
    using VolumeAnalysisPlugin;
    using VolumeAnalysisPlugin.PluginTypes.StepProfilePluginType;

    internal sealed class StepProfilePlugin : IPluginType
    {
        /// <summary>
        /// Container id shared by every row: it is passed to each item controller as its wrapper
        /// id, and Populate sends a Delete update for it before any row is added.
        /// </summary>
        private const string StepFloatingElement = "stepProfile_list";
        /// <summary>
        /// Holds one controller per renderer, in renderer order. Populate fills it and Dispose
        /// clears it.
        /// </summary>
        private readonly IList<StepProfileItemController> _itemControllers;
        private readonly IList<ChartStepProfileRenderer> _renderers;
        private ButtonViewController _buttonSettings;

        /// <summary>
        /// Interface for displayed html content.
        /// </summary>
        private readonly IHTMLNativeControl _htmlNativeControl;

        private readonly Chart _chart;

        /// <summary>
        /// Passed to each row when Populate creates it, where it is used to localize the
        /// data-source names. Changing it after Populate leaves existing rows unchanged.
        /// </summary>
        public SymbolVolumeType SymbolVolumeType { get; set; } = default;

        public StepProfilePlugin(ChartStepProfileRenderer[] chartStepProfileRenderer, IHTMLNativeControl htmlNativeControl, Chart chart)
        {
            // Copies the array into a list, so a null array throws here.
            _renderers = chartStepProfileRenderer.ToList();
            _htmlNativeControl = htmlNativeControl;
            _chart = chart;
            _itemControllers = new List<StepProfileItemController>();
        }

        /// <summary>
        /// Must run before Dispose, because Dispose uses the button created here without a null
        /// check.
        /// </summary>
        public void Populate()
        {
            _htmlNativeControl.UpdateHtml(ID.WINDOW, HtmlAction.Append, Resources.Html.Overrides);
            _htmlNativeControl.UpdateHtml(StepFloatingElement, HtmlAction.Delete, string.Empty);

            foreach (var item in _renderers)
            {
                // Each row is fully initialized and populated as soon as it is created, so rows
                // are added in renderer order.
                _itemControllers.Add(CreateItemController(item, _htmlNativeControl, _chart.CommandProcessor, SymbolVolumeType));
            }

            _buttonSettings = new ButtonViewController(_htmlNativeControl, ID.SETTINGS);
            _buttonSettings.Initialize();
            _buttonSettings.Populate();
            _buttonSettings.Click += SettingsButton_Click;
        }

        public void Dispose()
        {
            // Throws a NullReferenceException if Populate never ran, because the button would
            // still be null.
            _buttonSettings.Dispose();

            foreach (var item in _itemControllers)
            {
                item.Dispose();
            }

            // Emptying the list lets a later Populate start again from zero rows instead of
            // appending to stale ones.
            _itemControllers.Clear();
        }

        /// <summary>
        /// Initialize must precede Populate: the child controllers that OnPopulate renders are
        /// created in OnInitialize and would be null otherwise.
        /// </summary>
        private StepProfileItemController CreateItemController(ChartStepProfileRenderer chartStepProfileRenderer, IHTMLNativeControl htmlNativeControl, IChartCommandProcessor commandProcessor, SymbolVolumeType volumeType)
        {
            StepProfileItemController control = new(chartStepProfileRenderer, htmlNativeControl, commandProcessor, volumeType, StepFloatingElement);
            control.Initialize();
            control.Populate();

            return control;
        }

        /// <summary>
        /// Settings button
        /// </summary>
        private void SettingsButton_Click(object obj, EventArgs e)
        {
            // Opens settings using only the first renderer's localized name. With no renderers the
            // click does nothing.
            if (_renderers.Count > 0)
                _chart.CommandProcessor.ExecuteCommand(new OpenVolumeAnalysisSettingsChartCommand(_chart, _renderers[0].LocalizedRendererName));
        }
    }

    /// <summary>
    /// Binds one renderer's visibility, data field, step period and step coefficient to HTML
    /// controls whose ids all derive from this row's ElementId.
    /// </summary>
    internal sealed class StepProfileItemController : TemplateViewController
    {
        private const string MainFloatingElement = "step_list_element";
        private readonly ChartStepProfileRenderer _chartStepProfileRenderer;

        /// <summary>
        /// Interface for displayed html content.
        /// </summary>
        private readonly IHTMLNativeControl _htmlNativeControl;

        private readonly IChartCommandProcessor _commandProcessor;

        private CheckBoxViewController _checkBoxElement;

        private DropDownViewController _dropDownDataSource;

        private DropDownViewController _dropDownStep;

        private NumericViewController _numericStepKoef;

        private LabelViewController _labelIconIndicator;
        private readonly SymbolVolumeType _symbolVolumeType;

        private readonly IChartCommand _chartVisibilityCommand;
        /// <summary>
        /// Cached visibility that lets the setter act only on a real change. The constructor seeds
        /// it from ChartCommand.IsActive.
        /// </summary>
        private bool _isVisible;

        private bool IsVisible
        {
            get
            {
                return _isVisible;
            }

            set
            {
                // Skips equal values, so reassigning the current state, for example when the
                // checkbox is first set, executes no command.
                if (_isVisible != value)
                {
                    _isVisible = value;

                    _chartStepProfileRenderer.ChartCommand.Visibility = value;
                    // Sets Visibility on the renderer's own command first, so the clone that is
                    // executed carries the new state.
                    _commandProcessor.ExecuteCommand(_chartStepProfileRenderer.ChartCommand.Clone() as IChartCommand);
                }
            }
        }

        public StepProfileItemController(ChartStepProfileRenderer chartStepProfileRenderer, IHTMLNativeControl htmlNativeControl, IChartCommandProcessor commandProcessor, SymbolVolumeType volumeType, string vrapperId) : base(htmlNativeControl, MainFloatingElement, vrapperId)
        {
            _chartStepProfileRenderer = chartStepProfileRenderer;
            _htmlNativeControl = htmlNativeControl;
            _commandProcessor = commandProcessor;
            _symbolVolumeType = volumeType;
            // Seeding here lets the checkbox show the current state without executing any command.
            _isVisible = _chartStepProfileRenderer.ChartCommand.IsActive;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            _labelIconIndicator = new LabelViewController(_htmlNativeControl, ElementId + "_name");

            _labelIconIndicator.Initialize();
            _labelIconIndicator.Text = _chartStepProfileRenderer.LocalizedRendererName;

            _checkBoxElement = new CheckBoxViewController(_htmlNativeControl, ElementId + "_" + ID.VISIBLE);
            _checkBoxElement.Initialize();
            // Subscribed before Checked is assigned. If that assignment raises ValueChanged, the
            // setter receives the value it already holds and does nothing.
            _checkBoxElement.ValueChanged += V_ValueChanged1;
            _checkBoxElement.Checked = IsVisible;
            _checkBoxElement.Label = loc._(Resources.Visible, null, "VolumeAnalysis");

            _dropDownDataSource = new DropDownViewController(_htmlNativeControl, $"{ElementId}_{ID.DATASOURCE}");
            _dropDownDataSource.Initialize();
            _dropDownDataSource.ValueChanged += V_ValueChanged;
            _dropDownDataSource.Items = CreateList();
            // Items are assigned before SetValue, so the renderer's current field is among the
            // options when it is selected.
            _dropDownDataSource.SetValue(_chartStepProfileRenderer.HistogramSettings.Field);

            _dropDownStep = new DropDownViewController(_htmlNativeControl, $"{ElementId}_{ID.STEPBASE}");
            _dropDownStep.Initialize();
            _dropDownStep.ValueChanged += DropDownStep_ValueChanged;
            _dropDownStep.Items = CreateStepBase();
            // Selects the renderer's current period from the five periods that CreateStepBase
            // supplies.
            _dropDownStep.SetValue(_chartStepProfileRenderer.StepValue);

            _numericStepKoef = new NumericViewController(_htmlNativeControl, $"{ElementId}_{ID.STEPKOEF}");
            _numericStepKoef.Initialize();
            _numericStepKoef.Increment = 1;
            _numericStepKoef.DecimalPlaces = 0;
            // Whole numbers from 1 to 1000 in steps of 1, so the int cast in StepKoef_ValueChanged
            // loses nothing.
            _numericStepKoef.Minimum = 1;
            _numericStepKoef.Maximum = 1000;
            _numericStepKoef.Value = _chartStepProfileRenderer.StepCoefficient;
            // Subscribed only after Value is set, so the initial assignment never writes back to
            // the renderer.
            _numericStepKoef.ValueChanged += StepKoef_ValueChanged;
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();

            _checkBoxElement.Populate();
            _dropDownDataSource.Populate();
            _dropDownStep.Populate();
            _numericStepKoef.Populate();
            _labelIconIndicator.Populate();
        }

        /// <summary>
        /// Each drop-down and the numeric field is unsubscribed before it is disposed, so no
        /// further change reaches the renderer.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            _dropDownDataSource.ValueChanged -= V_ValueChanged;
            _dropDownDataSource.Dispose();

            _dropDownStep.ValueChanged -= DropDownStep_ValueChanged;
            _dropDownStep.Dispose();

            _numericStepKoef.ValueChanged -= StepKoef_ValueChanged;
            _numericStepKoef.Dispose();
        }

        /// <summary>
        /// The cast relies on each item Value being a StepProfilePeriod, as CreateStepBase builds
        /// them.
        /// </summary>
        private void DropDownStep_ValueChanged(ViewController viewController) => _chartStepProfileRenderer.StepValue = (StepProfilePeriod)_dropDownStep.SelectedItem.Value;

        private void V_ValueChanged(ViewController viewController)
        {
            // Writes the selected field straight into the renderer's HistogramSettings. The cast
            // relies on CreateList storing VolumeAnalysisField values.
            _chartStepProfileRenderer.HistogramSettings.Field = (VolumeAnalysisField)_dropDownDataSource.SelectedItem.Value;
        }

        private void V_ValueChanged1(ViewController viewController)
        {
            IsVisible = _checkBoxElement.Checked;
        }

        private void StepKoef_ValueChanged(ViewController viewController) => _chartStepProfileRenderer.StepCoefficient = (int)_numericStepKoef.Value;

        private List<ComboItem> CreateList()
        {
            List<ComboItem> help = new();

            // Uses the flag combination (false, false, true, false). The time histogram passes
            // true for the first two flags, so its field list differs.
            VolumeAnalysisField[] enums = VolumeAnalysisUtils.VolumeAnalysisResultItemFieldTypes(false, false, true, false);

            for (int i = 0; i < enums.Length; i++)
            {
                help.Add(new ComboItem(
                    VolumeAnalysisUtils.GetLocalized(enums[i], _symbolVolumeType),
                    enums[i]));
            }

            return help;
        }

        /// <summary>
        /// Five fixed periods from Minute to Month, each labeled by its description and carrying
        /// the enum value as the item value.
        /// </summary>
        private List<ComboItem> CreateStepBase() => new()
        {
            new ComboItem(StepProfilePeriod.Minute.GetDescription(), StepProfilePeriod.Minute),
            new ComboItem(StepProfilePeriod.Hour.GetDescription(), StepProfilePeriod.Hour),
            new ComboItem(StepProfilePeriod.Day.GetDescription(), StepProfilePeriod.Day),
            new ComboItem(StepProfilePeriod.Week.GetDescription(), StepProfilePeriod.Week),
            new ComboItem(StepProfilePeriod.Month.GetDescription(), StepProfilePeriod.Month)
        };
    }

    namespace StepProfilePluginType
    {
        /// <summary>
        /// Element ids taken from resource strings. SETTINGS and WINDOW address plugin-level
        /// elements, while VISIBLE, DATASOURCE, STEPBASE and STEPKOEF are appended to a row's
        /// ElementId after an underscore.
        /// </summary>
        public static class ID
        {
            public static string SETTINGS = Resources.Settings;
            public static string WINDOW = Resources.StepProfile;
            public static string VISIBLE = Resources.Enabled;
            public static string DATASOURCE = Resources.Source;
            public static string STEPBASE = Resources.StepBase;
            public static string STEPKOEF = Resources.StepKoef;
            public static string SHOW_POC = Resources.ShowPoC;
            public static string SHOW_VA = Resources.ShowVA;
        }
    }
}
