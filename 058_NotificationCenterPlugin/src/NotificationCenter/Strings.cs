/*
 * Hands out a notification rule's setting and operand names as strings. Each value is the method's
 * own name, so renaming a method changes the text it returns.
 */
namespace NotificationCenter
{
    /// <summary>
    /// The setting names and texts of a notification rule, which the folder does not hold: each gives its own name.
    /// </summary>
    internal static class Strings
    {
        internal static string AccountOperandName() => nameof(AccountOperandName);
        internal static string ConditionsSettingName() => nameof(ConditionsSettingName);
        internal static string ConditionsSettingText() => nameof(ConditionsSettingText);
        internal static string ConnectionOperandName() => nameof(ConnectionOperandName);
        /// <summary>
        /// Setting names and texts differ: EnableSettingName() returns "EnableSettingName" and
        /// EnableSettingText() returns "EnableSettingText".
        /// </summary>
        internal static string EnableSettingName() => nameof(EnableSettingName);
        internal static string EnableSettingText() => nameof(EnableSettingText);
        internal static string MessageOperandName() => nameof(MessageOperandName);
        internal static string NameSettingName() => nameof(NameSettingName);
        internal static string NameSettingText() => nameof(NameSettingText);
        internal static string NotificationTypeOperandName() => nameof(NotificationTypeOperandName);
        /// <summary>
        /// PrioritySettingName has no matching Text method here, unlike Conditions, Enable and
        /// Name.
        /// </summary>
        internal static string PrioritySettingName() => nameof(PrioritySettingName);
        /// <summary>
        /// Because these are methods, they cannot be used in attributes or switch case labels, even
        /// though each returns a compile-time literal.
        /// </summary>
        internal static string SettingsTextGroup() => nameof(SettingsTextGroup);
        internal static string SymbolOperandName() => nameof(SymbolOperandName);
        internal static string TitleOperandName() => nameof(TitleOperandName);
    }
}
