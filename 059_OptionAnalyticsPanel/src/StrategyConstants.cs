namespace OptionAnalyticsPanel
{
    /// <summary>
    /// Holds shared constants for strategy resources.
    /// </summary>
    internal class StrategyConstants
    {
        /// <summary> Directory with strategy images  </summary>
        public const string ImagesDirectory = "images/opStrategyImages/";
    }
}
