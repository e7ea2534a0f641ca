/*
 * Hosts one of several volume-analysis settings views in a modal, non-resizable window centered on
 * its owner and hidden from the taskbar. Populate reads a VolumeAnalysisParameters object from the
 * plugin parameters and picks a controller class according to its Type. It casts the generic
 * Parameter to the renderer type that controller expects and passes along the window's browser and
 * the chart. The chosen controller is kept in pluginType, given the symbol volume type, populated,
 * and disposed together with the screen.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;
using VolumeAnalysisPlugin.PluginTypes;
using VolumeAnalysisPlugin.PluginTypes.TimeStatisticsPluginType;
using VolumeAnalysisPlugin.PluginTypes.VwapPluginType;

namespace VolumeAnalysisPlugin
{
    public class VolumeAnalysisScreen : Plugin
    {
        /// <summary>
        /// Stays null if Populate returns early because the parameter is missing, which is why
        /// Dispose uses a null-conditional call.
        /// </summary>
        private IPluginType pluginType;

        public static PluginInfo GetInfo()
        {
            return new()
            {
                Name = a.bj.쒍(),
                TemplateName = a.bj.쑽(),
                FolderName = a.bj.쓈(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterOwner,
                    ResizeMode = NativeResizeMode.NoResize,
                    WindowBehavior = NativeWindowBehavior.Modal,
                    WindowDefaultSizeType = NativeWindowDefaultSizeType.AutoMinSize,
                    ShowInTaskbar = false
                }
            };
        }

        /// <summary>
        /// Gets the default plugin window size.
        /// </summary>
        public override System.Drawing.Size DefaultSize => new(210, 180);

        /// <inheritdoc />
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            // When the parameter is absent or of another type, the method returns without creating
            // a controller, so the screen shows no view.
            if(args.GetParam(a.bj.쓛()) is not TradingPlatform.BusinessLayer.Utils.VolumeAnalysisParameters analysisParameters)
                return;

            // Each case casts Parameter to the renderer type that controller expects, so a
            // mismatched pairing of Type and Parameter throws InvalidCastException. StepProfile
            // and Vwap expect arrays of renderers rather than a single renderer.
            switch(analysisParameters.Type)
            {
                case TradingPlatform.BusinessLayer.Utils.VolumeAnalysisPluginType.DepthOfMarket:
                    pluginType = new PluginTypes.ClusterPluginType.ClusterPluginController((IClusterChartRenderer)analysisParameters.Parameter, Window.Browser, (Chart)analysisParameters.Chart);
                    break;
                case TradingPlatform.BusinessLayer.Utils.VolumeAnalysisPluginType.TimeStatistics:
                    pluginType = new TimeStatisticsPluginType((ChartBarStatisticRenderer)analysisParameters.Parameter, Window.Browser, (Chart)analysisParameters.Chart);
                    break;
                case TradingPlatform.BusinessLayer.Utils.VolumeAnalysisPluginType.VolumesHistogram:
                    pluginType = new TimeHistogramPlugin((ChartTimeHistogramRenderer)analysisParameters.Parameter, Window.Browser, (Chart)analysisParameters.Chart);
                    break;
                case TradingPlatform.BusinessLayer.Utils.VolumeAnalysisPluginType.StepProfile:
                    pluginType = new StepProfilePlugin((ChartStepProfileRenderer[])analysisParameters.Parameter, Window.Browser, (Chart)analysisParameters.Chart);
                    break;
                case TradingPlatform.BusinessLayer.Utils.VolumeAnalysisPluginType.LeftProfile:
                    // Left and right profiles share SideProfilePluginType and differ only in
                    // renderer type and visibility command; both also receive this screen.
                    pluginType = new SideProfilePluginType((ChartLeftProfileRenderer)analysisParameters.Parameter, Window.Browser, (Chart)analysisParameters.Chart, new SetLeftProfileVisibilityChartCommand((Chart)analysisParameters.Chart), this);
                    break;
                case TradingPlatform.BusinessLayer.Utils.VolumeAnalysisPluginType.RightProfile:
                    pluginType = new SideProfilePluginType((ChartRightProfileRenderer)analysisParameters.Parameter, Window.Browser, (Chart)analysisParameters.Chart, new SetRightProfileVisibilityChartCommand((Chart)analysisParameters.Chart), this);
                    break;
                case TradingPlatform.BusinessLayer.Utils.VolumeAnalysisPluginType.PowerTrades:
                    pluginType = new global::ChartPanel.PowerTradesPluginTypeViewController((TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades.IPowerTradesRendererSettingsSet)analysisParameters.Parameter, Window.Browser, (Chart)analysisParameters.Chart);
                    break;
                case TradingPlatform.BusinessLayer.Utils.VolumeAnalysisPluginType.Vwap:
                    pluginType = new VwapPluginType((ChartVwapRenderer[])analysisParameters.Parameter, Window.Browser, (Chart)analysisParameters.Chart);
                    break;
                case TradingPlatform.BusinessLayer.Utils.VolumeAnalysisPluginType.VIPAutoAnalysisLineTool:
                    // This case alone also passes the chart refresh callback, the sessions
                    // container and the current timezone.
                    pluginType = new PluginTypes.VIPAnalysisIPluginType.VIPAnalysisIPluginType((TradingPlatform.PresentationLayer.Renderers.Chart.VIPAnalysisLineToolView)analysisParameters.Parameter, Window.Browser, analysisParameters.RefreshChart, (Chart)analysisParameters.Chart, analysisParameters.SessionsContainer, analysisParameters.CurrentTimezone);
                    break;
                default:
                    // Any unlisted Type throws here, so after the switch pluginType is always set.
                    throw new Exception(a.bj.쓸());
            }
            // The volume type is assigned before the controller's Populate runs, so whatever that
            // call reads sees the value passed in.
            pluginType.SymbolVolumeType = analysisParameters.SymbolVolumeType;
            pluginType.Populate();
        }

        /// <inheritdoc />
        public override ConnectionDependency GetConnectionStateDependency() => ConnectionDependency.NoDependency;

        /// <summary>
        /// The controller is disposed before the base plugin; the null-conditional call covers a
        /// screen whose Populate never created one.
        /// </summary>
        public override void Dispose()
        {
            pluginType?.Dispose();
            base.Dispose();
        }
    }
}
