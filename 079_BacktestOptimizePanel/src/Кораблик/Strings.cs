namespace Кораблик
{
    /// <summary>
    /// The module's hidden strings (ids, names, texts). The table itself is not in the repo: each getter gives
    /// its own name.
    /// </summary>
    internal static class Strings
    {
        internal const string MsgAllowedTimeFramesNotFound = nameof(MsgAllowedTimeFramesNotFound);

        internal const string MsgBacktestingSettingsNotFound = nameof(MsgBacktestingSettingsNotFound);

        internal const string MsgInteractiveSettingsNotFound = nameof(MsgInteractiveSettingsNotFound);

        internal const string MsgPlayerSettingsNotFound = nameof(MsgPlayerSettingsNotFound);

        internal const string MsgProcessingSettingsNotFound = nameof(MsgProcessingSettingsNotFound);

        internal const string MsgStrategySettingsNotFound = nameof(MsgStrategySettingsNotFound);
    }
}
