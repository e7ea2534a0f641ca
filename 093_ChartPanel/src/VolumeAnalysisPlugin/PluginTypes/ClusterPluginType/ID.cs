/*
 * Holds the element IDs that ClusterPluginController passes to its HTML control and view
 * controllers. Each is a static field set when the type initializes.
 */
namespace VolumeAnalysisPlugin.PluginTypes.ClusterPluginType
{
    using static a.bj;
    public static class ID
    {
        public static string SETTINGS = 쒚();
        public static string WINDOW = 쓊();
        public static string VISIBLE = 쒈();
        public static string DATASOURCE_MODE = 쒼();
        public static string BACKGROUND = 쓰();
        public static string VISUALIZATION = 쒶();
        public static string DATASOURCE1 = 쒛();
        public static string DATASOURCE2 = 쒕();
    }
}
