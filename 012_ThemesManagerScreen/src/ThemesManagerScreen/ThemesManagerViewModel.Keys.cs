namespace ThemesManagerScreen
{
    // The other part of the view model: its localization group and the rename plug-in's name and parameter keys, which
    // the folder lacks; each is its own name.
    partial class ThemesManagerViewModel
    {
        const string LocalizationGroup = nameof(LocalizationGroup);
        const string RenamePluginName = nameof(RenamePluginName);
        const string RenameItemParameter = nameof(RenameItemParameter);
        const string RenameTitleParameter = nameof(RenameTitleParameter);
        const string RenameButtonParameter = nameof(RenameButtonParameter);
        const string RenameCallbackParameter = nameof(RenameCallbackParameter);
        const string NameExistsSeparator = nameof(NameExistsSeparator);
    }
}
