/*
 * Two chart menu commands that switch chart content on and off. The price-level command flips the
 * price-levels renderer and is enabled only while some price level is active. The all-objects
 * command treats tools, indicators, overlays and the trading-tools views as one group: if any of
 * them is shown, all are hidden, otherwise all are shown. Both commands drop their chart reference
 * on Dispose, after which Visible reports false.
 */
using System;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands
{
    public class ShowOrHideAllPriceLevelsChartCommand : IChartCommand, IDisposable
    {
        private Chart _chart;

        public ShowOrHideAllPriceLevelsChartCommand(Chart chart)
        {
            _chart = chart;
        }

        /// <inheritdoc/>
        public bool Visible => _chart?.PriceLevelsRenderer != null;

        /// <inheritdoc/>
        public bool Enabled => _chart.PriceLevelsRenderer.IsAnyPriceLevelActive();

        /// <inheritdoc/>
        public string VisualName => "Show/Hide price levels";

        /// <inheritdoc/>
        public void Execute()
        {
            // Flips the renderer's current flag, so repeated execution alternates between shown
            // and hidden.
            _chart.PriceLevelsRenderer.Visible = !_chart.PriceLevelsRenderer.Visible;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _chart = null;
        }
    }

    public class ShowOrHideAllObjectsChartCommand : IChartCommand, IDisposable
    {
        private Chart _chart;
        /// <summary>
        /// Fixed at construction and returned by Enabled unchanged; nothing in this class updates
        /// it.
        /// </summary>
        private bool _isActive;

        public ShowOrHideAllObjectsChartCommand(Chart chart, bool enabled)
        {
            _chart = chart;
            _isActive = enabled;
        }

        /// <inheritdoc/>
        public bool Visible => _chart?.ToolsRenderer != null;

        /// <inheritdoc/>
        public bool Enabled => _isActive;

        /// <inheritdoc/>
        public string VisualName => "Show/Hide all objects";

        /// <inheritdoc/>
        public void Execute()
        {
            // Each group is touched only if it exists, so empty collections are neither probed
            // with First() nor changed.
            bool hasTools = _chart.ToolsRenderer.AllTools.Count > 0;
            bool hasIndicators = _chart.IndicatorRenderers.Count > 0;
            bool hasOverlays = _chart.Overlays.Count > 0;
            bool hasEvnorixChartTradingToolsRenderer = _chart?.EvnorixChartTradingToolsRenderer != null;
            // Trades live on the same trading-tools renderer as orders and positions, so their
            // presence is the same flag.
            bool hasTrades = hasEvnorixChartTradingToolsRenderer;

            bool allToolsVisible = hasTools && _chart.ToolsRenderer.Visible;
            // Indicators and overlays are judged by their first element only, taken as
            // representative of the whole group.
            bool allIndicatorsVisible = hasIndicators && _chart.IndicatorRenderers.First().Visible;
            bool allOverlaysVisible = hasOverlays && _chart.Overlays.First().MainPriceRenderer.Visible;
            bool allEvnorixViewsVisible = hasEvnorixChartTradingToolsRenderer && (_chart.EvnorixChartTradingToolsRenderer.ShowOrders || _chart.EvnorixChartTradingToolsRenderer.ShowPositions);
            bool allTradesVisible = hasTrades && _chart.EvnorixChartTradingToolsRenderer.ShowTrades;

            // Hide everything if any group currently shows anything, otherwise show everything.
            // Example: tools hidden but the first indicator visible gives visibility false, so
            // that indicator and every other group get hidden.
            bool visibility = !(allToolsVisible || allIndicatorsVisible || allOverlaysVisible || allEvnorixViewsVisible || allTradesVisible);

            if (hasTools)
            {
                _chart.ToolsRenderer.Visible = visibility;
                foreach (var toolView in _chart.ToolsRenderer.GetSelectedToolsList())
                {
                    toolView.ToolElement.UpdateStep();
                }
            }

            if (hasIndicators)
            {
                foreach (var indicator in _chart.IndicatorRenderers)
                {
                    indicator.Visible = visibility;
                }
            }
            if (hasOverlays)
            {
                foreach (var overlay in _chart.Overlays)
                {
                    overlay.MainPriceRenderer.Visible = visibility;
                }
            }
            if (hasTrades)
            {
                _chart.EvnorixChartTradingToolsRenderer.ShowTrades = visibility;
            }
            if (hasEvnorixChartTradingToolsRenderer)
            {
                _chart.EvnorixChartTradingToolsRenderer.ShowOrders = visibility;
                _chart.EvnorixChartTradingToolsRenderer.ShowPositions = visibility;
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _chart = null;
        }
    }
}
