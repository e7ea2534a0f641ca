/*
 * Exposes the volume-analysis bar's names as static methods instead of constants, so each value is
 * produced on every call. Nineteen of them return their own identifier through nameof.
 * VolumeAnalysisParameter and VolumeAnalysisPluginName instead return whatever a.bj gives.
 */
namespace ChartPanel
{
    /// <summary>
    /// The volume-analysis bar's texts and localisation keys, named by its files and defined nowhere in the repo: each
    /// gives its own name.
    /// </summary>
    internal static class TextResources
    {
        /// <summary>
        /// Because these are methods, they cannot be used where C# demands a constant, such as a
        /// case label or an attribute argument. ClusterTitle() returns "ClusterTitle" every time.
        /// </summary>
        internal static string ClusterTitle() => nameof(ClusterTitle);
        internal static string ClusterTooltip() => nameof(ClusterTooltip);
        internal static string CustomProfileTitle() => nameof(CustomProfileTitle);
        internal static string CustomProfileTooltip() => nameof(CustomProfileTooltip);
        internal static string LeftProfileTitle() => nameof(LeftProfileTitle);
        internal static string LocalizationContext() => nameof(LocalizationContext);
        internal static string LocationParameter() => nameof(LocationParameter);
        internal static string MainActionTooltip() => nameof(MainActionTooltip);
        internal static string MeasureTitle() => nameof(MeasureTitle);
        internal static string MeasureTooltip() => nameof(MeasureTooltip);
        internal static string PocTitle() => nameof(PocTitle);
        internal static string RightProfileTitle() => nameof(RightProfileTitle);
        internal static string SizeParameter() => nameof(SizeParameter);
        internal static string StepProfileTitle() => nameof(StepProfileTitle);
        internal static string TimeAndSalesTitle() => nameof(TimeAndSalesTitle);
        internal static string TimeAndSalesTooltip() => nameof(TimeAndSalesTooltip);
        internal static string TimeHistogramTitle() => nameof(TimeHistogramTitle);
        internal static string TimeStatisticsTitle() => nameof(TimeStatisticsTitle);
        /// <summary>
        /// These two are the only members whose text does not come from their own names. They pass
        /// on the results of a.bj.쓛() and a.bj.쒍() unchanged and cache nothing, so each call
        /// repeats that call.
        /// </summary>
        internal static string VolumeAnalysisParameter() => a.bj.쓛();
        internal static string VolumeAnalysisPluginName() => a.bj.쒍();
        internal static string VwapTitle() => nameof(VwapTitle);
    }
}
