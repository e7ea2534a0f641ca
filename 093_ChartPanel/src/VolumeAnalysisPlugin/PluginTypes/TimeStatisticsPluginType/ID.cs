/*
 * Holds the element id strings that the time statistics plugin and its column rows use to find
 * HTML elements.
 */
namespace VolumeAnalysisPlugin.PluginTypes.TimeStatisticsPluginType
{
    public static class ID
    {
        public static string SETTINGS = "settings";
        public static string WINDOW = "window";
        public static string VISIBLE = "visible";
        public static string CHECKBOX = "checkbox";
        public static string PRIORITY = "priority";
    }
}
