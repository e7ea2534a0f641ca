// Stand-in for the trading platform's API: the options analyser's chart (an x-y chart of a value against the underlier's
// price): its main series and an overlay series on a scale of its own, the colours of the greeks' curves, the line of the
// underlier's price, the time line and volatility marks, and the box that it asks its owner to fill for the price under
// the mouse (OnCalculateOptionInfoWindow).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Scale;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Plugins.Renderers.OptionsAnalyserChart
{
    public partial class OptionsAnalyserChart : TerceraChartXY
    {
        public OptionsAnalyserChart(IRenderingNativeControl native, List<ChartBaseSeries> series)
            : base(native, series)
        {
        }

        public Color DeltaColor { get; set; }
        public Color GammaColor { get; set; }
        public Color ThetaColor { get; set; }
        public Color VegaColor { get; set; }
        public Color RhoColor { get; set; }
        public Color PnLColor { get; set; }
        public Color IntristicColor { get; set; }
        public int YOverlayPrecision { get; set; }
        public bool OverlayVisible { get; set; }
        public List<ChartBaseSeries> OverlaySeries { get; private set; } = new List<ChartBaseSeries>();

        /// <summary>The overlay's scale range (set by AutoFitOverlayWindow).</summary>
        public double OverlayMinY { get; private set; }
        public double OverlayMaxY { get; private set; } = 1;

        public OptionsAnalyserLineRenderer BasePriceRenderer { get; } = new OptionsAnalyserLineRenderer();
        public OptionsAnalyserLineRenderer TimeLineRenderer { get; } = new OptionsAnalyserLineRenderer();
        public List<OptionsAnalyserLineRenderer> VolatilityRenderers { get; } = new List<OptionsAnalyserLineRenderer> { new OptionsAnalyserLineRenderer(), new OptionsAnalyserLineRenderer() };
        public DeviationScaleRenderer DeviationScaleRenderer { get; } = new DeviationScaleRenderer();

        public event Action<CalculateOptionInfoWindow> OnCalculateOptionInfoWindow;

        public void UpdateOverlaySeries(List<ChartBaseSeries> series)
        {
            this.OverlaySeries = series ?? new List<ChartBaseSeries>();
            this.RedrawBuffer();
        }

        /// <summary>Fits the overlay's scale to its points.</summary>
        public void AutoFitOverlayWindow()
        {
            var points = this.Points(this.OverlaySeries).ToList();
            if (points.Count > 0)
                (this.OverlayMinY, this.OverlayMaxY) = (points.Min(p => p.y), points.Max(p => p.y));
            this.RedrawBuffer();
        }

        /// <summary>The mouse is over the price given: the box that the owner filled for it.</summary>
        public CalculateOptionInfoWindow ShowInfoWindow(double price)
        {
            var info = new CalculateOptionInfoWindow { Price = price };
            this.OnCalculateOptionInfoWindow?.Invoke(info);
            return info;
        }

        protected override void Draw(Graphics graphics)
        {
            base.Draw(graphics);
            if (this.OverlayVisible)
                this.DrawSeries(graphics, this.OverlaySeries, this.OverlayMinY, this.OverlayMaxY);
        }
    }
}
