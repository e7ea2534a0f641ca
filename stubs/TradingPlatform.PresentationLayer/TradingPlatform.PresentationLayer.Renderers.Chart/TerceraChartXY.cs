// Stand-in for the trading platform's API: an x-y chart drawn natively: it keeps the series it is given, fits its scales
// to their points and draws each series as a line in its colour, or its no-data texts when it has no points.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class TerceraChartXY : Renderer
    {
        private readonly BufferedGraphic bgCanvas;

        public TerceraChartXY(IRenderingNativeControl native, List<ChartBaseSeries> series)
            : base(native)
        {
            this.bgCanvas = new BufferedGraphic(this.Draw, base.Refresh, native.DisposeImage, native.IsDisplayed, BufferedGraphicRequiredThreadType.RenderingThread);
            this.Series = series ?? new List<ChartBaseSeries>();
            this.OnResize();
        }

        public List<ChartBaseSeries> Series { get; private set; }
        public string NoDataMessage { get; set; }
        public string NoDataDescription { get; set; }
        public int XPrecision { get; set; }
        public int YPrecision { get; set; }

        /// <summary>The scales' ranges (set by ResetScales).</summary>
        public double MinX { get; private set; }
        public double MaxX { get; private set; } = 1;
        public double MinY { get; private set; }
        public double MaxY { get; private set; } = 1;

        protected IEnumerable<TerceraXYSeriesData> Points(IEnumerable<ChartBaseSeries> series) =>
            series.OfType<TerceraChartXYSeries>().SelectMany(s => s.data).Where(p => !double.IsNaN(p.y) && !double.IsInfinity(p.y));

        public void UpdateSeries(List<ChartBaseSeries> series)
        {
            this.Series = series ?? new List<ChartBaseSeries>();
            this.RedrawBuffer();
        }

        /// <summary>Fits the scales of the axes given to the points shown.</summary>
        public virtual void ResetScales(AxisTypes axes)
        {
            var points = this.Points(this.Series).ToList();
            if (points.Count > 0 && axes.HasFlag(AxisTypes.X))
                (this.MinX, this.MaxX) = (points.Min(p => p.x), points.Max(p => p.x));
            if (points.Count > 0 && (axes.HasFlag(AxisTypes.Y) || axes.HasFlag(AxisTypes.YRight)))
                (this.MinY, this.MaxY) = (points.Min(p => p.y), points.Max(p => p.y));
            this.RedrawBuffer();
        }

        public void RedrawBuffer() => this.bgCanvas.IsDirty = true;

        public virtual void OnThemeChanged() => this.RedrawBuffer();

        public override void OnResize()
        {
            this.bgCanvas.Resize(this.Bounds.Width, this.Bounds.Height);
            this.RedrawBuffer();
        }

        public override nint Render() => this.bgCanvas.CurrentImage;

        public override void Dispose() => this.bgCanvas.Dispose();

        protected virtual void Draw(Graphics graphics)
        {
            var theme = Application.Instance.Themes.SelectedTheme;
            graphics.Clear(theme.SecondaryBackColor);
            if (!this.Points(this.Series).Any())
            {
                using var text = new SolidBrush(theme.PrimaryTextColor);
                graphics.DrawString($"{this.NoDataMessage}\n{this.NoDataDescription}", Resources.Fonts.Regular9F, text, 4, 4);
                return;
            }
            this.DrawSeries(graphics, this.Series, this.MinY, this.MaxY);
        }

        protected void DrawSeries(Graphics graphics, IEnumerable<ChartBaseSeries> series, double minY, double maxY)
        {
            double width = this.MaxX - this.MinX, height = maxY - minY;
            foreach (var line in series.OfType<TerceraChartXYSeries>())
            {
                var points = line.data.Where(p => !double.IsNaN(p.y) && !double.IsInfinity(p.y)).Select(p => new PointF(
                    (float)(width == 0 ? 0 : (p.x - this.MinX) / width * this.Bounds.Width),
                    (float)(height == 0 ? this.Bounds.Height / 2.0 : this.Bounds.Height - (p.y - minY) / height * this.Bounds.Height))).ToArray();
                using var pen = new Pen(line.color.IsEmpty ? Application.Instance.Themes.SelectedTheme.AccentColor : line.color, 2);
                if (points.Length > 1)
                    graphics.DrawLines(pen, points);
            }
        }
    }
}
