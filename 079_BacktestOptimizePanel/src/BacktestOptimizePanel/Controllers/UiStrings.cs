/*
 * Static getters, each returning its own identifier through nameof, so every call gives the same
 * constant string and no call depends on another.
 */
namespace BacktestOptimizePanel.Controllers
{
    /// <summary>
    /// The module's hidden strings (ids, names, texts). The table itself is not in the repo: each getter gives
    /// its own name.
    /// </summary>
    internal static class UiStrings
    {
        /// <summary>
        /// The id getters return the identifier itself, here "BacktestNextStepButtonId", so
        /// anything matched by this value must carry exactly that text, casing included.
        /// </summary>
        internal static string BacktestNextStepButtonId() => nameof(BacktestNextStepButtonId);

        internal static string BacktestPauseButtonId() => nameof(BacktestPauseButtonId);

        internal static string BacktestStopButtonId() => nameof(BacktestStopButtonId);

        internal static string CurrentDateLabelId() => nameof(CurrentDateLabelId);

        /// <summary>
        /// FinishedClass and PausedClass return "FinishedClass" and "PausedClass". The values are
        /// distinct, so switching from one to the other always changes the text.
        /// </summary>
        internal static string FinishedClass() => nameof(FinishedClass);

        internal static string FromLabelId() => nameof(FromLabelId);

        internal static string HtmlDisplayValue() => nameof(HtmlDisplayValue);

        internal static string InteractionBlockId() => nameof(InteractionBlockId);

        internal static string OptimizationPauseButtonId() => nameof(OptimizationPauseButtonId);

        internal static string OptimizationResumeButtonId() => nameof(OptimizationResumeButtonId);

        internal static string OptimizationStartButtonId() => nameof(OptimizationStartButtonId);

        internal static string OptimizationStopButtonId() => nameof(OptimizationStopButtonId);

        internal static string PausedClass() => nameof(PausedClass);

        /// <summary>
        /// PositionParameterKey and PositionTypeParameterKey share the "Position" start, but
        /// neither value is a prefix of the other.
        /// </summary>
        internal static string PositionParameterKey() => nameof(PositionParameterKey);

        internal static string PositionTypeParameterKey() => nameof(PositionTypeParameterKey);

        internal static string ProgressBarId() => nameof(ProgressBarId);

        internal static string ReportButtonId() => nameof(ReportButtonId);

        internal static string ReportParameterKey() => nameof(ReportParameterKey);

        internal static string ReportPluginName() => nameof(ReportPluginName);

        internal static string SpeedSliderContainerId() => nameof(SpeedSliderContainerId);

        internal static string SpeedSliderId() => nameof(SpeedSliderId);

        /// <summary>
        /// ToLabelId and FromLabelId differ, each holding its own identifier.
        /// </summary>
        internal static string ToLabelId() => nameof(ToLabelId);
    }
}
