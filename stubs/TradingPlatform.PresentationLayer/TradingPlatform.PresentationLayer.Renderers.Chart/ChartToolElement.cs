// Stand-in for the trading platform's API: a drawing tool's element; its step is recomputed when what it shows changed
// (the count tells how often).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartToolElement
    {
        public int StepUpdates { get; private set; }

        public void UpdateStep() => this.StepUpdates++;
    }
}
