/*
 * Configures a volume profile drawn along the right edge of the chart window, mirroring the
 * left-side renderer. Initialization adds a custom-range item for the previous day and sets every
 * item's histogram to the right side with labels on the left. Drawing computes a strip at the
 * window's right edge, sized as a percentage of its width, before calling the base drawing.
 * Visibility is switched through a chart command.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    using System.Drawing;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;

    /// <summary>
    /// Right profile renderer.
    /// </summary>
    public class ChartRightProfileRenderer : ChartSideProfileRenderer
    {
        /// <summary>
        /// Renderer name.
        /// </summary>
        public const string RENDERER_NAME = "Right profile";

        /// <summary>
        /// Renderer name.
        /// </summary>
        public override string Name => Strings.RightProfile;

        /// <summary>
        /// Default label position.
        /// </summary>
        protected override LabelPosition DefaultLabelPosition => LabelPosition.Left;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="chart">Host chart.</param>
        public ChartRightProfileRenderer(Chart chart)
            : base(chart)
        {
        }

        /// <summary>
        /// Initializes renderer.
        /// </summary>
        public override void Initialtize()
        {
            base.Initialtize();

            // The day range starts at yesterday's midnight and ends at today's midnight in the
            // selected time zone, and both ends are converted to UTC for the item.
            var dateTimeNow = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(Core.Instance.TimeUtils.DateTimeUtcNow);
            var dateTimeRangeForDay = new DateTimeRange(
                Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(dateTimeNow.Date.AddDays(-1)),
                Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(dateTimeNow.Date));

            this.Items.Add(new ChartSideProfileRendererChartCustomRangeItem(Strings.ChartCustomRange, this.chart, dateTimeRangeForDay, false, new VolumeProfileHistogramSettings()));

            // Applied after the custom-range item is added, so that item and those from the base
            // initialization all share the right-side position and the default label position.
            this.CurrentLabelPosition = this.DefaultLabelPosition;
            foreach (var item in this.Items)
            {
                item.HistogramSettings.LabelPosition = this.CurrentLabelPosition;
                item.HistogramSettings.Position = HistogramPosition.Right;
            }
        }

        /// <summary>
        /// Draws profile on chart.
        /// </summary>
        protected override void DrawProfile(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, float X0, float X1)
        {
            // Example: a client width of 800 and WidthPercent 25 give right = 200. With the
            // rectangle's Right at 800, X0 = 800 - 200 - 1 = 599, and X1 carries the 200-pixel
            // width, replacing whatever values the caller passed.
            int right = (window.ClientRectangle.Width * this.WidthPercent) / 100;
            X0 = window.ClientRectangle.Right - (right) - 1;
            X1 = right;

            base.DrawProfile(gr, window, windowsContainer, X0, X1);
        }

        /// <inheritdoc cref="VolumeAnalysisBaseRenderer.ApplyVisibility(bool)"/>
        internal override void ApplyVisibility(bool show)
        {
            // This override switches the right profile's
            // visibility through a chart command.
            this.chart.CommandProcessor.ExecuteCommand(new SetRightProfileVisibilityChartCommand(this.chart, show));
        }
    }
}
