/*
 * Read-only static properties, each returning its own identifier through nameof, so every label or
 * error text shows as that identifier. They are read without parentheses and keep no state.
 */
namespace CustomSessionsManagerScreen.CustomSessionsContainerScreen
{
    /// <summary>
    /// The template editor's resources (labels, error texts), whose resource file the repository lacks: each gives its own
    /// name.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The two holiday intersection errors differ only by the word Dates, and each value is its
        /// full identifier, so the two texts stay distinct.
        /// </summary>
        internal static string CustomSessionsContainerViewHolidaysDatesIntersectionError => nameof(CustomSessionsContainerViewHolidaysDatesIntersectionError);
        internal static string CustomSessionsContainerViewHolidaysIntersectionError => nameof(CustomSessionsContainerViewHolidaysIntersectionError);
        internal static string CustomSessionsContainerViewSessionsDaysRequiredError => nameof(CustomSessionsContainerViewSessionsDaysRequiredError);
        internal static string CustomSessionsContainerViewSessionsIntersectionError => nameof(CustomSessionsContainerViewSessionsIntersectionError);
        /// <summary>
        /// The identifier is used exactly as written, with a lower-case "new" after "View". The
        /// value has no {0}-style placeholder, so string.Format with arguments would return it
        /// unchanged.
        /// </summary>
        internal static string CustomSessionsContainerViewnewSessionEmulatorRiskCapNameErrorsNameTaken => nameof(CustomSessionsContainerViewnewSessionEmulatorRiskCapNameErrorsNameTaken);
        /// <summary>
        /// The "user" entries keep the lower-case "user" in their text too, because the text is the
        /// identifier.
        /// </summary>
        internal static string CustomSessionsContainerViewuserHolidaysDate => nameof(CustomSessionsContainerViewuserHolidaysDate);
        internal static string CustomSessionsContainerViewuserHolidaysNameLabel => nameof(CustomSessionsContainerViewuserHolidaysNameLabel);
        internal static string CustomSessionsContainerViewuserSessionsCloseTime => nameof(CustomSessionsContainerViewuserSessionsCloseTime);
        internal static string CustomSessionsContainerViewuserSessionsErrorsEmptyField => nameof(CustomSessionsContainerViewuserSessionsErrorsEmptyField);
        internal static string CustomSessionsContainerViewuserSessionsIsActive => nameof(CustomSessionsContainerViewuserSessionsIsActive);
        internal static string CustomSessionsContainerViewuserSessionsOpenTime => nameof(CustomSessionsContainerViewuserSessionsOpenTime);
        internal static string CustomSessionsContainerViewuserSessionsType => nameof(CustomSessionsContainerViewuserSessionsType);
    }
}
