// Stand-in for the trading platform's API: the account performance chart. It draws the curves of its series (the first
// series gives the x axis; the next ones the trade results, then the returns and the drawdowns in sub-windows that can be
// hidden) from its own copy of them, taken anew when the plug-in asks for a redraw; "no data" texts while there are none.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.AccountPerformanceChart
{
    public partial class AccountPerformanceChart : Renderer
    {
        private readonly BufferedGraphic bgCanvas;
        private readonly ChartFormattedValuesSeries source;
        private readonly List<ChartDataSerie> shown = new List<ChartDataSerie>();
        private bool returnsVisible = true, drawdownsVisible = true;

        public AccountPerformanceChart(IRenderingNativeControl native, ChartFormattedValuesSeries series)
            : base(native)
        {
            this.source = series;
            this.bgCanvas = new BufferedGraphic(this.Draw, base.Refresh, native.DisposeImage, native.IsDisplayed, BufferedGraphicRequiredThreadType.RenderingThread);
            native.MouseDownNative += e =>
            {
                if (e.Button == NativeMouseButtons.Right)
                    this.ContextMenuReady?.Invoke(new NativeContextMenu { Position = e.Location });
            };
            this.OnResize();
        }

        /// <summary>The user asked for the chart's context menu.</summary>
        public event Action<NativeContextMenu> ContextMenuReady;

        public int PnLPrecision { get; set; } = 2;
        public double StartBalance { get; set; }
        public double MaximalDrawdown { get; set; }
        public double AverageDrawdown { get; set; }
        public string NoDataMessage { get; set; }
        public string NoDataDescription { get; set; }

        /// <summary>The series as last drawn (copies of the plug-in's).</summary>
        public IReadOnlyList<ChartDataSerie> ShownSeries { get { lock (this.shown) return this.shown.ToList(); } }

        public bool ReturnsWindowVisible => this.returnsVisible;

        public bool DrawdownsWindowVisible => this.drawdownsVisible;

        public void SetReturnsWindowVisible(bool visible)
        {
            this.returnsVisible = visible;
            this.bgCanvas.IsDirty = true;
        }

        public void SetDrawdownsWindowVisible(bool visible)
        {
            this.drawdownsVisible = visible;
            this.bgCanvas.IsDirty = true;
        }

        /// <summary>Takes the series' new values (a series cleared meanwhile is copied anew) and redraws.</summary>
        public void RedrawBuffer()
        {
            lock (this.shown)
            {
                for (int i = 0; i < this.source.Series.Count; i++)
                {
                    var serie = this.source.Series[i];
                    if (i == this.shown.Count || this.shown[i].Data.Count > serie.Data.Count)
                    {
                        var copy = (ChartDataSerie)Activator.CreateInstance(serie.GetType(), true);
                        if (i == this.shown.Count)
                            this.shown.Add(copy);
                        else
                            this.shown[i] = copy;
                    }
                    this.shown[i].UpdateDataFromSerie(serie);
                }
            }
            this.bgCanvas.IsDirty = true;
        }

        public override void OnThemeChanged() => this.bgCanvas.IsDirty = true;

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
            var font = Resources.Fonts.Regular9F;
            graphics.Clear(theme.SecondaryBackColor);
            using var text = new SolidBrush(theme.PrimaryTextColor);
            var series = this.ShownSeries;
            if (series.Count < 2 || series[1].Data.Count == 0)
            {
                graphics.DrawString(this.NoDataMessage ?? string.Empty, font, text, 4, 4);
                graphics.DrawString(this.NoDataDescription ?? string.Empty, font, text, 4, 20);
                return;
            }
            // The trade results take the main window; the returns and drawdowns a sub-window each, when shown.
            var windows = series.Skip(1).Where((_, i) => i == 0 || i == 1 && this.returnsVisible || i == 2 && this.drawdownsVisible).ToList();
            int height = this.Bounds.Height / (windows.Count + 1);
            for (int w = 0; w < windows.Count; w++)
            {
                var data = windows[w].Data;
                var bounds = new Rectangle(0, w == 0 ? 0 : height * (w + 1), this.Bounds.Width, w == 0 ? height * 2 : height);
                double min = Math.Min(0, data.Min()), max = Math.Max(0, data.Max()), range = max - min == 0 ? 1 : max - min;
                var points = data.Select((v, i) => new PointF(bounds.X + (data.Count == 1 ? 0 : i * (bounds.Width - 1f) / (data.Count - 1)), bounds.Bottom - 1 - (float)((v - min) / range * (bounds.Height - 2)))).ToArray();
                using var pen = new Pen(windows[w].Color);
                if (points.Length > 1)
                    graphics.DrawLines(pen, points);
                graphics.DrawString(data.Last().ToString("F" + this.PnLPrecision), font, text, bounds.X + 2, bounds.Y + 2);
            }
        }
    }
}
