// The positions panel's identity: its plug-in name (after its class) and the names its folder and template go by.
namespace OrdersPanel.Positions
{
    internal static class PositionsPluginModel
    {
        public const string ProjectName = nameof(PositionsPanel);
        public const string ProjectFolderName = ProjectName;
        public const string TemplateName = ProjectName;
        public const string ProjectShortName = nameof(ProjectShortName);
    }
}
