// Stand-in for the trading platform's API: the command that asks the application to play one of its sounds.
using TradingPlatform.BusinessLayer.Utils.Sounds;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandPlaySound : ApplicationCommand
    {
        public Sound SoundName { get; set; }
    }
}
