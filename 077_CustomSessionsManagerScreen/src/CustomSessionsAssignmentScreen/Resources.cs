namespace CustomSessionsManagerScreen.CustomSessionsAssignmentScreen
{
    /// <summary>
    /// The assignment editor's resources (its plug-in name, folder, template and parameter keys), whose resource file the
    /// repository lacks: each gives its own name.
    /// </summary>
    internal static class Resources
    {
        internal static string CustomSessionsAssignmentArgsActionKey => nameof(CustomSessionsAssignmentArgsActionKey);
        internal static string CustomSessionsAssignmentArgsAssignmentKey => nameof(CustomSessionsAssignmentArgsAssignmentKey);
        internal static string CustomSessionsAssignmentArgsTitleKey => nameof(CustomSessionsAssignmentArgsTitleKey);
        internal static string CustomSessionsAssignmentPluginFolderName => nameof(CustomSessionsAssignmentPluginFolderName);
        internal static string CustomSessionsAssignmentPluginName => nameof(CustomSessionsAssignmentPluginName);
        internal static string CustomSessionsAssignmentViewUuidCustomSessionsManagementScreenTemplate6b880f8d5c5940b6bc6e554bc20 => nameof(CustomSessionsAssignmentViewUuidCustomSessionsManagementScreenTemplate6b880f8d5c5940b6bc6e554bc20);
    }
}
