/*
 * Two volume-analysis chart commands. The cluster command is checkable: IsActive reads the chart's
 * cluster max-view state and Execute toggles it through the chart. The settings command points the
 * volume-analysis general settings at the chart's current symbol, then asks the chart to raise its
 * settings request with the optional group given at construction. Dispose clears the chart
 * reference in both commands.
 */
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis
{
    public class ClusterMaxViewChartCommand : IChartCommand, IDisposable, ICheckable
    {
        private Chart _chart;

        /// <inheritdoc/>
        public bool IsActive => _chart.IsClusterMaxView();

        public ClusterMaxViewChartCommand(Chart chart)
        {
            _chart = chart;
        }


        /// <inheritdoc/>
        public bool Visible => _chart != null;

        /// <inheritdoc/>
        public bool Enabled => true;

        /// <inheritdoc/>
        public string VisualName => "Cluster chart max view";

        /// <inheritdoc/>
        public void Execute()
        {
            _chart.ClusterMaxViewSwitch();
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            _chart = null;
        }
    }

    public class OpenVolumeAnalysisSettingsChartCommand : IChartCommand, IDisposable
    {
        private Chart _chart;
        private readonly string _scalperModel;

        public OpenVolumeAnalysisSettingsChartCommand(Chart chart, string group = null)
        {
            _chart = chart;
            _scalperModel = group;
        }

        /// <inheritdoc/>
        public bool Visible => true;

        /// <inheritdoc/>
        public bool Enabled => _chart != null;

        /// <inheritdoc/>
        public string VisualName => "Volume analysis settings";

        /// <inheritdoc/>
        public void Execute()
        {
            // The symbol is assigned first so that the settings request sees the chart's current
            // symbol rather than whatever was stored before.
            _chart.VolumeAnalysisRenderersSet.GeneralSettings.CurrentSymbol = _chart.Model.Symbol;
            _chart.CallVASettingsRequested(_scalperModel);
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            _chart = null;
        }
    }
}
