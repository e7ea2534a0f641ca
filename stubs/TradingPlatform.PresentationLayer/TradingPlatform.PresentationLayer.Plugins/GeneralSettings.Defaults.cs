// Stand-in for the trading platform's API: the general settings that the platform always holds, at their defaults
// (volumes in full, also on the order flow surface, quantities in units, no data delay limit, backups without the
// historical symbols' cache, connections not grouped, the option desk's copy-to-clipboard menu hidden) until the user
// changes them.
using TradingPlatform.BusinessLayer.Configurations;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class GeneralSettings
    {
        public GeneralSettings()
        {
            this.SetSettingValue(AbbreviationsKeys.AbbreviateVolumesTableId, false);
            this.SetSettingValue(AbbreviationsKeys.DisplayLots, false);
            this.SetSettingValue(AbbreviationsKeys.DataLatencyTimeOutId, 0);
            this.SetSettingValue("SurfaceAbbreviateVolumes", false);
            this.SetSettingValue(SettingKeys.BackupSettings_BackupHistoricalSymbols, false);
            this.SetSettingValue("'UseConnectionsGroup'", false);
            this.SetSettingValue("LOC_EnableToClipboardBuySell", false);
        }
    }
}
