namespace CustomSessionsManagerScreen.CustomSessionsContainerScreen
{
    /// <summary>
    /// The template editor page's element ids and binding names, which the folder lacks: each gives its own name, but for
    /// the two that the view binds its own lists of rows by (its "sessions" and "holidays", the view model's names).
    /// </summary>
    internal static class CustomSessionsConsts
    {
        internal const string BTN_ADD_HOLIDAY = nameof(BTN_ADD_HOLIDAY);
        internal const string BTN_ADD_SESSION = nameof(BTN_ADD_SESSION);
        internal const string BTN_CLEAR = nameof(BTN_CLEAR);
        internal const string BTN_LOAD = nameof(BTN_LOAD);
        internal const string BTN_SAVE = nameof(BTN_SAVE);
        internal const string CAN_ADD_HOLIDAY = nameof(CAN_ADD_HOLIDAY);
        internal const string CAN_ADD_SESSION = nameof(CAN_ADD_SESSION);
        internal const string CAN_CLEAR = nameof(CAN_CLEAR);
        internal const string CAN_MODIFY = nameof(CAN_MODIFY);
        internal const string CAN_MODIFY_HOLIDAY = nameof(CAN_MODIFY_HOLIDAY);
        internal const string CAN_SAVE = nameof(CAN_SAVE);
        internal const string COM_SELECTED_VALUE = nameof(COM_SELECTED_VALUE);
        internal const string COM_TIME_ZONE = nameof(COM_TIME_ZONE);
        internal const string IS_DISABLED = nameof(IS_DISABLED);
        internal const string IS_ENABLED = nameof(IS_ENABLED);
        internal const string IS_SAVE_VISIBLE = nameof(IS_SAVE_VISIBLE);
        internal const string LBL_ERROR = nameof(LBL_ERROR);
        internal const string LBL_HOLIDAYS = nameof(LBL_HOLIDAYS);
        internal const string LBL_LOADING = nameof(LBL_LOADING);
        internal const string LBL_SESSIONS = nameof(LBL_SESSIONS);
        internal const string NO_HOLIDAYS = "holidays";
        internal const string NO_SESSIONS = "sessions";
        internal const string TXT_VALUE = nameof(TXT_VALUE);
        internal const string TXT_WORKSPACE_ID = nameof(TXT_WORKSPACE_ID);
        internal const string VIEW_HOLIDAYS = nameof(VIEW_HOLIDAYS);
        internal const string VIEW_SESSIONS = nameof(VIEW_SESSIONS);
        internal const string VISIBILITY = nameof(VISIBILITY);
    }
}
