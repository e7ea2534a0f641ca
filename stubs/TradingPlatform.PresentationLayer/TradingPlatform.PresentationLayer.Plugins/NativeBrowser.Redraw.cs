// Stand-in for the trading platform's API: the page is drawn again (the stand-in's page keeps its elements' state; a
// redraw counts).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeBrowser
    {
        public int Redraws { get; private set; }

        public void Redraw() => this.Redraws++;
    }
}
