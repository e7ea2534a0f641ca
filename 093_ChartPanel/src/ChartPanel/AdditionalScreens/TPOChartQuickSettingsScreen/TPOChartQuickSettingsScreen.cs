namespace ChartPanel.AdditionalScreens.TPOChartQuickSettingsScreen
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using TradingPlatform.PresentationLayer.Renderers.Chart;
    using TradingPlatform.PresentationLayer.Renderers.Chart.TPO;

    /// <summary>
    ///     The plugin shows a quick settings screen for the TPO chart.
    /// </summary>
    public partial class TPOChartQuickSettingsScreen : Plugin
    {
        #region Constants

        /// <summary>
        ///     Default unique name of the plugin.
        /// </summary>
        public const string QUICK_SCREEN_NAME = "TPOChartQuickScreen";

        /// <summary>
        ///     Html identifier for AggregationSettings control element.
        /// </summary>
        private const string HTML_ID_AGGREGATION_SETTINGS = "aggregationList";

        /// <summary>
        ///     Html identifier for StyleList control element.
        /// </summary>
        private const string HTML_ID_STYLE_LIST = "styleList";

        /// <summary>
        ///     Html identifier for VolumeAnalysisList control element.
        /// </summary>
        private const string HTML_ID_VOLUME_ANALYSIS_LIST = "volumeAnalysisList";

        /// <summary>
        ///     Html identifier for BuildFromKoeficient control element.
        /// </summary>
        private const string HTML_ID_BUILD_FROM_KOEF = "buildFromKoef";

        /// <summary>
        ///     Html identifier for ProfileKoeficient control element.
        /// </summary>
        private const string HTML_ID_PROFILE_KOEF = "profileKoef";

        /// <summary>
        ///     Html identifier for AutocustomStep control element.
        /// </summary>
        private const string HTML_ID_CUSTOM_STEP_AUTO = "autocustomstep";

        /// <summary>
        ///     Html identifier for CustomStep control element.
        /// </summary>
        private const string HTML_ID_CUSTOM_STEP = "customStep";

        /// <summary>
        ///     Id of the tab with aggregation settings
        /// </summary>
        private const string HTML_ID_AGGREGATION_SETTINGS_PANEL = "aggregationSettings";

        /// <summary>
        ///     Id of the tab with style settings
        /// </summary>
        private const string HTML_ID_STYLE_SETTINGS_PANEL = "styleSettings";

        /// <summary>
        ///     Id of the tab with volume analysis settings
        /// </summary>
        private const string HTML_ID_VOLUME_ANALYSIS_SETTINGS_PANEL = "volumeAnalysisSettings";

        /// <summary>
        ///     Html identifier for ApplySettings control element.
        /// </summary>
        private const string HTML_ID_APPLY_SETTINGS = "applySettings";

        /// <summary>
        ///     Html identifier for ApplySettingsPanel control element.
        /// </summary>
        private const string HTML_ID_APPLY_SETTINGS_PANEL = "applySettingsPanel";

        /// <summary>
        ///     Html identifier for BuildFromBasePeriod control element.
        /// </summary>
        private const string HTML_ID_BUILD_FROM_BASE_PERIOD = "buildFromBasePeriod";

        /// <summary>
        ///     Html identifier for ProfileBasePeriod control element.
        /// </summary>
        private const string HTML_ID_PROFILE_BASE_PERIOD = "profileBasePeriod";

        /// <summary>
        ///     Html identifier for HistoryRange control element.
        /// </summary>
        private const string HTML_ID_HISTORY_RANGE = "historyRange";

        /// <summary>
        ///     Html identifier for Style control element.
        /// </summary>
        private const string HTML_ID_STYLE = "style";

        /// <summary>
        ///     Html identifier for DisplayStyle control element.
        /// </summary>
        private const string HTML_ID_DISPLAY_STYLE = "displayStyle";

        /// <summary>
        ///     Html identifier for ColoringMode control element.
        /// </summary>
        private const string HTML_ID_COLORING_MODE = "coloringMode";

        /// <summary>
        ///     Html identifier for POCType control element.
        /// </summary>
        private const string HTML_ID_POC_TYPE = "poctype";

        /// <summary>
        ///     Html identifier for InitialBalance control element.
        /// </summary>
        private const string HTML_ID_INITIAL_BALANCE = "initialbalance";

        /// <summary>
        ///     Html identifier for Singles control element.
        /// </summary>
        private const string HTML_ID_SINGLES = "singles";

        /// <summary>
        ///     Html identifier for ShowMidPoint control element.
        /// </summary>
        private const string HTML_ID_MID_POINT = "midpoint";

        /// <summary>
        ///     Html identifier for ValueArea control element.
        /// </summary>
        private const string HTML_ID_VAVALUE = "valuearea";

        /// <summary>
        ///     Html identifier for VAValueArea control element.
        /// </summary>
        private const string HTML_ID_VALUE_AREA_VIEW = "vavaluearea";

        /// <summary>
        ///     Html identifier for VAPoc control element.
        /// </summary>
        private const string HTML_ID_VA_POC = "vapoc";

        /// <summary>
        ///     Html identifier for ShowVolumeAnalysis control element.
        /// </summary>
        private const string HTML_ID_SHOW_VOLUME_ANALYSIS = "vashow";

        /// <summary>
        ///     Html identifier for VADataType control element.
        /// </summary>
        private const string HTML_ID_VA_DATA_TYPE = "vadatatype";

        /// <summary>
        ///     Html identifier for VAPosition control element.
        /// </summary>
        private const string HTML_ID_VA_POSITION = "vaposition";

        /// <summary>
        ///     Html identifier for FixedRatio control element.
        /// </summary>
        private const string HTML_ID_FIXED_RATIO = "fixedratio";

        /// <summary>
        ///     Html identifier for NotificationPanel control element.
        /// </summary>
        private const string HTML_ID_NOTIFICATION_PANEL = "notificationPanel";

        /// <summary>
        ///     Html identifier for NotificationLabel control element.
        /// </summary>
        private const string HTML_ID_NOTIFICATION_LABEL = "notificationLabel";

        #endregion Constants

        #region Fields

        /// <summary>
        ///     Host chart.
        /// </summary>
        private TPOChart hostChart;

        /// <summary>
        ///     Apply settings button.
        /// </summary>
        private ButtonViewController _button_applySettings;

        /// <summary>
        ///     Aggregation settings button.
        /// </summary>
        private ButtonViewController _button_aggregationSettings;

        /// <summary>
        ///     Style settings button.
        /// </summary>
        private ButtonViewController _button_styleList;

        /// <summary>
        ///     Volume analysis settings button.
        /// </summary>
        private ButtonViewController _button_volumeAnalysisSettings;

        /// <summary>
        ///     Build from koeficient.
        /// </summary>
        private NumericViewController _numeric_buildFromKoef;

        /// <summary>
        ///     Profile koeficient.
        /// </summary>
        private NumericViewController _numeric_profileKoef;

        /// <summary>
        ///     Custom step.
        /// </summary>
        private NumericViewController _numeric_customStep;

        /// <summary>
        ///     Build from base period.
        /// </summary>
        private DropDownViewController _dropDown_buildFromBasePeriod;

        /// <summary>
        ///     Profile base period.
        /// </summary>
        private DropDownViewController _dropDown_profileBasePeriod;

        /// <summary>
        ///     History range.
        /// </summary>
        private DropDownViewController _dropDown_historyRange;

        /// <summary>
        ///     Style.
        /// </summary>
        private DropDownViewController _dropDown_style;

        /// <summary>
        ///     Display Style.
        /// </summary>
        private DropDownViewController _dropDown_displayStyle;

        /// <summary>
        ///     Coloring Mode.
        /// </summary>
        private DropDownViewController _dropDown_coloringMode;

        /// <summary>
        ///     POC Type.
        /// </summary>
        private DropDownViewController _dropDown_pocType;

        /// <summary>
        ///     VA Field
        /// </summary>
        private DropDownViewController _dropDown_vaField;

        /// <summary>
        ///     Show Initial Balance.
        /// </summary>
        private CheckBoxViewController _checkbox_showInitialBalance;

        /// <summary>
        ///     Fixed Ratio.
        /// </summary>
        private CheckBoxViewController _checkbox_fixedRatio;

        /// <summary>
        ///     Show Mid Point.
        /// </summary>
        private CheckBoxViewController _checkbox_showMidPoint;

        /// <summary>
        ///     Show ValueArea.
        /// </summary>
        private CheckBoxViewController _checkbox_showValueArea;

        /// <summary>
        ///     Show VA ValueArea.
        /// </summary>
        private CheckBoxViewController _checkbox_showVAValueArea;

        /// <summary>
        ///     Highlight VA Poc.
        /// </summary>
        private CheckBoxViewController _checkbox_vaHighlightMaxValue;

        /// <summary>
        ///     Show Volume Analysis.
        /// </summary>
        private CheckBoxViewController _checkbox_showVolumeAnalysis;

        /// <summary>
        ///     Use custom step.
        /// </summary>
        private CheckBoxViewController _checkbox_useCustomStep;

        /// <summary>
        ///     TPO Chart Settings.
        /// </summary>
        private TPOChartSettings settings;

        /// <summary>
        ///     Callback to redraw chart and notify about settings changes
        /// </summary>
        private Action<string, TradingPlatform.BusinessLayer.ICustomizable> chartSettingsChanged;

        /// <summary>
        ///     TPO Quick settings screen type.
        /// </summary>
        private TPOChartQuickSettingsScreenType type;

        /// <summary>
        ///     Flag describing whether some changes wasn't applied.
        /// </summary>
        private bool haveSettingsToApply;

        #endregion Fields

        #region Public Properties

        /// <summary>
        ///     TPO Chart Quick Settings Screen Type.
        /// </summary>
        public TPOChartQuickSettingsScreenType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
                // Exactly one of the three panels gets the active class; any other screen type
                // leaves the panel classes as they were.
                switch (this.type)
                {
                    case TPOChartQuickSettingsScreenType.Aggregation:
                        this.Window.Browser.UpdateHtml(HTML_ID_AGGREGATION_SETTINGS_PANEL, HtmlAction.SetCssClass, HTML_CSS_CLASS_ACTIVE_MODE);
                        this.Window.Browser.UpdateHtml(HTML_ID_STYLE_SETTINGS_PANEL, HtmlAction.SetCssClass, HTML_CSS_CLASS_INACTIVE_MODE);
                        this.Window.Browser.UpdateHtml(HTML_ID_VOLUME_ANALYSIS_SETTINGS_PANEL, HtmlAction.SetCssClass, HTML_CSS_CLASS_INACTIVE_MODE);
                        break;
                    case TPOChartQuickSettingsScreenType.Style:
                        this.Window.Browser.UpdateHtml(HTML_ID_AGGREGATION_SETTINGS_PANEL, HtmlAction.SetCssClass, HTML_CSS_CLASS_INACTIVE_MODE);
                        this.Window.Browser.UpdateHtml(HTML_ID_STYLE_SETTINGS_PANEL, HtmlAction.SetCssClass, HTML_CSS_CLASS_ACTIVE_MODE);
                        this.Window.Browser.UpdateHtml(HTML_ID_VOLUME_ANALYSIS_SETTINGS_PANEL, HtmlAction.SetCssClass, HTML_CSS_CLASS_INACTIVE_MODE);
                        break;
                    case TPOChartQuickSettingsScreenType.VolumeAnalysis:
                        this.Window.Browser.UpdateHtml(HTML_ID_AGGREGATION_SETTINGS_PANEL, HtmlAction.SetCssClass, HTML_CSS_CLASS_INACTIVE_MODE);
                        this.Window.Browser.UpdateHtml(HTML_ID_STYLE_SETTINGS_PANEL, HtmlAction.SetCssClass, HTML_CSS_CLASS_INACTIVE_MODE);
                        this.Window.Browser.UpdateHtml(HTML_ID_VOLUME_ANALYSIS_SETTINGS_PANEL, HtmlAction.SetCssClass, HTML_CSS_CLASS_ACTIVE_MODE);
                        break;
                }
            }
        }

        /// <summary>
        ///     Flag describing whether some changes wasn't applied.
        /// </summary>
        public bool HaveSettingsToApply
        {
            get
            {
                return this.haveSettingsToApply;
            }
            set
            {
                this.haveSettingsToApply = value;
                // Enables the apply control while changes are pending and disables it once they
                // are applied or freshly loaded.
                if (this.haveSettingsToApply)
                {
                    this.Window.Browser.UpdateHtml(HTML_ID_APPLY_SETTINGS, HtmlAction.Enable, HTML_CSS_CLASS_ACTIVE_MODE);
                }
                else
                {
                    this.Window.Browser.UpdateHtml(HTML_ID_APPLY_SETTINGS, HtmlAction.Disable, HTML_CSS_CLASS_ACTIVE_MODE);
                }

                // The button is shown while changes are pending and hidden once there is nothing
                // pending.
                this._button_applySettings.Visible = this.HaveSettingsToApply;
            }
        }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        ///     Gets plugin info.
        /// </summary>
        /// <returns> PluginInfo object. </returns>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = QUICK_SCREEN_NAME,
                TemplateName = HTML_NAME,
                FolderName = HTML_FOLDER,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.CursorPosition,
                    ResizeMode = NativeResizeMode.NoResize,
                    CachingBehavior = CachingBehavior.UrlSensitive,
                    WindowBehavior = NativeWindowBehavior.PopUp,
                    ShowInTaskbar = false
                }
            };
        }

        /// <inheritdoc cref="Plugin.DefaultSize" />
        public override Size DefaultSize
        {
            get
            {
                // Content size of 210 by 440 plus 6 and 33 for the window border and title bar.
                return new Size(210 + 6, 440 + 33);
            }
        }

        /// <summary>
        ///     Initializes plugin.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            this._button_applySettings = new ButtonViewController(this.Window.Browser, HTML_ID_APPLY_SETTINGS);
            this._button_applySettings.Initialize();
            // The apply button writes the aggregation values and then runs applySettings; the
            // aggregation and style buttons only run applySettings, which invokes the chart callback.
            this._button_applySettings.Click += this.applyAggregationSettings;
            this._button_applySettings.Click += this.applySettings;

            this._button_aggregationSettings = new ButtonViewController(this.Window.Browser, HTML_ID_AGGREGATION_SETTINGS);
            this._button_aggregationSettings.Initialize();
            this._button_aggregationSettings.Click += this.applySettings;

            this._button_styleList = new ButtonViewController(this.Window.Browser, HTML_ID_STYLE_LIST);
            this._button_styleList.Initialize();
            this._button_styleList.Click += this.applySettings;

            this._button_volumeAnalysisSettings = new ButtonViewController(this.Window.Browser, HTML_ID_VOLUME_ANALYSIS_LIST);
            this._button_volumeAnalysisSettings.Initialize();
            // This button and the apply button write the aggregation values into the settings; the
            // aggregation and style buttons only fire the chart callback.
            this._button_volumeAnalysisSettings.Click += this.applyAggregationSettings;

            this._numeric_buildFromKoef = new NumericViewController(this.Window.Browser, HTML_ID_BUILD_FROM_KOEF);
            this._numeric_buildFromKoef.Initialize();
            // Koeficients start at 1 so the period spans used in the divisibility check are never
            // multiplied by zero.
            this._numeric_buildFromKoef.Minimum = 1;
            this._numeric_buildFromKoef.Maximum = 10000;
            this._numeric_buildFromKoef.Populate();
            this._numeric_buildFromKoef.ValueChanged += this.onChangeSettings;

            this._numeric_profileKoef = new NumericViewController(this.Window.Browser, HTML_ID_PROFILE_KOEF);
            this._numeric_profileKoef.Initialize();
            this._numeric_profileKoef.Minimum = 1;
            this._numeric_profileKoef.Maximum = 1000;
            this._numeric_profileKoef.Populate();
            this._numeric_profileKoef.ValueChanged += this.onChangeSettings;

            this._numeric_customStep = new NumericViewController(this.Window.Browser, HTML_ID_CUSTOM_STEP);
            this._numeric_customStep.Initialize();
            this._numeric_customStep.Minimum = 1;
            this._numeric_customStep.Maximum = 10000;
            this._numeric_customStep.Populate();
            this._numeric_customStep.ValueChanged += this.onChangeSettings;

            this._dropDown_buildFromBasePeriod = new DropDownViewController(this.Window.Browser, HTML_ID_BUILD_FROM_BASE_PERIOD);
            this._dropDown_buildFromBasePeriod.Initialize();
            // Each call builds a new list, so the two period drop-downs hold separate item lists
            // with equal values.
            this._dropDown_buildFromBasePeriod.Items = getBasePeriodItems();
            this._dropDown_buildFromBasePeriod.Populate();
            this._dropDown_buildFromBasePeriod.ValueChanged += this.onChangeSettings;

            this._dropDown_profileBasePeriod = new DropDownViewController(this.Window.Browser, HTML_ID_PROFILE_BASE_PERIOD);
            this._dropDown_profileBasePeriod.Initialize();
            this._dropDown_profileBasePeriod.Items = getBasePeriodItems();
            this._dropDown_profileBasePeriod.Populate();
            this._dropDown_profileBasePeriod.ValueChanged += this.onChangeSettings;

            this._dropDown_historyRange = new DropDownViewController(this.Window.Browser, HTML_ID_HISTORY_RANGE);
            this._dropDown_historyRange.Initialize();
            // Populated empty here; its items depend on the host chart and are set in Populate
            // once the chart is known.
            this._dropDown_historyRange.Populate();
            this._dropDown_historyRange.ValueChanged += this.onChangeSettings;

            this._dropDown_style = new DropDownViewController(this.Window.Browser, HTML_ID_STYLE);
            this._dropDown_style.Initialize();
            // Styles also depend on the host chart and are filled in Populate.
            this._dropDown_style.Populate();
            this._dropDown_style.ValueChanged += this.setSettingsStyle;

            this._dropDown_displayStyle = new DropDownViewController(this.Window.Browser, HTML_ID_DISPLAY_STYLE);
            this._dropDown_displayStyle.Initialize();
            this._dropDown_displayStyle.Items = getDisplayStyleItems();
            // The handler is attached before Populate, unlike the aggregation controls, so any
            // change raised while populating reaches it; settings is still null at that point and
            // the handler returns early.
            this._dropDown_displayStyle.ValueChanged += this.setSettingsDisplayStyle;
            this._dropDown_displayStyle.Populate();

            this._dropDown_coloringMode = new DropDownViewController(this.Window.Browser, HTML_ID_COLORING_MODE);
            this._dropDown_coloringMode.Initialize();
            this._dropDown_coloringMode.Items = getColoringTypeItems();
            this._dropDown_coloringMode.ValueChanged += this.setSettingsColoringMode;
            this._dropDown_coloringMode.Populate();

            this._dropDown_pocType = new DropDownViewController(this.Window.Browser, HTML_ID_POC_TYPE);
            this._dropDown_pocType.Initialize();
            this._dropDown_pocType.Items = getPOCTypeItems();
            this._dropDown_pocType.ValueChanged += this.setSettingsPocType;
            this._dropDown_pocType.Populate();

            this._checkbox_showInitialBalance = new CheckBoxViewController(this.Window.Browser, HTML_ID_INITIAL_BALANCE);
            this._checkbox_showInitialBalance.Initialize();
            this._checkbox_showInitialBalance.Populate();
            this._checkbox_showInitialBalance.ValueChanged += this.changeInitialBalance;

            this._checkbox_fixedRatio = new CheckBoxViewController(this.Window.Browser, HTML_ID_FIXED_RATIO);
            this._checkbox_fixedRatio.Initialize();
            this._checkbox_fixedRatio.Populate();
            this._checkbox_fixedRatio.ValueChanged += this.changeFixedRatio;

            this._checkbox_showMidPoint = new CheckBoxViewController(this.Window.Browser, HTML_ID_MID_POINT);
            this._checkbox_showMidPoint.Initialize();
            this._checkbox_showMidPoint.Populate();
            this._checkbox_showMidPoint.ValueChanged += this.changeMidPoint;

            this._checkbox_showValueArea = new CheckBoxViewController(this.Window.Browser, HTML_ID_VAVALUE);
            this._checkbox_showValueArea.Initialize();
            this._checkbox_showValueArea.Populate();
            this._checkbox_showValueArea.ValueChanged += this.changeValueArea;

            this._checkbox_showVAValueArea = new CheckBoxViewController(this.Window.Browser, HTML_ID_VALUE_AREA_VIEW);
            this._checkbox_showVAValueArea.Initialize();
            this._checkbox_showVAValueArea.Populate();
            this._checkbox_showVAValueArea.ValueChanged += this.changeVALineView;

            this._checkbox_vaHighlightMaxValue = new CheckBoxViewController(this.Window.Browser, HTML_ID_VA_POC);
            this._checkbox_vaHighlightMaxValue.Initialize();
            this._checkbox_vaHighlightMaxValue.Populate();
            this._checkbox_vaHighlightMaxValue.ValueChanged += this.changeVARightPOC;

            this._checkbox_showVolumeAnalysis = new CheckBoxViewController(this.Window.Browser, HTML_ID_SHOW_VOLUME_ANALYSIS);
            this._checkbox_showVolumeAnalysis.Initialize();
            this._checkbox_showVolumeAnalysis.Populate();
            this._checkbox_showVolumeAnalysis.ValueChanged += this.changeShowVolumeAnalysis;

            this._checkbox_useCustomStep = new CheckBoxViewController(this.Window.Browser, HTML_ID_CUSTOM_STEP_AUTO);
            this._checkbox_useCustomStep.Initialize();
            this._checkbox_useCustomStep.Populate();
            this._checkbox_useCustomStep.ValueChanged += this.changeUseCustomStep;

            this._dropDown_vaField = new DropDownViewController(this.Window.Browser, HTML_ID_VA_DATA_TYPE);
            this._dropDown_vaField.Initialize();
            // Built with no host chart yet, so labels use the single-value volume type until
            // Populate rebuilds them.
            this._dropDown_vaField.Items = VaFieldTypeItems;
            this._dropDown_vaField.ValueChanged += this.changeVAField;
            this._dropDown_vaField.Populate();
        }

        /// <summary>
        /// Populates the plugin with specified args.
        /// </summary>
        /// <param name="args"> Plugin parameters. </param>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            // Without chart content the screen keeps its previous chart and settings and skips
            // loading values.
            var chartContent = args?.GetParam(TPO_CHART_CONTENT_ARG_ID) as TPOChartQuickSettingsContext;
            if (chartContent != null)
            {
                this.hostChart = chartContent.Chart;
                this.Type = chartContent.Type;
                this.chartSettingsChanged = chartContent.SettingsDelegate;
                // The screen edits the chart's own settings object, so style and checkbox handlers
                // change the chart directly without the apply step.
                this.settings = this.hostChart.TPOChartSettings;
            }
            else
            {
                return;
            }

            // Filled only here because both lists come from the host chart model.
            this._dropDown_style.Items = getStyleItems();
            this._dropDown_historyRange.Items = getDateTimeRangeItems();
            this._numeric_buildFromKoef.Value = this.settings.BuildFromKoeficient;
            this._numeric_profileKoef.Value = this.settings.ProfileKoeficient;
            this._numeric_customStep.Value = this.settings.CustomStep;
            // The custom-step field is editable only while custom step is in use.
            this._numeric_customStep.Enabled = this.settings.UseCustomStep;

            // Every lookup falls back to the first item when the stored value is not in the list.
            // For history range and style the list comes from the chart and can be empty, in which
            // case First throws.
            var buildFromPeriodItem = getBasePeriodItems().FirstOrDefault(x => x.Value.Equals(this.settings.BuildFromPeriod));
            if (buildFromPeriodItem != null)
            {
                this._dropDown_buildFromBasePeriod.SelectedItem = buildFromPeriodItem;
            }
            else
            {
                this._dropDown_buildFromBasePeriod.SelectedItem = getBasePeriodItems().First();
            }

            var profilePeriodItem = getBasePeriodItems().FirstOrDefault(x => x.Value.Equals(this.settings.ProfilePeriod));
            if (profilePeriodItem != null)
            {
                this._dropDown_profileBasePeriod.SelectedItem = profilePeriodItem;
            }
            else
            {
                this._dropDown_profileBasePeriod.SelectedItem = getBasePeriodItems().First();
            }

            // Matched against the drop-down's own items because the range list was just built from
            // the chart.
            var historyRangeItem = this._dropDown_historyRange.Items.FirstOrDefault(x => x.Value.Equals(this.settings.HistoryRange));
            if (historyRangeItem != null)
            {
                this._dropDown_historyRange.SelectedItem = historyRangeItem;
            }
            else
            {
                this._dropDown_historyRange.SelectedItem = this._dropDown_historyRange.Items.First();
            }

            var styleItem = getStyleItems().FirstOrDefault(x => x.Value.Equals(this.settings.Style));
            if (styleItem != null)
            {
                this._dropDown_style.SelectedItem = styleItem;
            }
            else
            {
                this._dropDown_style.SelectedItem = getStyleItems().First();
            }

            var displayStyleItem = getDisplayStyleItems().FirstOrDefault(x => x.Value.Equals(this.settings.DisplayStyle));
            if (displayStyleItem != null)
            {
                this._dropDown_displayStyle.SelectedItem = displayStyleItem;
            }
            else
            {
                this._dropDown_displayStyle.SelectedItem = getDisplayStyleItems().First();
            }

            var coloringModeItem = getColoringTypeItems().FirstOrDefault(x => x.Value.Equals(this.settings.ColoringMode));
            if (coloringModeItem != null)
            {
                this._dropDown_coloringMode.SelectedItem = coloringModeItem;
            }
            else
            {
                this._dropDown_coloringMode.SelectedItem = this.getColoringTypeItems().First();
            }

            var pocTypeItem = getPOCTypeItems().FirstOrDefault(x => x.Value.Equals(this.settings.POCType));
            if (pocTypeItem != null)
            {
                this._dropDown_pocType.SelectedItem = pocTypeItem;
            }
            else
            {
                this._dropDown_pocType.SelectedItem = getPOCTypeItems().First();
            }

            this._checkbox_showInitialBalance.Checked = this.settings.ShowInitialBalance;
            this._checkbox_fixedRatio.Checked = this.settings.FixedRatio;
            this._checkbox_showMidPoint.Checked = this.settings.ShowMidPoint;
            this._checkbox_showValueArea.Checked = this.settings.ShowValueArea;
            this._checkbox_showVAValueArea.Checked = this.settings.VAHistogramSettings.ShowValueArea;
            this._checkbox_vaHighlightMaxValue.Checked = this.settings.VAHistogramSettings.HighlightMaxValue;
            this._checkbox_showVolumeAnalysis.Checked = this.settings.ShowVolumeAnalysis;
            this._checkbox_useCustomStep.Checked = this.settings.UseCustomStep;
            // Rebuilt now that the host chart is known, so field labels use the symbol's volume
            // type.
            this._dropDown_vaField.Items = VaFieldTypeItems;
            var vaFieldItem = this.VaFieldTypeItems.FirstOrDefault(x => x.Value.Equals(this.settings.VAHistogramSettings.Field));
            if (vaFieldItem != null)
            {
                this._dropDown_vaField.SelectedItem = vaFieldItem;
            }
            else
            {
                this._dropDown_vaField.SelectedItem = this.VaFieldTypeItems.First();
            }

            // Loading values can raise change events that mark settings as pending, so the flag
            // and the warning are reset last.
            this.HaveSettingsToApply = false;
            this.showNotification(null);
        }

        /// <inheritdoc cref="Plugin.Localize" />
        public override void Localize()
        {
            base.Localize();
            // The three apply-type buttons share the reload caption; the aggregation apply button
            // is labelled as close.
            this._button_applySettings.Text = loc._(HTML_RELOAD, context: HTML_CONTEXT);
            this._button_aggregationSettings.Text = loc._(HTML_RELOAD, context: HTML_CONTEXT);
            this._button_styleList.Text = loc._(HTML_RELOAD, context: HTML_CONTEXT);
            this._button_volumeAnalysisSettings.Text = loc._(HTML_CLOSE, context: HTML_CONTEXT);
            this._numeric_buildFromKoef.Label = loc._(HTML_LABEL_BUILD_FROM_KOEF, context: HTML_CONTEXT);
            this._numeric_profileKoef.Label = loc._(HTML_LABEL_PROFILE_KOEF, context: HTML_CONTEXT);
            this._numeric_customStep.Label = loc._(HTML_LABEL_CUSTOM_STEP, context: HTML_CONTEXT);

            this._checkbox_showInitialBalance.Label = loc._(HTML_LABEL_INITIAL_BALANCE, context: HTML_CONTEXT);
            this._checkbox_showMidPoint.Label = loc._(HTML_LABEL_MID_POINT, context: HTML_CONTEXT);
            this._checkbox_showValueArea.Label = loc._(HTML_LABEL_VALUE_AREA, context: HTML_CONTEXT);
            // Both value-area checkboxes use the same caption, one for the chart and one for the
            // volume-analysis histogram.
            this._checkbox_showVAValueArea.Label = loc._(HTML_LABEL_VALUE_AREA, context: HTML_CONTEXT);
            this._checkbox_vaHighlightMaxValue.Label = loc._(HTML_LABEL_VAPOC, context: HTML_CONTEXT);
        }

        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        ///     On VA POC changed.
        /// </summary>
        private void changeVARightPOC(ViewController viewController)
        {
            if (this.settings != null)
            {
                // Writes only on a real change, so repopulating the checkboxes does not reassign
                // the same value.
                if (this.settings.VAHistogramSettings.HighlightMaxValue != this._checkbox_vaHighlightMaxValue.Checked)
                {
                    this.settings.VAHistogramSettings.HighlightMaxValue = this._checkbox_vaHighlightMaxValue.Checked;
                }
            }
        }

        /// <summary>
        ///     On VA ValueArea changed.
        /// </summary>
        private void changeVALineView(ViewController viewController)
        {
            if (this.settings != null)
            {
                // Compares against ShowValueArea but writes ValueAreaView: checked selects Both,
                // unchecked selects Bars.
                if (this.settings.VAHistogramSettings.ShowValueArea != this._checkbox_showVAValueArea.Checked)
                {
                    this.settings.VAHistogramSettings.ValueAreaView = this._checkbox_showVAValueArea.Checked ? VolumeProfileValueAreaView.Both : VolumeProfileValueAreaView.Bars;
                }
            }
        }

        /// <summary>
        ///     On Show Volume Analysis changed.
        /// </summary>
        private void changeShowVolumeAnalysis(ViewController viewController)
        {
            if (this.settings != null)
            {
                if (this.settings.ShowVolumeAnalysis != this._checkbox_showVolumeAnalysis.Checked)
                {
                    this.settings.ShowVolumeAnalysis = this._checkbox_showVolumeAnalysis.Checked;
                }
            }
        }

        #region Aggregation Settings Changed

        /// <summary>
        ///     Applies aggregation settings.
        /// </summary>
        private void applyAggregationSettings(object sender, EventArgs e)
        {
            // Cleared first so the apply button state reflects that the pending values are now
            // being written.
            this.HaveSettingsToApply = false;
            this.settings.BuildFromKoeficient = (int)this._numeric_buildFromKoef.Value;
            // Casts assume the selected item came from getBasePeriodItems; a null selection throws
            // here.
            this.settings.BuildFromPeriod = (BasePeriod)this._dropDown_buildFromBasePeriod.SelectedItem.Value;
            this.settings.ProfileKoeficient = (int)this._numeric_profileKoef.Value;
            this.settings.ProfilePeriod = (BasePeriod)this._dropDown_profileBasePeriod.SelectedItem.Value;
            // A range item whose value is not a DateTimeRange leaves HistoryRange null.
            this.settings.HistoryRange = this._dropDown_historyRange.SelectedItem.Value as DateTimeRange;
            this.settings.CustomStep = (int)this._numeric_customStep.Value;
            this.settings.UseCustomStep = this._checkbox_useCustomStep.Checked;
            // Notifies once after all aggregation fields are written, so the chart rebuilds with a
            // consistent set of periods, range and step.
            this.settings.CallOnSettingChanged(TPOChartSettingsChangesType.Aggregation);
        }
        #endregion Aggregation Settings Changed

        #region Style Settings Changed

        /// <summary>
        ///     On VA Field changed.
        /// </summary>
        private void changeVAField(ViewController viewController)
        {
            if (this.settings != null)
            {
                // Field is compared through Equals with the boxed item value, since the item value
                // is an object.
                if (!this.settings.VAHistogramSettings.Field.Equals(this._dropDown_vaField.SelectedItem.Value))
                {
                    this.settings.VAHistogramSettings.Field = (VolumeAnalysisField)this._dropDown_vaField.SelectedItem.Value;
                }
            }
        }

        /// <summary>
        ///     On aggregation value changed: marks settings as pending and checks the periods.
        /// </summary>
        private void onChangeSettings(ViewController viewController)
        {
            // Set before the period check, so even a change that produces a warning enables the
            // apply button.
            this.HaveSettingsToApply = true;
            string warningMessage = null;
            // Both period drop-downs must have a selection before the spans can be compared;
            // without one the pending flag is still set but the warning panel keeps whatever it
            // showed last.
            if (this._dropDown_profileBasePeriod.SelectedItem == null || this._dropDown_buildFromBasePeriod.SelectedItem == null)
            {
                return;
            }

            // Warns when one profile spans less time than one build-from bar, e.g. 1 Hour profile
            // against 2 Hour build-from: 1×(ticks per hour) < 2×(ticks per hour). Both sides are
            // products of the koeficient and the tick count of the selected base period, so units
            // cancel only when Period.TicksInBasePeriod returns comparable counts for both
            // periods.
            if ((this._numeric_profileKoef.Value * Period.TicksInBasePeriod((BasePeriod)this._dropDown_profileBasePeriod.SelectedItem.Value)) < this._numeric_buildFromKoef.Value * Period.TicksInBasePeriod((BasePeriod)this._dropDown_buildFromBasePeriod.SelectedItem.Value))
            {
                warningMessage = loc._(MSG_HTML_TPO_SETTINGS_TOO_SMALL_PERIOD, context: HTML_CONTEXT);
            }

            // Only checked when the size check passed, so at most one message is shown. The
            // profile span must be a whole multiple of the build-from span, e.g. 90 minutes
            // against 60 minutes leaves a remainder of 30 minutes and raises the warning, while
            // 120 against 60 does not. The build-from koeficient has a minimum of 1, so the
            // divisor is zero only if TicksInBasePeriod returns zero for the selected period.
            if (warningMessage == null && (((this._numeric_profileKoef.Value * Period.TicksInBasePeriod((BasePeriod)this._dropDown_profileBasePeriod.SelectedItem.Value)) % (this._numeric_buildFromKoef.Value * Period.TicksInBasePeriod((BasePeriod)this._dropDown_buildFromBasePeriod.SelectedItem.Value))) != 0))
            {
                warningMessage = loc._(MSG_HTML_TPO_SETTINGS_NOT_DIVISIBLE_PERIOD, context: HTML_CONTEXT);
            }

            // A null message hides the panel and re-enables the buttons that apply aggregation;
            // any warning disables them, so mismatched periods cannot be applied from this screen.
            this.showNotification(warningMessage);
        }

        /// <summary>
        ///     On Custom Step Apply changed.
        /// </summary>
        private void changeUseCustomStep(ViewController viewController)
        {
            // Toggling custom step counts as an aggregation change, so it marks settings as
            // pending and reruns the period check.
            this._numeric_customStep.Enabled = this._checkbox_useCustomStep.Checked;
            this.onChangeSettings(viewController);
        }

        /// <summary>
        ///     Gets display style items.
        /// </summary>
        /// <return> List of ComboItems. </return>
        private List<ComboItem> getDisplayStyleItems() =>
                new List<ComboItem>
                {
                    new ComboItem(loc._(HTML_DISPLAY_AS_ARROW, context: HTML_CONTEXT), TPOChartDisplayStyle.Arrow),
                    new ComboItem(loc._(HTML_DISPLAY_AS_LINE, context: HTML_CONTEXT), TPOChartDisplayStyle.Line)
                };

        /// <summary>
        ///     Gets VAField type items.
        /// </summary>
        /// <return> List of ComboItems. </return>
        private List<ComboItem> VaFieldTypeItems
        {
            get
            {
                var vaFieldTypes = new List<ComboItem>();
                // The boolean arguments select which volume-analysis field types are offered;
                // their meaning is defined by VolumeAnalysisUtils.
                var vaFields = TradingPlatform.BusinessLayer.VolumeAnalysisUtils.VolumeAnalysisResultItemFieldTypes(true, false, true, false);
                for (var i = 0; i < vaFields.Length; i++)
                {
                    // Evaluated for every field even though it does not depend on the index.
                    SymbolVolumeType type = SymbolVolumeType.SingleValue;
                    // The symbol's volume type changes how field names are localized; without a
                    // chart or symbol the single-value wording is used.
                    if (this.hostChart != null && this.hostChart.Model.Symbol != null)
                    {
                        type = this.hostChart.Model.Symbol.VolumeType;
                    }

                    vaFieldTypes.Add(new ComboItem(TradingPlatform.BusinessLayer.VolumeAnalysisUtils.GetLocalized(vaFields[i], type), vaFields[i]));
                }

                return vaFieldTypes;
            }
        }

        /// <summary>
        ///     Gets VA position items.
        /// </summary>
        /// <return> List of ComboItems. </return>
        private List<ComboItem> getPVAPositionTypeItems() =>
                new List<ComboItem>
                {
                    new ComboItem(loc._(HTML_BOTTOM, context: HTML_CONTEXT), TPOChartVAProfilePosition.Bottom),
                    new ComboItem(loc._(HTML_RIGHT, context: HTML_CONTEXT), TPOChartVAProfilePosition.Right)
                };

        /// <summary>
        ///     Gets coloring mode items.
        /// </summary>
        /// <return> List of ComboItems. </return>
        private List<ComboItem> getColoringTypeItems() =>
                new List<ComboItem>
                {
                    new ComboItem(loc._(HTML_COLORING_DEFAULT, context: HTML_CONTEXT), TPOChartColoringMode.Default),
                    new ComboItem(loc._(HTML_COLORING_DELTA, context: HTML_CONTEXT), TPOChartColoringMode.Delta),
                    new ComboItem(loc._(HTML_COLORING_DELTA_PERCENT, context: HTML_CONTEXT), TPOChartColoringMode.DeltaPercent),
                    new ComboItem(loc._(HTML_COLORING_DELTA_RANGE_PERCENT, context: HTML_CONTEXT), TPOChartColoringMode.DeltaRangePercent),
                    new ComboItem(loc._(HTML_COLORING_CUMULATIVE_DELTA, context: HTML_CONTEXT), TPOChartColoringMode.CumulativeDelta),
                    new ComboItem(loc._(HTML_COLORING_BID_ASK, context: HTML_CONTEXT), TPOChartColoringMode.BidAsk),
                    new ComboItem(loc._(HTML_COLORING_BID, context: HTML_CONTEXT), TPOChartColoringMode.Bid),
                    new ComboItem(loc._(HTML_COLORING_ASK, context: HTML_CONTEXT), TPOChartColoringMode.Ask),
                    new ComboItem(loc._(HTML_COLORING_VOLUME, context: HTML_CONTEXT), TPOChartColoringMode.Volume),
                    new ComboItem(loc._(HTML_COLORING_ACCUMULATED_VOLUME, context: HTML_CONTEXT), TPOChartColoringMode.AccumulatedVolume)
                };

        /// <summary>
        ///     Gets POC type items.
        /// </summary>
        /// <return> List of ComboItems. </return>
        private List<ComboItem> getPOCTypeItems() =>
                new List<ComboItem>
                {
                    new ComboItem(loc._(HTML_POC, context: HTML_CONTEXT), TPOChartPOCType.POC),
                    new ComboItem(loc._(HTML_POC_UP, context: HTML_CONTEXT), TPOChartPOCType.POCUp),
                    new ComboItem(loc._(HTML_POC_DOWN, context: HTML_CONTEXT), TPOChartPOCType.POCDown),
                    new ComboItem(loc._(HTML_POC_THREE_POINT, context: HTML_CONTEXT), TPOChartPOCType.ThreePointPOC)
                };

        /// <summary>
        ///     Gets base period items.
        /// </summary>
        /// <return> List of ComboItems. </return>
        private List<ComboItem> getBasePeriodItems() =>
                new List<ComboItem>
                {
                    new ComboItem(loc._(HTML_TICKS, context: HTML_CONTEXT), BasePeriod.Tick),
                    new ComboItem(loc._(HTML_SECONDS, context: HTML_CONTEXT), BasePeriod.Second),
                    new ComboItem(loc._(HTML_MINUTES, context: HTML_CONTEXT), BasePeriod.Minute),
                    new ComboItem(loc._(HTML_HOURS, context: HTML_CONTEXT), BasePeriod.Hour),
                    new ComboItem(loc._(HTML_DAYS, context: HTML_CONTEXT), BasePeriod.Day),
                    new ComboItem(loc._(HTML_PERIODS, context: HTML_CONTEXT), BasePeriod.Customizable)
                };

        /// <summary>
        ///     Gets available styles
        /// </summary>
        /// <return> List of chart drawing types. </return>
        private List<ComboItem> getStyleItems()
        {
            var styles = new List<ComboItem>();
            // Requires hostChart; calling before Populate sets it throws. A null style list yields
            // an empty list.
            var availableStyles = this.hostChart.Model.GetAllowedStyles();

            if (availableStyles != null)
            {
                foreach (ChartDrawingType _style_ in availableStyles)
                {
                    styles.Add(new ComboItem(_style_.GetDescription(), _style_));
                }
            }

            return styles;
        }

        /// <summary>
        ///     Gets available ranges
        /// </summary>
        /// <return> List of date time ranges. </return>
        private List<ComboItem> getDateTimeRangeItems()
        {
            var ranges = new List<ComboItem>();
            // Keys are the display text and values the range objects that applyAggregationSettings
            // reads back as DateTimeRange.
            foreach (var _range_ in this.hostChart.Model.GetAllowedRanges())
            {
                ranges.Add(new ComboItem(_range_.Key, _range_.Value));
            }

            return ranges;
        }

        /// <summary>
        ///     Shows message with specified text at screen notification panel.
        /// </summary>
        /// <param name="text"> Notification message text. </param>
        private void showNotification(string text)
        {
            // A null or empty text clears the label and hides the panel.
            this.Window.Browser.UpdateHtml(HTML_ID_NOTIFICATION_LABEL, HtmlAction.SetText, text);
            this.Window.Browser.UpdateHtml(HTML_ID_NOTIFICATION_PANEL, HtmlAction.SetCssClass, string.IsNullOrEmpty(text) ? HTML_CSS_CLASS_INACTIVE_MODE : HTML_CSS_CLASS_ACTIVE_MODE);
            // The apply-aggregation action is bound to these buttons in Initialize, so disabling
            // them here is what blocks applying periods that failed the checks.
            this._button_applySettings.Enabled = this._button_volumeAnalysisSettings.Enabled = string.IsNullOrEmpty(text);
        }

        #endregion Style Settings Changed

        #region Button Click

        /// <summary>
        ///     On Display Style changed.
        /// </summary>
        private void setSettingsDisplayStyle(ViewController viewController)
        {
            if (this.settings != null)
            {
                if (!this.settings.DisplayStyle.Equals(this._dropDown_displayStyle.SelectedItem.Value))
                {
                    this.settings.DisplayStyle = (TPOChartDisplayStyle)this._dropDown_displayStyle.SelectedItem.Value;
                }
            }
        }

        /// <summary>
        ///     On Coloring Mode changed.
        /// </summary>
        private void setSettingsColoringMode(ViewController viewController)
        {
            if (this.settings != null)
            {
                if (!this.settings.ColoringMode.Equals(this._dropDown_coloringMode.SelectedItem.Value))
                {
                    this.settings.ColoringMode = (TPOChartColoringMode)this._dropDown_coloringMode.SelectedItem.Value;
                }
            }
        }

        /// <summary>
        ///     On POC Type changed.
        /// </summary>
        private void setSettingsPocType(ViewController viewController)
        {
            if (this.settings != null)
            {
                if (!this.settings.POCType.Equals(this._dropDown_pocType.SelectedItem.Value))
                {
                    this.settings.POCType = (TPOChartPOCType)this._dropDown_pocType.SelectedItem.Value;
                }
            }
        }

        /// <summary>
        ///     On Style changed.
        /// </summary>
        private void setSettingsStyle(ViewController viewController)
        {
            if (this.settings != null)
            {
                // Style is written to the chart settings immediately, without waiting for the
                // apply step.
                if (!this.settings.Style.Equals(this._dropDown_style.SelectedItem.Value))
                {
                    this.settings.Style = (ChartDrawingType)this._dropDown_style.SelectedItem.Value;
                }
            }
        }

        /// <summary>
        ///     On button click: notifies about settings changes.
        /// </summary>
        private void applySettings(object sender, EventArgs _)
        {
            // Passes null for both the name and the customizable object; the receiver only learns
            // that settings changed.
            this.chartSettingsChanged?.Invoke(null, null);
        }

        /// <summary>
        ///     On Initial Balance changed.
        /// </summary>
        private void changeInitialBalance(ViewController viewController)
        {
            // Checkbox handlers write straight into the chart settings and do not set the pending
            // flag.
            if (this.settings != null && this.settings.ShowInitialBalance != this._checkbox_showInitialBalance.Checked)
            {
                this.settings.ShowInitialBalance = this._checkbox_showInitialBalance.Checked;
            }
        }

        /// <summary>
        ///     On Fixed Ratio changed.
        /// </summary>
        private void changeFixedRatio(ViewController viewController)
        {
            if (this.settings != null && this.settings.FixedRatio != this._checkbox_fixedRatio.Checked)
            {
                this.settings.FixedRatio = this._checkbox_fixedRatio.Checked;
            }
        }

        /// <summary>
        ///     On Mid Point changed.
        /// </summary>
        private void changeMidPoint(ViewController viewController)
        {
            if (this.settings != null && this.settings.ShowMidPoint != this._checkbox_showMidPoint.Checked)
            {
                this.settings.ShowMidPoint = this._checkbox_showMidPoint.Checked;
            }
        }

        /// <summary>
        ///     On Value Area changed.
        /// </summary>
        private void changeValueArea(ViewController viewController)
        {
            if (this.settings != null && this.settings.ShowValueArea != this._checkbox_showValueArea.Checked)
            {
                this.settings.ShowValueArea = this._checkbox_showValueArea.Checked;
            }
        }

        #endregion Button Click

        #region Html Identifiers

        /// <summary>
        ///     Localized "Bottom".
        /// </summary>
        private const string HTML_BOTTOM = nameof(HTML_BOTTOM);

        /// <summary>
        ///     Localized "Right".
        /// </summary>
        private const string HTML_RIGHT = nameof(HTML_RIGHT);

        /// <summary>
        ///     Localized "chartpanel.settingsdialog.coloring_default".
        /// </summary>
        private const string HTML_COLORING_DEFAULT = "chartpanel.settingsdialog.coloring_default";

        /// <summary>
        ///     Localized "chartpanel.settingsdialog.coloring_delta".
        /// </summary>
        private const string HTML_COLORING_DELTA = "chartpanel.settingsdialog.coloring_delta";

        /// <summary>
        ///     Localized "chartpanel.settingsdialog.coloring_delta_percent".
        /// </summary>
        private const string HTML_COLORING_DELTA_PERCENT = "chartpanel.settingsdialog.coloring_delta_percent";

        /// <summary>
        ///     Localized "chartpanel.settingsdialog.coloring_delta_range_percent".
        /// </summary>
        private const string HTML_COLORING_DELTA_RANGE_PERCENT = "chartpanel.settingsdialog.coloring_delta_range_percent";

        /// <summary>
        ///     Localized "chartpanel.settingsdialog.coloring_cumulative_delta".
        /// </summary>
        private const string HTML_COLORING_CUMULATIVE_DELTA = "chartpanel.settingsdialog.coloring_cumulative_delta";

        /// <summary>
        ///     Localized "chartpanel.settingsdialog.coloring_bid_ask".
        /// </summary>
        private const string HTML_COLORING_BID_ASK = "chartpanel.settingsdialog.coloring_bid_ask";

        /// <summary>
        ///     Localized "chartpanel.settingsdialog.coloring_bid".
        /// </summary>
        private const string HTML_COLORING_BID = "chartpanel.settingsdialog.coloring_bid";

        /// <summary>
        ///     Localized "chartpanel.settingsdialog.coloring_ask".
        /// </summary>
        private const string HTML_COLORING_ASK = "chartpanel.settingsdialog.coloring_ask";

        /// <summary>
        ///     Localized "chartpanel.settingsdialog.coloring_volume".
        /// </summary>
        private const string HTML_COLORING_VOLUME = "chartpanel.settingsdialog.coloring_volume";

        /// <summary>
        ///     Localized "chartpanel.settingsdialog.coloring_total_volume".
        /// </summary>
        private const string HTML_COLORING_ACCUMULATED_VOLUME = "chartpanel.settingsdialog.coloring_total_volume";

        /// <summary>
        ///     Localized "chartpanel.settingsdialog.poc".
        /// </summary>
        private const string HTML_POC = "chartpanel.settingsdialog.poc";

        /// <summary>
        ///     Localized "chartpanel.settingsdialog.poc_up".
        /// </summary>
        private const string HTML_POC_UP = "chartpanel.settingsdialog.poc_up";

        /// <summary>
        ///     Localized "chartpanel.settingsdialog.poc_down".
        /// </summary>
        private const string HTML_POC_DOWN = "chartpanel.settingsdialog.poc_down";

        /// <summary>
        ///     Localized "chartpanel.settingsdialog.three_ppoc".
        /// </summary>
        private const string HTML_POC_THREE_POINT = "chartpanel.settingsdialog.three_ppoc";

        /// <summary>
        ///     Localized " chartpanel.settingsdialog.build_from".
        /// </summary>
        private const string HTML_LABEL_BUILD_FROM_KOEF = "chartpanel.settingsdialog.build_from";

        /// <summary>
        ///     Localized " chartpanel.settingsdialog.profile".
        /// </summary>
        private const string HTML_LABEL_PROFILE_KOEF = "chartpanel.settingsdialog.profile";

        /// <summary>
        ///     Localized "chartpanel.settingsdialog.custom_step".
        /// </summary>
        private const string HTML_LABEL_CUSTOM_STEP = "chartpanel.settingsdialog.custom_step";

        /// <summary>
        ///     Localized "Initial Balance".
        /// </summary>
        private const string HTML_LABEL_INITIAL_BALANCE = "Initial Balance";

        /// <summary>
        ///     Localized "Mid Point".
        /// </summary>
        private const string HTML_LABEL_MID_POINT = "Mid Point";

        /// <summary>
        ///     Localized "Value Area".
        /// </summary>
        private const string HTML_LABEL_VALUE_AREA = "Value Area";

        /// <summary>
        ///     Localized "VA POC".
        /// </summary>
        private const string HTML_LABEL_VAPOC = "VA POC";

        /// <summary>
        ///     Localized "[time]".
        /// </summary>
        private const string HTML_TICKS = "[time]";

        /// <summary>
        ///     Localized "[time_s]".
        /// </summary>
        private const string HTML_SECONDS = "[time_s]";

        /// <summary>
        ///     Localized "[time_m]".
        /// </summary>
        private const string HTML_MINUTES = "[time_m]";

        /// <summary>
        ///     Localized "[time_h]".
        /// </summary>
        private const string HTML_HOURS = "[time_h]";

        /// <summary>
        ///     Localized "[time_d]".
        /// </summary>
        private const string HTML_DAYS = "[time_d]";

        /// <summary>
        ///     Localized "[time_p]".
        /// </summary>
        private const string HTML_PERIODS = "[time_p]";

        /// <summary>
        ///     Localized "chartpanel.tpo_chart.as_arrow".
        /// </summary>
        private const string HTML_DISPLAY_AS_ARROW = "chartpanel.tpo_chart.as_arrow";

        /// <summary>
        ///     Localized "chartpanel.tpo_chart.as_line".
        /// </summary>
        private const string HTML_DISPLAY_AS_LINE = "chartpanel.tpo_chart.as_line";

        /// <summary>
        ///     Localized "Reload".
        /// </summary>
        private const string HTML_RELOAD = "chartpanel.quickwindow.reload";

        /// <summary>
        ///     Localized "Close".
        /// </summary>
        private const string HTML_CLOSE = "Close";

        /// <summary>
        ///     Message text shown if selected period is too small.
        /// </summary>
        private const string MSG_HTML_TPO_SETTINGS_TOO_SMALL_PERIOD = "chartpanel.settingsdialog.message_too_small_period";

        /// <summary>
        ///     Message text shown if period is not divisible
        /// </summary>
        private const string MSG_HTML_TPO_SETTINGS_NOT_DIVISIBLE_PERIOD = "chartpanel.settingsdialog.message_period_not_divisible";

        #endregion Html Identifiers

        #endregion Methods
    }
}
