/*
 * Builds and drives a toolbar docked at the bottom of a chart that holds volume-analysis buttons.
 * The constructor creates the hidden ToolBarRenderer panel and Initialize adds the buttons. The
 * Allow* setters, Localize and Tick must run only after Initialize, because they use the button
 * fields. Each toggle button wraps an ICheckable chart command, and each Tick call copies that
 * command's state onto the button, blinks the glyph while a renderer is loading, and enables
 * buttons only for a real symbol. Most buttons open the volume-analysis plugin as a popup above
 * the button, while a few run a chart command directly.
 */
namespace ChartPanel
{
    using System;
    using System.Linq;
    using System.Drawing;

    using TradingPlatform.PresentationLayer.Renderers;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Chart;
    using TradingPlatform.PresentationLayer.Renderers.Chart;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;

    public class VolumeAnalisisBar
    {
        #region POD

        /// <summary>
        /// Used as both width and height of the main button and as the height of every button built
        /// by CreateButton.
        /// </summary>
        private const int BUTTON_WIDTH = 20;
        /// <summary>
        /// Fixed toolbar height, exposed through Height and re-applied to the panel layout on every
        /// OnLayoutUpdated call.
        /// </summary>
        public const int HEIGHT = 30;
        private const int BUTTON_PADDING = 5;
        private const string BUTTON_NAME = "\uE966";
        /// <summary>
        /// Width of every popup the click handlers open; GetPoint subtracts half of it (105 with
        /// integer division) to centre the popup over its button.
        /// </summary>
        private const int PANEL_WIDTH = 210;
        #endregion

        /// <summary>
        /// Supplies the rendering control the panel is built on; it is used only in the
        /// constructor.
        /// </summary>
        private readonly INativeWindow window;
        private readonly Chart chart;
        /// <summary>
        /// The toolbar that owns all buttons; it is created in the constructor, so it is never null
        /// afterwards, even though OnLayoutUpdated still checks it.
        /// </summary>
        private readonly ToolBarRenderer panel;
        /// <summary>
        /// Passed as Owner of each plugin popup the click handlers open.
        /// </summary>
        private readonly IPlugin owner;

        #region Buttons

        /// <summary>
        /// Plain ToolBarRendererButtonItem rather than SimpleToolBarButton, so Tick_TimeStatBtn
        /// never updates its Active state.
        /// </summary>
        private ToolBarRendererButtonItem MainActionButton;
        private ToolBarRendererButtonItem ClusterBtn;
        private ToolBarRendererButtonItem StepProfileBtn;
        private ToolBarRendererButtonItem LeftProfileBtn;
        private ToolBarRendererButtonItem RightProfileBtn;
        private ToolBarRendererButtonItem HistogramBtn;
        private ToolBarRendererButtonItem DrawHistogramBtn;
        private ToolBarRendererButtonItem TimeAndSalesBtn;
        private ToolBarRendererButtonItem CustomProfileBtn;
        private ToolBarRendererButtonItem POIBtn;
        private ToolBarRendererButtonItem MeasureBtn;
        private ToolBarRendererButtonItem PowerTradesBtn;
        private ToolBarRendererButtonItem POCBtn;
        #endregion

        #region Fields

        /// <summary>
        /// Flipped on every Tick; while a renderer is loading, its button glyph is hidden when this
        /// is true and shown when false, producing a blink with a period of two ticks.
        /// </summary>
        private bool prevIsPaintModeState;

        #endregion

        #region visibility

        private bool allowCluster = true;
        /// <summary>
        /// Each Allow* setter keeps three things in step: the backing field, the button's
        /// visibility and, for most of them, the matching flag on chart.VolumeAnalysisRenderersSet.
        /// Setting one before Initialize throws a NullReferenceException because the button field
        /// is still null.
        /// </summary>
        public bool AllowCluster
        {
            get => allowCluster;
            set
            {
                allowCluster = value;

                ClusterBtn.Visible = value;
                chart.VolumeAnalysisRenderersSet.AllowCluster = value;
            }
        }

        private bool allowStepProfile = true;
        public bool AllowStepProfile
        {
            get => allowStepProfile;
            set
            {
                allowStepProfile = value;

                StepProfileBtn.Visible = value;
                chart.VolumeAnalysisRenderersSet.AllowStepProfile = value;
            }
        }

        private bool allowRightProfile = true;
        public bool AllowRightProfile
        {
            get => allowRightProfile;
            set
            {
                allowRightProfile = value;

                RightProfileBtn.Visible = value;
                chart.VolumeAnalysisRenderersSet.AllowRightProfile = value;
            }
        }

        private bool allowTimeStatistics = true;
        public bool AllowTimeStatistics
        {
            get => allowTimeStatistics;
            set
            {
                allowTimeStatistics = value;

                HistogramBtn.Visible = value;
                chart.VolumeAnalysisRenderersSet.AllowTimeStatistics = value;
            }
        }

        private bool allowTimeHistogram = true;
        public bool AllowTimeHistogram
        {
            get => allowTimeHistogram;
            set
            {
                allowTimeHistogram = value;

                DrawHistogramBtn.Visible = value;
                chart.VolumeAnalysisRenderersSet.AllowTimeHistogram = value;
            }
        }

        private bool allowTimeAndSales = true;
        /// <summary>
        /// Unlike most other Allow* setters, this one only hides or shows the button and does not
        /// touch VolumeAnalysisRenderersSet.
        /// </summary>
        public bool AllowTimeAndSales
        {
            get => allowTimeAndSales;
            set
            {
                allowTimeAndSales = value;

                TimeAndSalesBtn.Visible = value;
            }
        }

        private bool allowPowerTrades = true;
        public bool AllowPowerTrades
        {
            get => allowPowerTrades;
            set
            {
                allowPowerTrades = value;

                PowerTradesBtn.Visible = value;
                chart.VolumeAnalysisRenderersSet.AllowPowerTrades = value;
            }
        }

        private bool allowVWAP = true;
        /// <summary>
        /// A single flag controls two buttons: POIBtn and MeasureBtn are hidden or shown together.
        /// </summary>
        public bool AllowVWAP
        {
            get => allowVWAP;
            set
            {
                allowVWAP = value;

                POIBtn.Visible = value;
                MeasureBtn.Visible = value;
                chart.VolumeAnalysisRenderersSet.AllowVWAP = value;
            }
        }

        private bool allowCustomProfile = true;
        /// <summary>
        /// Only the button visibility changes here; no renderer-set flag is updated.
        /// </summary>
        public bool AllowCustomProfile
        {
            get => allowCustomProfile;
            set
            {
                allowCustomProfile = value;

                CustomProfileBtn.Visible = value;
            }
        }

        public int Height => HEIGHT;

        private bool visible;
        /// <summary>
        /// Routes visibility straight to the panel; the getter returns the cached field, not the
        /// panel state.
        /// </summary>
        public bool Visible
        {
            get => visible;
            set
            {
                visible = value;

                panel.Visible = value;
            }
        }
        #endregion
        /// <summary>
        /// Only creates the panel; no buttons exist until Initialize is called.
        /// </summary>
        public VolumeAnalisisBar(INativeWindow window, Chart chart, IPlugin owner)
        {
            this.window = window;
            this.chart = chart;
            this.owner = owner;

            panel = new ToolBarRenderer(this.window.CreateRenderingControl(ulong.MaxValue));
            panel.AllowScrolling = true;
            // Goes through the property so the panel itself starts hidden as well, not just the
            // backing field.
            this.Visible = false;
        }

        #region Public

        /// <summary>
        /// Must be called once before the Allow* setters, Tick or Localize, since those dereference
        /// the button fields assigned here. Calling it twice would add a second set of buttons to
        /// the panel and overwrite the fields.
        /// </summary>
        public void Initialize()
        {
            panel.Padding = new NativeThickness(5d, 5d, 5d, 5d);

            // The main button is created directly rather than through CreateButton, so it has no
            // ICheckable and only opens the settings command when clicked.
            panel.AddItem(MainActionButton = new ToolBarRendererButtonItem()
            {
                Width = BUTTON_WIDTH,
                Height = BUTTON_WIDTH,
                Mode = ToolBarRendererImageButtonItemMode.Mode1,
                Padding = BUTTON_PADDING,
                Glyph = "\ue99b",
                Checked = false,
                HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Left
            });
            MainActionButton.OnMouseClick += item => MainActionButton_Click(item);

            #region Buttons

            //Cluster
            {
                // Each button is assigned to its field inside the AddItem call, so the field and
                // the panel item refer to the same object; later visibility, glyph and text
                // changes through the field appear on the panel.
                panel.AddItem(ClusterBtn = CreateButton(new SetClusterVisibilityChartCommand(chart), item => ClusterBtn_Click(item), ToolBarRendererButtonItemContentType.Icon));
            }
            //CustomProfile
            {
                // The final true argument makes the button mirror its Checked state from the
                // drawing command on every Tick, not only its Active state.
                panel.AddItem(CustomProfileBtn = CreateButton(new CreationDrawingChartCommand(chart, DrawingType.Rectangle), item => this.CustomProfileBtn_Click(item), ToolBarRendererButtonItemContentType.All, true));
            }
            //Step
            {
                // The step profile has five chart commands with indices 1 to 5; the composite
                // reports active when any one of them is, so a single button stands for all five.
                var compositeCheckable = new CompositeCheckable
                (
                    new SetStepProfileVisibilityChartCommand(chart, 1),
                    new SetStepProfileVisibilityChartCommand(chart, 2),
                    new SetStepProfileVisibilityChartCommand(chart, 3),
                    new SetStepProfileVisibilityChartCommand(chart, 4),
                    new SetStepProfileVisibilityChartCommand(chart, 5)
                );

                panel.AddItem(StepProfileBtn = CreateButton(compositeCheckable, item => StepProfileBtn_Click(item), ToolBarRendererButtonItemContentType.Icon));
            }
            //Left
            {
                panel.AddItem(LeftProfileBtn = CreateButton(new SetLeftProfileVisibilityChartCommand(chart), item => LeftProfileBtn_Click(item), ToolBarRendererButtonItemContentType.Icon));
            }
            //Right
            {
                panel.AddItem(RightProfileBtn = CreateButton(new SetRightProfileVisibilityChartCommand(chart), item => RightProfileBtn_Click(item), ToolBarRendererButtonItemContentType.Icon));
            }
            //Histogram
            {
                panel.AddItem(HistogramBtn = CreateButton(new SetTimeStatisticsVisibilityChartCommand(chart), item => HistogramBtn_Click(item), ToolBarRendererButtonItemContentType.Icon));
            }
            //DrawHistogram
            {
                panel.AddItem(DrawHistogramBtn = CreateButton(new SetTimeHistogramVisibilityChartCommand(chart), item => DrawHistogramBtn_Click(item), ToolBarRendererButtonItemContentType.Icon));
            }
            //Measure
            {
                // The drawing button handler calls MeaureBtn_Click, which runs a new
                // CreationDrawingChartCommand of the same type as this button's checkable.
                panel.AddItem(MeasureBtn = CreateButton(new CreationDrawingChartCommand(chart, DrawingType.POI_Tail), item => this.MeaureBtn_Click(item), ToolBarRendererButtonItemContentType.All, true));
            }
            //VWAP
            {
                // Same composite arrangement as the step profile: the button is active when any of
                // the five VWAP commands is active.
                var compositeCheckable = new CompositeCheckable
                (
                    new SetVwapVisibilityChartCommand(chart, 1),
                    new SetVwapVisibilityChartCommand(chart, 2),
                    new SetVwapVisibilityChartCommand(chart, 3),
                    new SetVwapVisibilityChartCommand(chart, 4),
                    new SetVwapVisibilityChartCommand(chart, 5)
                );
                panel.AddItem(POIBtn = CreateButton(compositeCheckable, item => POIBtn_Click(item), ToolBarRendererButtonItemContentType.Icon));

            }
            //TimeAndSales
            {
                // The click handler for this button is ShowTotalBtn_Click, which executes a new
                // ShowTimeAndSalesChartCommand instead of the instance held as the checkable.
                panel.AddItem(TimeAndSalesBtn = CreateButton(new ShowTimeAndSalesChartCommand(chart), item => this.ShowTotalBtn_Click(item), ToolBarRendererButtonItemContentType.All, true));
            }
            //PowerTrades
            {
                panel.AddItem(PowerTradesBtn = CreateButton(new SetPowerTradesVisibilityChartCommand(chart), item => PowerTradesBtn_Click(item), ToolBarRendererButtonItemContentType.Icon));
            }

            #endregion
        }

        /// <summary>
        /// Meant to be called repeatedly by the host. Each call flips the blink flag, sets each
        /// loading button's glyph and brush, sets Enabled from the symbol state, then refreshes the
        /// checkable state of every SimpleToolBarButton and finally calls BGisDirty on the panel.
        /// </summary>
        public void Tick()
        {
            try
            {
                // Flipping the flag first means the first call after construction sets it to true,
                // so a button that is loading shows no glyph on that tick and shows it again on
                // the next one.
                prevIsPaintModeState = !prevIsPaintModeState;
                // Buttons are enabled only when the chart model has a symbol whose state is not
                // Fake; otherwise every toggle button is disabled on this tick.
                bool active = chart != null && chart.Model != null && chart.Model.Symbol != null && chart.Model.Symbol.State != BusinessObjectState.Fake;
                // Brushes are rebuilt from the selected theme on every tick, so a theme change is
                // picked up at the next Tick without further wiring.
                var successBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.SuccessColor);
                var warningBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.WarningColor);

                // While the cluster renderer reports loading, the glyph alternates between null
                // and the icon on successive ticks and uses the warning colour. Once loading ends,
                // the glyph is fixed and the success colour is used.
                if (chart.VolumeAnalysisRenderersSet.ClusterIsLoading)
                {
                    ClusterBtn.Glyph = prevIsPaintModeState ? null : "\ue99b";
                    ClusterBtn.FontBrushActive = warningBrush;
                }
                else
                {
                    ClusterBtn.Glyph = "\ue99b";
                    ClusterBtn.FontBrushActive = successBrush;
                }
                ClusterBtn.Enabled = active;

                // Same blink-and-colour rule as the cluster button, driven by the time histogram
                // loading flag.
                if (chart.VolumeAnalysisRenderersSet.TimeHistogramIsLoading)
                {
                    DrawHistogramBtn.Glyph = prevIsPaintModeState ? null : "\ue99b";
                    DrawHistogramBtn.FontBrushActive = warningBrush;
                }
                else
                {
                    DrawHistogramBtn.Glyph = "\ue99b";
                    DrawHistogramBtn.FontBrushActive = successBrush;
                }
                DrawHistogramBtn.Enabled = active;

                // Same rule, driven by the time statistics loading flag.
                if (chart.VolumeAnalysisRenderersSet.TimeStatisticsIsLoading)
                {
                    HistogramBtn.Glyph = prevIsPaintModeState ? null : "\ue99b";
                    HistogramBtn.FontBrushActive = warningBrush;
                }
                else
                {
                    HistogramBtn.Glyph = "\ue99b";
                    HistogramBtn.FontBrushActive = successBrush;
                }
                HistogramBtn.Enabled = active;

                // Same rule for the step profile button; one loading flag covers all five step
                // profile renderers.
                if (chart.VolumeAnalysisRenderersSet.StepProfileIsLoading)
                {
                    StepProfileBtn.Glyph = prevIsPaintModeState ? null : "\ue99b";
                    StepProfileBtn.FontBrushActive = warningBrush;
                }
                else
                {
                    StepProfileBtn.Glyph = "\ue99b";
                    StepProfileBtn.FontBrushActive = successBrush;
                }
                StepProfileBtn.Enabled = active;

                // Same rule, driven by the left profile loading flag.
                if (chart.VolumeAnalysisRenderersSet.LeftProfileIsLoading)
                {
                    LeftProfileBtn.Glyph = prevIsPaintModeState ? null : "\ue99b";
                    LeftProfileBtn.FontBrushActive = warningBrush;
                }
                else
                {
                    LeftProfileBtn.Glyph = "\ue99b";
                    LeftProfileBtn.FontBrushActive = successBrush;
                }
                LeftProfileBtn.Enabled = active;

                // Same rule, driven by the right profile loading flag.
                if (chart.VolumeAnalysisRenderersSet.RightProfileIsLoading)
                {
                    RightProfileBtn.Glyph = prevIsPaintModeState ? null : "\ue99b";
                    RightProfileBtn.FontBrushActive = warningBrush;
                }
                else
                {
                    RightProfileBtn.Glyph = "\ue99b";
                    RightProfileBtn.FontBrushActive = successBrush;
                }
                RightProfileBtn.Enabled = active;
                // These three buttons have no loading indicator; only their Enabled state follows
                // the symbol check.
                TimeAndSalesBtn.Enabled = active;
                CustomProfileBtn.Enabled = active;
                MeasureBtn.Enabled = active;
                // The power trades loading state comes from chart.PowerTradesRenderer rather than
                // from VolumeAnalysisRenderersSet.
                if (chart.PowerTradesRenderer.IsLoading)
                {
                    PowerTradesBtn.Glyph = prevIsPaintModeState ? null : "\ue99b";
                    PowerTradesBtn.FontBrushActive = warningBrush;
                }
                else
                {
                    PowerTradesBtn.Glyph = "\ue99b";
                    PowerTradesBtn.FontBrushActive = successBrush;
                }

                PowerTradesBtn.Enabled = active;

                // Runs only when POCBtn is not null, so Tick works whether or not that button
                // exists.
                if (POCBtn != null)
                {
                    // Only the first VIPAnalysisLineToolView among the chart tools is checked; any
                    // further ones do not affect the button.
                    VIPAnalysisLineToolView customToolProfileView = chart.ToolsRenderer.AllTools.FirstOrDefault(x => x is VIPAnalysisLineToolView) as VIPAnalysisLineToolView;
                    // The button blinks only when both loading flags of that tool's data cache are
                    // true; if either one is false, or the tool is absent, it shows the steady
                    // glyph and success colour.
                    if (customToolProfileView != null && ((VIPAnalysisDataCacheTool)(object)customToolProfileView.dataCacheTool).LoadingTaskInProcess && ((VIPAnalysisDataCacheTool)(object)customToolProfileView.dataCacheTool).LoadingTaskWasInitiazed)
                    {
                        POCBtn.Glyph = prevIsPaintModeState ? null : "\ue99b";
                        POCBtn.FontBrushActive = warningBrush;
                    }
                    else
                    {
                        POCBtn.Glyph = "\ue99b";
                        POCBtn.FontBrushActive = successBrush;
                    }

                    POCBtn.Enabled = active;
                }

                // Same rule for the VWAP button; one loading flag covers all five VWAP renderers.
                if (chart.VolumeAnalysisRenderersSet.VwapIsLoading)
                {
                    POIBtn.Glyph = prevIsPaintModeState ? null : "\ue99b";
                    POIBtn.FontBrushActive = warningBrush;
                }
                else
                {
                    POIBtn.Glyph = "\ue99b";
                    POIBtn.FontBrushActive = successBrush;
                }
                POIBtn.Enabled = active;

                // Runs after the glyph and Enabled updates, so it refreshes only the Active and
                // Checked states of SimpleToolBarButton items.
                this.Tick_TimeStatBtn();

                // Called last, once every button property has been set for this tick.
                panel.BGisDirty();
            }
            catch { }
        }
        /// <summary>
        /// Sets button texts and tooltips through the loc._ lookup. Run it after Initialize, and
        /// again whenever texts have to be refreshed.
        /// </summary>
        public void Localize()
        {
            // Titles are upper-cased after translation, except the time and sales title, which
            // keeps the translated casing.
            ClusterBtn.Text = loc._(TextResources.ClusterTitle(), null, TextResources.LocalizationContext()).ToUpper();
            StepProfileBtn.Text = loc._(TextResources.StepProfileTitle(), null, TextResources.LocalizationContext()).ToUpper();
            LeftProfileBtn.Text = loc._(TextResources.LeftProfileTitle(), null, TextResources.LocalizationContext()).ToUpper();
            RightProfileBtn.Text = loc._(TextResources.RightProfileTitle(), null, TextResources.LocalizationContext()).ToUpper();
            HistogramBtn.Text = loc._(TextResources.TimeStatisticsTitle(), null, TextResources.LocalizationContext()).ToUpper();
            DrawHistogramBtn.Text = loc._(TextResources.TimeHistogramTitle(), null, TextResources.LocalizationContext()).ToUpper();
            TimeAndSalesBtn.Text = loc._(TextResources.TimeAndSalesTitle(), null, TextResources.LocalizationContext());
            CustomProfileBtn.Text = loc._(TextResources.CustomProfileTitle(), null, TextResources.LocalizationContext()).ToUpper();
            MeasureBtn.Text = loc._(TextResources.MeasureTitle(), null, TextResources.LocalizationContext()).ToUpper();
            // Power trades uses the renderer's RENDERER_NAME constant as its lookup key instead of
            // a TextResources entry.
            PowerTradesBtn.Text = loc._(ChartPowerTradesRenderer.RENDERER_NAME, null, TextResources.LocalizationContext()).ToUpper();
            POIBtn.Text = loc._(TextResources.VwapTitle(), null, TextResources.LocalizationContext()).ToUpper();
            if (POCBtn != null)
            {
                POCBtn.Text = loc._(TextResources.PocTitle(), null, TextResources.LocalizationContext()).ToUpper();
            }


            // Tooltips keep the translated casing, except those of the VWAP and POC buttons, which
            // are upper-cased like the titles.
            MainActionButton.Tooltip = loc._(TextResources.MainActionTooltip(), null, TextResources.LocalizationContext());
            ClusterBtn.Tooltip = loc._(TextResources.ClusterTooltip(), null, TextResources.LocalizationContext());
            // The step, left, right, time statistics and time histogram tooltips reuse the same
            // key as the button title.
            StepProfileBtn.Tooltip = loc._(TextResources.StepProfileTitle(), null, TextResources.LocalizationContext());
            LeftProfileBtn.Tooltip = loc._(TextResources.LeftProfileTitle(), null, TextResources.LocalizationContext());
            RightProfileBtn.Tooltip = loc._(TextResources.RightProfileTitle(), null, TextResources.LocalizationContext());
            HistogramBtn.Tooltip = loc._(TextResources.TimeStatisticsTitle(), null, TextResources.LocalizationContext());
            DrawHistogramBtn.Tooltip = loc._(TextResources.TimeHistogramTitle(), null, TextResources.LocalizationContext());
            TimeAndSalesBtn.Tooltip = loc._(TextResources.TimeAndSalesTooltip(), null, TextResources.LocalizationContext());
            CustomProfileBtn.Tooltip = loc._(TextResources.CustomProfileTooltip(), null, TextResources.LocalizationContext());
            MeasureBtn.Tooltip = loc._(TextResources.MeasureTooltip(), null, TextResources.LocalizationContext());
            PowerTradesBtn.Tooltip = loc._(ChartPowerTradesRenderer.RENDERER_NAME, null, TextResources.LocalizationContext());
            POIBtn.Tooltip = loc._(TextResources.VwapTitle(), null, TextResources.LocalizationContext()).ToUpper();
            if (POCBtn != null)
            {
                POCBtn.Tooltip = loc._(TextResources.PocTitle(), null, TextResources.LocalizationContext()).ToUpper();
            }


        }
        /// <summary>
        /// Disposes only the panel; the click handlers attached to the buttons are not detached
        /// here.
        /// </summary>
        public void Dispose()
        {
            panel.Dispose();
        }
        /// <summary>
        /// Called by the host on layout changes. It docks the panel at the bottom with the fixed
        /// HEIGHT and takes the margin and column span from the caller.
        /// </summary>
        public void OnLayoutUpdated(NativeThickness NonClientMargin, int columnSpan)
        {
            if (panel != null)
            {
                panel.Layout.Margin = NonClientMargin;
                panel.Layout.ColumnSpan = columnSpan;
                panel.Layout.Height = HEIGHT;
                panel.Layout.VerticalAlignment = NativeVerticalAlignment.Bottom;
            }
        }

        #endregion

        #region Details

        /// <summary>
        /// Opens the general volume-analysis settings through the chart's command processor, with
        /// null as the second argument.
        /// </summary>
        private void MainActionButton_Click(ToolBarRendererBaseItem item)
        {
            chart.CommandProcessor.ExecuteCommand(new OpenVolumeAnalysisSettingsChartCommand(chart, null));
        }
        /// <summary>
        /// Opens the volume-analysis plugin of type Common for the cluster renderer, as a popup 320
        /// pixels high and PANEL_WIDTH wide, placed directly above the button by GetPoint.
        /// </summary>
        private void ClusterBtn_Click(ToolBarRendererBaseItem item)
        {
            string name = TextResources.LocationParameter();
            Rectangle rect = ClusterBtn.ClientRectangle;
            // The same value sets both the popup height and the vertical offset in GetPoint, so
            // the popup's bottom edge lines up with the button's top edge.
            int height = 320;
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = TextResources.VolumeAnalysisPluginName(),
                Owner = this.owner,
                Parameters = new PluginParameters
                {
                    { name, GetPoint(rect, height) },
                    { TextResources.SizeParameter(), new Size(PANEL_WIDTH, height) },
                    { TextResources.VolumeAnalysisParameter(), new VolumeAnalysisParameters() { Type = VolumeAnalysisPluginType.Common, Parameter = chart.VolumeAnalysisRenderersSet.ClusterChartRenderer, Chart = chart, SymbolVolumeType = chart.Model.Symbol != null ? chart.Model.Symbol.VolumeType : SymbolVolumeType.Crypto } },
                }
            });
        }
        /// <summary>
        /// Sends all five step profile renderers as one array so that a single popup edits them
        /// together; the popup is 470 pixels high.
        /// </summary>
        private void StepProfileBtn_Click(ToolBarRendererBaseItem item)
        {
            string name = TextResources.LocationParameter();
            Rectangle rect = StepProfileBtn.ClientRectangle;
            int height = 470;
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = TextResources.VolumeAnalysisPluginName(),
                Owner = this.owner,
                Parameters = new PluginParameters
                {
                    { name, GetPoint(rect, height) },
                    { TextResources.SizeParameter(), new Size(PANEL_WIDTH, height) },
                    { TextResources.VolumeAnalysisParameter(), new VolumeAnalysisParameters()
                        {
                            Type = VolumeAnalysisPluginType.StepProfile,
                            Parameter = new ChartStepProfileRenderer[]
                            {
                                chart.VolumeAnalysisRenderersSet.StepProfileRenderer1,
                                chart.VolumeAnalysisRenderersSet.StepProfileRenderer2,
                                chart.VolumeAnalysisRenderersSet.StepProfileRenderer3,
                                chart.VolumeAnalysisRenderersSet.StepProfileRenderer4,
                                chart.VolumeAnalysisRenderersSet.StepProfileRenderer5
                            },
                            Chart = chart,
                            SymbolVolumeType = chart.Model.Symbol != null ? chart.Model.Symbol.VolumeType : SymbolVolumeType.Crypto
                        }
                    },
                }
            });
        }
        /// <summary>
        /// Opens the LeftProfile popup, 515 pixels high, for the single left profile renderer.
        /// </summary>
        private void LeftProfileBtn_Click(ToolBarRendererBaseItem item)
        {
            string name = TextResources.LocationParameter();
            Rectangle rect = LeftProfileBtn.ClientRectangle;
            int height = 515;
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = TextResources.VolumeAnalysisPluginName(),
                Owner = this.owner,
                Parameters = new PluginParameters
                {
                    { name, GetPoint(rect, height) },
                    { TextResources.SizeParameter(), new Size(PANEL_WIDTH, height) },
                    { TextResources.VolumeAnalysisParameter(), new VolumeAnalysisParameters() { Type = VolumeAnalysisPluginType.LeftProfile, Parameter = chart.VolumeAnalysisRenderersSet.LeftProfileRenderer, Chart = chart, SymbolVolumeType = chart.Model.Symbol != null ? chart.Model.Symbol.VolumeType : SymbolVolumeType.Crypto } },
                }
            });
        }
        /// <summary>
        /// Opens the RightProfile popup for the right profile renderer, using the same 515-pixel
        /// height as the left one.
        /// </summary>
        private void RightProfileBtn_Click(ToolBarRendererBaseItem item)
        {
            string name = TextResources.LocationParameter();
            Rectangle rect = RightProfileBtn.ClientRectangle;
            int height = 515;
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = TextResources.VolumeAnalysisPluginName(),
                Owner = this.owner,
                Parameters = new PluginParameters
                {
                    { name, GetPoint(rect, height) },
                    { TextResources.SizeParameter(), new Size(PANEL_WIDTH, height) },
                    { TextResources.VolumeAnalysisParameter(), new VolumeAnalysisParameters() { Type = VolumeAnalysisPluginType.RightProfile, Parameter = chart.VolumeAnalysisRenderersSet.RightProfileRenderer, Chart = chart, SymbolVolumeType = chart.Model.Symbol != null ? chart.Model.Symbol.VolumeType : SymbolVolumeType.Crypto } },
                }
            });
        }
        /// <summary>
        /// Opens the TimeStatistics popup, 520 pixels high, for the time statistic renderer.
        /// </summary>
        private void HistogramBtn_Click(ToolBarRendererBaseItem item)
        {
            string name = TextResources.LocationParameter();
            Rectangle rect = HistogramBtn.ClientRectangle;
            int height = 520;
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = TextResources.VolumeAnalysisPluginName(),
                Owner = this.owner,
                Parameters = new PluginParameters
                {
                    { name, GetPoint(rect, height) },
                    { TextResources.SizeParameter(), new Size(PANEL_WIDTH, height) },
                    { TextResources.VolumeAnalysisParameter(), new VolumeAnalysisParameters() { Type = VolumeAnalysisPluginType.TimeStatistics, Parameter = chart.VolumeAnalysisRenderersSet.TimeStatisticRenderer, Chart = chart, SymbolVolumeType = chart.Model.Symbol != null ? chart.Model.Symbol.VolumeType : SymbolVolumeType.Crypto } },
                }
            });
        }

        /// <summary>
        /// Computes the popup position inline instead of calling GetPoint, but the result is the
        /// same: 105 is PANEL_WIDTH / 2 and 120 equals height. For a button at X=200, Width=20, Y=4
        /// the local point is (200+10-105, 4-120) = (105, -116), before conversion to screen
        /// coordinates.
        /// </summary>
        private void DrawHistogramBtn_Click(ToolBarRendererBaseItem item)
        {
            string name = TextResources.LocationParameter();
            int height = 120;
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = TextResources.VolumeAnalysisPluginName(),
                Owner = this.owner,
                Parameters = new PluginParameters
                {
                    { name, panel.PointToScreen(DrawHistogramBtn.ClientRectangle.X + DrawHistogramBtn.ClientRectangle.Width / 2 - 105, DrawHistogramBtn.ClientRectangle.Y-120 ) },
                    { TextResources.SizeParameter(), new Size(PANEL_WIDTH, height) },
                    { TextResources.VolumeAnalysisParameter(), new VolumeAnalysisParameters() { Type = VolumeAnalysisPluginType.TimeHistogram, Parameter = chart.VolumeAnalysisRenderersSet.TimeHistogramRenderer, Chart = chart, SymbolVolumeType = chart.Model.Symbol != null ? chart.Model.Symbol.VolumeType : SymbolVolumeType.Crypto } },
                }
            });
        }

        /// <summary>
        /// Runs the time and sales command directly, without a popup; the button's checkable then
        /// reports the resulting state on the next Tick.
        /// </summary>
        private void ShowTotalBtn_Click(ToolBarRendererBaseItem item)
        {
            chart.CommandProcessor.ExecuteCommand(new ShowTimeAndSalesChartCommand(chart));
        }

        /// <summary>
        /// Starts a POI_Tail drawing on the chart; the button is created with the uncheckable flag,
        /// so its Checked state follows the drawing command.
        /// </summary>
        private void MeaureBtn_Click(ToolBarRendererBaseItem item)
        {
            chart.CommandProcessor.ExecuteCommand(new CreationDrawingChartCommand(chart, DrawingType.POI_Tail));
        }

        /// <summary>
        /// Starts a Rectangle drawing on the chart.
        /// </summary>
        private void CustomProfileBtn_Click(ToolBarRendererBaseItem item)
        {
            chart.CommandProcessor.ExecuteCommand(new CreationDrawingChartCommand(chart, DrawingType.Rectangle));
        }

        /// <summary>
        /// Opens the PowerTrades popup, 216 pixels high. Its parameter is
        /// chart.PowerTradesSettingsManager rather than a renderer from VolumeAnalysisRenderersSet.
        /// </summary>
        private void PowerTradesBtn_Click(ToolBarRendererBaseItem item)
        {
            string name = TextResources.LocationParameter();
            Rectangle rect = PowerTradesBtn.ClientRectangle;
            int height = 216;
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = TextResources.VolumeAnalysisPluginName(),
                Owner = this.owner,
                Parameters = new PluginParameters
                {
                    { name, GetPoint(rect, height) },
                    { TextResources.SizeParameter(), new Size(PANEL_WIDTH, height) },
                    { TextResources.VolumeAnalysisParameter(), new VolumeAnalysisParameters() { Type = VolumeAnalysisPluginType.PowerTrades, Parameter = chart.PowerTradesSettingsManager, Chart = chart, SymbolVolumeType = chart.Model.Symbol != null ? chart.Model.Symbol.VolumeType : SymbolVolumeType.Crypto } },
                }
            });
        }

        /// <summary>
        /// Sends all five VWAP renderers as one array for a single 350-pixel-high popup.
        /// </summary>
        private void POIBtn_Click(ToolBarRendererBaseItem item)
        {
            string name = TextResources.LocationParameter();
            Rectangle rect = POIBtn.ClientRectangle;
            int height = 350;
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = TextResources.VolumeAnalysisPluginName(),
                Owner = this.owner,
                Parameters = new PluginParameters
                {
                    { name, GetPoint(rect, height) },
                    { TextResources.SizeParameter(), new Size(PANEL_WIDTH, height) },
                    { TextResources.VolumeAnalysisParameter(), new VolumeAnalysisParameters()
                        {
                            Type = VolumeAnalysisPluginType.Vwap,
                            Parameter = new ChartVwapRenderer[]
                            {
                                chart.VolumeAnalysisRenderersSet.VwapRenderer1,
                                chart.VolumeAnalysisRenderersSet.VwapRenderer2,
                                chart.VolumeAnalysisRenderersSet.VwapRenderer3,
                                chart.VolumeAnalysisRenderersSet.VwapRenderer4,
                                chart.VolumeAnalysisRenderersSet.VwapRenderer5
                            },
                            Chart = chart,
                            SymbolVolumeType = chart.Model.Symbol != null ? chart.Model.Symbol.VolumeType : SymbolVolumeType.Crypto
                        }
                    },
                }
            });
        }

        /// <summary>
        /// Builds a SimpleToolBarButton bound to the given checkable and attaches the click action
        /// to it. The mode sets the content type, and icon-only buttons get a text correction of -3
        /// on X, while other modes get 0. The uncheckable flag decides whether Tick also mirrors
        /// Checked.
        /// </summary>
        private ToolBarRendererButtonItem CreateButton(ICheckable checkable, Action<ToolBarRendererBaseItem> action, ToolBarRendererButtonItemContentType mode = ToolBarRendererButtonItemContentType.Icon, bool uncheckable = false)
        {
            int textCorrectionx = mode == ToolBarRendererButtonItemContentType.Icon ? -3 : 0;
            var button = new SimpleToolBarButton(checkable, uncheckable)
            {
                Glyph = "\ue99b",
                Mode = ToolBarRendererImageButtonItemMode.Mode1,
                ColorStyle = ToolBarRendererButtonItemColorStyle.Style2,
                ContentType = mode,
                Height = BUTTON_WIDTH,
                Padding = BUTTON_PADDING,
                TextCorrectionY = -2,
                TextCorrectionX = textCorrectionx,
                Font = TradingPlatform.PresentationLayer.Plugins.Resources.Fonts.UbuntuBold10
            };
            // The action is attached here, so callers must not subscribe it again, or it would run
            // twice per click.
            button.OnMouseClick += action;
            return button;
        }
        /// <summary>
        /// Iterates only SimpleToolBarButton items, so the main action button, a plain
        /// ToolBarRendererButtonItem, is skipped.
        /// </summary>
        private void Tick_TimeStatBtn()
        {
            foreach (var btn in this.panel.Items.OfType<SimpleToolBarButton>())
            {
                btn.Tick();
            }
        }
        /// <summary>
        /// Returns the screen point of a popup's top-left corner: horizontally centred on the
        /// button and raised by the popup height. For X=40, Width=20, Y=5 and height 320 the local
        /// point is (40+10-105, 5-320) = (-55, -315), which panel.PointToScreen converts to screen
        /// coordinates.
        /// </summary>
        private Point GetPoint(Rectangle rectangle, int height)
        {
            return panel.PointToScreen(rectangle.X + rectangle.Width / 2 - PANEL_WIDTH / 2, rectangle.Y - height);
        }
        /// <summary>
        /// Toolbar button that takes its state from an ICheckable on each Tick instead of keeping
        /// its own.
        /// </summary>
        private class SimpleToolBarButton : ToolBarRendererButtonItem
        {
            private readonly ICheckable checkable;
            private readonly bool uncheckable;
            public SimpleToolBarButton(ICheckable checkable, bool uncheckable)
            {
                this.uncheckable = uncheckable;
                this.checkable = checkable;
            }

            /// <summary>
            /// Active always copies IsActive; Checked copies it too, but only when the button was
            /// created with the uncheckable flag.
            /// </summary>
            public void Tick()
            {
                Active = checkable.IsActive;
                if (uncheckable)
                { 
                    Checked = checkable.IsActive;
                }
            }
        }

        /// <summary>
        /// Combines several checkables so that one button can stand for a group of chart commands.
        /// </summary>
        private class CompositeCheckable : ICheckable
        {
            private readonly ICheckable[] checkables;
            public CompositeCheckable(params ICheckable[] checkables)
            {
                this.checkables = checkables;
            }

            /// <summary>
            /// True when at least one child is active; with no children, Any returns false, so the
            /// composite reports inactive.
            /// </summary>
            public bool IsActive => checkables.Any(x => x.IsActive);
        }
        #endregion
    }
}
