// The trades panel's resources: the application the export is made for, the general setting of quantities in lots, and
// the export's notification texts: each its own name (the panel's resource file is not in the repo), but the setting's
// key, which is the general setting's name that the other panels read as well.
namespace TradesPanel.Properties
{
    internal static class Resources
    {
        public const string AppName = nameof(AppName);
        public const string SettingQuantityInLotsKey = "DisplayQuantityInLots";
        public const string SuccessfulExportText = nameof(SuccessfulExportText);
        public const string PackageSuccessContentName = nameof(PackageSuccessContentName);
    }
}
