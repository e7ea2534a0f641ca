// Stand-in for the trading platform's API: a link colour that groups panels.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins.Services.Linking
{
    public partial class LinkingColor
    {
        public LinkingColor(string name, Color color)
        {
            this.Name = name;
            this.Color = color;
        }

        public string Name { get; set; }
        public Color Color { get; set; }

        public override string ToString() => this.Name;
    }
}
