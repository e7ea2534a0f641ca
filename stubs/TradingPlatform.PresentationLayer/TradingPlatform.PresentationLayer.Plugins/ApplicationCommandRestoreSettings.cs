// Stand-in for the trading platform's API: asks the platform to restore its settings from a backup file; the platform
// does it (raised to the host, Application.CommandSent).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandRestoreSettings : ApplicationCommand
    {
        public ApplicationCommandRestoreSettings(string path) => this.Path = path;

        public string Path { get; }
    }
}
