// Stand-in for the trading platform's API: asks the platform to back its settings up into a file (with or without the
// historical symbols' cache); the platform does the backup (raised to the host, Application.CommandSent).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandBackupSettings : ApplicationCommand
    {
        public ApplicationCommandBackupSettings(string path, bool backupHistoricalSymbolsCache)
        {
            this.Path = path;
            this.BackupHistoricalSymbolsCache = backupHistoricalSymbolsCache;
        }

        public string Path { get; }

        public bool BackupHistoricalSymbolsCache { get; }
    }
}
