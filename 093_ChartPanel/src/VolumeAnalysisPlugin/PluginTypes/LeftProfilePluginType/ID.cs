/*
 * Holds element keys for the left-profile panel. Because of nameof, each value equals its own
 * field name, so SHOW_POC holds "SHOW_POC".
 */
#nullable disable
namespace VolumeAnalysisPlugin.PluginTypes.LeftProfilePluginType
{
  public static class ID
  {
    public static string SETTINGS = nameof (SETTINGS);
    public static string WINDOW = nameof (WINDOW);
    public static string VISIBLE = nameof (VISIBLE);
    public static string SHOW_POC = nameof (SHOW_POC);
    public static string SHOW_VA = nameof (SHOW_VA);
    public static string VA_VIEW = nameof (VA_VIEW);
    public static string DATASOURCE = nameof (DATASOURCE);
    public static string CHECKBOX = nameof (CHECKBOX);
  }
}
