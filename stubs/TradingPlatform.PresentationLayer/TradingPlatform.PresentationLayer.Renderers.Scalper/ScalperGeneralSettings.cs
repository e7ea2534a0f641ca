// Stand-in for the trading platform's API: the options that a scalper control shares with the renderers it is made of.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper
{
    public partial class ScalperGeneralSettings
    {
        public Font Font { get; set; } = Resources.Fonts.Regular9F;
    }
}
