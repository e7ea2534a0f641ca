/*
 * Static getter methods, each returning its own identifier via nameof, so every call gives a
 * constant string and uses no state or arguments. Callers must invoke them with parentheses.
 */
namespace CustomSessionsManagerScreen.Screen
{
    /// <summary>
    /// The manager view's strings (binding names, element and control names, texts), which the folder lacks: each getter
    /// gives its own name.
    /// </summary>
    internal static class Strings
    {
        internal static string AssignCommandProperty() => nameof(AssignCommandProperty);
        internal static string AssignDefaultCommandProperty() => nameof(AssignDefaultCommandProperty);
        /// <summary>
        /// AssignDefaultText and AssignText return different strings, "AssignDefaultText" and
        /// "AssignText", so a lookup keyed on one never matches the other.
        /// </summary>
        internal static string AssignDefaultText() => nameof(AssignDefaultText);
        internal static string AssignText() => nameof(AssignText);
        internal static string CanAssignProperty() => nameof(CanAssignProperty);
        internal static string CommandProperty() => nameof(CommandProperty);
        internal static string ContextMenuParameterKey() => nameof(ContextMenuParameterKey);
        internal static string ContextMenuPluginName() => nameof(ContextMenuPluginName);
        internal static string CustomSessionsText() => nameof(CustomSessionsText);
        internal static string DeleteCommandProperty() => nameof(DeleteCommandProperty);
        /// <summary>
        /// DeleteGlyph, like EditGlyph and ToggleGlyph, returns a word made of letters rather than
        /// a single symbol character.
        /// </summary>
        internal static string DeleteGlyph() => nameof(DeleteGlyph);
        internal static string DeleteText() => nameof(DeleteText);
        internal static string EditGlyph() => nameof(EditGlyph);
        internal static string EnabledProperty() => nameof(EnabledProperty);
        /// <summary>
        /// ItemsBindingPath returns "ItemsBindingPath", a single segment with no dots or brackets.
        /// </summary>
        internal static string ItemsBindingPath() => nameof(ItemsBindingPath);
        internal static string LocalizationGroup() => nameof(LocalizationGroup);
        internal static string ModifyCommandProperty() => nameof(ModifyCommandProperty);
        internal static string ModifyText() => nameof(ModifyText);
        internal static string NoteCommandProperty() => nameof(NoteCommandProperty);
        internal static string SelectContainerCommandProperty() => nameof(SelectContainerCommandProperty);
        internal static string ToggleCommandProperty() => nameof(ToggleCommandProperty);
        internal static string ToggleGlyph() => nameof(ToggleGlyph);
        internal static string ToggleText() => nameof(ToggleText);
        /// <summary>
        /// ToolBarControlName keeps the capital B of its identifier, so text compared ordinally
        /// with it must match that casing.
        /// </summary>
        internal static string ToolBarControlName() => nameof(ToolBarControlName);
    }
}
