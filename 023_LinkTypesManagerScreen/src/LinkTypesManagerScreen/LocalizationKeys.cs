namespace LinkTypesManagerScreen;

/// <summary>
/// The screen's keys: each is a localization key and, for the bound elements, also the element's id and the binding
/// path of the view model's property that it shows (its [Bindable] name); the others are their own names.
/// </summary>
internal static class LocalizationKeys
{
    internal const string LinkTypesManager_Title = nameof(LinkTypesManager_Title);
    internal const string LinkTypesContent_ErrorLabel = "error";
    internal const string LinkTypesContent_AddList_Button = "addCommand";
    internal const string LinkTypesChanges_SaveButton = "command";
    internal const string LinkTypesChanges_CancelButton = "cancelCommand";
    internal const string LinkTypes_DuplicateText_Start = nameof(LinkTypes_DuplicateText_Start);
    internal const string LinkTypes_DuplicateText_End = nameof(LinkTypes_DuplicateText_End);
    internal const string LinkTypes_EnterNameError = nameof(LinkTypes_EnterNameError);
}
