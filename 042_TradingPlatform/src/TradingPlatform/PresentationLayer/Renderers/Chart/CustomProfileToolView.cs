using System;
using TradingPlatform.BusinessLayer;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using System.Linq;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    internal class CustomProfileToolView : RectangleToolView, IVolumeProfileToolView {
        private string waitingText;
        private string loadingText;
        private string emptyResultText;
        private CustomProfileDataCacheTool profileTool;
        private VolumeProfileHistogramRenderer histogramRenderer;
        public SymbolVolumeType SymbolVolumeType {
            get { return (this.profileTool.SymbolVolumeType); }
            set { this.profileTool.SymbolVolumeType = value; }
        }
        public override string Title {
            get {
                return (g.pe.쒥쒔());
            }
        }
        private int leftPointIndex;
        private int rightPointIndex = 1;
        private bool needRecalculate;
        private bool forceReload;
        private RectangleF histogramRectangle;
        private readonly ChartMenuButton fieldButton;
        private readonly ChartStepButton stepButton;
        private readonly ChartToggleButton valueAreaButton;
        private readonly ChartToggleButton pocRayButton;
        private readonly ChartToggleButton vaRaysButton;
        private Chart chart;
        private readonly ChartLabel statusLabel;
        private readonly ChartLabel totalLabel;
        internal CustomProfileToolView(DataCacheTool mainTool) : base(mainTool)
        {
            this.profileTool = mainTool as CustomProfileDataCacheTool;
            CustomProfileDataCacheTool tool = this.profileTool;
            tool.OnSettingsChanged += OnToolSettingsChanged;
            this.histogramRenderer = new VolumeProfileHistogramRenderer();
            this.histogramRectangle = default;
            this.fieldButton = new ChartMenuButton { MenuItemsFactory = CreateFieldMenuItems };
            this.valueAreaButton = new ChartToggleButton { IsActive = this.profileTool.HistogramSettings.ShowValueArea };
            this.valueAreaButton.AddToggledHandler(this.OnValueAreaToggled);
            this.pocRayButton = new ChartToggleButton();
            this.pocRayButton.AddToggledHandler(this.OnPocRayToggled);
            this.vaRaysButton = new ChartToggleButton();
            this.vaRaysButton.AddToggledHandler(this.OnVaRaysToggled);
            this.stepButton = new ChartStepButton { SettingItemFactory = CreateStepSettingItem };
            this.stepButton.AddValueChangedHandler(this.OnStepChanged);
            this.statusLabel = new ChartLabel();
            this.totalLabel = new ChartLabel { Alignment = ChartLabelAlignment.쑽쑿 };
            this.Localize();
        }
        protected void DrawHistogram(Graphics graphics, ChartWindow TradingWindow, ChartRendererDrawingAdvancedParams Param) {
            if (chart == null) {
                chart = Param.TerceraChart;
                stepButton.Chart = chart;
                SubscribeMouse(this.chart);
            }
            UpdateHistogramRectangle(TradingWindow);
            if (this.needRecalculate) {
                var mainRenderer = (ChartCashItemSeries)Param.MainPriceRenderer.Series;
                var leftPointTicks = (long)this.profileTool.Points[this.leftPointIndex][0];
                var rightPointTicks = (long)this.profileTool.Points[this.rightPointIndex][0];
                // When the right point lies before the left border of the loaded series, no
                // request is made, but the flags below are still cleared. The range stays as it
                // was until the next move, creation or settings change.
                if (rightPointTicks >= mainRenderer.LeftRelativeBorder) {
                    // Clamped at 0 so that a point left of the first bar maps to the first bar
                    // rather than to a negative index.
                    int leftPointBarIndex = Math.Max((int)Math.Floor(TradingWindow.PointsConverter.GetBarIndex(leftPointTicks)), 0);
                    int rightPointBarIndex = Math.Max((int)Math.Floor(TradingWindow.PointsConverter.GetBarIndex(rightPointTicks)), 0);
                    long leftPointDataStartTicks = 0;
                    long leftPointDataEndTicks = 0;
                    long rightPointDataStartTicks = 0;
                    long rightPointDataEndTicks = 0;
                    mainRenderer.GetTime(leftPointBarIndex, ref leftPointDataStartTicks, ref leftPointDataEndTicks);
                    mainRenderer.GetTime(rightPointBarIndex, ref rightPointDataStartTicks, ref rightPointDataEndTicks);
                    // The request spans from the start of the left bar to the end of the right
                    // bar, so both edge bars are covered in full. Times are built as UTC from raw
                    // ticks.
                    this.profileTool.UpdateProfile(Param.Symbol, new DateTime(leftPointDataStartTicks, DateTimeKind.Utc), new DateTime(rightPointDataEndTicks, DateTimeKind.Utc), forceReload, Param.TerceraChart.Model.CustomTickSize, Param.TerceraChart.Model.SessionsContainer);
                }
                // Both flags are cleared after one pass, so a request is made only once per
                // trigger rather than on every frame.
                this.needRecalculate = false;
                this.forceReload = false;
            }
            // While either of these states holds, only the fill flag is set. Buttons, status text
            // and the histogram are not drawn in that frame.
            if (this.쓐쒻.쑽쓰 || this.쓐쒻.쑽쒈) {
                this.profileTool.fill = true;
            } else {
                this.profileTool.fill = false;
                this.UpdateButtons();
                if (this.쓐쓜.CurrentState == SelectionState.Selected) {
                    // The buttons are laid out as a chain, each placed 5 px right of the previous
                    // one's rectangle. They must be drawn in this order, because each position
                    // reads the rectangle the previous call just set.
                    this.fieldButton.Draw(graphics, (int)this.histogramRectangle.X, (int)this.histogramRectangle.Bottom + 8);
                    this.valueAreaButton.Draw(graphics, this.fieldButton.ClientRectangle.Right + 5, this.fieldButton.ClientRectangle.Y);
                    this.pocRayButton.Draw(graphics, this.valueAreaButton.ClientRectangle.Right + 5, this.valueAreaButton.ClientRectangle.Y);
                    this.vaRaysButton.Draw(graphics, this.pocRayButton.ClientRectangle.Right + 5, this.pocRayButton.ClientRectangle.Y);
                    this.stepButton.Draw(graphics, this.vaRaysButton.ClientRectangle.Right + 5, this.vaRaysButton.ClientRectangle.Y);
                }
                // Only one status is shown, in this priority: waiting, loading, empty result, and
                // then the loaded histogram.
                if (this.profileTool.IsTaskWaiting) {
                    this.DrawStatusText(graphics, this.waitingText);
                } else if (this.profileTool.IsTaskLoading) {
                    this.DrawStatusText(graphics, this.loadingText);
                } else if (this.profileTool.IsTaskResultEmpty) {
                     this.DrawStatusText(graphics, this.emptyResultText);
                } else if (this.profileTool.TaskWasLoaded) {
                    var instrument = Param.Symbol;
                    VolumeProfileHistogramParameters[] volumesProfilesHistogramsParameters = new VolumeProfileHistogramParameters[] {
                        new VolumeProfileHistogramParameters()
                        {
                            VolumeAnalysisData = this.profileTool.CurrentCalculationTask.Result,
                            Settings = this.profileTool.HistogramSettings
                        }
                    };
                    ChartSeriesDataConverter dataConverter = null;
                    if (Param.MainPriceRenderer.cashSettings.DataType == ChartCashItemSeriesDataType.Log) {
                        dataConverter = Param.TerceraChart.cashItemSeriesSettings.logDataConverter;
                    }
                    else if (Param.MainPriceRenderer.cashSettings.DataType == ChartCashItemSeriesDataType.Relative) {
                        dataConverter = Param.TerceraChart.cashItemSeriesSettings.relativeDataConverter;
                    }
                    // The price bounds come from the first two points only: the original drag
                    // corners, whatever order they were dragged in.
                    var minPrice = Math.Min(this.profileTool.Points[0][1], this.profileTool.Points[1][1]);
                    var maxPrice = Math.Max(this.profileTool.Points[0][1], this.profileTool.Points[1][1]);
                    bool checkForIntersection = this.profileTool.HistogramSettings.DrawVAUntilIntersection || this.profileTool.HistogramSettings.DrawMaxValueUntilIntersection;
                    ProfileIntersectionInfo profileIntersectionInfo = null;
                    if (checkForIntersection) {
                        profileIntersectionInfo = new ProfileIntersectionInfo();
                    }
                    this.histogramRenderer.DrawVolumeProfileHistogram(volumesProfilesHistogramsParameters, 
                        instrument, 
                        graphics, 
                        TradingWindow, 
                        dataConverter, 
                        this.histogramRectangle, 
                        this.profileTool.CustomStep, 
                        this.chart.Model.CurrentSymbolTickSize, 
                        Param.DrawPointers, 
                        1.0, 
                        profileIntersectionInfo, 
                        false, 
                        Param.formattedValueProvider, 
                        minPrice,
                        maxPrice, 
                        null);
                    if (checkForIntersection) {
                        // Intersection lines are extended only when the histogram ends left of the
                        // window's right edge, leaving room to draw them.
                        if (Math.Floor(this.histogramRectangle.Right - 0d) < TradingWindow.ClientRectangle.Right) {
                            // Only lines whose price falls inside the visible price range are
                            // kept.
                            var leftIntersectionInfoList = profileIntersectionInfo.Lines.Where(info => info.Intersect(TradingWindow.FminFloatY, TradingWindow.FmaxFloatY)).ToList();
                            if (leftIntersectionInfoList.Count() > 0) {
                                var chartWindowClientRectangle = TradingWindow.ClientRectangle;
                                var pointConverterArgs = new PointConverterSettings(true);
                                var mainRenderer = (ChartCashItemSeries)Param.MainPriceRenderer.Series;
                                var cashData = mainRenderer.CashItem.historicalData;
                                var cashDataScreen = mainRenderer.ChartScreenData;
                                long lastBarTime = cashDataScreen[cashDataScreen.Count - 1].Time;
                                // The scan starts at the history bar that holds the end of the
                                // profile interval.
                                double histIndex = (cashData.GetIndexByTime(this.profileTool.Interval.To.Ticks, SeekOriginHistory.Begin));
                                int xMaxBar = (int)TradingWindow.PointsConverter.GetScreenX(cashData[0, SeekOriginHistory.End].TicksLeft, pointConverterArgs);
                                // Lines that never meet a bar end at the last bar's x, capped at
                                // 10 px past the window edge.
                                if (xMaxBar > chartWindowClientRectangle.Right + 10) {
                                    xMaxBar = chartWindowClientRectangle.Right + 10;
                                }

                                for (int barIndex = (int)histIndex; barIndex < cashData.Count; barIndex++) {
                                    var Bar = cashData[barIndex, SeekOriginHistory.Begin];
                                    // The scan stops before the last bar time of the on-screen
                                    // data.
                                    if (Bar.TicksLeft >= lastBarTime) {
                                        break;
                                    }
                                    var barHigh = Bar[PriceType.High];
                                    var barLow = Bar[PriceType.Low];
                                    // Stays false when no open line was left unclosed by this bar.
                                    // In that case every line is closed and the scan ends early.
                                    bool cont = false;
                                    foreach (var leftIntersectionInfo in leftIntersectionInfoList) {
                                        if (leftIntersectionInfo.State == POCIntersectionState.None) {
                                            // A line closes at the first bar whose low–high range
                                            // it crosses. It is widened so that its right edge
                                            // reaches that bar's x.
                                            if (leftIntersectionInfo.Intersect(barLow, barHigh)) {
                                                leftIntersectionInfo.Rectangle.Width += (int)TradingWindow.PointsConverter.GetScreenX(Bar.TicksLeft, pointConverterArgs) - leftIntersectionInfo.Rectangle.Right;
                                                leftIntersectionInfo.State = POCIntersectionState.Closed;
                                            }
                                            else { cont = true; }
                                        }
                                    }
                                    if (!cont) { break; }
                                }
                                foreach (var leftIntersectionInfo in leftIntersectionInfoList) {
                                    int offset = -10;
                                    // A line starting more than 10 px left of the window is
                                    // clipped to start at x = -10, keeping its right edge. For
                                    // example, X = -500 and Width = 600 become X = -10 and Width =
                                    // 110, so the right edge stays at 100.
                                    if (leftIntersectionInfo.Rectangle.Left - offset < chartWindowClientRectangle.Left) {
                                        leftIntersectionInfo.Rectangle.Width -= (offset - leftIntersectionInfo.Rectangle.X);
                                        leftIntersectionInfo.Rectangle.X = offset;
                                    }
                                    // A line still open after the scan runs to xMaxBar.
                                    if (leftIntersectionInfo.State == POCIntersectionState.None) {
                                        leftIntersectionInfo.Rectangle.Width = xMaxBar - leftIntersectionInfo.Rectangle.Left;
                                    }
                                    // Lines 1 px wide or less are not drawn. A line with a height
                                    // of 1 is drawn as a line, and a taller one as a filled band.
                                    if (leftIntersectionInfo.Rectangle.Width > 1) {
                                        if (leftIntersectionInfo.Rectangle.Height == 1) {
                                            graphics.DrawLine(leftIntersectionInfo.Pen, leftIntersectionInfo.Rectangle.X, leftIntersectionInfo.Rectangle.Y, leftIntersectionInfo.Rectangle.Right, leftIntersectionInfo.Rectangle.Y);
                                        } else {
                                            graphics.FillRectangle(leftIntersectionInfo.Brush, leftIntersectionInfo.Rectangle);
                                        }
                                    }
                                    // Each line is disposed after use, since a new info object is
                                    // built on every draw.
                                    leftIntersectionInfo.Dispose();
                                }
                            }
                        }
                    }
                    // mostrar el volumen total del rango
                    if (this.profileTool.ShowTotal) {
                        double volumeTotal = 0;
                        foreach (var pricelevels in volumesProfilesHistogramsParameters[0].VolumeAnalysisData.PriceLevels) {
                            // Only levels within the dragged price range count, both bounds
                            // inclusive. Levels outside it are skipped even if present in the
                            // result.
                            if (pricelevels.Key < minPrice || pricelevels.Key > maxPrice) {
                                continue;
                            }
                            volumeTotal += pricelevels.Value.GetValue(volumesProfilesHistogramsParameters[0].Settings.Field);
                        }
                        this.totalLabel.Text = VolumeAnalysisUtils.FormatValue(volumeTotal, volumesProfilesHistogramsParameters[0].Settings.Field, Param.Symbol, Param.formattedValueProvider);
                        this.totalLabel.Draw(graphics, (int)this.histogramRectangle.X - 3, (int)this.histogramRectangle.Bottom + 8);
                    }
                }
            }
        }
        public override void ProcessMoveFinish()
        {
            // A move recalculates only when the tool is selected, so dragging updates the profile
            // once the move is released.
            if (this.쓐쓜.CurrentState == SelectionState.Selected) {
                this.needRecalculate = true;
            }
            base.ProcessMoveFinish();
        }
        public override void OnFinishCreationTool()
        {
            this.needRecalculate = true;
            base.OnFinishCreationTool();
        }
        public override void Draw(Graphics gr, ChartWindow ww, ChartRendererDrawingAdvancedParams param)
        {
            // Two points mean the tool was just created. They are expanded to four corners:
            // indices 2 and 3 are the crossed corners, and the upper edge is lifted by 500 ticks.
            // Later draws see four points and skip this step.
            if (this.profileTool.Points.Length == 2)
            {
                var points = new List<double[]>();
                points.Add(new double[] { this.profileTool.Points[0][0], this.profileTool.Points[0][1] });
                points.Add(new double[] { this.profileTool.Points[1][0], this.profileTool.Points[1][1] + this.profileTool.Symbol.TickSize * 500 });
                points.Add(new double[] { this.profileTool.Points[0][0], this.profileTool.Points[1][1] + this.profileTool.Symbol.TickSize * 500 });
                points.Add(new double[] { this.profileTool.Points[1][0], this.profileTool.Points[0][1] });
                this.profileTool.Points = points.ToArray();
                this.screenPoints = new int[4][];
                for (int i = 0; i < this.screenPoints.Length; i++)
                {
                    this.screenPoints[i] = new int[2];
                }
                this.UpdateScreenPointsALL(ww);
            }
            // The total-info setting is moved to ShowTotal once and then cleared, so the total
            // label is driven only by ShowTotal.
            if (this.profileTool.HistogramSettings.ShowTotalInfo)
            {
                this.profileTool.HistogramSettings.ShowTotalInfo = false;
                this.profileTool.ShowTotal = true;
            }
            base.Draw(gr, ww, param);
            this.DrawHistogram(gr, ww, param);
        }
        public override void OnThemeChanged()
        {
            base.OnThemeChanged();
            this.fieldButton.ApplyTheme();
            this.valueAreaButton.ApplyTheme();
            this.stepButton.ApplyTheme();
            this.pocRayButton.ApplyTheme();
            this.vaRaysButton.ApplyTheme();
            this.statusLabel.ApplyTheme();
            this.totalLabel.ApplyTheme();
        }
        public override void Localize() {
            if (this.valueAreaButton != null) {
                this.valueAreaButton.Text = loc.@_(g.pe.쒥쒾(), null, g.pe.쒥쒃());
            }
            if (this.pocRayButton != null) {
                this.pocRayButton.Text = loc.@_(g.pe.쑾쒊(), null, g.pe.쒥쒃());
            }
            if (this.vaRaysButton != null) {
                this.vaRaysButton.Text = loc.@_(g.pe.쒥쓅(), null, g.pe.쒥쒃());
            }
            this.waitingText = loc.@_(g.pe.쒥쓬(), null, g.pe.쒥쒃());
            this.loadingText = loc.@_(g.pe.쒥쒰(), null, g.pe.쒥쒃());
            this.emptyResultText = loc.@_(g.pe.쒏쒮(), null, g.pe.쒥쒃());
            this.UpdateStepText();
            base.Localize();
        }
        public override void Dispose()
        {
            this.UnsubscribeMouse(this.chart);
            base.Dispose();
        }
        public void Recalculate(bool reloadHistory)
        {
            // This requests a recalculation on the next draw. A true argument also forces data to
            // reload.
            this.needRecalculate = true;
            this.forceReload = reloadHistory;
        }
        private void OnToolSettingsChanged()
        {
            // A settings change recalculates without forcing a reload.
            this.Recalculate(false);
            this.UpdateStepText();
        }
        private void DrawStatusText(Graphics graphics, string text)
        {
            this.statusLabel.Text = text;
            if (this.쓐쓜 != null && this.쓐쓜.CurrentState == SelectionState.Selected)
            {
                this.statusLabel.Draw(graphics, this.stepButton.ClientRectangle.Right + 5, this.stepButton.ClientRectangle.Y);
            }
            else
            {
                this.statusLabel.Draw(graphics, (int)this.histogramRectangle.Right - this.statusLabel.ClientRectangle.Width, (int)this.histogramRectangle.Bottom + 7);
            }
        }
        public override bool IsSelectCheck(int x, int y, Rectangle screenRect)
        {
            // Hits on the toolbar buttons count as hits on the tool, so clicking a button keeps
            // the tool selected.
            if (this.쓐쓜.CurrentState == SelectionState.Selected)
            {
                if (this.fieldButton.ClientRectangle.Contains(x, y))
                {
                    return true;
                }
                if (this.valueAreaButton.ClientRectangle.Contains(x, y))
                {
                    return true;
                }
                if (this.pocRayButton.ClientRectangle.Contains(x, y))
                {
                    return true;
                }
                if (this.vaRaysButton.ClientRectangle.Contains(x, y))
                {
                    return true;
                }
                if (this.stepButton.ClientRectangle.Contains(x, y))
                {
                    return true;
                }
            }
            return base.IsSelectCheck(x, y, screenRect);
        }
        private void UpdateHistogramRectangle(ChartWindow TradingWindow)
        {
            // Picks whichever of the first two points is leftmost on screen. When the x values are
            // equal, point 0 counts as left and point 1 as right, so the two indices never
            // coincide.
            this.leftPointIndex = this.screenPoints[0][0] > this.screenPoints[1][0] ? 1 : 0;
            this.rightPointIndex = this.screenPoints[0][0] <= this.screenPoints[1][0] ? 1 : 0;
            int width = Math.Abs(this.screenPoints[this.leftPointIndex][0] - this.screenPoints[this.rightPointIndex][0]);
            // The body takes WidthPercent of the span less 5 px. For example, a width of 200 at
            // 50% gives a body of 95. With LEFT position the body is pushed right by width - body
            // - 5, which is 100, so X = left + 2.5 + 100.
            float bodyWidth = width * (this.profileTool.WidthPercent / 100f) - 5;
            float oversize = this.profileTool.HistogramSettings.Position == HistogramPosition.Left ? width - bodyWidth - 5 : 0;
            // Half a tick in pixels is added above and below, so the edge price levels are fully
            // visible. For example, a YScale of 40 and a tick of 0.25 give 5 px.
            int extendedVertical = (int)Math.Round(TradingWindow.YScale * this.profileTool.Symbol.TickSize * 0.5);
            this.histogramRectangle = new RectangleF {
                X = this.screenPoints[this.leftPointIndex][0] + 2.5f + oversize,
                Y = (this.screenPoints[this.leftPointIndex][1] < this.screenPoints[this.leftPointIndex + 2][1] ? this.screenPoints[this.leftPointIndex][1] : this.screenPoints[this.leftPointIndex + 2][1]) - extendedVertical,
                Height = Math.Abs(this.screenPoints[this.leftPointIndex][1] - this.screenPoints[this.rightPointIndex][1]) + 2 * extendedVertical,
                Width = bodyWidth
            };
        }
        private void UpdateStepText()
        {
            // Localize can run before the step button exists, so this returns early when it is
            // missing.
            if (this.stepButton == null) {
                return;
            }
            this.stepButton.Text = string.Format(loc.@_(g.pe.쒥쓁(), null, g.pe.쒥쒃()), this.profileTool.CustomStep);
        }
        private void UpdateButtons()
        {
            this.fieldButton.Text = VolumeAnalysisUtils.GetLocalized(this.profileTool.HistogramSettings.Field, this.chart.Model.Symbol.VolumeType);
            this.valueAreaButton.IsActive = this.profileTool.HistogramSettings.ShowValueArea;
            this.pocRayButton.IsActive = this.profileTool.HistogramSettings.ShowPOCRay;
            this.vaRaysButton.IsActive = this.profileTool.HistogramSettings.ShowVARays;
        }
        private void OnFieldMenuItemClick(NativeMenuItem sender)
        {
            if (sender.Tag is VolumeAnalysisField field) {
                this.profileTool.HistogramSettings.Field = field;
            }
        }
        private void OnPocRayToggled(ChartToggleButton sender)
        {
            this.profileTool.HistogramSettings.ShowPOCRay = sender.IsActive;
        }
        private void OnVaRaysToggled(ChartToggleButton sender)
        {
            this.profileTool.HistogramSettings.ShowVARays = sender.IsActive;
        }
        private void OnValueAreaToggled(ChartToggleButton sender)
        {
            this.profileTool.HistogramSettings.ValueAreaView = sender.IsActive ? VolumeProfileValueAreaView.Both : VolumeProfileValueAreaView.None;
        }
        private void OnStepChanged(object sender)
        {
            // Only an int that differs from the current step is applied. Equal values do nothing,
            // which avoids a needless recalculation.
            if (sender is int value)
            {
                if (!value.Equals(this.profileTool.CustomStep))
                {
                    this.profileTool.CustomStep = value;
                    this.OnToolSettingsChanged();
                }
            }
        }
        private List<NativeMenuItem> CreateFieldMenuItems()
        {
            // Before the chart is known, the volume type comes from the tool itself.
            var symbolVolumeType = (this.chart == null) ? this.SymbolVolumeType : this.chart.Model.Symbol.VolumeType;
            return (VolumeAnalysisUtils.VolumeAnalysisResultItemFieldTypes(false, false, true, false).Select(type => new NativeMenuItem()
            {
                Text = VolumeAnalysisUtils.GetLocalized(type, symbolVolumeType),
                Tag = type,
                Action = OnFieldMenuItemClick
            })).ToList();
        }
        private SettingItem CreateStepSettingItem()
        {
            // A copy is used, so the button edits its own item and not the one stored in the
            // tool's settings.
            SettingItem settingItem = profileTool.Settings.GetItemByName(g.pe.쓢쓁()).GetCopy();
            settingItem.SeparatorGroup = null;
            ((SettingItemInteger)settingItem).UseTradingNumeric = true;
            return settingItem;
        }
        private void SubscribeMouse(Chart targetChart)
        {
            if (chart == null)
            {
                return;
            }
            // This runs once, when the chart is first seen in DrawHistogram.
            chart.MouseClick += OnChartMouseClick;
            chart.MouseMove += OnChartMouseMove;
            chart.MouseDown += OnChartMouseDown;
        }
        private void UnsubscribeMouse(Chart targetChart)
        {
            // Disposing before any draw has set the chart does nothing.
            if (chart == null)
            {
                return;
            }
            chart.MouseClick -= OnChartMouseClick;
            chart.MouseMove -= OnChartMouseMove;
            chart.MouseDown -= OnChartMouseDown;
        }
        private void OnChartMouseMove(object sender, ChartMouseNativeEventArgs args)
        {
            if (!CanHandleMouse())
            {
                return;
            }
            this.fieldButton.OnMouseMove(args);
            this.valueAreaButton.OnMouseMove(args);
            this.stepButton.OnMouseMove(args);
            this.pocRayButton.OnMouseMove(args);
            this.vaRaysButton.OnMouseMove(args);
        }
        private void OnChartMouseDown(object sender, ChartMouseNativeEventArgs args)
        {
            if (!CanHandleMouse())
            {
                return;
            }
            this.fieldButton.OnMouseDown(args);
            this.valueAreaButton.OnMouseDown(args);
            this.stepButton.OnMouseDown(args);
            this.pocRayButton.OnMouseDown(args);
            this.vaRaysButton.OnMouseDown(args);
        }
        private void OnChartMouseClick(object sender, ChartMouseNativeEventArgs args)
        {
            if (!CanHandleMouse())
            {
                return;
            }
            this.fieldButton.OnMouseUp(args);
            this.valueAreaButton.OnMouseUp(args);
            this.stepButton.OnMouseUp(args);
            this.pocRayButton.OnMouseUp(args);
            this.vaRaysButton.OnMouseUp(args);
        }
        private bool CanHandleMouse()
        {
            // Mouse input goes to the buttons only when the tool is selected and the tool's symbol
            // matches the chart's instrument.
            if (!this.쓐쒻.쑽쓰 && this.쓐쓜.CurrentState == SelectionState.Selected)
            {
                if (this.dataCacheTool?.Symbol != null)
                {
                    return this.dataCacheTool.Symbol.Equals(this.chart.Instrument);
                }
            }
            return false;
        }
    }
}
