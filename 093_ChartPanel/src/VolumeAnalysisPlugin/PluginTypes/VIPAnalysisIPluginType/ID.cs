/*
 * Holds element id strings for the VIP analysis plugin. The week POC line cache row appends
 * CHECKBOX to its own element id to find its checkbox.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace VolumeAnalysisPlugin.PluginTypes.VIPAnalysisIPluginType
{
    public static class ID
    {
        public static string SETTINGS = "settings";
        public static string WINDOW = "window";
        public static string VISIBLE = "visible";
        public static string DATASOURCE = "datasource";
        public static string CHECKBOX = "checkbox";
    }
}
