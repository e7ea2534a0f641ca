/*
 * Configures a volume profile drawn along the left edge of the chart window. Initialization adds a
 * custom-range item covering the previous day and sets every item's histogram to the left side
 * with labels on the right. Drawing replaces the caller's horizontal bounds with values derived
 * from the window before handing off to the shared base drawing. Visibility changes go through the
 * chart's command processor instead of being set directly.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    using System.Drawing;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;

    /// <summary>
    /// Left profile renderer.
    /// </summary>
    public class ChartLeftProfileRenderer : ChartSideProfileRenderer
    {
        /// <summary>
        /// Renderer name.
        /// </summary>
        public const string RENDERER_NAME = "Left profile";

        /// <summary>
        /// Renderer name.
        /// </summary>
        public override string Name => Strings.LeftProfile;

        /// <summary>
        /// Default label position.
        /// </summary>
        protected override LabelPosition DefaultLabelPosition => LabelPosition.Right;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="chart">Host chart.</param>
        public ChartLeftProfileRenderer(Chart chart)
            : base(chart)
        {
        }

        /// <summary>
        /// Initializes renderer.
        /// </summary>
        public override void Initialtize()
        {
            base.Initialtize();

            // The previous day is taken in the selected time zone, so the range runs from
            // yesterday's local midnight to today's local midnight, each converted back to UTC.
            var dateTimeNow = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(Core.Instance.TimeUtils.DateTimeUtcNow);
            var dateTimeRangeForDay = new DateTimeRange(
                Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(dateTimeNow.Date.AddDays(-1)),
                Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(dateTimeNow.Date));

            this.Items.Add(new ChartSideProfileRendererChartCustomRangeItem(Strings.ChartCustomRange, this.chart, dateTimeRangeForDay, false, new VolumeProfileHistogramSettings()));

            // Runs after the Add so the loop also covers the custom-range item, not just the items
            // the base initialization created.
            this.CurrentLabelPosition = this.DefaultLabelPosition;
            foreach (var item in this.Items)
            {
                item.HistogramSettings.LabelPosition = this.CurrentLabelPosition;
                item.HistogramSettings.Position = HistogramPosition.Left;
            }
        }

        /// <summary>
        /// Draws profile on chart.
        /// </summary>
        protected override void DrawProfile(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, float X0, float X1)
        {
            // The incoming X0 and X1 are ignored. With a client width of 800 and WidthPercent 25,
            // X1 becomes 800 * 25 / 100 = 200, computed from the width alone and not offset by the
            // left edge.
            X0 = window.ClientRectangle.Left;
            X1 = (window.ClientRectangle.Width * this.WidthPercent) / 100;
            base.DrawProfile(gr, window, windowsContainer, X0, X1);
        }

        /// <inheritdoc cref="VolumeAnalysisBaseRenderer.ApplyVisibility(bool)"/>
        internal override void ApplyVisibility(bool show)
        {
            this.chart.CommandProcessor.ExecuteCommand(new SetLeftProfileVisibilityChartCommand(this.chart, show));
        }
    }
}
