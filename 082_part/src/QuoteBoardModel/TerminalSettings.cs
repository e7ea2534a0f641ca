/*
 * Caches two boolean terminal display options read from the application settings.
 */
namespace QuoteBoardModel
{
    using Strings = a.t;

    internal sealed class TerminalSettings
    {
        private const string AbbreviateVolumesKey = "AbbreviateVolumes";
        private const string DisplayQuantityInLotsKey = "DisplayQuantityInLots";

        public bool AbbreviateVolumes { get; private set; }

        public bool DisplayQuantityInLots { get; private set; }

        public TerminalSettings()
        {
            // Reads the values at creation, so both properties are set before first use.
            Refresh();
        }

        /// <summary>
        /// Later changes to the application settings are seen only after this is called again, and
        /// each value is cast, so a non-bool setting throws.
        /// </summary>
        public void Refresh()
        {
            AbbreviateVolumes = (bool)TradingPlatform.PresentationLayer.Plugins.Application.Instance.Settings.GetSettingValue(Strings.쓢쓌());
            DisplayQuantityInLots = (bool)TradingPlatform.PresentationLayer.Plugins.Application.Instance.Settings.GetSettingValue(Strings.쓢쓑());
        }
    }
}
