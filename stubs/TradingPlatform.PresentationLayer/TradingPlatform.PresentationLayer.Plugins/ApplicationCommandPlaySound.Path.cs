// Stand-in for the trading platform's API: a sound file to play, by its path.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandPlaySound
    {
        public string SoundPath { get; set; }
    }
}
