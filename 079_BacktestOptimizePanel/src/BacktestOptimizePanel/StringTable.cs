/*
 * Static getters, each returning its own identifier through nameof, so every call gives a fixed
 * string and uses no state.
 */
namespace BacktestOptimizePanel
{
    /// <summary>
    /// The module's hidden strings (ids, names, texts). The table itself is not in the repo: each getter gives
    /// its own name.
    /// </summary>
    internal static class StringTable
    {
        internal static string BacktestsFolderName() => nameof(BacktestsFolderName);

        /// <summary>
        /// Element getters such as CommentElement return their identifier, which is made only of
        /// letters, so the value holds no spaces or punctuation.
        /// </summary>
        internal static string CommentElement() => nameof(CommentElement);

        internal static string ConsoleRunComment() => nameof(ConsoleRunComment);

        internal static string DateElement() => nameof(DateElement);

        /// <summary>
        /// File-name getters such as EnvironmentSettingsFileName return only the identifier's
        /// letters, with no extension, dot or path separator.
        /// </summary>
        internal static string EnvironmentSettingsFileName() => nameof(EnvironmentSettingsFileName);

        internal static string IdElement() => nameof(IdElement);

        internal static string LogsFolderName() => nameof(LogsFolderName);

        internal static string MetadataElement() => nameof(MetadataElement);

        internal static string MetadataFileName() => nameof(MetadataFileName);

        /// <summary>
        /// MetadataNotFoundMessage returns its identifier and has no placeholder, so formatting it
        /// with arguments yields the same text.
        /// </summary>
        internal static string MetadataNotFoundMessage() => nameof(MetadataNotFoundMessage);

        internal static string MetricsFileName() => nameof(MetricsFileName);

        internal static string OptimizationIdElement() => nameof(OptimizationIdElement);

        internal static string SnapshotFileName() => nameof(SnapshotFileName);

        internal static string StateElement() => nameof(StateElement);

        internal static string StrategySettingsFileName() => nameof(StrategySettingsFileName);

        internal static string TargetFunctionValueElement() => nameof(TargetFunctionValueElement);

        internal static string TypeElement() => nameof(TypeElement);

        /// <summary>
        /// VersionElement returns "VersionElement", not a version number.
        /// </summary>
        internal static string VersionElement() => nameof(VersionElement);
    }
}
