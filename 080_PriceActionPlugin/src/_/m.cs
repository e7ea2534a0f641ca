/*
 * Constants that the plug-in reads for its names and texts, each fixed at compile time from its
 * own identifier, e.g. Period holds "Period".
 */
namespace PriceActionPlugin
{
    /// <summary>The plug-in's names and texts; the class is not in the repo, so each gives its own name (DESIGN.md "Hidden strings").</summary>
    internal static class m
    {
        /// <summary>
        /// Each member is const, so its text is copied into the calling code when that code
        /// compiles; changing one means rebuilding its callers.
        /// </summary>
        internal const string CantRecalculate = nameof(CantRecalculate);
        internal const string DAY1 = nameof(DAY1);
        internal const string HOUR1 = nameof(HOUR1);
        internal const string HOUR4 = nameof(HOUR4);
        /// <summary>
        /// HistoryDepth and historyDepth, Period and period, Target and target differ only in case.
        /// An ordinal comparison keeps each pair apart; a case-insensitive one would treat each
        /// pair as one key.
        /// </summary>
        internal const string HistoryDepth = nameof(HistoryDepth);
        internal const string MIN1 = nameof(MIN1);
        internal const string MIN15 = nameof(MIN15);
        internal const string MIN30 = nameof(MIN30);
        internal const string MIN5 = nameof(MIN5);
        internal const string Period = nameof(Period);
        internal const string PeriodText = nameof(PeriodText);
        internal const string PriceActionPlugin = nameof(PriceActionPlugin);
        internal const string PriceActionPluginTitle = nameof(PriceActionPluginTitle);
        internal const string RenderingPanel = nameof(RenderingPanel);
        internal const string SaveRelativeWindowBounds = nameof(SaveRelativeWindowBounds);
        internal const string ScaningLabelName = nameof(ScaningLabelName);
        internal const string ShortName = nameof(ShortName);
        internal const string Target = nameof(Target);
        internal const string WEEK1 = nameof(WEEK1);
        internal const string historyDepth = nameof(historyDepth);
        internal const string period = nameof(period);
        internal const string target = nameof(target);
    }
}
