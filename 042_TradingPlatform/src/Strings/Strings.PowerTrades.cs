/*
 * Each member is an expression-bodied property whose getter returns its own identifier through
 * nameof. The text is therefore fixed at compile time, allocates nothing and equals the member
 * name exactly. Strings is a partial class spread over several files in this namespace, so a name
 * added here must not already be used in another part, or the build fails.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The power trades renderer's and colourings' texts and setting names that the folder names and lacks: each gives its
    /// own name (the resources they stood for are not here).
    /// </summary>
    internal static partial class Strings
    {
        /// <summary>
        /// AlertSound returns the text "AlertSound". Renaming any of these properties also changes
        /// the string it returns, so anything that stored or looked up that string under the old
        /// name stops matching.
        /// </summary>
        internal static string AlertSound => nameof(AlertSound);
        internal static string AllImbalancesColor => nameof(AllImbalancesColor);
        internal static string BasisRatio => nameof(BasisRatio);
        internal static string BullishClusterImbalance => nameof(BullishClusterImbalance);
        internal static string ChartSignPlacement => nameof(ChartSignPlacement);
        internal static string ClusterColor => nameof(ClusterColor);
        internal static string ClusterHasBearishImbalance => nameof(ClusterHasBearishImbalance);
        internal static string ClusterHasBullishImbalance => nameof(ClusterHasBullishImbalance);
        internal static string DefaultColor => nameof(DefaultColor);
        internal static string Delta => nameof(Delta);
        internal static string DeltaDownAlertSound => nameof(DeltaDownAlertSound);
        internal static string DeltaDownSoundFilePath => nameof(DeltaDownSoundFilePath);
        internal static string DeltaHighlightColor => nameof(DeltaHighlightColor);
        internal static string DeltaUpAlertSound => nameof(DeltaUpAlertSound);
        internal static string DeltaUpSoundFilePath => nameof(DeltaUpSoundFilePath);
        internal static string DownColor => nameof(DownColor);
        internal static string DownDeltaSoundAlert => nameof(DownDeltaSoundAlert);
        internal static string FilteredVolumeColoringContext => nameof(FilteredVolumeColoringContext);
        internal static string FilteredVolumeHighlightColor => nameof(FilteredVolumeHighlightColor);
        /// <summary>
        /// FilteredVolumeSoundAllert returns its identifier letter for letter. DeltaUpAlertSound
        /// and UpDeltaSoundAlert are likewise separate members, so their texts stay distinct even
        /// though they read alike.
        /// </summary>
        internal static string FilteredVolumeSoundAllert => nameof(FilteredVolumeSoundAllert);
        internal static string HighlightColor => nameof(HighlightColor);
        internal static string Level2Ratio => nameof(Level2Ratio);
        internal static string NoColoringContext => nameof(NoColoringContext);
        internal static string NoColoringHighlightColor => nameof(NoColoringHighlightColor);
        internal static string PairColor => nameof(PairColor);
        internal static string Qty => nameof(Qty);
        internal static string SoundSelection => nameof(SoundSelection);
        internal static string ThemeColors => nameof(ThemeColors);
        internal static string UpDeltaSoundAlert => nameof(UpDeltaSoundAlert);
    }
}
