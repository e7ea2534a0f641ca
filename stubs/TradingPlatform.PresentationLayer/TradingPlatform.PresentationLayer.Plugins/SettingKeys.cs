// Stand-in for the trading platform's API: the keys of the platform's general settings (Application.Settings).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class SettingKeys
    {
        public const string BackupSettings_BackupHistoricalSymbols = nameof(BackupSettings_BackupHistoricalSymbols);
    }
}
