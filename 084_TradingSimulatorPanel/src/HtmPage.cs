/*
 * Each constant holds its own identifier as text through nameof, e.g. Id holds "Id", and is copied
 * into its callers at compile time.
 */
namespace TradingSimulatorPanel
{
    /// <summary>
    /// The panel's name, help link, settings keys and the ids and CSS classes of its page.
    /// </summary>
    internal static class HtmPage
    {
        internal const string Id = nameof(Id);
        internal const string Title = nameof(Title);
        internal const string ShortName = nameof(ShortName);
        internal const string LinkToWiki = nameof(LinkToWiki);
        internal const string SettingsStateKey = nameof(SettingsStateKey);
        internal const string SettingsTitle = nameof(SettingsTitle);
        /// <summary>
        /// Element ids end in Id and the state names after them do not; the suffix is part of each
        /// value.
        /// </summary>
        internal const string ErrorReasonId = nameof(ErrorReasonId);
        internal const string SessionStateId = nameof(SessionStateId);
        internal const string SessionStartButtonId = nameof(SessionStartButtonId);
        internal const string SessionEndButtonId = nameof(SessionEndButtonId);
        internal const string AccountAddButtonId = nameof(AccountAddButtonId);
        internal const string StopButtonId = nameof(StopButtonId);
        internal const string AccountListId = nameof(AccountListId);
        /// <summary>
        /// Only StateInactiveClass carries the Class suffix; the other state names are their bare
        /// words.
        /// </summary>
        internal const string StateInactiveClass = nameof(StateInactiveClass);
        internal const string StateExpired = nameof(StateExpired);
        internal const string StateActive = nameof(StateActive);
        internal const string StateWarning = nameof(StateWarning);
        internal const string StateDiverge = nameof(StateDiverge);
    }
}
