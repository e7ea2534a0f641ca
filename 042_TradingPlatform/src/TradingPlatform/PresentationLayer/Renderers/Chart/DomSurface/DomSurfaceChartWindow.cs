using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    /// <summary>
    /// DOM Surface chart window. Renders main chart window.
    /// </summary>
    public class DomSurfaceChartWindow : ChartWindow
    {
        /// <summary>
        /// Available aggregations.
        /// </summary>
        private static readonly int[] _aggregations = { 1, 1, 2, 3, 4, 5, 10, 20, 50, 100, 200, 500, 1000 };

        /// <summary>
        /// Index of current aggregation.
        /// </summary>
        private int _aggregationIndex = 1;

        /// <summary>
        /// Initializes a new <see cref="DomSurfaceChartWindow"/> instance.
        /// </summary>
        /// <param name="priceScaleRender"></param>
        /// <param name="leftPriceScaleRender"></param>
        public DomSurfaceChartWindow(ChartPriceScaleRenderer priceScaleRender, ChartPriceScaleRenderer leftPriceScaleRender)
            : base(priceScaleRender, leftPriceScaleRender)
        {
        }

        /// <summary>
        /// Owner DOM Surface chart.
        /// </summary>
        public DomSurfaceChart DomSurfaceChart { get; init; }

        /// <summary>
        /// True, if its allowed to zoom in. Otherwise returns false.
        /// </summary>
        public override bool CanZoomIn => _aggregationIndex > 1 || base.CanZoomIn;

        /// <summary>
        /// True, if its allowed to zoom out. Otherwise returns false.
        /// </summary>
        public override bool CanZoomOut =>
            (Math.Abs(XScale - 1) < double.Epsilon) ? _aggregationIndex < _aggregations.Length - 1 : base.CanZoomOut;

        /// <summary>
        /// Zooms in. If <c>mainStep</c> equals to true, does full step, otherwise - part of step.
        /// </summary>
        /// <param name="mainStep">True, if its full step. Otherwise - false.</param>
        public override void ZoomIn(bool mainStep)
        {
            // Index 0 is never reached, since zooming in stops at index 1; aggregation 1 is the
            // finest step reachable here, and below it zooming falls through to the base bar-width
            // zoom.
            if (_aggregationIndex > 1)
            {
                _aggregationIndex--;
                // The owner chart must exist, as this dereferences it without a null check;
                // RedrawBuffer is called so the new aggregation takes effect.
                DomSurfaceChart.RequestedAggregation = _aggregations[_aggregationIndex];
                DomSurfaceChart.RedrawBuffer();
            }
            else
            {
                base.ZoomIn(mainStep);
            }
        }

        /// <summary>
        /// Zooms out. If <c>mainStep</c> equals to true, does full step, otherwise - part of step.
        /// </summary>
        /// <param name="mainStep">True, if its full step. Otherwise - false.</param>
        public override void ZoomOut(bool mainStep)
        {
            // Aggregation only coarsens once bars are at their minimum width of scale 1; wider
            // bars first shrink through the base zoom.
            if (Math.Abs(XScale - 1) < double.Epsilon)
            {
                // At the last index (aggregation 1000) zooming out does nothing, matching
                // CanZoomOut returning false.
                if (_aggregationIndex < _aggregations.Length - 1)
                {
                    _aggregationIndex++;
                    DomSurfaceChart.RequestedAggregation = _aggregations[_aggregationIndex];
                    DomSurfaceChart.RedrawBuffer();
                }
            }
            else
            {
                base.ZoomOut(mainStep);
            }
        }

        /// <summary>
        /// AutoFit - trying to show all needed data.
        /// </summary>
        /// <param name="reset">Not used; the base fitting is always done without reset.</param>
        public override void AutoFit(bool reset = false)
        {
            try
            {
                var refreshScale = false;
                if (DomSurfaceChart?.MainCashItemSeries != null)
                {
                    // SCALE_LIMIT and double.MinValue act as "not found" markers; a bound still
                    // equal to its marker after the scan means no depth was seen on that side.
                    var min = SCALE_LIMIT;
                    var max = double.MinValue;
                    if (DomSurfaceChart.MainCashItemSeries.Count > 0)
                    {
                        // Scans the visible bar range, from i1 - im (clamped to 0) through i1.
                        var lastIndex = i1;
                        for (var i = (int)Math.Max(Math.Round(i1 - im), 0); i <= lastIndex; i++)
                        {
                            // Only exact index matches are used, so bars without history are
                            // skipped.
                            var seriesIndex = DomSurfaceChart.MainCashItemSeries.GetIndex(i, ChartCashItemSeriesGetIndexType.Exactly);
                            if (seriesIndex >= 0 && seriesIndex < DomSurfaceChart.MainCashItemSeries.CashItem.historicalData.Count)
                            {
                                if (DomSurfaceChart.MainCashItemSeries.CashItem.historicalData[seriesIndex, SeekOriginHistory.Begin] is DomSurfaceHistoryItem item)
                                {
                                    // The last bid is taken as the lowest price and the last ask
                                    // as the highest, so the fit spans the full visible depth;
                                    // this relies on the depth levels being ordered outward from
                                    // the spread.
                                    if (item.Bids is { Length: > 0 })
                                        min = Math.Min(min, item.Bids[^1].Price);

                                    if (item.Asks is { Length: > 0 })
                                        max = Math.Max(max, item.Asks[^1].Price);
                                }
                            }
                        }
                    }

                    // If either side found nothing in the visible bars, the current depth snapshot
                    // held on the historical data is used instead.
                    if (Math.Abs(min - SCALE_LIMIT) < double.Epsilon || Math.Abs(max - double.MinValue) < double.Epsilon)
                    {
                        if (DomSurfaceChart.MainCashItemSeries.CashItem.historicalData is DomSurfaceHistoricalData historicalData)
                        {
                            if (historicalData.Bids is { Length: > 0 })
                                min = Math.Min(min, historicalData.Bids[^1].Price);

                            if (historicalData.Asks is { Length: > 0 })
                                max = Math.Max(max, historicalData.Asks[^1].Price);
                        }
                    }

                    // The custom range is applied only when both bounds were found; otherwise the
                    // base autofit runs.
                    if (Math.Abs(min - SCALE_LIMIT) > double.Epsilon && Math.Abs(max - double.MinValue) > double.Epsilon)
                    {
                        // Both the total and floating bounds are set together so the price scale
                        // shows exactly the bid to ask depth.
                        FminYTotal = FminFloatY = min;
                        FmaxYTotal = FmaxFloatY = max;
                        refreshScale = true;
                    }
                }

                if (!refreshScale)
                    base.AutoFit(false);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so a failed fit does not break rendering.
                Core.Instance.Loggers.Log(ex);
            }
        }
    }
}
