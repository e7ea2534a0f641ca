// Stand-in for the trading platform's API: the forward-curve chart, drawn natively: it keeps the series it is given (the
// curve's dates, each root's prices, fair prices and history values), scales its axes to them and draws each root's
// curve; the user drags a point that allows it (unless the chart is read-only) and asks for a point's menu.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.ForwardCurve
{
    public partial class ForwardCurveChart : Renderer
    {
        private readonly BufferedGraphic bgCanvas;

        public ForwardCurveChart(IRenderingNativeControl native)
            : base(native)
        {
            this.bgCanvas = new BufferedGraphic(this.Draw, base.Refresh, native.DisposeImage, native.IsDisplayed, BufferedGraphicRequiredThreadType.RenderingThread);
            this.MainWindow = new ForwardCurveChartWindow(this);
            this.OnResize();
        }

        public string YCustomFormat { get; set; }
        public bool ReadOnly { get; set; }
        public string History1Label { get; set; }
        public string History2Label { get; set; }
        public string History3Label { get; set; }

        public ForwardCurveTerceraChartXYSeries DatesSeries { get; private set; }
        public List<ForwardCurveTerceraChartXYSeries> PricesSeries { get; private set; } = new List<ForwardCurveTerceraChartXYSeries>();
        public List<ForwardCurveTerceraChartXYSeries> FairPriceSeries { get; private set; } = new List<ForwardCurveTerceraChartXYSeries>();
        public List<List<ForwardCurveTerceraChartXYSeries>> IndicatorSeries { get; private set; } = new List<List<ForwardCurveTerceraChartXYSeries>>();
        public List<bool> ShowFairPrice { get; private set; } = new List<bool>();

        /// <summary>The scales' ranges (set by ResetScales).</summary>
        public double MinX { get; private set; }
        public double MaxX { get; private set; } = 1;
        public double MinY { get; private set; }
        public double MaxY { get; private set; } = 1;

        public ForwardCurveChartWindow MainWindow { get; }

        /// <summary>A point was dragged to a new value.</summary>
        public event Action<TerceraStyledModifyableYAxisLineRenderer, TerceraXYSeriesModifyableData> ValueModified;

        /// <summary>The menu of a point of a series (its owner builds it; null: none).</summary>
        public Func<ForwardCurveTerceraChartXYSeries, TerceraXYSeriesModifyableData, NativeContextMenu> ContextMenuProvider { get; set; }

        /// <summary>Takes the series to show (all null: nothing).</summary>
        public void UpdateSeries(ForwardCurveTerceraChartXYSeries dates, List<ForwardCurveTerceraChartXYSeries> prices, List<ForwardCurveTerceraChartXYSeries> fairPrices,
            List<List<ForwardCurveTerceraChartXYSeries>> indicators, List<bool> showFairPrice)
        {
            this.DatesSeries = dates;
            this.PricesSeries = prices ?? new List<ForwardCurveTerceraChartXYSeries>();
            this.FairPriceSeries = fairPrices ?? new List<ForwardCurveTerceraChartXYSeries>();
            this.IndicatorSeries = indicators ?? new List<List<ForwardCurveTerceraChartXYSeries>>();
            this.ShowFairPrice = showFairPrice ?? new List<bool>();
            this.bgCanvas.IsDirty = true;
        }

        /// <summary>Fits the scales of the axes given to the values shown.</summary>
        public void ResetScales(AxisTypes axes)
        {
            var series = this.PricesSeries.Concat(this.FairPriceSeries).Concat(this.IndicatorSeries.SelectMany(s => s)).ToList();
            var points = series.SelectMany(s => s.data).Where(p => !double.IsNaN(p.y) && !double.IsInfinity(p.y)).ToList();
            if (axes.HasFlag(AxisTypes.X) && this.DatesSeries != null && this.DatesSeries.data.Count > 0)
                (this.MinX, this.MaxX) = (this.DatesSeries.data.Min(p => p.x), this.DatesSeries.data.Max(p => p.x));
            if (axes.HasFlag(AxisTypes.Y) && points.Count > 0)
                (this.MinY, this.MaxY) = (points.Min(p => p.y), points.Max(p => p.y));
            this.bgCanvas.IsDirty = true;
        }

        /// <summary>The user drags a point of a series to the value y (a point that allows it, on a chart not read-only).</summary>
        public bool ModifyValue(ForwardCurveTerceraChartXYSeries series, TerceraXYSeriesModifyableData point, double y)
        {
            if (this.ReadOnly || !point.AllowModifying)
                return false;
            point.IsModifyingNow = true;
            point.y = y;
            point.IsModifyingNow = false;
            this.ValueModified?.Invoke(new TerceraStyledModifyableYAxisLineRenderer(series), point);
            this.bgCanvas.IsDirty = true;
            return true;
        }

        /// <summary>The user asks for a point's menu (right click): the menu its owner gives.</summary>
        public NativeContextMenu ShowContextMenu(ForwardCurveTerceraChartXYSeries series, TerceraXYSeriesModifyableData point) =>
            this.ContextMenuProvider?.Invoke(series, point);

        /// <summary>A point of the chart in screen coordinates (the stand-in window sits at its position).</summary>
        public Point PointToScreen(int x, int y) => new Point(x, y);

        public override void OnResize()
        {
            this.bgCanvas.Resize(this.Bounds.Width, this.Bounds.Height);
            this.bgCanvas.IsDirty = true;
        }

        public override nint Render() => this.bgCanvas.CurrentImage;

        public override void Dispose() => this.bgCanvas.Dispose();

        private void Draw(Graphics graphics)
        {
            var theme = Application.Instance.Themes.SelectedTheme;
            graphics.Clear(theme.SecondaryBackColor);
            using var pen = new Pen(theme.AccentColor, 2);
            foreach (var series in this.PricesSeries)
            {
                var points = series.data.Where(p => !double.IsNaN(p.y)).Select(p => new PointF((float)this.MainWindow.PointsConverter.GetScreenX(p.x), (float)this.MainWindow.PointsConverter.GetScreenY(p.y))).ToArray();
                if (points.Length > 1)
                    graphics.DrawLines(pen, points);
            }
        }
    }
}
