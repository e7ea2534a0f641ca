// Stand-in for the trading platform's API: a grid row or column that stretches (takes the share of the space given).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeGridItemDefinitionDefinition
    {
        public NativeGridItemDefinitionDefinition(bool isStretch, double size)
        {
            this.IsStretch = isStretch;
            this.Size = (int)size;
        }

        public bool IsStretch { get; }
    }
}
